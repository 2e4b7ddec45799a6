/*
 * Shows pending friend requests on two tabs: Receive, which holds requests to approve, and Send,
 * which holds requests this player made. ListStatus holds the active tab. Each tab has its own
 * cached list, filled by OnFriendListLoaded from BELFriendListLogic results. The visible rows in
 * friendRequestItemList are always rebuilt from the active tab's cache. Tab clicks change
 * ListStatus, restyle the tabs through changeBtnBg, and either reuse the cache or fetch it. Start
 * subscribes to SceneController.onMoveInStart and OnDestroy unsubscribes. Each move-in after the
 * first fetches the active tab again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;

namespace Game.Scene.Friend
{
	public class FriendRequestList : MoveAble {
	
		// Object List Of Friends
		public UIGrid scrGrid;
		public UISprite applyBtn;
		public UIScrollView scrollView;
		public UISprite approvalBtn;
		/// <summary>
		/// Found in Awake under the child "noFriend". It is shown only when the active tab ends up
		/// with no rows.
		/// </summary>
		protected UISprite noFriend;
		
		/// <summary>
		/// isFirstLaunch skips the reload on the first move-in because Start already requested the
		/// list; isFristTime makes the Send tab fetch its data on first open, or later while no list
		/// is cached.
		/// </summary>
		private bool isFirstLaunch = true;
		private bool isFristTime = true;
		
		/// <summary>
		/// Null until a load for that tab succeeds. The 'as' cast also stores null when the result
		/// is not a List&lt;BEFriendInfo&gt;.
		/// </summary>
		private List<BEFriendInfo> friendApplyList;
		private List<BEFriendInfo> friendApprovalList;
		
		/// <summary>
		/// Rows now on screen, in top-to-bottom order. The same list instance is handed to the
		/// GALDETRAGrid in InitializeFriendList.
		/// </summary>
		private List<GameObject> friendRequestItemList;
		
		// status = 1 ApplyList
		// status = 0 ApprovalList
		private FriendStatus ListStatus;
		
		/// <summary>
		/// Awake runs before Start, so the Receive default and the empty row list exist before
		/// Start's first RequestFriendList reads them.
		/// </summary>
		void Awake()
		{
			ListStatus = FriendStatus.Receive;
			noFriend = gameObject.transform.FindChild("noFriend").gameObject.GetComponent<UISprite>();
			noFriend.gameObject.SetActive(false);
			friendRequestItemList = new List<GameObject>();
		}
		
		void Start()
		{
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			RequestFriendList();
			AddMoveEventHandler();
			changeBtnBg();
			UIEventListener.Get(applyBtn.gameObject).onClick = onApplyBtnClick;
			UIEventListener.Get(approvalBtn.gameObject).onClick = onApprovalBtnClick;
		}
		
		public override void AddMoveEventHandler()	
		{
			SceneController.GetInstance().onMoveInStart += this.ViewMoveInStart;
		}
		
		public override void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -= this.ViewMoveInStart;
		}
		
		private void onApplyBtnClick(GameObject button)
		{
			ListStatus = FriendStatus.Send;
			
			// 数据 是第一次获取直接跳转，否则刷新列表
			if(isFristTime || friendApplyList == null)
			{
				RequestFriendList();
				isFristTime = false;
			}
			else 
			{
				ClearItemList();
				InitializeFriendList();
			}
			
			changeBtnBg();
		}
		
		/// <summary>
		/// Switching to Receive reuses the list loaded in Start or by the latest refresh, and
		/// fetches it only while none was loaded.
		/// </summary>
		private void onApprovalBtnClick(GameObject button)
		{
			ListStatus = FriendStatus.Receive;
			ClearItemList();
			changeBtnBg();
			if(friendApprovalList == null)
			{
				RequestFriendList();
				return;
			}
			InitializeFriendList();
		}
		
		private void changeBtnBg()
		{
			string selected = "list_tab_hover";
			string unSelect = "list_tab";
			Color HoverColor = new Color(0.0f, 0.9843137f, 0.9254902f);
			Color Color = UnityEngine.Color.white;
			
			applyBtn.spriteName = ListStatus == FriendStatus.Send ? selected : unSelect;
			// Disabling the collider on the selected tab stops clicks on the tab already shown.
			// Only the other tab stays clickable.
			applyBtn.GetComponent<BoxCollider>().enabled = ListStatus != FriendStatus.Send;
			applyBtn.MakePixelPerfect();
			applyBtn.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = 
				ListStatus == FriendStatus.Send ? HoverColor : Color;
			
			approvalBtn.spriteName = ListStatus == FriendStatus.Receive ? selected : unSelect;
			approvalBtn.GetComponent<BoxCollider>().enabled = ListStatus != FriendStatus.Receive;
			approvalBtn.MakePixelPerfect();
			approvalBtn.transform.FindChild("buttonTitle").GetComponent<UILabel>().color = 
				ListStatus == FriendStatus.Receive ? HoverColor : Color;
		}
		
		private void InitializeFriendList()
		{
			if(ListStatus == FriendStatus.Receive)
			{
				for(int i = 0; i < friendApprovalList.Count; i++)
				{
					BEFriendInfo info = friendApprovalList[i];
					if (info == null) 
					{
						continue;
					}
					
					GameObject tmp = (GameObject) Instantiate(Resources.Load("prefab/FriendRequestItem"));
					tmp.name = "friendRequestItem" + i;
		    		tmp.transform.parent = scrGrid.transform;
		    		tmp.transform.localScale = new Vector3(1, 1, 1);
		    		// The y offset comes from the rows already added, not from i, so null entries
		    		// leave no gap. For [a, null, b], a sits at 0 and b at -170, yet b is named
		    		// friendRequestItem2.
		    		tmp.transform.localPosition = new Vector3(0, -(friendRequestItemList.Count) * 170f, 0);
					
					tmp.GetComponent<FriendRequestItem>().SetFriendInfo(info, ListStatus);
					
					friendRequestItemList.Add(tmp);
				}
			}
			else 
			{
				for(int i = 0; i < friendApplyList.Count; i++)
				{
					BEFriendInfo info = friendApplyList[i];
					if (info == null) 
					{
						continue;
					}
					
					GameObject tmp = (GameObject) Instantiate(Resources.Load("prefab/FriendRequestItem"));
					tmp.name = "friendRequestItem" + i;
		    		tmp.transform.parent = scrGrid.transform;
		    		tmp.transform.localScale = new Vector3(1, 1, 1);
		    		tmp.transform.localPosition = new Vector3(0, -(friendRequestItemList.Count) * 170f, 0);
					
					tmp.GetComponent<FriendRequestItem>().SetFriendInfo(info, ListStatus);
					
					friendRequestItemList.Add(tmp);
				}
			}
			
			// The count is 0 when the cached list is empty or every entry in it is null.
			if(friendRequestItemList.Count == 0) 
			{
				noFriend.gameObject.SetActive(true);
				if(ListStatus == FriendStatus.Receive)
				{
					noFriend.transform.FindChild("top").GetComponent<UILabel>().text = LanguageJP.List_NoItem_Text;
				}
				else 
				{
					noFriend.transform.FindChild("top").GetComponent<UILabel>().text = LanguageJP.List_NoItem_Text;
				}
			}
			else 
			{
				noFriend.gameObject.SetActive(false);
			}
			
			scrGrid.GetComponent<GALDETRAGrid>().MChildren = friendRequestItemList;
		}
		
		public void RequestFriendList()
		{
			ClearItemList();
			
			BELFriendListLogic logic = gameObject.GetComponent<BELFriendListLogic>();
			if (logic == null) {
				logic = gameObject.AddComponent<BELFriendListLogic>();
			}
			logic.isPendingList = true;
			// The tab is copied into a local first because a lambda that read ListStatus directly
			// would see the tab active when the response arrives, not the one requested.
			FriendStatus requestedStatus = ListStatus;
			logic.functionDel 	= (succeed, obj) => OnFriendListLoaded(requestedStatus, succeed, obj);
			// The server is asked for the tab that is active now; the callback stores the result
			// under that same tab.
			logic.friend_status = (int)ListStatus;
			logic.launch		= true;
		}
		
		/// <summary>
		/// Files the result under whichever tab is active when it is called, not the one active
		/// when the request was sent.
		/// </summary>
		public void FriendListCallback(bool succeed, object obj)
		{
			OnFriendListLoaded(ListStatus, succeed, obj);
		}
		
		private void OnFriendListLoaded(FriendStatus status, bool succeed, object obj)
		{
			if(succeed) 
			{
				if(status == FriendStatus.Receive)
				{
					friendApprovalList = (obj as List<BEFriendInfo>);
				}
				else 
				{
					friendApplyList = (obj as List<BEFriendInfo>);
				}
				// When the user has switched tabs in the meantime, only the cache is updated, and
				// it is shown on the next switch. On failure both the cache and the rows are left
				// as they were.
				if(status == ListStatus)
				{
					ClearItemList();
					InitializeFriendList();
				}
			}
		}
		
		private void ClearItemList()
		{
			// The scroll view is looked up again on every clear, replacing whatever reference was
			// there before.
			scrollView = gameObject.transform.FindChild("Scroll View").gameObject.GetComponent<UIScrollView>();
			float sy = scrollView.transform.localPosition.y;
			float oy = scrollView.GetComponent<UIPanel>().clipOffset.y;
			for(int i = 0; i < friendRequestItemList.Count; i++)
			{
				GameObject tmp = friendRequestItemList[i];
				Destroy(tmp);
			}
			// With more than 4 rows and a scrolled view, the panel shifts by one 170-unit row
			// height instead of going back to the top. For sy -300 and oy 300, the position
			// becomes -470 and the clip offset 470.
			if(friendRequestItemList.Count > 4 && sy != 0)
			{
				scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, oy + 170);
				scrollView.transform.localPosition = new Vector3(0, sy - 170, 0);
			}
			else 
			{
				scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
				scrollView.transform.localPosition = new Vector3(0, 0, 0);
			}
			// Unity's Destroy is deferred to the end of the frame, so the old rows still exist for
			// the rest of this frame while the list is already empty.
			friendRequestItemList.Clear();
		}
		
		public void ViewMoveInStart(GameObject go)
		{
			// onMoveInStart fires for every view that moves in, so only this object's own move-in
			// is handled.
			if (go != gameObject) 
			{
				return ;
			}
			
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false);
			
			if (isFirstLaunch)
			{
				isFirstLaunch = false;
			} 
			else 
			{
				RequestFriendList();
			}
		}
		
		void OnDestroy() 
		{
			for(int i = 0; i < friendRequestItemList.Count; i++)
			{
				GameObject tmp = friendRequestItemList[i];
				Destroy(tmp);
			}
			
			friendRequestItemList.Clear();
			
			// Unsubscribing is skipped when the shared SceneController no longer exists.
			if (SceneController.sharedInstance == null) 
			{
				return;
			}
			
			RemoveMoveEventHandler();
		}
		
	}
}
