/*
 * Handles the Android back key on top-level pages. Off my page, a press goes to my page through
 * the footer. On my page, the first press opens a quit confirmation, and the next press while that
 * popup is up closes all popups instead. Confirming the popup quits the app.
 */
using UnityEngine;
using Game.Scene;
using Game.Scene.Common;
using Game.Language;

public class AndroidTopBackCheck : MonoBehaviour {
    // 是否可以退出程序
    private bool _hasClosePopUp = false;
    // 从调起退出程序popup的时间
    private float _timeSpan = 0f;
    public bool isMypage;
    private Footer _footer;

    // Use this for initialization
    void Start () {
	// Needs an active object named "footer" that carries a Footer component when Start runs;
	// otherwise Find returns null and this line throws.
	_footer = GameObject.Find("footer").GetComponent<Footer>();
        _hasClosePopUp = false;
	}
	
	// Update is called once per frame
	void Update () {
        _timeSpan += UnityEngine.Time.deltaTime;
	}

    public void ChangeStatus()
    {
        if (!isMypage)
        {
            _footer.OnMypageClicked();
        }
        else if (_hasClosePopUp)
        {
            _hasClosePopUp = false;
            SceneController.GetInstance().CloseAllPopup();
        }
        else
        {
            _hasClosePopUp = true;
            // The flag is set before the popup is shown, so a second back press takes the
            // close-all branch above.
            SceneController.GetInstance().ShowMessagePopup(PopupType.PopupTypeConfirm, LanguageJP.Application_Quit_Title, LanguageJP.Application_Quit_Text, onEscapeCallBack, null, false);
        }
    }

    public void onEscapeCallBack(PopupButtonType buttonType){
        if (buttonType == PopupButtonType.ButtonTypeConfirm)
        {
            Application.Quit();
        }
        else
        {
            SceneController.GetInstance().ClosePopup();
        }
        // Either answer clears the flag, so the next back press on my page asks again.
        _hasClosePopUp = false;
    }
}
