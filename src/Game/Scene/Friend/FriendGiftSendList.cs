/*
 * Builds the friend gift sending list from master data and manages its lifetime.
 * InitializeFriendList spawns one FriendGiftSendListItem for each MFriendPresent whose elemental
 * ID matches the player character's, and hands the rows to the grid; ClearAllItems destroys them.
 * Start subscribes ViewMoveInStart to the scene controller's move-in event, and OnDestroy clears
 * the rows and unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.MasterEntities;
using System.Linq;
using System;
using Game.GlobalData;
using Game.BusinessEntities;

namespace Game.Scene.Friend
{
    public class FriendGiftSendList : MonoBehaviour
    {
        public UIGrid grid;
        private List<GameObject> giftList;

        public void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            
            SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
        }

        /// <summary>
        /// クリアします所有物品。
        /// </summary>
        public void ClearAllItems()
        {
            // A null or empty list returns at once, so calling this before InitializeFriendList
            // does nothing.
            if (giftList == null || giftList.Count() == 0) return;
            for (int i = 0; i < giftList.Count; i++)
            {
                UnityEngine.Object.Destroy(giftList[i]);
            }
            giftList.Clear();
        }

        public void InitializeFriendList()
        {
            // giftList holds the spawned rows for ClearAllItems; giftListCopy holds the same rows
            // and is what the grid component receives.
            giftList = new List<GameObject>();
            List<GameObject> giftListCopy = new List<GameObject>();

            if (MasterData.friendPresentHb.Count > 0)
            {
                foreach (DictionaryEntry entry in MasterData.friendPresentHb)
                {
                    MFriendPresent firendpresent = entry.Value as MFriendPresent;
                    // Entries that are not MFriendPresent become null through as and are skipped,
                    // as are presents for another elemental ID.
                    if (firendpresent != null && firendpresent.m_elemental_id == BEPlayerInfoManager.GetPlayerCharacterInfo().elemental.ID)
                    {
                        MIngredient ingredient = new MIngredient();

                        GameObject child = (GameObject)Instantiate(Resources.Load("prefab/FriendGiftSendListItem"));
                        child.name = string.Format("friendPresent_{0}", firendpresent.ID);
                        child.transform.parent = grid.transform;
                        child.transform.localScale = new Vector3(1, 1, 1);
                        child.transform.localPosition = new Vector3(0, 0, 0);

                        FriendGiftSendListItem Script = child.GetComponent<FriendGiftSendListItem>();
                        Script.setValue(firendpresent);
                        Script.setLabelText();
                        // Row clicks route to OnItemClickCallback, which is empty here and can be
                        // overridden by a subclass.
                        Script.itemClickFunc = OnItemClickCallback;

                        giftListCopy.Add(child.gameObject);
                        giftList.Add(child);
                    }
                }
                grid.repositionNow = true;
            }
            // This runs even when the table is empty, in which case the grid component receives an
            // empty list.
            grid.GetComponent<GALDETRAGrid>().MChildren = giftListCopy;
        }

        /// <summary>
        /// アイテムがクリックされます。
        /// </summary>
        public virtual void OnItemClickCallback()
        {

        }

        public void ViewMoveInStart(GameObject go)
        {
            // The event fires for any view moving in; only this object's own move-in changes the
            // background.
            if (go != gameObject) return;

            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
        }

        void OnDestroy()
        {
            ClearAllItems();

            // When the shared SceneController is already gone, the unsubscribe is skipped.
            if (SceneController.sharedInstance == null) return;

            SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
        }

    }
}
