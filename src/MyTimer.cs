/*
 * Each frame, passes that frame's elapsed seconds to every handler subscribed to timeUp; with no
 * subscribers nothing happens.
 */
using UnityEngine;

public class MyTimer : MonoBehaviour
{
    public delegate void TimeUp(float numTime);

    private static MyTimer _instance;

    private int count;

    public event TimeUp timeUp;

    private void Start()
    {
    }

    private void Update()
    {
        if (timeUp != null)
        {
            timeUp(Time.deltaTime);
        }
    }
}
