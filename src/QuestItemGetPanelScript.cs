/*
 * Shows battle drops or gacha results in pages of at most six rows, adding the rows one at a time
 * with short delays. When showGachaResult is on, it pauses at new or pickup entries to show a
 * GachaResult popup. setData or setGachaData stores the list and starts the first page;
 * setGachaData also sets isGacha, which selects the list for every later step. A chain of Invoke
 * calls drives the reveal. clickHandle either advances to the next page or, after the last page,
 * calls callBack or destroys the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.QuestResult;
using Game.Scene.Shop;

public class QuestItemGetPanelScript : MonoBehaviour
{

	public GameObject topBar;

	public GameObject bottomBar;

	public UIPanel topPanel;

	public UIPanel bottomPanel;

	public UILabel nameText;
		
	/// <summary>
	/// Called with (true, this panel) when the last page is clicked. When it is null, the panel
	/// destroys itself instead.
	/// </summary>
	public BELGeneralAPILogic.FunctionDel callBack;
	

	public UISprite iconImage;

	/// <summary>
	/// When false, no entry triggers the popup and rows are added straight through.
	/// </summary>
	public bool showGachaResult;

	/// <summary>
	/// When set, it is hidden while the popup shows and reactivated in the popup callback.
	/// </summary>
	public GameObject questresultMain;

	public GameObject unitGrowth;

	private List<BELBattleFinishDropEntity> itemDataList;
	private List<BEPlayerCharacterInfo> itemGachaDataList;

	/// <summary>
	/// Rows of the current page, in order. The first addCount of them are already on stage.
	/// </summary>
	List<GameObject> itemList = new List<GameObject>();

	QuestItemGetBaseScript newCardItem;

	/// <summary>
	/// startIndex to endIndex (end exclusive) is the current page, itemCount is its size, and
	/// addCount counts the rows inserted so far.
	/// </summary>
	int startIndex,endIndex,itemCount,addCount;

	/// <summary>
	/// With len 6 and setHeight 125, the bars sit at y = ±425 (375 ± 50) and the first row at y =
	/// 313 (375 - 62).
	/// </summary>
	int len = 6;
	int setHeight = 125;
	float startY;
	bool isCanClick,isSkip,isSplit,isGacha;
	
	UnityEngine.Object gachaResultGamobject;
	void Start ()
	{
		// Loaded once. showNewCardPanel instantiates from it.
		gachaResultGamobject = Resources.Load ("prefab/GachaResult");
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	public void setData (List<BELBattleFinishDropEntity> value, string nameStr)
	{
		itemDataList = value;
		nameText.text = nameStr;
		this.setStartAndEndIndex ();
		
	}

		public void setGachaData(List<BEPlayerCharacterInfo> value, string nameStr)
		{
		        isGacha = true;
				itemGachaDataList=value;
				nameText.text = nameStr;
				this.setStartAndEndIndex();
		}

	/// <summary>
	/// The next page starts at the previous endIndex. With 14 entries the pages are [0,6), [6,12)
	/// and [12,14), and isSplit is true for the first two only. Exactly 6 entries give a single
	/// page with isSplit false.
	/// </summary>
	private void setStartAndEndIndex ()
	{
		// Clearing first also resets addCount to 0 for the new page.
		this.cleanItemList ();
		
		startIndex = endIndex;
		if (isGacha) {
			if (startIndex + 6 < itemGachaDataList.Count) {
				endIndex = startIndex + 6;
				isSplit = true;
			} else {
				endIndex = itemGachaDataList.Count;
				isSplit = false;
			}
		} else {
			if (startIndex + 6 < itemDataList.Count) {
				endIndex = startIndex + 6;
				isSplit = true;
			} else {
				endIndex = itemDataList.Count;
				isSplit = false;
			}
		}

		itemCount = endIndex - startIndex;
		// Both panels' clip offsets are pushed aside. startAction then tweens only the top one
		// back to zero over 0.8 s.
		topPanel.clipOffset = new Vector2 (680f, 0f);
		bottomPanel.clipOffset = new Vector2 (664f, 0f);
		this.startAction ();
	}

	private void startAction ()
	{
		topBar.transform.localPosition = new Vector3 (-0f, len * setHeight / 2 +50, 0f);
		HOTween.To (topPanel, 0.8f, new TweenParms ().Prop ("clipOffset", new Vector2 (0f, 0f)));
		bottomBar.transform.localPosition = new Vector3 (0f, -len * setHeight / 2 -50, 0f);
		// Rows are built immediately, not when the tween finishes.
		this.topMoveCompletedHandle ();
		}

	private void topMoveCompletedHandle ()
	{
		MyDebug.Log ("topMoveCompletedHandle");
		startY = len * setHeight / 2 - 62;
		// Rows are created inactive and kept in itemList until insertToStage shows them.
		for (int i = startIndex; i < endIndex; i++) {
			GameObject item = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/questItemGetBase"));
			if (isGacha) {
				item.GetComponent<QuestItemGetBaseScript> ().setGachaData (itemGachaDataList [i]);
			} else {
				item.GetComponent<QuestItemGetBaseScript> ().setData (itemDataList [i]);
			}

			item.SetActive (false);
			itemList.Add (item);
		}

		// The first row appears after 0.2 s, and later rows follow 0.1 s apart through
		// checkHasGoon.
		Invoke ("insertToStage", 0.2f);
	}

	private void insertToStage ()
	{
		// Each call inserts one row at startY - addCount*setHeight. With the defaults, row 0 lands
		// at 313, row 1 at 188 and row 5 at -312.
		if (addCount < itemList.Count) {
			new CriAtomSourceCreator().CreateSE ("SE_010021");
			GameObject item = itemList [addCount];
			item.transform.parent = gameObject.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3 (-0f, startY - addCount * setHeight);
			item.SetActive (true);
			item.GetComponent<QuestItemGetBaseScript> ().playEffect ();
			addCount++;
			// A new drop (is_new) or a pickup gacha entry pauses the chain. The popup follows 0.5
			// s later, and insertion resumes only in popUpNewNpcCallBack.
			if (showGachaResult) {
				if (isGacha) {
					if (item.GetComponent<QuestItemGetBaseScript> ().itemGachaData.is_pickup) {
						newCardItem = item.GetComponent<QuestItemGetBaseScript> ();
						Invoke ("popUpNewNpcCharcater", 0.5f);
					} else {
						checkHasGoon ();
					}
				} else {
					if (item.GetComponent<QuestItemGetBaseScript> ().itemData.is_new) {
						newCardItem = item.GetComponent<QuestItemGetBaseScript> ();
						Invoke ("popUpNewNpcCharcater", 0.5f);
					} else {
						checkHasGoon ();
					}
				}
			} else {
				checkHasGoon ();
			}
		}

	}

	public void setIconImage (string str)
	{
		iconImage.spriteName = str;
	}

	private void checkHasGoon ()
	{
		if (addCount < itemList.Count) {
			Invoke ("insertToStage", 0.1f);
		} else {
			// Clicks are accepted only after the last row of the page has been inserted.
			isCanClick = true;
		}
	}

	public void clickHandle ()
	{
		// isCanClick is cleared before acting, so each page end is handled once.
		if (isCanClick) {
			this.isCanClick = false;
			if (!isSplit) {
				if (callBack != null) {
					MyDebug.Log ("callBack != null");
					callBack (true, gameObject);
				} else {
					MyDebug.Log ("callBack == null");
					UnityEngine.GameObject.Destroy (gameObject);
				}
			} else {
				// More entries remain, so the next page is built.
				setStartAndEndIndex ();
			}
		}

		if (!isSkip) {
			isSkip = true;			
		}

	}

	private void cleanItemList ()
	{
		// Removes rows from the front until the list is empty, destroying each non-null row.
		while (itemList.Count > 0) {
			GameObject item = itemList [0];
			itemList.RemoveAt (0);
			if (item != null) {
				UnityEngine.GameObject.Destroy (item);
			}
		}

		addCount = 0;
	}

	private void popUpNewNpcCharcater ()
	{
		if (unitGrowth != null) {
			unitGrowth.SetActive(false);
		}
		newCardItem.showLight ();
		// The light shows first, and the result panel opens 1 s later.
		Invoke ("showNewCardPanel", 1f);
	}

	private void showNewCardPanel ()
	{
		GameObject gachaResultPanel = (GameObject)GameObject.Instantiate (gachaResultGamobject);
		gachaResultPanel.name = "newNpcPopup";
		gachaResultPanel.transform.parent = GameObject.Find ("coreContainer").gameObject.transform;
		gachaResultPanel.transform.localScale = Vector3.one;
		gachaResultPanel.transform.localPosition = Vector3.zero;
		gachaResultPanel.GetComponent<UIPanel> ().alpha = 0.6f;
		gachaResultPanel.layer = 11;
		gachaResultPanel.GetComponent<UIPanel> ().depth = 132;
		GachaResult script = gachaResultPanel.GetComponent<GachaResult> ();
		script.isQuestResult = true;
		script.callBackFun = this.popUpNewNpcCallBack;
		if (isGacha) {
			script.SetCharacter (newCardItem.itemGachaData);
		} else {
			// A drop entry is turned into a character through player_npc_character_id and flagged
			// is_new before display.
			BEPlayerCharacterInfo info = BEPlayerCharacterInfo.CharacterInfoFromID (newCardItem.itemData.player_npc_character_id);
			info.is_new = true;
			script.SetCharacter (info);
		}
		// The panel starts at alpha 0.6 and fades to 1 over 4 s.
		HOTween.To(gachaResultPanel.GetComponent<UIPanel>(),4f,new TweenParms().Prop("alpha",1f));
		// With questresultMain set, the rows are hidden, popupBg is made opaque and raised, and
		// the panel and main are deactivated 1 s later. Without it, popupBg is made transparent.
		if (questresultMain != null) {
			showOrHideItem (false);
			if (SceneController.GetInstance ().popupBg != null) {
				SceneController.GetInstance ().popupBg.GetComponent<UISprite> ().alpha = 1f;
				SceneController.GetInstance ().popupBg.GetComponent<UIPanel> ().depth = 155;
			}
			Invoke ("hideQuestMain", 1f);
		} else {
			if (SceneController.GetInstance ().popupBg != null) {
				SceneController.GetInstance ().popupBg.GetComponent<UISprite> ().alpha = 0f;
			}
		}
	}

	private void hideQuestMain ()
	{
		// The rows reactivated below stay invisible while this parent is inactive. They reappear
		// when popUpNewNpcCallBack reactivates the panel.
		gameObject.SetActive (false);
		questresultMain.SetActive (false);
		showOrHideItem (true);
		if (SceneController.GetInstance ().popupBg != null) {
			SceneController.GetInstance ().popupBg.GetComponent<UISprite> ().alpha = 0f;
			SceneController.GetInstance ().popupBg.GetComponent<UIPanel> ().depth = 109;
		}
	}

	private void showOrHideItem (bool value)
	{
		// Only the first addCount rows, the ones already inserted, are affected.
		for (int i = 0; i < addCount; i++) {
			itemList [i].SetActive (value);
		}
	}

	/// <summary>
	/// Sets popupBg alpha to 0.85, reactivates main, unitGrowth and this panel, and then resumes
	/// the insertion chain.
	/// </summary>
	private void popUpNewNpcCallBack (bool sccuess, object obj)
	{
		if (SceneController.GetInstance ().popupBg != null) {
			SceneController.GetInstance ().popupBg.GetComponent<UISprite> ().alpha = 0.85f;
		}
		if (questresultMain != null) {
			questresultMain.SetActive (true);
		}
		if (unitGrowth != null) {
						unitGrowth.SetActive(true);
				}
		this.gameObject.SetActive (true);
		checkHasGoon ();
	}

	void OnDestroy ()
	{
		startIndex=0;
		endIndex=0;
	}
}
