/*
 * Shows one pending friend request as a row, in one of two modes chosen by the FriendStatus passed
 * to SetFriendInfo. In Receive mode the row has confirm and refuse buttons. Both buttons go
 * through FriendApproval, which sends a BELFriendApprovalLogic with isAccepted as the answer. In
 * any other mode only a delete button shows. After a confirm popup it sends a
 * BELFriendCancelLogic. A successful result shows an OK popup. SuccessPopupCallback then closes it
 * and asks the FriendRequestList on "requestList" to reload. The friendInfo, itemStatus and
 * isAccepted fields are set before the requests that read them.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;
using Game.Api.Model;
using Game.Scene.Unit;

namespace Game.Scene.Friend
{
	public class FriendRequestItem : MonoBehaviour {
	
		public UILabel friendName;
		public UILabel friendTime;
		public UILabel lvLabel;
		public UILabel description; 
		
		// Button 
		public GameObject confirmBtn;
		public GameObject deleteBtn;
		public GameObject approvalLable;
		
		//button text
		private UILabel confirmBtnLable;
		private UILabel deleteBtnLable;
		
		private BEFriendInfo friendInfo;
		/// <summary>
		/// Set by the button handlers before FriendApproval runs and read again in
		/// FriendApprovalCallback to pick the message, so it has to hold the same value until the
		/// response arrives.
		/// </summary>
		private bool isAccepted;
		/// <summary>
		/// Chosen in SetFriendInfo. It decides which buttons show and whether the delete button
		/// refuses straight away or asks first.
		/// </summary>
		private FriendStatus itemStatus;
		
		void Start () 
		{
			approvalLable.SetActive(false);
		}
		
		public void SetFriendInfo(BEFriendInfo info, FriendStatus status) 
		{
			itemStatus = status;
			// set button text and active button;
			confirmBtnLable = gameObject.transform.FindChild("confirm/Label").gameObject.GetComponent<UILabel>();
			deleteBtnLable  = gameObject.transform.FindChild("delete/Label").gameObject.GetComponent<UILabel>();
			
			friendInfo = info;
			description.text = info.display_comment;
			friendName.text = info.name;
			lvLabel.text =string.Format("RANK {0}", info.level);
			friendTime.text = info.time;
			
			GameObject tmp = (GameObject) Instantiate(Resources.Load("prefab/ListItem"));
			tmp.name = "friendCharacter"; 
			tmp.transform.parent = gameObject.transform;
			tmp.transform.localScale = new Vector3(1, 1, 1);
			tmp.transform.localPosition = new Vector3(-222, -8, 0);
			ListItem mainCharacter = tmp.GetComponent<Game.Scene.Common.ListItem>();
			mainCharacter.SetItemData(info.mainCharacter , ItemType.Character, SortType.Level);
			mainCharacter.isSelected = false;
			mainCharacter.allowClick = true;
			mainCharacter.HidePartyIcon();
			mainCharacter.itemClickFunc = GotoDetail;
			
			if(itemStatus == FriendStatus.Receive)
			{
				confirmBtnLable.text = LanguageJP.FriendButtonTitle_Confirm;
				confirmBtn.SetActive(true);
				
				deleteBtnLable.text  = LanguageJP.FriendButtonTitle_Refuse;
				deleteBtn.SetActive(true);
			}
			else 
			{
				deleteBtnLable.text  = LanguageJP.FriendButtonTitle_Delete;
				// The delete button is moved into the confirm button's slot before the confirm
				// button is hidden, so the single button sits where confirm would be.
				deleteBtn.transform.localPosition = confirmBtn.transform.localPosition;
				confirmBtn.SetActive(false);
				mainCharacter.partyIcon.gameObject.SetActive(false);
			}
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		public void OnPressFriendCell()
		{
			
		}
		
		public void OnClickDeleteBtn()
		{
			// In Receive mode the delete button is a refusal. It goes to FriendApproval with
			// accepted false, and no confirm popup is shown first.
			isAccepted = false;
			
			if(itemStatus == FriendStatus.Receive)
			{
				FriendApproval();
			}
			else 
			{
				SceneController.GetInstance().ShowMessagePopup(PopupType.PopupButtonType, LanguageJP.PopupTitle_FriendRequest, LanguageJP.PopupMessage_FriendRefusal, friendCancel);
			}
		}
		
		private void friendCancel(PopupButtonType buttonType)
		{
			if(buttonType == PopupButtonType.ButtonTypeConfirm)
			{
				BELFriendCancelLogic logic = gameObject.GetComponent<BELFriendCancelLogic>();
				if (logic == null) {
					logic = gameObject.AddComponent<BELFriendCancelLogic>();
				}
				logic.functionDel 	= FriendCancelCallback;
				logic.targetPlayerId = friendInfo.id;
				logic.launch		= true;
			}
			
			// The popup closes whichever button was pressed. When confirm was pressed, the cancel
			// request has already been launched by this point.
			SceneController.GetInstance().ClosePopup();
		}
		
		public void OnClickConfirmBtn()
		{
			isAccepted = true;
			FriendApproval();
		}
		
		public void FriendApproval()
		{
			// Runs even on the Receive-mode button paths, where this row has opened no popup.
			SceneController.GetInstance().ClosePopup();
			
			BELFriendApprovalLogic logic = gameObject.GetComponent<BELFriendApprovalLogic>();
			if (logic == null) {
				logic = gameObject.AddComponent<BELFriendApprovalLogic>();
			}
			logic.functionDel 	= FriendApprovalCallback;
			logic.targetPlayerId = friendInfo.id;
			logic.accepted     =  isAccepted;
			logic.launch		= true;
		}
		
		/// <summary>
		/// A failed cancel shows nothing, and the popup stays as it was.
		/// </summary>
		public void FriendCancelCallback(bool succeed, object obj)
		{
			if(succeed) 
			{
				SceneController.GetInstance().ClosePopup();
				SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.PopupTitle_FriendRequest, LanguageJP.PopupMessage_FriendRequestCancel, SuccessPopupCallback);
			}

		}
		
		public void FriendApprovalCallback(bool succeed, object obj)
		{
			if(succeed) 
			{
				// Accepting always shows the confirm message. A refusal picks its message from
				// friendInfo.status: 0 gives PopupMessage_FriendRefusalConfirm, and any other
				// value, such as 2, gives PopupMessage_FriendRefusal_Result.
				if(isAccepted)
				{
					SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.PopupTitle_FriendRequest, LanguageJP.PopupMessage_FriendConfirm, SuccessPopupCallback);
				}
				else if(friendInfo.status == 0)
				{
					SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.PopupTitle_FriendRequest, LanguageJP.PopupMessage_FriendRefusalConfirm, SuccessPopupCallback);
				}
				else 
				{
					SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.PopupTitle_FriendRequest, LanguageJP.PopupMessage_FriendRefusal_Result, SuccessPopupCallback);
				}
			}
			else 
			{
				Response msg = obj as Response;
				if(msg != null)
				{
					ShowFriendErrorMessage.Show(LanguageJP.PopupTitle_FriendRequest, msg, ErrorPopupCallback);	
				}
			}
		}
		
		public void ErrorPopupCallback(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup();
		}
		
		public void SuccessPopupCallback(PopupButtonType buttonType)
		{	
			SceneController.GetInstance().ClosePopup();
			
			// Relies on an active object named "requestList" that carries the FriendRequestList,
			// so the list is reloaded after an accept, refuse or cancel.
			GameObject obj = GameObject.Find("requestList");
			FriendRequestList fl = obj.GetComponent<FriendRequestList>();
			fl.RequestFriendList();
		}
		
		public void GotoDetail(Common.ListItem item)
		{
			GameObject unitDetailPrefab = (GameObject) Instantiate(Resources.Load("prefab/UnitDetail"));
			unitDetailPrefab.name = "UnitDetail";
			UnitDetail detailScript = unitDetailPrefab.GetComponent<UnitDetail>();
			detailScript.isFriend = true;
			detailScript.SetCharacter(item.itemObject as BEPlayerCharacterInfo, false);
			SceneController.GetInstance().PushPrefabWithName(unitDetailPrefab, LanguageJP.UnitDetail_Tile);
		}
	}
}
