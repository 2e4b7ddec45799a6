/*
 * The friend list screen. Start requests the list with present_status 0, and FriendListCallback
 * stores the result. InitializeFriendList then builds one FriendListItem per friend, updates the
 * "count/max" label and shows or hides the empty notice. After the grid lays out the rows,
 * AddSlotItem places one extra, hidden FriendListItem lastItemH below the last row. Every move-in
 * after the first reloads the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Unit;
using Game.Language;
using Game.Api.Model;
using Game.MasterEntities;

namespace Game.Scene.Friend
{
    public class FriendList : MoveAble
    {
        public UIGrid scrGrid;
        protected UISprite noFriend;
        protected UILabel friendNum;
        /// <summary>
        /// The extra hidden item placed below the last row. It is kept out of friendItemList, and
        /// each rebuild destroys and replaces it.
        /// </summary>
        private GameObject friendItem;

        public UIScrollView scrollView;

        private List<BEFriendInfo> friendList;
        private List<GameObject> friendItemList;

        /// <summary>
        /// Vertical gap, in local units, between the last row and the extra hidden item.
        /// </summary>
        public int lastItemH = 55;

        /// <summary>
        /// Start already requests the list, so the first move-in only sets the background.
        /// </summary>
        private bool isFirstLaunch = true;

        // Use this for initialization
        void Awake()
        {
            noFriend = this.gameObject.transform.FindChild("noFriend").gameObject.GetComponent<UISprite>();
            noFriend.gameObject.SetActive(false);

            // Label for the friend count, found by path in Awake.
            friendNum = this.gameObject.transform.FindChild("friendNum/Num").gameObject.GetComponent<UILabel>();
            friendItemList = new List<GameObject>();
        }

        void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            RequestFriendList ();
            AddMoveEventHandler ();
        }

        public override void AddMoveEventHandler ()
        {
		    Game.Scene.Common.SceneController .GetInstance () .onMoveInStart += new Common.SceneController.OnMoveInStart ( this.ViewMoveInStart );
        }

        public override void RemoveMoveEventHandler ()
        {
		    Game.Scene.Common.SceneController .GetInstance () .onMoveInStart -= new Common.SceneController.OnMoveInStart ( this.ViewMoveInStart );
        }
        private void InitializeFriendList()
        {
            // The old extra item is destroyed before new rows are added, so at most one exists.
            if (friendItem != null)
            {
                UnityEngine.Object.Destroy(friendItem);
                friendItem = null;
            }   
            for (int i = 0; i < friendList.Count; i++)
            {
                GameObject listPrefab = (GameObject)Instantiate(Resources.Load("prefab/FriendListItem"));
                listPrefab.name = string.Format("friendListItem{0}", i);
                listPrefab.transform.parent = scrGrid.transform;
                listPrefab.transform.localScale = new Vector3(1, 1, 1);
                // Starting position y = -i * 170; the grid repositions the rows afterwards.
                listPrefab.transform.localPosition = new Vector3(0, -i * 170, 0);

                FriendListItem item = listPrefab.GetComponent<FriendListItem>();
                item.SetFriendInfo(friendList[i],true);
                friendItemList.Add(listPrefab);
            }

            // Example: 12 friends and a maximum of 50 show "12/50".
            this.friendNum.text = string.Format("{0}/{1}", friendList.Count, BEPlayerInfoManager.GetMaxFriendsCount());
            if (friendList.Count == 0)
            {
                this.noFriend.gameObject.SetActive(true);
            }
            else
            {
                this.noFriend.gameObject.SetActive(false);
            }
            
            // AddSlotItem unsubscribes itself, so it runs once after this layout pass and not on
            // every later reposition.
            scrGrid.onReposition += AddSlotItem;
            scrGrid.repositionNow = true;

            scrGrid.GetComponent<GALDETRAGrid>().MChildren = friendItemList;
        }


        private void AddSlotItem()
        {
            // Removing the handler first keeps each rebuild to a single extra item.
            scrGrid.onReposition -= AddSlotItem;

            // With no friends there is no last row to measure, so no extra item is made.
            if (friendList.Count < 1)
            {
                return;
            }

            // Measured after repositioning. Example: a last row at (0, -340) with lastItemH 55
            // places the extra item at (0, -395).
            GameObject lastItem = friendItemList[friendItemList.Count-1].gameObject;

            if (friendItem != null)
            {
                UnityEngine.Object.Destroy(friendItem);
                friendItem = null;
            }

            friendItem = (GameObject)Instantiate(Resources.Load("prefab/FriendListItem"));
            friendItem.name = "friendItem";
            friendItem.transform.parent = scrGrid.transform;
            friendItem.transform.localScale = new Vector3(1, 1, 1);
            // The extra item sits under the grid but starts inactive, so it is not shown.
            friendItem.SetActive(false);
            friendItem.transform.localPosition = new Vector3(lastItem.transform.localPosition.x, lastItem.transform.localPosition.y - lastItemH, 0);
          
        }

        public void RequestFriendList()
        {
            ClearItemList();

            BELFriendListLogic FriendListRequest = this.gameObject.GetComponent<BELFriendListLogic>();
            if (FriendListRequest == null)
            {
                FriendListRequest = this.gameObject.AddComponent<BELFriendListLogic>();
            }
            FriendListRequest.functionDel = new BELGeneralAPILogic.FunctionDel(this.FriendListCallback);
            // This screen asks with present_status 0, where the gift screen asks with 1.
            FriendListRequest.present_status = 0;
            FriendListRequest.launch = true;
        }

        /// <summary>
        /// On failure the previous list is emptied; the rows were already cleared when the request
        /// was made.
        /// </summary>
        public void FriendListCallback(bool succeed, object obj)
        {
            if (succeed)
            {
                friendList = obj as List<BEFriendInfo>;
                InitializeFriendList();
            }
            else if (friendList != null)
                friendList.Clear();
        }

        private void ClearItemList()
        {
            scrollView = this.gameObject.transform.FindChild("Scroll View").gameObject.GetComponent<UIScrollView>();
            // if on other page sometimes scroll for auto search.
            scrollView.transform.localPosition = new Vector3(0, 0, 0);
            // Position and clip offset are both zeroed, so the panel shows its first rows.
            scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

            for (int i = 0; i < friendItemList.Count; i++)
            {
                GameObject itemObj = friendItemList[i];
                // Object.Destroy takes effect at the end of the frame, so the objects are gone
                // only after this frame, while the list is emptied at once.
                UnityEngine.Object.Destroy(itemObj);
            }
            friendItemList.Clear();
        }

		public void ViewMoveInStart (GameObject go)
		{
			if ( go != this .gameObject )
			{
				return ;
			}
			
			//背景
			Game.Scene.Common.SceneController .GetInstance () .SetMainBackgroundImageType ( Game.Scene.Common.MainBackGroundImageType.CommonBgWithShadow, false, 0 );

            if (isFirstLaunch)
            {
                isFirstLaunch = false;
            }
            else
            {
                RequestFriendList();
            }
		}

        /// <summary>
        /// The rows are destroyed in every case, but the move handler is removed only while the
        /// shared SceneController still exists.
        /// </summary>
        void OnDestroy()
        {
            for (int i = 0; i < friendItemList.Count; i++)
            {
                GameObject itemObj = friendItemList[i];
                UnityEngine.Object.Destroy(itemObj);
            }
            friendItemList.Clear();

            if (SceneController.sharedInstance == null)
            {
                return;
            }
            this.RemoveMoveEventHandler();
        }

    }


}
