/*
 * MonoBehaviour with only an empty constructor; it adds no behavior.
 */
using UnityEngine;

public class attack:MonoBehaviour
{
    public attack()
    {
    }
}
