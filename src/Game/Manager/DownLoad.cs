using System.Collections;
using System.IO;
using UnityEngine;
using Game.MasterEntities;
using Game.Util;

/// <summary>
/// Fetches one asset bundle of the resource list: from the server when fileInfo.needDownLoad is
/// set (the file is then kept under the local data folder for later loads), else from that local
/// copy. isCompleted is set once it is done; a failed request clears www and reports
/// onDownLoadError, and StartDownLoad tries again.
/// </summary>
public class DownLoad : MonoBehaviour
{
	public delegate void DownLoadErrorCallback();
	public delegate void DlgOnDownAssetBundleComplete(AssetBundle assetBundle);

	public DownLoadAssetBundleInfo fileInfo;
	public WWW www;
	public bool isCompleted;
	public DownLoadErrorCallback onDownLoadError;
	public DlgOnDownAssetBundleComplete dlgOnDownAssetBundleComplete;

	void Start()
	{
		StartDownLoad();
	}

	public void StartDownLoad()
	{
		StopAllCoroutines();
		StartCoroutine(LoadAssetBundle());
	}

	private IEnumerator LoadAssetBundle()
	{
		string bundleFile = fileInfo.FileName + ".assetbundle";
		string url = fileInfo.needDownLoad ? Constants.PlatformPath + bundleFile : AppSystemInfo.GetDataPath(bundleFile);
		www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			MyDebug.LogError("download " + url + " failed: " + www.error);
			www = null;
			if (onDownLoadError != null)
			{
				onDownLoadError();
			}
			yield break;
		}

		if (fileInfo.needDownLoad)
		{
			string localPath = AppSystemInfo.LocalPathWrite + bundleFile;
			string dir = Path.GetDirectoryName(localPath);
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			File.WriteAllBytes(localPath, www.bytes);
		}
		if (dlgOnDownAssetBundleComplete != null)
		{
			dlgOnDownAssetBundleComplete(www.assetBundle);
		}
		isCompleted = true;
	}
}
