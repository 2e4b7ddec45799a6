/*
 * Shows the crusade results as pages of up to six rows between two bars, then a total-point popup.
 * setData reads the hunt list, and setStartAndEndIndex picks the next page, slides both clip
 * panels in and builds the rows off-screen at x = 800. insertToStage moves the rows in and starts
 * each row's count animation. When all rows are in, clickHandle opens the next page or, on the
 * last page, runs CheckHunterStageClear. endIndex and addCount carry state between pages.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Language;

public class CrusadeResultPanelScript : MonoBehaviour
{
	public GameObject topBar;
	public GameObject bottomBar;
	public UIPanel topPanel;
	public UIPanel bottomPanel;
	public UILabel nameText;
	public BELGeneralAPILogic.FunctionDel callBack;
	
	public UISprite iconImage;
	
	private QuestItemGetBaseScript newCardItem;
	
	private int startIndex;
	private int endIndex;
	private int itemCount;
	private int addCount;
	private float startY;
	
	private List<GameObject> itemList = new List<GameObject>(); 
	private int len = 6;
	private int setHeight = 125;
	
	private List<HunterQuestHuntInfo> itemDataList;
	
	private bool isCanClick;
	
	
	//是否是一键完成
	private bool isSkip;
	
	//是否要到下一页
	private bool isSplit;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	private void setStartAndEndIndex(){
		cleanItemList();
		// The page starts where the last one ended, and endIndex is 0 before the first call. With
		// 14 rows the pages are 0–6 and 6–12 (both split), then 12–14 (not split, two rows).
		startIndex = endIndex;
		if(startIndex + 6 < itemDataList.Count){
			endIndex = startIndex + 6;
			isSplit = true;
		}else{
			endIndex = itemDataList.Count;
			isSplit = false;
		}
		itemCount = endIndex - startIndex;
		
		// Both panels are shifted sideways first so that startAction can slide both clips back
		// to 0.
		topPanel.clipOffset = new Vector2(680, 0);
		bottomPanel.clipOffset = new Vector2(664, 0);
		startAction();
		topMoveCompletedHandle();
	}
	
	public void setData() {
		itemDataList = BattleEnemyDropManager.hunter_quest_info.hunter_quest_hunt_info;

		setStartAndEndIndex();
	}
	
	private void startAction ()
	{
		// With len 6 and setHeight 125, integer math gives 375, so the bars sit at y = 425 and y =
		// -425.
		topBar.transform.localPosition = new Vector3 (0, len * setHeight / 2 + 50, 0);
		HOTween.To(topPanel, 0.8f, new TweenParms()
			.Prop("clipOffset", new Vector2(0, 0)));

		bottomBar.transform.localPosition = new Vector3 (0, -len * setHeight / 2 - 50, 0);
		HOTween.To(bottomPanel, 0.8f, new TweenParms()
			.Prop("clipOffset", new Vector2(0, 0)));
		
	}
	
	void topMoveCompletedHandle ()
	{
		MyDebug.Log("CrusadeResultPanelScript topMoveCompletedHandle");
		// startY is 313, so the rows land at 313, 188, 63, -62, -187 and -312.
		startY = len * setHeight / 2 - 62;

		int c = 0;
		for (int a = startIndex; a < endIndex; a++) {
			GameObject resultItemScript = (GameObject)GameObject.Instantiate(Resources.Load("prefab/CrusadeResultItem"));
			resultItemScript.GetComponent<CrusadeResultItemScript>().setData(itemDataList[a]);
			resultItemScript.transform.parent = gameObject.transform;
			resultItemScript.transform.localPosition = new Vector3 (800, startY - c * setHeight, 0);
			c += 1;
			itemList.Add(resultItemScript);
		}

		Invoke ("insertToStage", 0.2f);
	}
	
	//添加物品
	void insertToStage ()
	{
		if (addCount < itemList.Count) {
			new CriAtomSourceCreator().CreateSE("SE_010021");
			GameObject _item = itemList [addCount];
			_item.transform.localScale = Vector3.one;
			_item.GetComponent<CrusadeResultItemScript>().playEffect();
			addCount++;
			
			if(isSkip){
				_item.transform.localPosition = new Vector3(-30, _item.transform.localPosition.y, 0);
				_item.GetComponent<CrusadeResultItemScript>().changeText(isSkip);
			}else{
				
				// The row is passed as a tween parameter so moveCompleted can find it and start
				// its count animation after the 0.3-second slide.
				HOTween.To(_item.transform, 0.3f, new TweenParms()
				.Prop("localPosition", new Vector3(-30, _item.transform.localPosition.y, 0))
				.OnComplete(moveCompleted, _item));
			}
			checkHasGoon();
		}
	}
	
	void moveCompleted (TweenEvent e)
	{
		GameObject _preItem = ((object[]) e.parms) [0] as GameObject;
		CrusadeResultItemScript _script = _preItem.GetComponent<CrusadeResultItemScript>();
		if(_script != null){
			_script.changeText(isSkip);
		}
	}
	
	//检测下一个是否出现
	void checkHasGoon(){
		// Without skip the next row is inserted at once through recursion, so all rows start their
		// slides in the same frame; with skip each row follows 0.1 seconds later. After the last
		// row, clicks are accepted.
		if (addCount < itemList.Count) {
			if(isSkip){
				Invoke ("insertToStage", 0.1f);
			}else{
				insertToStage();
			}
		} else {
			isCanClick = true;
		}
	}
	
	//控制点击
	public void clickHandle ()
	{
		// The flag is cleared before acting, so further clicks are ignored until the next page has
		// fully entered.
		if (isCanClick) {
			isCanClick = false;
			if(!isSplit){
				//最后一排完成后
				CheckHunterStageClear();
			}else{
				setStartAndEndIndex();
			}
		}
	}
	
	void CheckHunterStageClear ()
	{
		
		// The stage-clear flag is consumed here. The effect is put on layer 12, and the point
		// popup appears only after the player clicks to close the effect.
		if(PlayerSceneData.GetInstance().isHunterClear){
			PlayerSceneData.GetInstance().isHunterClear = false;
			new CriAtomSourceCreator().CreateJINGLE("JIN_SCOUT_RARITY2",false,true);
			EffectManager.Instance.InstantiateEffect("efyui_3012", new Vector3(0, 40, 0), Vector3.one, gameObject.transform, delegate(GameObject effectObj) {
				Utils.SetGameObjLayer(effectObj.transform,12);
				Utils.CreateGameObjectClickClose(() => {
					GameObject.Destroy (effectObj);
					SceneController.GetInstance().ShowMessagePopup(LanguageJP.PopupTitle_GetPoint_Title, LanguageJP.PopupTitle_GetPoint_Message + "\n\n[ff612a]" +BattleEnemyDropManager.hunter_quest_info.current_player_total_point.ToString("N0") + "pt[-]", LanguageJP.MyPage_Gift_Detail_OK, GetPointCloseCallBack, false, 30, default(Color));
					if (SceneController.GetInstance().popupBg != null) {
						// Depth 150 lifts the popup background; GetPointCloseCallBack restores it.
						SceneController.GetInstance().popupBg.GetComponent<UIPanel> ().depth = 150;
					}
				});

			});
		}else{
			SceneController.GetInstance().ShowMessagePopup(LanguageJP.PopupTitle_GetPoint_Title, LanguageJP.PopupTitle_GetPoint_Message + "\n\n[ff612a]" + BattleEnemyDropManager.hunter_quest_info.current_player_total_point.ToString("N0") + "pt[-]", LanguageJP.MyPage_Gift_Detail_OK, GetPointCloseCallBack, false, 30, default(Color));
			if (SceneController.GetInstance().popupBg != null) {
				SceneController.GetInstance().popupBg.GetComponent<UIPanel> ().depth = 150;
			}
		}


		if(!isSkip){
			isSkip = true;
		}
	}
	
	public void GetPointCloseCallBack(Game.Scene.PopupButtonType button)
	{
		if (SceneController.GetInstance().popupBg != null) {
			SceneController.GetInstance().popupBg.GetComponent<UIPanel> ().depth = 109;//返回之前的depth
		}
		// The owner can take over teardown through callBack; without one the panel destroys
		// itself.
		if (callBack != null) {
			callBack(true,gameObject);
		} else {
			GameObject.Destroy (gameObject);
		}
	}
	
	private void cleanItemList(){
		// Rows are removed from the front and destroyed; resetting addCount lets insertToStage
		// start again at the new page's first row.
		while(itemList.Count > 0){
			GameObject _item = itemList[0];
			itemList.RemoveAt(0);
			if(_item != null){
				GameObject.Destroy(_item);
			}
		}
		addCount = 0;
	}
}
