/*
 * Terms agreement dialog. Agree runs the caller's OnAgree callback, refuse shows a message popup,
 * and the comment button opens the Android policy page in a web view popup. Debug players also get
 * a button that reloads the game into the tutorial.
 */
using UnityEngine;
using Game.Scene;
using Game.GlobalData;
using Game.Language;
using Game.Scene.Common;
using Game.Api;
using Game.BusinessEntities;

using Game.Scene.Tutorial;

public class AgreementDlg : MonoBehaviour
{

    /// <summary>
    /// Set by the code that opens the dialog; if it is left unset, pressing agree does nothing.
    /// </summary>
    [HideInInspector]
    public AgreeCallBack OnAgree;
    public delegate void AgreeCallBack();

    public GameObject btnRefuse;
    public GameObject btnAgree;
    public GameObject btnComment;

    public GameObject juntTutorial;

    void Start()
    {
        UIEventListener.Get(btnAgree).onClick = Agree;
        UIEventListener.Get(btnRefuse).onClick = Refuse;
        UIEventListener.Get(btnComment).onClick = Comment;

        // The tutorial button is activated and wired only for debug players.
        bool isDebug = PlayerData.is_debug_player;
        if (isDebug)
        {
            juntTutorial.SetActive(true);
            UIEventListener.Get(juntTutorial).onClick = jumpTutorial;
        }
    }

    //test jump tutorial
    private void jumpTutorial(GameObject button)
    {
        TutorialController.ReLoadMain();
    }

    void Agree(GameObject button)
    {

        if (OnAgree != null)
        {
            OnAgree();
        }
    }

    void Refuse(GameObject button)
    {
        SceneController.GetInstance().ShowMessagePopup(
            LanguageJP.Startup_AgreementDlg_NoOK_Title,
            LanguageJP.Startup_RequireAgreementDlg_Message,
            LanguageJP.MyPage_Gift_Detail_OK,
            null);
    }

    void RefusePopupConfirm(PopupButtonType Button)
    {
        SceneController.GetInstance().ClosePopup();
    }

    void Comment(GameObject button)
    {
        GameObject window = (GameObject)Instantiate(Resources.Load("prefab/WebViewPresenter"));
        // The URL is built from the web view base URL, the Android policy path and the access
        // token, in that order.
        window.GetComponent<WebViewPresenterScript>().requestUrl = WebViewLinks.getWebViewBaseUrl() + WebViewLinks.WEB_POLICY_ANDROID_URL
            + WebViewLinks.getAccessToken(false);

        window.GetComponent<WebViewPresenterScript>().setTitleActive(LanguageJP.WEB_POLICY_TITLE);

        SceneController.GetInstance().PushInWindowPopupAtLayer(window, Vector3.zero, new Vector3(1, 1, 1));
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneController.GetInstance().CheckHasPopup();
        }
    }
}
