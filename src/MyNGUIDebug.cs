using UnityEngine;

/// <summary>
/// Log used by the HTTP layer for request details; written to the engine console.
/// </summary>
public class MyNGUIDebug
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}
}
