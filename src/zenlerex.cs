/*
 * MonoBehaviour with only an empty constructor; it adds no behavior.
 */
using UnityEngine;


public class zenlerex:MonoBehaviour
{
    public zenlerex()
    {
    }
}
