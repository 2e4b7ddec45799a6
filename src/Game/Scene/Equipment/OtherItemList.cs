/*
 * Builds a scrolling list of three kinds of equipment items once the view has slid in. Move-in
 * events from the scene controller drive it. ViewMoveInStart sets the background and, on first
 * entry, turns on the loading animation. ViewMoveInComplete enables scrolling and starts a
 * coroutine that fills the three lists through GetDatas, spawns one row per item in list order,
 * hands all rows to the grid and turns the animation off. The rows are kept in itemList and
 * destroyed with the component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Materials;

namespace Game.Scene.Equipment
{
    public class OtherItemList : MoveAble
    {
        public GameObject mGrid;
        public GameObject mScroll;
        private bool rendering;
        /// <summary>
        /// Holds every spawned row across all three item groups. Its current count also gives the
        /// next row's name suffix and vertical slot, and the whole list becomes the grid's
        /// children.
        /// </summary>
        private List<GameObject> itemList;
        private List<BEEquipmentItem> playerQuestItemList;
        private List<BEEquipmentItem> annealItemList;
        private List<BEEquipmentItem> qualityUpItemList;
        /// <summary>
        /// Cleared by the first matching move-in start, so the loading animation is requested only
        /// on first entry.
        /// </summary>
        bool isFirstLaunch = true;

        public OtherItemList()
        {
            itemList = new List<GameObject>();
        }

        public void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            // Both handlers stay subscribed until OnDestroy, except ViewMoveInComplete, which
            // unsubscribes itself after its first run for this object.
            AddMoveEventHandler();
        }
        public override void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
        }
        public override void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
        }
        public void ViewMoveInStart(GameObject go)
        {
            // The controller raises these events for any moving view, so events for other objects
            // are ignored.
            if (go != this.gameObject)
            {
                return;
            }
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);

            if (isFirstLaunch)
            {
                isFirstLaunch = false;
                SceneController.GetInstance().ShowCommunicationAnimation(true);
            }
            else
            {
            }
        }
        void ViewMoveInComplete(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }
            // Unsubscribing here means the rows are built only on the first completed move-in;
            // later entries keep the rows already made.
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
            mScroll.GetComponent<UIScrollView>().enabled = true;
            StartCoroutine(InitializeEquipmentGenerateItemList());
        }

        private IEnumerator InitializeEquipmentGenerateItemList()
        {
            if (rendering)
            {
                yield return true;
            }
            rendering = true;


            //プレーヤクエストアイテム
            GetDatas();
            // The three loops share itemList.Count as a running index, so the groups stack one
            // after another. With two quest items, the first anneal item is named
            // itemComposeSingle2 and placed at y = -340 (2 × 170).
            for (int i = 0; i < playerQuestItemList.Count; i++)
            {
                GameObject itemComposeSingle = InstantiateUtil.InstantiateObject("itemComposeSingle" + itemList.Count, "prefab/itemComposeSingle", new Vector3(0, -itemList.Count * 170, 0), Vector3.one, mGrid.transform, false);
                ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
                // All three groups use the same Inventry list type; only the data source differs.
                itemComposeSingleScript.SetItemData(playerQuestItemList[i], ComposeListType.Inventry);
                itemList.Add(itemComposeSingle);
            }

            //焼き入れアイテム
            for (int i = 0; i < annealItemList.Count; i++)
            {
                GameObject itemComposeSingle = InstantiateUtil.InstantiateObject("itemComposeSingle" + itemList.Count, "prefab/itemComposeSingle", new Vector3(0, -itemList.Count * 170, 0), Vector3.one, mGrid.transform, false);
                ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
                itemComposeSingleScript.SetItemData(annealItemList[i], ComposeListType.Inventry);
                itemList.Add(itemComposeSingle);
            }

            //品質上昇アイテム
            for (int i = 0; i < qualityUpItemList.Count; i++)
            {
                GameObject itemComposeSingle = InstantiateUtil.InstantiateObject("itemComposeSingle" + itemList.Count, "prefab/itemComposeSingle", new Vector3(0, -itemList.Count * 170, 0), Vector3.one, mGrid.transform, false);
                ItemComposeSingle itemComposeSingleScript = itemComposeSingle.GetComponent<ItemComposeSingle>();
                itemComposeSingleScript.SetItemData(qualityUpItemList[i], ComposeListType.Inventry);
                itemList.Add(itemComposeSingle);
            }
			// The grid gets the complete row list only after all three groups have been spawned.
			mGrid.GetComponent<GALDETRAGrid>().MChildren = itemList;
            // Pairs with the animation turned on in ViewMoveInStart on first entry.
            SceneController.GetInstance().ShowCommunicationAnimation(false);
            yield return true;
        }

        public void GetDatas()
        {
            // Each call passes false, and the three results replace whatever lists were held
            // before.
            playerQuestItemList = BEItemManager.GetAllPlayerQuestkeyItem(false);
            annealItemList = BEItemManager.GetAllForgeSucceesRateUpItems(false);
            qualityUpItemList = BEItemManager.GetAllQualityLevelUpItems(false);
        }

        public void OnDestroy()
        {
            // The rows are destroyed explicitly and then the move handlers are removed. Removing
            // ViewMoveInComplete after it has already unsubscribed itself is a no-op for C#
            // events.
            foreach (GameObject item in itemList)
            {
                Destroy(item);
            }
            RemoveMoveEventHandler();
        }
    }
}
