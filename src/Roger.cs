/*
 * On Start, loads bundle "20490240" at version 3 and instantiates the GameObject of the same name.
 * It then swaps that object's SkeletonAnimation JSON for the sword01 resource, resets the skeleton
 * data and the first atlas, and starts "sword01_Ready_A". Finally it unloads the bundle and waits
 * two seconds.
 */
using UnityEngine;
using System.Collections;
using Game.Util;
using Game.GlobalData;
using Game.MasterEntities;
public class Roger : MonoBehaviour {   
	public static readonly string PathURL =
		"file://" + Application.dataPath + "/StreamingAssets/";
	private WWW www;
	
	#region 1.这些Demo按顺序从上往下看， Start()  
	IEnumerator Start () {
		yield return StartCoroutine (LoadTexture ("20490240", 3));
	}
	#endregion
	
	#region 2.这是下载assetBundle的主要函数
	IEnumerator LoadTexture(string url, int versionNumber = 0){
		// The cached bundle is reused only when its stored version equals versionNumber.
		www = WWW.LoadFromCacheOrDownload(AppSystemInfo.GetDataPath(url + ".assetbundle"), versionNumber);
		yield return www;
		if (www.isDone && www.error == null){
			Debug.Log("yes");
			GameObject go = (GameObject)Instantiate(www.assetBundle.LoadAsync("20490240",typeof(GameObject)).asset as GameObject);
			go.GetComponent<SkeletonAnimation>().skeletonDataAsset.skeletonJSON = Resources.Load<TextAsset>("Skeletons/Players/sword01");
			go.GetComponent<SkeletonAnimation>().skeleton.Update(0);
			// The data asset and atlas are reset after the JSON swap so the skeleton is rebuilt
			// from the new data.
			go.GetComponent<SkeletonAnimation>().skeletonDataAsset.Reset();
			go.GetComponent<SkeletonAnimation>().skeletonDataAsset.atlasAssets[0].Reset();
			go.GetComponent<SkeletonAnimation>().AnimationName = "sword01_Ready_A";
			go.GetComponent<SkeletonAnimation>().Reset();
			// Unload(false) keeps the instantiated object alive.
			www.assetBundle.Unload(false);
			yield return new WaitForSeconds(2);
		}
		else{
			Debug.Log("no");
			Debug.Log(www.error);
		}
	}
	#endregion
}
