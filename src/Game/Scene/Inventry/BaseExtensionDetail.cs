/*
 * Base for extension detail popups. BindControl looks up fixed child paths and caches the buttons
 * and labels in protected fields for subclasses. Subclasses must call it before using those
 * fields. The purchase and OK buttons both route to the virtual OnBtnOKClicked, which does nothing
 * here, so a subclass override supplies the action. Cancel closes the popup, and Start only sets
 * the normal header style.
 */
using Game.Api;
using Game.Api.Model;
using Game.Scene.Common;
using Game.GlobalData;
using UnityEngine;

namespace Game.Scene.Inventry{
public class BaseExtensionDetail : MonoBehaviour {

    protected GameObject btnOK;
    protected GameObject btnPurchase;
    private GameObject btnCancel;
    protected UILabel txtName;
    protected UILabel txtDescription;
    protected UILabel txtExpandType;
    protected UILabel txtBeforeCount;
    protected UILabel txtHoldCount;
    protected UILabel txtlSplash;
    protected UILabel txtAfterCount;
    protected UISprite arrow;
    protected UILabel txtOwnCount;
    protected UILabel txtNeedCount;
    protected UILabel lblOkTitle;
    protected UILabel txtCoinNotEnough;
	public void Start() {
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
    }

    /// <summary>
    /// Every path must match the prefab hierarchy exactly: FindChild returns null for a missing
    /// child, and the .gameObject access that follows then throws.
    /// </summary>
    protected void BindControl()
    {
        btnPurchase = gameObject.transform.FindChild("btnPurchase").gameObject;
        // Purchase and OK share one handler, so an override can tell them apart only by the button
        // argument.
        UIEventListener.Get(btnPurchase).onClick = OnBtnOKClicked;
        btnOK = gameObject.transform.FindChild("btnOK").gameObject;
        UIEventListener.Get(btnOK).onClick = OnBtnOKClicked;
        btnCancel = gameObject.transform.FindChild("btnCancel").gameObject;
        UIEventListener.Get(btnCancel).onClick = OnBtnCancelClicked;

        txtName = gameObject.transform.FindChild("bgSelectdItem/txtName").gameObject.GetComponent<UILabel>();
        txtDescription = gameObject.transform.FindChild("bgSelectdItem/txtDescription").gameObject.GetComponent<UILabel>();
        txtExpandType = gameObject.transform.FindChild("bgSelectdItem/bgExtensionDetail/lblType").gameObject.GetComponent<UILabel>();
        txtBeforeCount = gameObject.transform.FindChild("bgSelectdItem/bgExtensionDetail/txtBeforeCount").gameObject.GetComponent<UILabel>();
        txtHoldCount = gameObject.transform.FindChild("bgSelectdItem/bgExtensionDetail/txtHoldCount").gameObject.GetComponent<UILabel>();
        txtlSplash = gameObject.transform.FindChild("bgSelectdItem/bgExtensionDetail/txtlSplash").gameObject.GetComponent<UILabel>();
        txtAfterCount = gameObject.transform.FindChild("bgSelectdItem/bgExtensionDetail/txtAfterCount").gameObject.GetComponent<UILabel>();
        arrow = gameObject.transform.FindChild("bgSelectdItem/bgExtensionDetail/arrow").gameObject.GetComponent<UISprite>();
        txtOwnCount = gameObject.transform.FindChild("bgSelectdItem/bgDetail/txtOwnCount").gameObject.GetComponent<UILabel>();
        txtNeedCount = gameObject.transform.FindChild("bgSelectdItem/txtlNeedCount").gameObject.GetComponent<UILabel>();
        lblOkTitle = gameObject.transform.FindChild("btnOK/lblOKTitle").gameObject.GetComponent<UILabel>();
        txtCoinNotEnough = gameObject.transform.FindChild("bgSelectdItem/txtCoinNotEnough").gameObject.GetComponent<UILabel>();
    }
    /// <summary>
    /// Empty on purpose in this class; clicks on purchase or OK have no effect unless a subclass
    /// overrides this.
    /// </summary>
    public virtual void OnBtnOKClicked(GameObject button)
    {
    }

    /// <summary>
    /// Closes the popup through the scene controller, passing false.
    /// </summary>
    public void OnBtnCancelClicked(GameObject button)
    {
        SceneController.GetInstance().ClosePopup(false);
    }
	}
}
