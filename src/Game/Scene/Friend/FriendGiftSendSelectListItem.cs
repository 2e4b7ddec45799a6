/*
 * One friend row in the gift target list. SetFriendInfo shows the friend's name and level and
 * builds a ListItem for their main character; when allowClick is set, that portrait opens a
 * UnitDetail. The row's "send" child reports the friend's id through clickCallBack, which
 * FriendGiftSendSelectList points at SendGiftOne.
 */
using UnityEngine;

using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Unit;
using Game.Language;
using Game.Api.Model;

namespace Game.Scene.Friend
{
    public class FriendGiftSendSelectListItem : MonoBehaviour
    {
        /// <summary>
        /// Receives the id of the friend on this row.
        /// </summary>
        public delegate void onItemClickCallBack(string friendId);

        [HideInInspector]
        public onItemClickCallBack clickCallBack = null;

        public UILabel friendName;
        public UILabel friendLv;
        public GameObject deleteBtn;

        /// <summary>
        /// Set by SetFriendInfo and read when send is clicked, so the row must be filled before its
        /// button is used.
        /// </summary>
        BEFriendInfo friendInfo = null;

        void Start()
        {
   
            // The send button is found by the child name "send".
            UIEventListener.Get(this.gameObject.transform.FindChild("send").gameObject).onClick = this.onFriendSendClicked;
        }

        public void SetFriendInfo(BEFriendInfo info, bool allowClick)
        {
            this.friendInfo=info;

            this.friendName.text = info.name;
            this.friendLv.text = info.level.ToString();

            GameObject listPrefab = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
            listPrefab.name = "friendCharacter";
            listPrefab.transform.parent = this.gameObject.transform;
            listPrefab.transform.localScale = new Vector3(1, 1, 1);
            // A fixed local offset places the character portrait at the left of the row.
            listPrefab.transform.localPosition = new Vector3(-217.72f, -9.86f, 0);

            ListItem item = listPrefab.GetComponent<ListItem>();

            // The portrait shows the friend's main character with level sorting, is not selected,
            // and has its party icon hidden.
            item.SetItemData(info.mainCharacter, ItemType.Character, SortType.Level);
            item.isSelected = false;
            item.HidePartyIcon();
            if (allowClick)
            {
                item.allowClick = true;
                item.itemClickFunc = GotoDetail;
            }

        }

        /// <summary>
        /// Builds the detail screen from the clicked item's itemObject, read as a
        /// BEPlayerCharacterInfo; isFriend is set before SetCharacter runs.
        /// </summary>
        public void GotoDetail(ListItem item)
        {
            GameObject listPrefab = (GameObject)Instantiate(Resources.Load("prefab/UnitDetail"));
            listPrefab.name = "UnitDetail";

            UnitDetail unitDetail = listPrefab.GetComponent<UnitDetail>();
            unitDetail.isFriend = true;

            unitDetail.SetCharacter(item.itemObject as BEPlayerCharacterInfo,false);

            SceneController.GetInstance().PushPrefabWithName(listPrefab, LanguageJP.UnitDetail_Tile, false);

        }



        void Update()
        {
            
        }

        public void onFriendSendClicked(GameObject button)
        {
            // With no callback assigned, a click does nothing.
            if (clickCallBack != null)
            {
                clickCallBack(this.friendInfo.id);
            }
        }

    }

}
