/*
 * While this component is alive, it listens to Unity's log callback. For each new error or
 * exception it writes a timestamped entry to a file under persistentDataPath and raises
 * catchException, but only for debug players. The static hasClear deletes the previous log once
 * per process, so later instances append to it.
 */
using UnityEngine;
using System;

public class UnityExceptionCatcher : MonoBehaviour
{
	public delegate void CatchException(string message);
	public event CatchException catchException;
	private string outputPath;
	private string logText = string.Empty;
	private string oldStackTrace;
	private static bool hasClear = false;
	void Start()
	{
		outputPath = Application.persistentDataPath + "/OutputExceptionLog.txt";
		if(hasClear == false) {
			if(System.IO.File.Exists(outputPath)) {
				System.IO.File.Delete(outputPath);
			}
			hasClear = true;
		}
		Application.RegisterLogCallback(RegisterLogCallbackHandler);
	}

	void OnDestroy()
	{
		// Passing null removes the handler, so logs stop being captured once this component is
		// gone.
		Application.RegisterLogCallback(null);
	}

	void RegisterLogCallbackHandler(string message, string stackTrace, LogType type)
	{
		if(type == LogType.Exception || type == LogType.Error) {
			// Only a repeat of the immediately preceding stack trace is skipped. An error that
			// repeats after a different one is logged again.
			if(oldStackTrace == stackTrace) {
				return;
			}
			WriteLog(message, stackTrace);
			// Each new error is also passed to MyDebug.LogError, whatever the debug flag.
			MyDebug.LogError(message);
			oldStackTrace = stackTrace;
		}
	}

	private void WriteLog(string message, string stackTrace = "")
	{
		if(!Game.GlobalData.PlayerData.is_debug_player) {
			return;
		}
		logText = "[" + DateTime.Now.ToString() + "]" + "\t" + "message:" + message + "\t" + "stackTrace:" + stackTrace + "\n";
		System.IO.File.AppendAllText(outputPath, logText, System.Text.Encoding.UTF8);
		if(catchException != null) {
			catchException(logText);
		}
	}
}
