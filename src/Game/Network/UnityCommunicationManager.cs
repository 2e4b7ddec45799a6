using UnityEngine;

namespace Game.Network
{
	/// <summary>
	/// The persistent object that runs the HTTP requests of UnityHttpClient as coroutines.
	/// </summary>
	public class UnityCommunicationManager : MonoBehaviour
	{
		private static UnityCommunicationManager instance;
		private UnityHttpClient httpClient;

		public static UnityCommunicationManager CreateInstance()
		{
			if (instance == null)
			{
				GameObject go = new GameObject("UnityCommunicationManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<UnityCommunicationManager>();
			}
			return instance;
		}

		public UnityHttpClient GetHttpClient()
		{
			if (httpClient == null)
			{
				httpClient = new UnityHttpClient(this);
			}
			return httpClient;
		}
	}
}
