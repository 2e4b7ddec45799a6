/*
 * Result popup for a medal exchange. Init must be called first to store the response and show the
 * reward name. Start then passes the response's medal list to the MedalExchange scene for
 * refreshing. OnMessageBox closes the popup, opens the gift list and sets the scene's refreshFlag.
 */
using UnityEngine;
using Game.Scene.Common;

public class MedalExchangeResult : MonoBehaviour 
{
	public UILabel rewardName;
	
	private Game.BusinessEntities.BELMedalExchangeResponse response;
	
	
	void Start () 
	{
		AndroidPopupBackCheck androidCheck = gameObject.AddMissingComponent<AndroidPopupBackCheck>();
		androidCheck.EventTriggerDleCallback = new AndroidPopupBackCheck.EventTriggerDle(CancelBtnClicked);			
		
		MedalExchange scene = FindObjectOfType(typeof(MedalExchange)) as MedalExchange;
		// This relies on Init having stored the response before Start runs.
		scene.RefreshMedalList(response.medal_list);
		
	}
	
	public void Init(Game.BusinessEntities.BELMedalExchangeResponse res)
	{
		response = res;
		rewardName.text = res.reward_name;
	}
	
	
	private void CancelBtnClicked()
	{
		OnClose();
	}
	
	public void OnClose()
	{
		Destroy(gameObject.AddMissingComponent<AndroidPopupBackCheck>());
		SceneController.GetInstance().ClosePopup(false);		
	}
	
	public void OnMessageBox()
	{
		OnClose();
		GameObject scene = (GameObject)Instantiate(Resources.Load("prefab/MyPageGiftList"));
        scene.name = "MyPageGiftList";
        SceneController.GetInstance().PushPrefabWithName(scene,Game.Language.LanguageJP.MyPage_Gift_List_Title, false);
        SceneController.GetInstance().SetSelectdViewVisible(false);	
		
		MedalExchange scene1 = FindObjectOfType(typeof(MedalExchange)) as MedalExchange; 
		// The flag is set on the existing MedalExchange scene after the gift list has been pushed.
		scene1.refreshFlag = true;
	}
}
