/*
 * Confirmation popup for clearing the resource cache. Confirm stops all running downloads on the
 * UICamera object, clears the cache, hides this popup and shows the communication animation. After
 * 0.3 seconds it disposes the scene controller and loads the splash scene. Cancel and the Android
 * back key both close the popup.
 */
using UnityEngine;
using Game.Language;
using Game.Scene.Common;
using Game.Manager;
using Game.Util;
using Game.Util.CSVFileProcessors;

public class CacheCleaningConfirmPopUp : MonoBehaviour
{
    public GameObject confirmBtn;
    public GameObject cancelBtn;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(confirmBtn).onClick = OnConfirmBtnClcke;
        UIEventListener.Get(cancelBtn).onClick = OnCancelBtnnClcke;
        // The Android back key is routed to the same handler as the cancel button.
        NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventListenerDleCallback = OnCancelBtnnClcke;
    }

    void OnConfirmBtnClcke(GameObject button)
    {
        //キャッシュ掃除の最中にiOSを殺すと、20MBのデータの削除が失敗して、10MB程度のファイル（中身は空っぽ）が中途半端に残ってしまう。
        //リトライをした時に、中途半端に残ってしまったファイルのせいで、データのダウンロードが失敗、落ちます。
        //そのため、キャッシュ削除のボタンを押した時に、動作中のものを全部停止させます。
        StopDownLoad();

        ResFileVersionInfoCsvProcessor.ClearCaching();
        this.gameObject.SetActive(false);
        SceneController.GetInstance().ShowCommunicationAnimation(true);
        // Invoke looks the method up by name, so renaming ReloadMain stops the reload without a
        // compile error.
        Invoke("ReloadMain", 0.3f);

    }

    void ReloadMain()
    {
        SceneController.GetInstance().Dispose();
        SceneManager.GetInstance().LoadSplash();
    }

    private void StopDownLoad()
    {
        GameObject core = GameObject.Find("UICamera");
        // Destroy takes effect at the end of the frame, so these components may still run during
        // the current frame.
        Destroy(core.GetComponent<DownLoadAssetBundleManager>());
        DownLoad[] obj = core.GetComponents<DownLoad>();
        if (obj != null && obj.Length > 0)
        {
            for (int i = 0; i < obj.Length; i++)
            {
                Destroy(obj[i]);
            }
        }
    }

    void OnCancelBtnnClcke(GameObject button)
    {
        SceneController.GetInstance().ClosePopup();
    }

    void Update()
    {
    }
}
