/*
 * Downloads the files queued in MasterData.downLoadList in batches, with one DownLoad component
 * per file on this GameObject, and reports progress until the queue is empty. Start builds the
 * first batch, and Update then polls every 0.1 seconds. Each poll drops finished downloads, adds
 * their sizes to the completed total, tops the batch up from the shared queue unless an error is
 * pending, and reports progress. When no downloads remain, it destroys the DownLoad components and
 * calls onCompleteCallBack with APIs.OK. A failed download shows one popup and pauses refilling
 * until the user dismisses it.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Api;
using Game.Scene.Common;
using Game.Scene;
using Game.Language;
using Game.Util;
using Game.MasterEntities;
using System.Linq;
using Game.GlobalData;
using System.IO;
using Csv;
using System;
namespace Game.Manager
{
    public class DownLoadAssetBundleManager : MonoBehaviour {
        [HideInInspector]
	    public int downLoadLimt=5;//分批下载限制一次性请求数
	    public List<DownLoad> downloadList;
	    [HideInInspector]
	    public int sizeCompleteDowned=0;
	    /// <summary>
	    /// Not assigned in this class; while it is zero or negative, Update reports no progress.
	    /// </summary>
	    public float totalSize;
	    [HideInInspector]
	    public onProgressChange UpdateProgress;
	    public onDownLoadComplete onCompleteCallBack;
	    
	    public delegate void onDownLoadComplete(string status);
	    public delegate void onProgressChange(float progress);
	    
	    private MessagePopup messagePopup;
	    private float time;
	    private MessagePopup message;
	    /// <summary>
	    /// True while the error popup is open; it stops Update from refilling the batch and keeps
	    /// further errors from opening more popups.
	    /// </summary>
	    private bool haseError;
	    // Use this for initialization
	    void Start () {
            haseError = false;
            downloadList = new List<DownLoad>();
            StartDownLoad();

        }

	    /// <summary>
	    /// Takes entries from the front of the shared queue until downloadList reaches
	    /// downLoadLimt, then removes them from MasterData.downLoadList so they are never queued
	    /// twice.
	    /// </summary>
	    void StartDownLoad()
	    {
            int c = MasterData.downLoadList.Count - 1;
            List<DownLoadAssetBundleInfo> haveadd = new List<DownLoadAssetBundleInfo>();
            for (int i = 0; i <= c; i++)
            {
                DownLoadAssetBundleInfo info = MasterData.downLoadList[i];
                DownLoad load = this.gameObject.AddComponent<DownLoad>();
                load.onDownLoadError = new DownLoad.DownLoadErrorCallback(OnDownloadError);
                load.fileInfo = info;
                switch (info.FileName)
                {
                    // Only the "csv/csv" bundle gets a completion handler here; other files are
                    // just downloaded and counted.
                    case "csv/csv":
                        load.dlgOnDownAssetBundleComplete = new DownLoad.DlgOnDownAssetBundleComplete(OnDownLoadCsvAssetBundleComplete);
                        break;
                }
                haveadd.Add(info);
                downloadList.Add(load);
                // The check runs after adding, so at least one entry is taken whenever the queue
                // is not empty; with 3 active and a limit of 5, two are added.
                if (downloadList.Count >= downLoadLimt)
                    break;
            }

            // Removal waits until after the indexed loop so the indices used above do not shift.
            foreach (var load in haveadd)
            {
                MasterData.downLoadList.Remove(load);

            }

            GC.Collect(); 
        }
	    

	    void Update () {
		     this.time += Time.deltaTime;
		    if(this.time > 0.1f)
		    {
			    time = 0;
			    // Never increased, so progress counts only fully finished files.
			    float downLoadIngSize=0;
			    for(int i=0;i<downloadList.Count;i++)
			    {
				    DownLoad down=downloadList[i];
				    if(down.isCompleted)
				    {	
					    if(down.fileInfo.needDownLoad)
						    sizeCompleteDowned+=down.fileInfo.Size;
					    this.downloadList.Remove(down);
					    Destroy(down);
				    }
			    }
			    if(!haseError && this.downloadList.Count < downLoadLimt)
			    {
				    this.StartDownLoad();
			    }
			    if(UpdateProgress != null && totalSize > 0)
			    {
				    // For example, 30 completed out of 120 total gives 0.25; values above 1 are
				    // logged and capped at 1.
				    var curprogress = (downLoadIngSize+sizeCompleteDowned)/totalSize;
				    if(curprogress>1)
				    {
					    MyDebug.Log(string.Format("****************downLoadIngSize:{0},  \tthis.sizeCompleteDowned:{1},  totalSize:{2}",downLoadIngSize,sizeCompleteDowned,totalSize)); 
				    }
				    UpdateProgress(
					    Mathf.Min(curprogress,1)

				    );
			    }
		    	
			    if(downloadList.Count == 0){
				    this.clearList();	
                    if (UpdateProgress != null)
                    {
                        UpdateProgress(1);
                    }
                    onComplete();
			    }
	    	
		    }
	    }
	    void onComplete()
	    {
		    MyDebug.Log("downLoad Complete");
		    if(onCompleteCallBack != null)
		    {
		    	
			    onCompleteCallBack(APIs.OK);
		    }
	    }
	    /// <summary>
	    /// Destroys every DownLoad on this GameObject, not only those still listed in downloadList.
	    /// </summary>
	    void clearList()
	    {
		    DownLoad[] componments=this.gameObject.GetComponents<DownLoad>();
		    foreach(var elementInScene in componments)
		    {
			    Destroy(elementInScene);
			   
		    }
		
	    }
	
	    public void OnDownloadError()
	    {
            if (haseError == false)
            {
                haseError = true;
                SceneController.GetInstance().ShowMessagePopup(LanguageJP.ASSETBUNDLE_ERROR_TITLE, LanguageJP.ASSETBUNDLE_ERROR_CONTENT, LanguageJP.ASSETBUNDLE_ERROR_BUTTON, onErrorPopupCallBack, false);
            }
	    }
	    /// <summary>
	    /// Clearing the flag lets Update refill again; only downloads whose www is null are
	    /// restarted here.
	    /// </summary>
	    public void onErrorPopupCallBack(PopupButtonType button)
	    {
            haseError = false;
		    SceneController.GetInstance().CloseAllPopup();
		    foreach(DownLoad tmpDown in downloadList)
		    {
			    if(tmpDown.www==null)
				    tmpDown.StartDownLoad();
		    }	
	    }

        /// <summary>
        /// Each SoCsv in the bundle is read as CSV with a header row and handed to
        /// LoadManager.GetCsvDataHbs by its fileName. When Constants.read_local_csv is set and
        /// Resources holds masterCsv/&lt;fileName&gt;, that local text replaces the bundle content.
        /// </summary>
        public void OnDownLoadCsvAssetBundleComplete(AssetBundle assetBundle)
        {
            var objs = assetBundle.LoadAll(typeof(SoCsv));
            MyDebug.Log("case Constants.Csv_Iphone:+++++++++++++++++");
            if (objs == null || objs.Length == 0)
            {
                // An empty bundle only shows a popup; the bundle is still unloaded below.
                SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, "assetbundle parse error", "retry to rebuild assetbundle", null, null, false);
            }
            else
            {
                MyDebug.Log("count : " + objs.Length);

                for (int i = 0, len = objs.Length; i < len; i++)
                {
                    UnityEngine.Object o = objs[i];
                    var csv = o as SoCsv;
                    MemoryStream memoryStream = new MemoryStream(csv.content);
                    if (memoryStream == null)
                    {
                        MyDebug.LogWarning("failure in covert csv file");
                        continue;
                    }

                    //StreamReader从MemoryStream中获取数据

                    StreamReader streamReader = new StreamReader(memoryStream);
                    TextReader textReader = streamReader;
                    if (textReader == null)
                    {
                        MyDebug.LogWarning("text reader is null");
                        continue;
                    }


                    Csv.CachedCsvReader cachedCsvReader = new Csv.CachedCsvReader(textReader, true);
                    if (cachedCsvReader == null)
                    {
                        MyDebug.LogWarning("cachedCsvReader is null");
                    }

                    MyDebug.Log("load csvname::" + csv.fileName);
                    if (Constants.read_local_csv)
                    {
                        var localCsv = Resources.Load("masterCsv/" + csv.fileName);
                        if (localCsv != null)
                        {
                            string csvValues = localCsv.ToString();
                            cachedCsvReader.Dispose();
                            // The reader over the bundle data is disposed first so that only the
                            // local text is parsed.
                            cachedCsvReader = new Csv.CachedCsvReader(new StringReader(csvValues), true);
                        }
                    }
                    LoadManager.GetCsvDataHbs(csv.fileName, cachedCsvReader);
                    cachedCsvReader.Dispose();
                }
            }
            // Passing true also destroys the loaded SoCsv objects, so all CSV data must be
            // consumed before this line.
            assetBundle.Unload(true);
            GC.Collect();

        }

    }
    
}
