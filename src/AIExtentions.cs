/*
 * Converts a list of BallColor values to their int values or back, each call returning a new list.
 */
using System.Collections.Generic;
using System.Linq;

public static class AIExtentions
{
    public static List<int> ToInt(this List<BallColor> l)
    {
        return l.Select(e => (int)e).ToList();
    }

    public static List<BallColor> ToBallColor(this List<int> l)
    {
        return l.Select(e => (BallColor)e).ToList();
    }
}
