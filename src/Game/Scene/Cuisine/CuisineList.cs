/*
 * Builds the list of producible dishes inside a grid and rebuilds it around view transitions.
 * Start creates rows while needRefresh is still true, so only a first batch is built and clicks
 * stay off. When the view moves in again, ViewMoveInStart rebuilds a batch starting from the
 * grid's RefreshBeginIndex with scrolling disabled. ViewMoveInComplete then rebuilds every row
 * from index 0 with clicks and scrolling enabled. Transition events are subscribed in Start and
 * removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Cuisine
{
    /// <summary>
    /// 料理ビューの初期化と表示制御クラス
    /// </summary>
    public class CuisineList : MoveAble
    {
        /// <summary>
        /// 料理リストが収録されているグリッド
        /// </summary>
        public GameObject mGrid;
        /// <summary>
        /// スクロールボックス
        /// </summary>
        public GameObject mScroll;

        /// <summary>
        /// Row objects in creation order; handed to the grid as its children after each build.
        /// </summary>
        private List<GameObject> dishGameObjectList;
        /// <summary>
        /// Lets the first ViewMoveInStart skip the rebuild, since Start builds the rows.
        /// </summary>
        private bool isFirstLaunch = true;
        /// <summary>
        /// First dish index to build; non-zero only during the partial rebuild in ViewMoveInStart.
        /// </summary>
        private int refreshBeginIndex = 0;
        /// <summary>
        /// While true, rows are built unclickable and building stops after a limited batch.
        /// </summary>
        private bool needRefresh = true;

        // Use this for initialization
        void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            dishGameObjectList = new List<GameObject>();
            InitializeDishList();
            AddMoveEventHandler();
        }

        /// <summary>
        /// 料理ビュー遷移イベントの登録                         
        /// </summary>
        public override void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
        }

        /// <summary>
        /// 料理ビュー遷移イベントの登録抹消
        /// </summary>
        public override void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
        }



        /// <summary>
        /// 料理一覧の初期処理
        /// </summary>
        private void InitializeDishList()
        {
            // Old rows are destroyed first, so each call rebuilds from scratch.
            ClearAllItems();

            List<BEDish> dishList = BEDishDataManager.GetAllDishesThatCanBeProduced();

            dishList = BEDishSorter.Sort(dishList);

            for (int index = refreshBeginIndex; index < dishList.Count; index++)
            {
                GameObject cuisineListItem = (GameObject)Instantiate(Resources.Load("prefab/CuisineListItem"));
                cuisineListItem.name = string.Format("listItem{0}", index);
                cuisineListItem.transform.parent = mGrid.transform;
                cuisineListItem.transform.localScale = new Vector3(1, 1, 1);
                // Rows are stacked 170 units apart by dish index, e.g. index 3 at y = -510, so a
                // partial batch keeps the positions of a full list.
                cuisineListItem.transform.localPosition = new Vector3(0, -(index) * 170, 0);

                var dish = dishList[index];

                cuisineListItem.GetComponent<CuisineItem>().SetBEDishedToProduce(dish);
                cuisineListItem.GetComponent<CuisineItem>().allowClick = !needRefresh;

                cuisineListItem.GetComponent<CuisineItem>().ShowNewAnmation(dish.isNew);

                dishGameObjectList.Add(cuisineListItem);

                // Batch limit: building stops once the list holds more than refreshBeginIndex + 9
                // rows. From index 0 that is 10 rows; from index 5 it is 15 rows, indices 5 to 19.
                if (needRefresh && dishGameObjectList.Count > refreshBeginIndex + 9)
                    break;
            }

            mGrid.GetComponent<GALDETRAGrid>().MChildren = dishGameObjectList;
        }

        /// <summary>
        /// 料理一覧の初期処理(操作可能後)
        /// </summary>
        private void RefreshDishList()
        {
            // Updates existing rows in place, pairing row i with sorted dish i and enabling
            // clicks.
            List<BEDish> dishList = BEDishDataManager.GetAllDishesThatCanBeProduced();

            dishList = BEDishSorter.Sort(dishList);

            for (int i = 0; i < dishGameObjectList.Count; i++)
            {
                GameObject dishRow = dishGameObjectList[i];
                var dish = dishList[i];

                if (dish != null)
                {
                    dishRow.GetComponent<CuisineItem>().SetBEDishedToProduce(dish);
                    dishRow.GetComponent<CuisineItem>().allowClick = true;
                }
                else
                {
                    dishGameObjectList.Remove(dishRow);
                    Destroy(dishRow);
                }
            }

            mGrid.GetComponent<GALDETRAGrid>().MChildren = dishGameObjectList;
        }

        /// <summary>
        /// 料理一覧をクリア
        /// </summary>
        private void ClearAllItems()
        {
            for (int i = 0; i < dishGameObjectList.Count; i++)
            {
                GameObject itemGameObject = dishGameObjectList[i];
                Destroy(itemGameObject);
            }
            dishGameObjectList.Clear();
        }

        /// <summary>
        /// 遷移開始時のイベント
        /// </summary>
        /// <param name="go"></param>
        public void ViewMoveInStart(GameObject go)
        {
            if (go != gameObject)
            {
                return;
            }
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
            if(isFirstLaunch)
            {
                isFirstLaunch = false;
            }
            else
            {
                needRefresh = true;
                // Scrolling stays off during the transition and comes back in ViewMoveInComplete.
                mScroll.GetComponent<UIScrollView>().enabled = false;
                refreshBeginIndex = mGrid.GetComponent<GALDETRAGrid>().RefreshBeginIndex;
                InitializeDishList();
            }
        }

        
        /// <summary>
        /// 操作可能の時のイベント
        /// </summary>
        /// <param name="go"></param>
        private void ViewMoveInComplete(GameObject go)
        {
            if (go != gameObject)
            {
                return;
            }
            needRefresh = false;
            mScroll.GetComponent<UIScrollView>().enabled = true;
            // Resetting the start index and needRefresh makes this build cover the full list with
            // every row clickable.
            refreshBeginIndex = 0;
            InitializeDishList();
        }

        /// <summary>
        /// MonoSingleton監視外で destroy時に、登録したイベントを抹消する。
        /// </summary>
        void OnDestroy()
        {
            // Unsubscribing is skipped when no SceneController instance remains.
            if (SceneController.sharedInstance == null) return; // シーンチェンジで上がらず

            RemoveMoveEventHandler();
        }
    }
}
