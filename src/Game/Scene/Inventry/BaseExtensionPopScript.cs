/*
 * Base for extension message popups. BindControl caches the labels under "bgPop" and the arrow
 * sprite for derived classes to fill in. It also wires the OK button to close the popup. Start is
 * empty, so nothing is bound until a subclass calls BindControl.
 */
using UnityEngine;
using Game.Api;
using Game.Scene.Common;

namespace Game.Scene.Inventry{
public class BaseExtensionPopScript : MonoBehaviour
{
    protected UILabel lblTitle;
    protected UILabel lblDescription;
    protected UILabel lblType;
    protected UILabel lblHoldCount;
    protected UILabel lblslash;
    protected UILabel lblBeforeCount;
    protected UISprite arrow;
    protected UILabel lblAfterCount;
	protected GameObject btnOK;
    public void Start()
    {
    }

    /// <summary>
    /// The child paths must match the prefab; a missing child makes the .gameObject access throw.
    /// </summary>
    protected void BindControl()
    {
        lblTitle = gameObject.transform.FindChild("bgPop/lblTitle").gameObject.GetComponent<UILabel>();
        lblDescription = gameObject.transform.FindChild("bgPop/lblDescription").gameObject.GetComponent<UILabel>();
        lblType = gameObject.transform.FindChild("bgPop/bgExtensionMsg/lblType").gameObject.GetComponent<UILabel>();
        lblHoldCount = gameObject.transform.FindChild("bgPop/bgExtensionMsg/lblHoldCount").gameObject.GetComponent<UILabel>();
        lblslash = gameObject.transform.FindChild("bgPop/bgExtensionMsg/lblslash").gameObject.GetComponent<UILabel>();
        lblBeforeCount = gameObject.transform.FindChild("bgPop/bgExtensionMsg/lblBeforeCount").gameObject.GetComponent<UILabel>();
        arrow = gameObject.transform.FindChild("bgPop/bgExtensionMsg/arrow").gameObject.GetComponent<UISprite>();
        lblAfterCount = gameObject.transform.FindChild("bgPop/bgExtensionMsg/lblAfterCount").gameObject.GetComponent<UILabel>();
        btnOK = gameObject.transform.FindChild("btnOK").gameObject;
        UIEventListener.Get(btnOK).onClick = OnBtnOKClicked;
    }
	/// <summary>
	/// This method is not virtual, so OK always just closes the popup.
	/// </summary>
	public void OnBtnOKClicked(GameObject button)
	{
		SceneController.GetInstance().ClosePopup(false);
	}
}
	}
