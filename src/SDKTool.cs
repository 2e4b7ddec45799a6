using UnityEngine;

/// <summary>
/// Host of the native SDK side: one persistent GameObject that the SDK managers (payment, ...) are
/// parented under, the device description sent with analytics events, and opening web pages.
/// </summary>
public class SDKTool
{
	private static SDKTool instance;

	public GameObject objSDK;
	public string deviceStr;

	private SDKTool()
	{
		objSDK = new GameObject("SDKTool");
		Object.DontDestroyOnLoad(objSDK);
		deviceStr = SystemInfo.deviceModel;
	}

	public static SDKTool Instance()
	{
		if (instance == null)
		{
			instance = new SDKTool();
		}
		return instance;
	}

	/// <summary>
	/// Destroys the SDK object and what hangs under it; the next Instance() makes a new one.
	/// </summary>
	public void DestroySelf()
	{
		if (objSDK != null)
		{
			Object.Destroy(objSDK);
			objSDK = null;
		}
		instance = null;
	}

	public static void OpenURL(string url)
	{
		Application.OpenURL(url);
	}
}
