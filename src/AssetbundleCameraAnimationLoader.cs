/*
 * Gathers the animation clips named by every battle player's sword-skill effect objects, makes
 * sure an SSAnimatorNeo object exists in the scene, and registers the clips with it.
 * LoadAnimationAssetbundle starts the coroutine. Each asset load opens the animations bundle,
 * stores one asset in the shared ssanimationObject and unloads the bundle while keeping the loaded
 * objects. Loads run strictly one after another because every yield waits for the nested coroutine
 * to finish. Clean destroys whatever the buffer collected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.GlobalData;
using Game.Util;
using Game.MasterEntities;

public class AssetbundleCameraAnimationLoader : MonoBehaviour
{
	/// <summary>
	/// Buffer filled by LoadObjectFromAssetbundle and read by StartLoadAnimationAssetbundle and
	/// Clean: mainPrefab receives the animator prefab, animationClips the distinct clips.
	/// </summary>
	private SSAnimationObject ssanimationObject = new SSAnimationObject ();
	public AssetbundleCameraAnimationLoader ()
	{
	}

	public void LoadAnimationAssetbundle (List<BattlePlayer> battleplayerlist)
	{
		StartCoroutine (StartLoadAnimationAssetbundle(battleplayerlist));
	}

	public IEnumerator StartLoadAnimationAssetbundle(List<BattlePlayer> battleplayerlist){
		foreach(BattlePlayer bp in battleplayerlist){
			foreach(SwordSkillEffectObject ssObj in bp.battlePlayerEffectObject.swordSkillEffectObjects.Values){
				string animationname = ssObj.swordSkillAnimationResourceName;
				// Effects without an animation name are skipped. Two effects naming the same clip
				// load it twice, but the Contains check keeps a single copy.
				if(!string.IsNullOrEmpty(animationname)){
					yield return StartCoroutine(StartLoadEachAnimationAssetbundle(animationname,AnimationResourceType.ANIMATIONFILE,bp,ssObj));
				}
			}
		}
		// The animator prefab is loaded and instantiated only when no object of that name exists.
		// Renaming the instance to the prefab name removes the "(Clone)" suffix Unity adds, so
		// this Find matches it on later calls.
		if (GameObject.Find ("SSAnimatorNeo") == null) {
			yield return StartCoroutine (StartLoadEachAnimationAssetbundle ("SSAnimatorNeo", AnimationResourceType.GAMEOBJECT, null,null)); 
			GameObject go = Instantiate (ssanimationObject.mainPrefab) as GameObject;
			go.name = ssanimationObject.mainPrefab.name;
			SSAnimatorNeo.Instance.Init (); 
		}
		// Clips are registered whether the animator was just created or already present.
		foreach (AnimationClip ac in ssanimationObject.animationClips) {
			SSAnimatorNeo.Instance.AddAnimationClip (ac); 
		}
	}

	private IEnumerator StartLoadEachAnimationAssetbundle(string resourcename, AnimationResourceType atype, BattlePlayer bp, SwordSkillEffectObject ssObj){
		// The path does not depend on resourcename, so every asset comes from the same bundle,
		// opened again on each call.
		string url = ResourceType.animations + "/animations";
		MyDebug.Log (url);
		int versionNumber = 0;
		// In the tutorial a missing version entry falls back to version 0; otherwise the entry
		// must exist, or .Version is read through null.
		if (Game.Scene.Tutorial.TutorialController.getInstance ().isTutorialPlayer ()) {
			ResFileVersionInfo resFileVersion = MasterData.resFileVersionInfoOldHb [url] as ResFileVersionInfo;
			if (resFileVersion != null) {
				versionNumber = resFileVersion.Version;
			}
		} else {
			versionNumber = (MasterData.resFileVersionInfoOldHb [url] as ResFileVersionInfo).Version;
		}
		// A cached copy is reused only when its version matches versionNumber; otherwise the
		// bundle is downloaded.
		WWW www = WWW.LoadFromCacheOrDownload (AppSystemInfo.GetDataPath (url + ".assetbundle"), versionNumber);
		yield return www;
		if (www.isDone && www.error == null) {
			yield return StartCoroutine(LoadObjectFromAssetbundle(www.assetBundle, resourcename,atype,bp,ssObj));
			// Unload(false) releases the bundle but leaves the loaded objects alive, which is why
			// Clean destroys them itself.
			www.assetBundle.Unload(false);
			www.Dispose();
		} else {
			MyDebug.Log (Constants.SERVER_PATH_URL + url + ".assetbundle");
			MyDebug.Log (url);
		}
	}

	private IEnumerator LoadObjectFromAssetbundle(AssetBundle assetbundle, string resourcename, AnimationResourceType atype, BattlePlayer bp, SwordSkillEffectObject ssObj){
		if (atype == AnimationResourceType.GAMEOBJECT) {
			AssetBundleRequest request = assetbundle.LoadAsync (resourcename, typeof(GameObject));
			while (!request.isDone) {
				yield return null;
			}
			GameObject prefab = request.asset as GameObject;
			ssanimationObject.mainPrefab = prefab;
		} else if (atype == AnimationResourceType.ANIMATIONFILE) {
			AssetBundleRequest request = assetbundle.LoadAsync (resourcename, typeof(AnimationClip));
			while (!request.isDone) {
				yield return null;
			}
			AnimationClip clip = request.asset as AnimationClip;
			// The clip is null when the bundle has no AnimationClip of that name.
			if(clip != null && !ssanimationObject.animationClips.Contains(clip)){
				ssanimationObject.animationClips.Add(clip);
			}
		}
	}

	public void Clean()
	{
		foreach (AnimationClip ac in ssanimationObject.animationClips) {
			// Passing true lets DestroyImmediate destroy assets loaded from a bundle, not just
			// scene instances.
			DestroyImmediate (ac, true);
		}
		DestroyImmediate (ssanimationObject.mainPrefab, true);
	}

	private enum AnimationResourceType
	{
		GAMEOBJECT,
		ANIMATIONFILE
	}
}

public class SSAnimationObject{
	public GameObject mainPrefab;
	public List<AnimationClip> animationClips = new List<AnimationClip>();
}
