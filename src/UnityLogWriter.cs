/*
 * A lazily created single instance that appends timestamped lines to OutputLog.txt for debug
 * players only. Init uses persistentDataPath on iPhone and Android and dataPath elsewhere. It
 * deletes any earlier file, so each run starts empty. Log has an empty body, so only
 * logImmediately writes.
 */
using UnityEngine;
using System;
using System.IO;

public class UnityLogWriter
{
	private string outputPath;
	private int count = 0;
	private static UnityLogWriter UNITYLOGWRITER;
	private string logText = string.Empty;

	public static UnityLogWriter GetInstance()
	{
		if(UNITYLOGWRITER == null) {
			UNITYLOGWRITER = new UnityLogWriter();
			UNITYLOGWRITER.Init();
		}
		return UNITYLOGWRITER;
	}
	public void Init()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer ||
		   Application.platform == RuntimePlatform.Android) {
			outputPath = Application.persistentDataPath + "/OutputLog.txt";
		} else {
			outputPath = Application.dataPath + "/OutputLog.txt";
		}
		if(System.IO.File.Exists(outputPath)) {
			System.IO.File.Delete(outputPath);
		}

	}

	string sb = string.Empty;
	public void Log(string message)
	{
	}

	public void logImmediately(string message)
	{
		if(!Game.GlobalData.PlayerData.is_debug_player) {
			return;
		}

		logText = "[" + DateTime.Now.ToString() + "]" + "\t" + "message:" + message + "\n";
		// Each call appends straight to the file with no buffering.
		System.IO.File.AppendAllText(outputPath, logText, System.Text.Encoding.UTF8);
	}
}
