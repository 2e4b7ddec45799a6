/*
 * Static key-value table: the first value added for a key wins, later adds are ignored, and Get
 * returns null for unknown keys.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpineMap
{
    private static Hashtable hashtable = new Hashtable();

    public static void Add(object key, object value)
    {
        if (hashtable.Contains(key))
        {
            return;
        }
        hashtable.Add(key, value);
    }

    public static object Get(object key)
    {
        return hashtable[key];
    }
}
