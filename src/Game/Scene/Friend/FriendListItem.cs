/*
 * Shows one friend as a list row: SetFriendInfo fills the labels from a BEFriendInfo and adds a
 * ListItem prefab as a child to show the friend's main character. Removing the friend runs as a
 * chain of callbacks. onFriendDeleteClicked opens a confirm popup, FriendRemovePopupCallback
 * launches a BELFriendRemovalLogic for friendInfo.id, and FriendRemoveCallback reports the result.
 * Closing the success popup makes the FriendList on the object named "friendList" request its data
 * again, so the removed row goes away. SetFriendInfo must run before removal is confirmed, because
 * it is the only place friendInfo is set.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Language;
using Game.BusinessEntities;
using Game.Scene.Unit;
using Game.Api.Model;

namespace Game.Scene.Friend
{
	public class FriendListItem : MonoBehaviour {
	
		public UILabel friendName;
		public UILabel friendLv;
		public UILabel friendTime;
		public UILabel friendDescription;
		public GameObject deleteBtn;
		
		private BEFriendInfo friendInfo;
		
		void Start () {
			
		}
		
		/// <summary>
		/// Each call instantiates another character child rather than reusing one. When allowClick
		/// is false, allowClick and itemClickFunc on the ListItem are left as the prefab set them.
		/// </summary>
		public void SetFriendInfo(BEFriendInfo info, bool allowClick)
		{
			friendInfo = info;
			friendName.text = info.name;
			friendLv.text = string.Format("RANK {0}", info.level);
			friendDescription.text = info.display_comment;
			
			GameObject tmp = (GameObject) Instantiate(Resources.Load("prefab/ListItem"));
			tmp.name = "friendCharacter"; 
			tmp.transform.parent = gameObject.transform;
			tmp.transform.localScale = new Vector3(1, 1, 1);
			// The fixed local offset is in the row's own units, so the character keeps its place
			// in the row wherever the row is placed.
			tmp.transform.localPosition = new Vector3(-222, -8, 0);
			friendTime.text = info.time;
			
			Game.Scene.Common.ListItem mainCharacter = tmp.GetComponent<Game.Scene.Common.ListItem>();
			mainCharacter.SetItemData(info.mainCharacter , ItemType.Character, SortType.Level);
			mainCharacter.isSelected = false;
			mainCharacter.HidePartyIcon();
			
			if(allowClick)
			{
				mainCharacter.allowClick = true;
				mainCharacter.itemClickFunc = GotoDetail;
			}
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		/// <summary>
		/// Opens the character detail screen for the tapped row. The 'as' cast gives null when
		/// itemObject is not a BEPlayerCharacterInfo, and that null is passed on unchanged.
		/// </summary>
		public void GotoDetail(Common.ListItem item)
		{
			GameObject unitDetailPrefab = (GameObject) Instantiate(Resources.Load("prefab/UnitDetail"));
			unitDetailPrefab.name = "UnitDetail";
			UnitDetail detailScript = unitDetailPrefab.GetComponent<UnitDetail>();
			detailScript.isFriend = true;
			detailScript.SetCharacter(item.itemObject as BEPlayerCharacterInfo, false);
			SceneController.GetInstance().PushPrefabWithName(unitDetailPrefab, LanguageJP.UnitDetail_Tile);
		}
			
		public void OnClickFriendCell()
		{
		}
		
		public void OnReleaseFriendCell()
		{
		}
		
		public void onFriendDeleteClicked ()
		{
			SceneController.GetInstance().ShowMessagePopup(PopupType.PopupButtonType, LanguageJP.PopupTitle_FriendRemove, LanguageJP.PopupMessage_FriendRemoveConfirmListItem, FriendRemovePopupCallback);
		}
		
		public void FriendRemovePopupCallback(PopupButtonType buttonType)
		{
			
			if (buttonType == PopupButtonType.ButtonTypeConfirm)
			{
				// The removal component is reused across confirmations. The callback and target id
				// are assigned before launch is set, so the request sees current values.
				BELFriendRemovalLogic logic = gameObject.GetComponent<BELFriendRemovalLogic>();
				if (logic == null) {
					logic = gameObject.AddComponent<BELFriendRemovalLogic>();
				}
				logic.functionDel 	= FriendRemoveCallback;
				logic.targetPlayerId = friendInfo.id;
				logic.launch		= true;
			}
			else
			{
				// Any button other than confirm only dismisses the popup, and no request is sent.
				SceneController.GetInstance().ClosePopup();
			}
		}
		
		public void FriendRemoveCallback(bool succeed, object obj)
		{
			if(succeed)
			{
				SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.PopupTitle_FriendRemove, LanguageJP.PopupMessage_FriendRemoveSuccess, FriendRemoveSuccessCallBack);
			}
			else
			{
				// A failure whose payload is not a Response shows no popup at all.
				Response msg = obj as Response;
				if(msg != null)
				{
					ShowFriendErrorMessage.Show(LanguageJP.FriendTopMenu_Request, msg, ErrorPopupCallback);	
				}
			}
		}
		
		public void ErrorPopupCallback(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup();
		}
		
		public void FriendRemoveSuccessCallBack(PopupButtonType buttonType)
		{
			SceneController.GetInstance().ClosePopup();
			
			// Finds the list by its object name, so the refresh relies on an active object called
			// "friendList" that has a FriendList component.
			GameObject obj = GameObject.Find("friendList");
			FriendList fl = obj.GetComponent<FriendList>();
			fl.RequestFriendList();
		}
	}
}
