/*
 * Maps the Escape key (the Android back button) during battle to the matching menu action, but
 * only while the scene controller reports a popup. A visible AndroidPopupBackCheck among the
 * parent's children handles the key first. Otherwise an open upgrade purchase list absorbs it, an
 * open quest menu acts on it according to its state, and failing those the battle menu is shown.
 */
using UnityEngine;
using Game.Scene.Quest;

public class BattleEscapeManager : MonoBehaviour {

	private BattleQuestMenuScript battleQuestMenuScript;
	private BattleUIManager battleUIManager;

	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape) && Game.Scene.Common.SceneController.GetInstance().CheckHasPopup())
		{
			
			AndroidPopupBackCheck handler = transform.parent.GetComponentInChildren<AndroidPopupBackCheck>();
			if (handler != null && handler.gameObject.activeSelf)
			{
				handler.OnBackKeyDown();
			}
			else
			{
				GameObject upgradePurchaseListObj = GameObject.Find("upgradePurchaseList_battle(Clone)");
				if (upgradePurchaseListObj != null)
				{
					return;	
				}
				
				GameObject battleQuestMenu = GameObject.Find("battleQuestMenu");
				if(battleQuestMenu != null){
					// The script reference is kept in a field, so it still points to the last menu
					// found even in frames where the menu object is missing.
					battleQuestMenuScript = GameObject.Find("battleQuestMenu").GetComponent<BattleQuestMenuScript>();
				}
				
				battleUIManager = gameObject.GetComponent<BattleUIManager>();
					
				if(battleQuestMenuScript != null && battleQuestMenuScript.isON){
					
					// A plain pause resumes. A visible payment panel is cancelled. A lost battle
					// with no popup quits. Anything else cancels the popup.
					if(!battleQuestMenuScript.isLose && !battleQuestMenuScript.isPopup && !BattleState.battleIsLosed){
						
						battleQuestMenuScript.ClickedResume();
						
					}else if(battleQuestMenuScript.paymentConfirmPanel.activeSelf){
						
						battleQuestMenuScript.OnPaymentCancle();
					
					}else if(!battleQuestMenuScript.isPopup){
						
						battleQuestMenuScript.ClickedQuit();
					
					}else{
						
						battleQuestMenuScript.CancelOnClickHandler(null);
					
					}
					
				}else{
					
					battleUIManager.ShowMenuHandler();
					
				}
				
			}
			
		}
		
	}
	
}
