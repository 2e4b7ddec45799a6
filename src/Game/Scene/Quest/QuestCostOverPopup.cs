/*
 * Popup with two buttons: each closes the popup first, and only the party button then invokes
 * popupClickedEvent, when one is set.
 */
using UnityEngine;
using Game.Scene.Common;

namespace Game.Scene.Quest
{
	public class QuestCostOverPopup : MonoBehaviour {

		[HideInInspector]
		public PartyButtonClickedCallback popupClickedEvent;
		
		// Use this for initialization
		public void Start () 
		{
		
		}
		
		public void OnClickPartyBtn()
		{
			SceneController.GetInstance().ClosePopup (false);
			if(popupClickedEvent != null){
				popupClickedEvent();
			}
		}
		
		public void OnClickCloseBtn()
		{
			SceneController.GetInstance().ClosePopup (false);
		}

		public delegate void PartyButtonClickedCallback();	
	}

}
