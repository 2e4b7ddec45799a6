/*
 * Lets the player choose which friend receives a chosen gift. setGiftInfo is called by
 * FriendGiftSendListItem before the screen is pushed; it builds a preview of the gift that cannot
 * be clicked, and it fills the gift name and description. Start requests the friend list with
 * present_status 1, and FriendListCallback rebuilds one FriendGiftSendSelectListItem row per
 * friend. A row's send button reaches SendGiftOne with that friend's id, and the sendAll button
 * sends with an empty target id. Both the list request and the send request report to
 * FriendListCallback. Each later move-in onto this view asks for the list again.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Unit;
using Game.Language;
using Game.Api.Model;
using Game.MasterEntities;
using Game.GlobalData;

namespace Game.Scene.Friend
{
    public class FriendGiftSendSelectList : MoveAble
    {

        public UIGrid scrGrid;
        private UIScrollView scrollView;
        private SpringPanel springPanel;
        /// <summary>
        /// Parent for the gift preview item created in setGiftInfo.
        /// </summary>
        public GameObject Single;
        public UILabel giftName;
        public UILabel giftDescription;
        /// <summary>
        /// Found by child name in Awake and shown only when the loaded list is empty.
        /// </summary>
        protected UISprite noFriend;

        /// <summary>
        /// Result of the last successful request; null until the first response arrives.
        /// </summary>
        private List<BEFriendInfo> friendList;
        /// <summary>
        /// Row objects built by InitializeFriendList; ClearItemList and OnDestroy destroy them and
        /// empty the list.
        /// </summary>
        private List<GameObject> friendItemList;

        private MFriendPresent presentObject;

        /// <summary>
        /// Start already requests the list, so the first move-in skips the request and only later
        /// move-ins reload.
        /// </summary>
        private bool isFirstLaunch = true;

        // Use this for initialization
        void Awake()
        {
            noFriend = this.gameObject.transform.FindChild("noFriend").gameObject.GetComponent<UISprite>();
            noFriend.gameObject.SetActive(false);

            // Created in Awake because ClearItemList, which runs in Start, loops over it.
            friendItemList = new List<GameObject>();
        }

        void Start()
        {
            SceneController.GetInstance ().SetHeaderStyle (Game.Scene.HeaderStyle.NormalStyle);

            RequestFriendList ();

            AddMoveEventHandler ();

            // The send-all button is found by its path under itemComposeSingle.
            UIEventListener.Get(this.gameObject.transform.FindChild("itemComposeSingle/sendAll").gameObject).onClick = this.sendGiftAll;
        }

        public override void AddMoveEventHandler ()
        {
			Game.Scene.Common.SceneController.GetInstance().onMoveInStart += new Common.SceneController.OnMoveInStart( this.ViewMoveInStart );
        }

        public override void RemoveMoveEventHandler ()
        {
            Game.Scene.Common.SceneController.GetInstance().onMoveInStart -= new Common.SceneController.OnMoveInStart(this.ViewMoveInStart);
        }

        /// <summary>
        /// Must run before any send, because sendGiftRequest reads presentObject.ID.
        /// </summary>
        public void setGiftInfo(MFriendPresent friendPresent)
        {
            GameObject listPrefab = (GameObject)Instantiate(Resources.Load("prefab/FriendGiftSendListItem"));
            listPrefab.name = "giftItem";

            listPrefab.transform.parent = this.Single.transform;
            listPrefab.transform.localScale = Vector3.one;
            listPrefab.transform.localPosition = new Vector3(0, -5, 0);

            // The preview ignores clicks for two reasons: its collider is disabled, and
            // isAllowClick is cleared after setValue has attached its handler.
            listPrefab.GetComponent<BoxCollider>().enabled = false;

            FriendGiftSendListItem item = listPrefab.GetComponent<FriendGiftSendListItem>();
            item.setValue(friendPresent);

			item.isAllowClick = false;

            // Uses the same reward-type mapping as FriendGiftSendListItem: 1 for the material
            // table, 2 for the ingredient table.
            switch (friendPresent.reward_type)
            {
                case 1: //material
                    this.giftName.text = (MasterData.materialHb[friendPresent.reward_id] as MMaterial).name;
                    this.giftDescription.text = (MasterData.materialHb[friendPresent.reward_id] as MMaterial).description;
                    break;

                case 2: // ingredients
                    this.giftName.text = (MasterData.ingredientHb[friendPresent.reward_id] as MIngredient).name;
                    this.giftDescription.text = (MasterData.ingredientHb[friendPresent.reward_id] as MIngredient).description;
                    break;
            }

            presentObject = friendPresent;
        }

        public void SendGiftOne(string targetPlayerID)
        {
            sendGiftRequest(targetPlayerID);
        }

        public void sendGiftAll(GameObject button)
        {

            // Does nothing until a non-empty list has loaded.
            if (friendList == null || friendList.Count == 0)
            {
                return ;
            }
            // string.Empty as the target id is all that separates send-all from SendGiftOne.
            sendGiftRequest(string.Empty);
           
        }

        /// <summary>
        /// Reuses the BELFriendPresentLogic component on this object, or adds one the first time.
        /// The callback, target id and present id are filled in before launch is set to true.
        /// </summary>
        private void sendGiftRequest(string targetPlayerId)
        {
            BELFriendPresentLogic FriendPresent = this.gameObject.GetComponent<BELFriendPresentLogic>();
            if (FriendPresent == null)
            {
                FriendPresent = this.gameObject.AddComponent<BELFriendPresentLogic>();
            }

            FriendPresent.functionDel = new BELGeneralAPILogic.FunctionDel(this.FriendListCallback);
            FriendPresent.targetPlayerId = targetPlayerId;
            FriendPresent.mFriendPresentId = presentObject.ID;
            FriendPresent.launch = true;
        }

        /// <summary>
        /// Clears the old rows and places new ones 170 units apart: row i starts at y = -i * 170,
        /// so the third row (i = 2) sits at -340.
        /// </summary>
        private void InitializeFriendList()
        {
            ClearItemList();
           
            for (int i = 0; i < friendList.Count; i++)
            {
                GameObject listPrefab = (GameObject)Instantiate(Resources.Load("prefab/FriendGiftSendSelectListItem"));
                listPrefab.name = string.Format("friendListItem{0}", i);
                listPrefab.transform.parent = scrGrid.transform;
                listPrefab.transform.localScale = new Vector3(1, 1, 1);
                listPrefab.transform.localPosition = new Vector3(0, -i * 170, 0);

                FriendGiftSendSelectListItem item = listPrefab.GetComponent<FriendGiftSendSelectListItem>();
                item.SetFriendInfo(friendList[i],true);

                // Each row's send button passes its friend's id to SendGiftOne.
                item.clickCallBack = this.SendGiftOne;

                friendItemList.Add(listPrefab);
                
            }


            if (friendList.Count == 0)
            {
                this.noFriend.gameObject.SetActive(true);
            }
            else
            {
                this.noFriend.gameObject.SetActive(false);
            }

            // Hands the new row list to the GALDETRAGrid component on the grid.
            scrGrid.GetComponent<GALDETRAGrid>().MChildren = friendItemList;
        }

        public void RequestFriendList()
        {
            // Old rows are cleared as soon as the request is made, before any response arrives.
            ClearItemList();

            BELFriendListLogic FriendListRequest = this.gameObject.GetComponent<BELFriendListLogic>();
            if (FriendListRequest == null)
            {
                FriendListRequest = this.gameObject.AddComponent<BELFriendListLogic>();
            }

            FriendListRequest.functionDel = new BELGeneralAPILogic.FunctionDel(this.FriendListCallback);
            // This screen asks with present_status 1, where FriendList asks with 0.
            FriendListRequest.present_status = 1;
            FriendListRequest.launch = true;
        }

        /// <summary>
        /// On failure the previous friend list is emptied but not replaced, and no rows are
        /// rebuilt.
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

        /// <summary>
        /// The rows are destroyed first, but the list is emptied last, so the scroll check below
        /// still sees the old row count.
        /// </summary>
        private void ClearItemList()
        {
            for (int j = 0; j < friendItemList.Count; j++)
            {
                GameObject itemObj = friendItemList[j];
                UnityEngine.Object.Destroy(itemObj);
            }

            scrollView = this.gameObject.transform.FindChild("Scroll View").gameObject.GetComponent<UIScrollView>();
            springPanel = scrollView.gameObject.GetComponent<SpringPanel>();

            // x holds the scroll view's local y, and u holds the panel's clip offset y.
            float x = scrollView.transform.localPosition.y;
            float u = scrollView.GetComponent<UIPanel>().clipOffset.y;
            // With more than 4 old rows and a scrolled view, the view moves back by one row height
            // (170) while the clip offset moves forward by the same amount. Example: y 340 and
            // offset -340 become y 170 and offset -170. Otherwise the view returns to the origin.
            if (friendItemList.Count > 4 && x != 0) // from 5 use scrollview
            {
                scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, u + 170);
                scrollView.transform.localPosition = new Vector3(0, x - 170, 0);
            }
            else // use scrollview's button
            {
                scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
                scrollView.transform.localPosition = new Vector3(0, 0, 0);

                // A leftover SpringPanel is pointed at the origin and disabled so that it does not
                // pull the view back toward an old target.
                if (springPanel != null)
                {
                    springPanel.target.x = 0;
                    springPanel.target.y = 0;
                    springPanel.enabled = false;
                }
            }

            friendItemList.Clear();
        }

        /// <summary>
        /// Move-in events arrive for every view, so only this screen's own object is handled.
        /// </summary>
        public void ViewMoveInStart(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }

            //背景
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);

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
        /// Rows are destroyed even during teardown, but the move handler is removed only while the
        /// shared SceneController still exists.
        /// </summary>
        void OnDestroy()
        {
            for (int j = 0; j < friendItemList.Count; j++)
            {
                GameObject itemObj = friendItemList[j];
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
