using System;
using System.Collections;
using UnityEngine;

namespace Game.Network
{
	/// <summary>
	/// Plain HTTP GET: the reply body is handed to the callback as text or as bytes; a failed
	/// request is logged and the callback is not called.
	/// </summary>
	public class UnityHttpClient
	{
		private MonoBehaviour runner;

		public UnityHttpClient(MonoBehaviour runner)
		{
			this.runner = runner;
		}

		public void BeginGetHttpContent(string url, Action<string> onText)
		{
			runner.StartCoroutine(Get(url, www => onText(www.text)));
		}

		public void BeginGetHttpContent(string url, Action<byte[]> onBytes)
		{
			runner.StartCoroutine(Get(url, www => onBytes(www.bytes)));
		}

		private IEnumerator Get(string url, Action<WWW> onDone)
		{
			WWW www = new WWW(url);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				onDone(www);
			}
			else
			{
				MyDebug.LogError("\"" + url + "\" get request error: " + www.error);
			}
		}
	}
}
