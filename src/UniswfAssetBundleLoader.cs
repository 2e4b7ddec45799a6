/*
 * Loads swf asset bundles into the uniswf player's root resource loader through Unity's versioned
 * cache. LOADER, the bundle name list and hasLoaded are static, so they are shared by every
 * instance. LoadAllAssetBundle loads the five listed bundles one after another, and does so only
 * once until UnLoadAllAssetBundle clears the flag. LoadAssetBundle loads a single named bundle.
 * The two static unload methods take bundles off the loader and unload them together with their
 * loaded objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.swf;

public class UniswfAssetBundleLoader : MonoBehaviour
{
	private static BuiltinResourceLoader LOADER;
	private static List<string> AssetBundleNameList;
	private static bool hasLoaded;

	static UniswfAssetBundleLoader()
	{
		List<string> list = new List<string>();
		list.Add("gousei");
		list.Add("gatya");
		list.Add("swordSkill");
		list.Add("EquipmentEnhance");
		list.Add("BattleUI");
		AssetBundleNameList = list;

		hasLoaded = false;
	}

	public IEnumerator LoadAllAssetBundle()
	{
		if(hasLoaded == false) {
			LOADER = MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader;
			foreach(string name in AssetBundleNameList) {
				// Each bundle finishes before the next one starts.
				yield return StartCoroutine(Load(name));
			}
			hasLoaded = true;
		}
	}
	public IEnumerator LoadAssetBundle(string str)
	{
		LOADER = MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader;
		yield return StartCoroutine(Load(str));
	}
	private IEnumerator Load(string resourceName)
	{
		string url = "swf/" + resourceName;
		int versionNumber = 0;
		// For tutorial players a missing version entry leaves the version at 0.
		if (Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer()) {
			Game.MasterEntities.ResFileVersionInfo resFileVersion = Game.GlobalData.MasterData.resFileVersionInfoOldHb[url] as Game.MasterEntities.ResFileVersionInfo;
			if(resFileVersion != null) {
				versionNumber = resFileVersion.Version;
			}

		} else {
			versionNumber = (Game.GlobalData.MasterData.resFileVersionInfoOldHb[url] as Game.MasterEntities.ResFileVersionInfo).Version;

		}
		// The version number keys the cache, so raising it makes Unity download again instead of
		// reusing the cached copy.
		WWW www = WWW.LoadFromCacheOrDownload(Game.Util.AppSystemInfo.GetDataPath(url + ".assetbundle"), versionNumber);
		yield return www;
		if(www.isDone && www.error == null) {
			AssetBundle assetbundle = www.assetBundle;
			LOADER.addAssetBundle(assetbundle);
			www.Dispose();
			MyDebug.Log("load " + resourceName + " complete");
		} else {
			// On error the loader is left unchanged and the coroutine still ends, so
			// LoadAllAssetBundle moves on to the next name.
			MyDebug.LogError(www.error);
		}
	}
	public static void UnLoadAssetBundle()
	{
		// Only the first bundle in the list is removed and unloaded.
		if(LOADER.bundles != null && LOADER.bundles.Count > 0) {
			AssetBundle bundle = LOADER.bundles[0];
			LOADER.removeAssetBundle(bundle);
			bundle.Unload(true);
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	public static void UnLoadAllAssetBundle()
	{
		if(LOADER == null) {
			return;
		}
		hasLoaded = false;
		for(int i = 0; i < LOADER.bundles.Count; i++) {
			if(LOADER.bundles[i] != null) {
				LOADER.bundles[i].Unload(true);
			}

		}

		// This loop ends only once removeAssetBundle has brought the bundle count down to zero.
		while(LOADER.bundles.Count > 0) {
			LOADER.removeAssetBundle(LOADER.bundles[0]);
		}
	}

}
