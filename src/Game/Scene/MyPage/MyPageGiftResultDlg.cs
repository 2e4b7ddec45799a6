/*
 * Shows the messages returned by a receive request. SetValue expects a List<string>. When
 * isMultQuestResult is true, it hides the single-message parts and adds one MenuCreditsLabel row
 * per message to the grid. Otherwise it shows the first message in lblMessage. The OK button and
 * the back-key handler both close the popup. isMultQuestResult must be assigned before SetValue is
 * called.
 */
using UnityEngine;
using Game.GlobalData;
using Game.Scene.Common;
using System.Collections.Generic;
using Game.Scene.MyPage;
using Resources = UnityEngine.Resources;

namespace Game.Scene.MyPage
{
public class MyPageGiftResultDlg : MonoBehaviour {

	public UILabel lblMessage;
	public UILabel lblMuiltMessage;
	public UISprite multSprite;
	public UISprite singleSprite;
    public UIGrid grid;
    public bool isMultQuestResult;

	private List<GameObject> myPageGiftItemList;

	// Use this for initialization
	void Start () 
	{
		// The back-key handler's callback is set to OnBtnOKClicked, so the back key closes the
		// popup just like OK.
		NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject).EventTriggerDleCallback = OnBtnOKClicked;
	}
    public void SetValue(object resultMessage)
    {
        if (isMultQuestResult)
        {
			singleSprite.gameObject.SetActive(false);
			lblMessage.gameObject.SetActive(false);
			multSprite.gameObject.SetActive(true);

            var resultMessageList = resultMessage as List<string>;
            int itemCount = resultMessageList.Count;
            myPageGiftItemList = new List<GameObject>();
            
            for (int i = 0; i < itemCount; i++)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("prefab/MenuCreditsLabel"));
                var itemScript = go.GetComponent<MyPageGiftResultItem>();
                go.name = string.Format("MyPageGiftResultItem_{0}", i);
                // Each row takes its message text, and the "0" count is passed but ignored by
                // MyPageGiftResultItem.
                itemScript.SetItemData(resultMessageList[i], "0");
                go.transform.parent = grid.transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                myPageGiftItemList.Add(go);
            }
            // Rows are only parented here. Their layout is left to GALDETRAGrid through MChildren.
            grid.GetComponent<GALDETRAGrid>().MChildren = myPageGiftItemList;
        }
        else
        {
			var resultMessageList = resultMessage as List<string>;
			singleSprite.gameObject.SetActive(true);
			lblMessage.gameObject.SetActive(true);
			multSprite.gameObject.SetActive(false);
			// In single mode only the first message in the list is shown.
			lblMessage.text = resultMessageList[0].ToString();
		}
    }
	public void OnBtnOKClicked()
	{
		SceneController.GetInstance().ClosePopup(false);
	}
}
}
