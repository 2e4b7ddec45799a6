using System;
using UnityEngine;

/// <summary>
/// The game's log entry point: every message goes to the engine console through UnityEngine.Debug.
/// </summary>
public class MyDebug
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}

	public static void LogException(Exception exception)
	{
		Debug.LogException(exception);
	}
}
