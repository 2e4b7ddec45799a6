/*
 * Lets the player look up another player by numeric ID. SearchBtnClicked rejects empty input, the
 * player's own ID, and text that does not parse as Int64. It then launches a BELFriendSearchLogic
 * with the typed text. FriendSearchCallback opens a FriendInfo popup marked NotFriend, or an error
 * popup. Every error popup closes through ErrorPopupCallback, which also clears the input. The
 * copy and paste buttons go through an Android Java clipboard helper called on the current Unity
 * activity.
 */
using System;
using UnityEngine;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Game.Api.Model;

namespace Game.Scene.Friend
{
	public class FriendSearch : MonoBehaviour {
	
		public UILabel selfId;
		public UIInput friendId;
		public UILabel inputCount;
		
		/// <summary>
		/// The player's own ID as text. It is compared against the raw input and is the value
		/// copied to the clipboard.
		/// </summary>
		private string myselfId;
		
		void Start () {
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			SceneController.GetInstance().onMoveInStart += this.ViewMoveInStart;
			
			BEPlayerInfo info = BEPlayerInfoManager.GetPlayerInfo(true);
			// For a numeric value the custom format fills digits from the right with two literal
			// spaces between the groups. So 1234567890 gives "12345  67890", and 12345678 gives
			// "123  45678".
			selfId.text = String.Format("{0:#####  #####}", Constants.PlayerComplicateId);
			myselfId = info.complicateID.ToString();
			// Sets the character counter for the field's starting value.
			onInputChange();
		}
		
		public void SearchBtnClicked()
		{
			if(String.IsNullOrEmpty(friendId.value))
			{
				SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.PopupTitle_FriendIdSearch, LanguageJP.PopupMessage_NeedInputID, ErrorPopupCallback);
				return;
			}
			
			if(friendId.value.Equals(myselfId))
			{
				SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.PopupTitle_FriendIdSearch, LanguageJP.PopupMessage_NeedOtherID, ErrorPopupCallback);
				return;
			}
			
			long tmp = 0;
			// TryParse rejects non-digit text and values outside the Int64 range. The parsed
			// number itself is not used, because the logic gets the original text.
			bool isNumber = Int64.TryParse(friendId.value, out tmp);
			
			if(isNumber)
			{	
				BELFriendSearchLogic logic = gameObject.GetComponent<BELFriendSearchLogic>();
				if ( logic == null){
					logic = gameObject.AddComponent<BELFriendSearchLogic>();
				}
				logic.complicateId 	= friendId.value;
				logic.functionDel 	= FriendSearchCallback;
				logic.launch		= true;		
			}
			else 
			{
				SceneController.GetInstance().ShowMessagePopup(PopupType.PopupOK, LanguageJP.PopupTitle_FriendIdSearch, LanguageJP.PopupMessage_InputMustBeNumber, ErrorPopupCallback);
			}
		}
		
		public void FriendSearchCallback(bool succeed, object obj)
		{
			if(succeed)
			{
				BEFriendInfo f = obj as BEFriendInfo;
				GameObject prefabFriend = (GameObject) Instantiate(Resources.Load("prefab/FriendInfo"));
				prefabFriend.name = "friendInfo";
				prefabFriend.GetComponent<FriendInfo>().friendType = FriendType.NotFriend;
				prefabFriend.GetComponent<FriendInfo>().SetFriend(f);
				SceneController.GetInstance().PushInWindowPopup(prefabFriend, new Vector3(0, 0, -1), new Vector3(1,1,1), LanguageJP.FriendDetail_Title);
			}
			else
			{
				Response msg = obj as Response;
				if(msg != null)
				{
					ShowFriendErrorMessage.Show(LanguageJP.PopupTitle_FriendIdSearch, msg, ErrorPopupCallback);
				}
			}
		}
		
		public void ErrorPopupCallback(PopupButtonType buttonType)
		{
			// The field is cleared on every error dismissal, including after the empty-input and
			// own-ID checks.
			friendId.value = String.Empty;
			SceneController.GetInstance().ClosePopup();
		}
		
		// 运行时复制id
		public void OnCopyBtnClicked()
		{
			ClipboardSet(myselfId);
		}
		
		private void ClipboardSet(String str)
		{
			// Goes through Unity's Android Java bridge, so copying and pasting work only in an
			// Android build.
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass jlt = new AndroidJavaClass("com.dalbenor.ClipboardUtil");
			jlt.CallStatic("copyToCB", new object[] {str, ajo});
		}
		
		// 运行时粘贴
		string Clipboardget()
		{
			string str = String.Empty;
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass jlt = new AndroidJavaClass("com.dalbenor.ClipboardUtil");
			str = jlt.CallStatic<string>("getFromCB", new object[] {ajo});
			return str;
		}
		
		public void OnPastBtnClicked()
		{
			friendId.value = Clipboardget();
		}
		
		public void onInputChange()
		{
			// Shows the current length against the field's limit, for example "7/12" for seven
			// characters with a limit of 12.
			inputCount.text = string.Format("{0}/{1}", friendId.value.Length, friendId.characterLimit); 
		}
		
		public void ViewMoveInStart(GameObject go)
		{
			if (go != gameObject) 
			{
				return ;
			}
		}
		
		private void OnDestroy() 
		{
			// Unsubscribing is skipped when the shared SceneController no longer exists.
			if (SceneController.sharedInstance == null) 
			{
				return;
			}
			SceneController.GetInstance().onMoveInStart -= this.ViewMoveInStart;
		}
	}
}
