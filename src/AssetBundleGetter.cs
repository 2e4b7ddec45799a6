/*
 * Loads an AssetBundle for a resource type and name into the public assetBundle field, for callers
 * to read once the coroutine finishes. The pool is checked first. On a miss it loads from the
 * version cache or local data path, or else from the remote platform path, and pools each bundle
 * it loads. Some load errors are retried by running the same coroutine again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Game.Scene.Common;
using Game.Api;
using Game.Util;
using Game.MasterEntities;
using Game.Scene.Tutorial;
using Game.Scene;

public class AssetBundleGetter : MonoBehaviour {
    public AssetBundle assetBundle;

    public IEnumerator LoadAssetBundle(string resourceName, string assetResourceName, ResourceType resourceType, bool isLocal = true) {

        // One key serves both the version table and the load path: the resource type's enum name,
        // a slash, then the resource name. ".assetbundle" is appended only for the file path.
        string url = resourceType + "/" + resourceName;

        // The version stays 0 when the table has no entry for the key. LoadFromCacheOrDownload
        // keys its cache on this number, so a changed version in master data fetches a fresh copy
        // instead of the cached one.
        int versionNumber = 0;
        if (TutorialController.getInstance().isTutorialPlayer() || PlayerSceneData.GetInstance().isTutorialLogin) {
            var resFileVersion = Game.GlobalData.MasterData.resFileVersionInfoOldHb[url] as ResFileVersionInfo;
            if (resFileVersion != null) {
                versionNumber = resFileVersion.Version;
            }

        } else {
            var resFileVersionInfo = Game.GlobalData.MasterData.resFileVersionInfoOldHb[url] as ResFileVersionInfo;
            if (resFileVersionInfo != null) {
                versionNumber = resFileVersionInfo.Version;
            }
        }

        // A pooled bundle is returned without any request. The field is not reset at the start, so
        // on failure it keeps its earlier value, which is null on a fresh component.
        if (AssetPool.Contains(resourceType, resourceName)) {
            assetBundle = AssetPool.Get(resourceType, resourceName);
        } else {
            WWW www;
            // The local path goes through Unity's version cache; the remote path is a plain WWW
            // request with no version.
            if (isLocal) {
                // Cacheがある場合、使います
                // Cacheがない場合、ローカルから
                www = WWW.LoadFromCacheOrDownload(AppSystemInfo.GetDataPath(url + ".assetbundle"), versionNumber);
            } else {
                www = new WWW(Constants.PlatformPath + url + ".assetbundle");
            }
            yield return www;

            // The bundle is pooled before the WWW is disposed, so later calls for the same type
            // and name take the pool branch.
            if (www.isDone && www.error == null) {
                StoreAsset(resourceType, resourceName, www.assetBundle);
                assetBundle = www.assetBundle;
                assetBundle.name = resourceName;
                www.Dispose();
                MyDebug.Log("load assetBundle <" + resourceName + "> from " + resourceType + " complete");
            } else {
                MyDebug.LogError(www.error);
                MyDebug.LogError(url);

                // For the "already loaded" error, the pooled copy is unloaded with false, which
                // frees the bundle but keeps objects already loaded from it. The whole coroutine
                // then runs again from the pool check.
                if (www.error.Contains("already loaded")) {
                    MyNGUIDebug.Log("already loaded");
                    if (AssetPool.Contains(resourceType, resourceName)) {
                        assetBundle = AssetPool.Get(resourceType, resourceName);
                        assetBundle.Unload(false);
                        yield return StartCoroutine(LoadAssetBundle(resourceName, assetResourceName, resourceType, true));
                    } else {
                        MyNGUIDebug.Log("The assetbundle named " + resourceName + "didn't unload from " + resourceType + " Dictionary");
                    }
                } else if (www.error.Contains("Couldn't open")) {
                    MyNGUIDebug.Log("Couldn't open");
                    // A local file that can't be opened is retried once from the remote path. That
                    // retry passes isLocal false, so a second "Couldn't open" only logs.
                    if (isLocal) {
                        yield return StartCoroutine(LoadAssetBundle(resourceName, assetResourceName, resourceType, false));
                    }
                } else {
                    // Any other error only logs, and assetBundle is left as it was.
                    MyNGUIDebug.Log("Another Problem:");
                    MyNGUIDebug.Log(www.error);
                }
            }
        }
    }

    private void StoreAsset(ResourceType resourceType, string resourceName, AssetBundle assetbundle) {
        AssetPool.Add(resourceType, resourceName, assetbundle);
    }

}
