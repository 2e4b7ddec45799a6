/*
 * Popup that compares the key items a quest requires with how many the player holds, taken from
 * sign-in data. SetQuest fills both labels, then shows either the not-enough text with an OK
 * button, or confirm and cancel buttons. Confirm sends an unlock request; on success the popup
 * closes and the result goes to delegateFunction.
 */
using UnityEngine;
using System.Collections;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Api.Model.PlayerSignIn;
namespace Game.Scene.Quest
{	
	public class QuestSpecialKeyNotEnoughPopup : MonoBehaviour {
		public delegate void QuestSpecialKeyPopupUnlocked(bool succeed,object response);
		public QuestSpecialKeyPopupUnlocked delegateFunction;
		public UILabel requiredAmount;
		public UILabel gainedAmount;
		public GameObject notEnoughText;
		public GameObject okButton;
		public GameObject cancelButton;
		public GameObject confirmButton;
		BEQuest myQuest;
		public void SetQuest(BEQuest quest){
			myQuest=quest;
			requiredAmount.text=quest.require_quest_key_item_num.ToString();
			// If no held item matches the quest's key item, gainedAmount keeps its existing text,
			// which is then parsed below.
			foreach (System.Collections.DictionaryEntry data in Game.GlobalData.PlayerData.playerSignInResponseData.player_quest_key_item_hb) {
				PlayerQuestkeyItem item=data.Value as PlayerQuestkeyItem;
				if (item.m_quest_key_item_id==quest.m_quest_key_item_id) {
					gainedAmount.text=item.amount.ToString();
					break;
				}

			}
			// The comparison re-parses the label texts, so both must hold integers. For example,
			// required 3 and held 2 shows the text and OK; held 3 shows confirm and cancel.
			notEnoughText.SetActive((int.Parse(requiredAmount.text)>int.Parse(gainedAmount.text)));
			okButton.SetActive((int.Parse(requiredAmount.text)>int.Parse(gainedAmount.text)));
			confirmButton.SetActive((int.Parse(requiredAmount.text)<=int.Parse(gainedAmount.text)));
			cancelButton.SetActive((int.Parse(requiredAmount.text)<=int.Parse(gainedAmount.text)));
		}
		// Use this for initialization
		void Start () {
			// The Android back key closes the popup, just like OK.
			NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventTriggerDleCallback=ClickedOKButton;
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		public void ClickedOKButton(){
			SceneController.GetInstance().ClosePopup(false);
		}
		public void ClickedConfirmButton(){
			BELGeneralAPILogic.FunctionDel function=UnlockSucceed;
			BELUnlockQuestWithKeyLogic APIlogic=this.gameObject.AddComponent<BELUnlockQuestWithKeyLogic>();	
			APIlogic.quest=myQuest;
			APIlogic.functionDel=function;
			APIlogic.launch=true;
		}
		public void UnlockSucceed(bool succeed,object response){
			// On failure the popup stays open and the delegate is not called.
			if (succeed) {
				SceneController.GetInstance().ClosePopup(false);	
				if (delegateFunction!=null) {
					delegateFunction(succeed,response);
				}
			}
		}
	}
}
