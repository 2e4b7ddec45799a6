/*
 * Popup that shows another player and lets the user send them a friend request. SetFriend stores
 * the player and adds a FriendListItem header with its delete button hidden. The left button, and
 * Android back through AndroidPopupBackCheck, close the popup. The right button sends a request
 * with accepted true, and FriendApprovalCallback reports the result. Start sets the header and
 * subscribes ViewMoveInStart; OnDestroy unsubscribes it.
 */
using UnityEngine;
using Game.Scene.Unit;
using Game.MasterEntities;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Language;
using Game.Api.Model;

namespace Game.Scene.Friend
{
    public class FriendInfo : MonoBehaviour
    {
		public UISprite leftButton;
		public UILabel leftBtnTitle;
		public UISprite rightButton;
		public UILabel rightBtnTitle;

        /// <summary>
        /// Set by SetFriend and read by RightBtnClicked for the target id, so SetFriend must run
        /// before the right button is used.
        /// </summary>
        BEFriendInfo friend;

        [HideInInspector]
        public FriendType friendType;

        /// <summary>
        /// Becomes true only in RightBtnClicked and selects the success popup in
        /// FriendApprovalCallback.
        /// </summary>
        private bool isAccepted = false;

        void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            SceneController.GetInstance().SetHeaderText(LanguageJP.FriendDetail_Title);

			//移動開始
		    Game.Scene.Common.SceneController .GetInstance () .onMoveInStart += new Common.SceneController.OnMoveInStart ( this.ViewMoveInStart );

            // Android back is wired to LeftBtnClicked, so it closes the popup the same way the
            // left button does.
            this.gameObject.AddComponent<AndroidPopupBackCheck>().EventTriggerDleCallback = this.LeftBtnClicked;
        }

        public void SetFriend(BEFriendInfo info)
        {
            this.friend=info;

            GameObject listPrefab = (GameObject)Instantiate(Resources.Load("prefab/FriendListItem"));
            listPrefab.name = "friendListItem";
            listPrefab.transform.parent = this.transform;
            listPrefab.transform.localScale = new Vector3(1, 1, 1);
            listPrefab.transform.localPosition = new Vector3(0, 155, 0);
            // Panel depth 120 makes this header draw above NGUI panels with a lower depth.
            listPrefab.GetComponent<UIPanel>().depth = 120;

            FriendListItem item = listPrefab.GetComponent<FriendListItem>();
            item.SetFriendInfo(info,false);
            // The delete button is hidden here, so this header only displays the player.
            item.deleteBtn.SetActive(false);
        }

        public void OnFriendClickCallback(ListItem item)
        {
        }


		public void LeftBtnClicked ()
		{
			SceneController.GetInstance().ClosePopup(false);
		}

        public void RightBtnClicked()
        {
            isAccepted = true;

            // The shared Constants flag is cleared before the request is sent.
            Constants.isFriendSearchOrQuestFriendSearch = false;

            // Reuses the request component on this object, or adds one the first time; launch is
            // set only after the target and accepted fields are filled in.
            BELFriendRequestLogic FriendRequest = this.gameObject.GetComponent<BELFriendRequestLogic>();
            if (FriendRequest == null)
            {
                FriendRequest = this.gameObject.AddComponent<BELFriendRequestLogic>();
            }

            FriendRequest.functionDel = new BELGeneralAPILogic.FunctionDel(this.FriendApprovalCallback);


            FriendRequest.targetPlayerId = this.friend.id;
            FriendRequest.accepted = true;
            FriendRequest.launch = true;
        }

        /// <summary>
        /// There are three outcomes. Success after RightBtnClicked shows a success popup whose
        /// button closes it. Success otherwise pops the screen. Failure shows an error only when
        /// obj is a Response; any other failure object shows nothing.
        /// </summary>
        public void FriendApprovalCallback(bool succeed, object obj)
        {
            if (succeed)
            {
                if (isAccepted)
                {
                    SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.FriendTopMenu_Request,
                        LanguageJP.PopupMessage_FriendRequestSuccess, this.ErrorPopupCallback, null, false);

                }
                else 
                {
                    SceneController.GetInstance().PopPrefab(1);
                }
            }
            else
            {
                Response errorResponse = obj as Response;
                if (errorResponse != null)
                {
                    ShowFriendErrorMessage.Show(LanguageJP.FriendTopMenu_Request, errorResponse ,this.ErrorPopupCallback);
                }
            }
        }

        /// <summary>
        /// Closes the popup whichever button was pressed.
        /// </summary>
        public void ErrorPopupCallback(PopupButtonType buttonType)
        {
			SceneController.GetInstance().ClosePopup(false);
        }

        /// <summary>
        /// Pops the screen on success and does nothing on failure.
        /// </summary>
        public void FriendRequestCallback(bool succeed, object obj)
        {
            if ( succeed )
            {
                SceneController.GetInstance().PopPrefab(1);
            }
        }

		public void ViewMoveInStart (GameObject go)
		{
			if ( go != this .gameObject )
			{
				return ;
			}
			
			//背景
			Game.Scene.Common.SceneController .GetInstance () .SetMainBackgroundImageType ( Game.Scene.Common.MainBackGroundImageType.CommonBg, false, 0 );
		}

		void OnDestroy ()
		{
			// Skips unsubscribing once the shared SceneController is gone.
			if ( SceneController.sharedInstance == null )
			{
				return ;
			}
			Game.Scene.Common.SceneController .GetInstance () .onMoveInStart -= new Common.SceneController.OnMoveInStart ( this.ViewMoveInStart );
		}
    }

}
