/*
 * Downloads a named asset bundle from the tutorial URL and loads every CSV asset in it into the
 * game's data tables. startDownLoad starts a coroutine that waits for the WWW request. On success,
 * each SoCsv asset's bytes are read through a CachedCsvReader and passed with the asset's file
 * name to LoadManager.GetCsvDataHbs. OnComplete, if set, then receives this object whether or not
 * the download succeeded.
 */
using UnityEngine;
using System.Collections;
using Game.Scene.Common;

namespace Game.Scene.Tutorial
{	
	public class TutorialBattleAssetBundleLoader : MonoBehaviour {

		public delegate void onCompleteCall(GameObject go);
		public onCompleteCall OnComplete;

		// Use this for initialization
		void Start () {
		}

		public void startDownLoad(string assetBundleName){
			StartCoroutine(LoadAssetBundle(assetBundleName) );
		}

		
		IEnumerator LoadAssetBundle(string assetBundleName) {
			// 下载csv文件

			var bundle = new WWW(string.Format(TutorialConst.PathURL + "{0}.assetbundle",assetBundleName));
			var bundlePath = Game.Util.FileManage.PathFormat(assetBundleName);
			yield return  bundle;

			if (bundle.error == null) {
				OnDownLoadCsvAssetBundleComplete (bundle.assetBundle);
			} else {
				MyDebug.Log ("assetBundle" + bundle.error);
				MyDebug.LogException (new System.IO.FileLoadException (bundle.error));
			}
			
			// This runs after both the success and the failure branch, so a listener cannot assume
			// the data was loaded.
			if (OnComplete != null) {
				OnComplete(this.gameObject);
			}
		}

		public void OnDownLoadCsvAssetBundleComplete (AssetBundle assetBundle)
		{				
						
			var logoSetObj = assetBundle.LoadAll (typeof (SoCsv));
			MyDebug.Log ("case Constants.Csv_Iphone:+++++++++++++++++");

			// A null or empty result shows a retry popup instead of loading anything, and the
			// bundle is still unloaded below.
			if (logoSetObj == null || logoSetObj.Length == 0) {
				SceneController.GetInstance().ShowMessagePopup (PopupType.PopupOK , "assetbundle parse error" , "retry to rebuild assetbundle" );
			} else {
			
				MyDebug.Log ("count : " + logoSetObj.Length);
				for (int i = 0, size=logoSetObj.Length; i < size; i++) {

					var obj = logoSetObj [i];
					var file = obj as SoCsv;

					var ms = new System.IO.MemoryStream (file.content);

					if (ms == null) {
						MyDebug.LogWarning ("failure in covert csv file");
						continue;
					}
					
					var sr = new System.IO.StreamReader (ms);

					var tr = sr as System.IO.TextReader;
					
					if (tr == null) {
						MyDebug.LogWarning ("text reader is null");
						continue;
					}
					
					var cachedCsvReader = new Csv.CachedCsvReader (tr, true);
					
					if (cachedCsvReader == null) {
						MyDebug.LogWarning ("cachedCsvReader is null");
					}

					MyDebug.Log (file.fileName);
					Game.Manager.LoadManager.GetCsvDataHbs (file.fileName, cachedCsvReader);
					cachedCsvReader.Dispose ();

				}
			}

			// Unload(true) also destroys the SoCsv objects taken from the bundle, so all CSV
			// content has to be consumed before this point.
			assetBundle.Unload (true);

			Resources.UnloadUnusedAssets ();
			
			System.GC.Collect ();
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
