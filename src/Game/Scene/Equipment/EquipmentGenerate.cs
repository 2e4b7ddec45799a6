/*
 * Builds and refreshes a scrolling list of producible equipment. Start sets the header and
 * subscribes to scene move events. The first move-in start shows the communication animation.
 * Move-in complete then unsubscribes itself, enables the scroll view and starts a coroutine that
 * creates one row per allowed produceList entry in batches of 30 per frame. It hands the rows to
 * the grid and hides the animation. Later move-ins only call RefreshList to recheck materials.
 * Clicking a row pushes a detail prefab, and on one tutorial page a spring panel scrolls to a
 * recorded row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.GlobalData;

namespace Game.Scene.Equipment
{
    public class EquipmentGenerate : MoveAble
    {
        public GameObject mGrid;
        public GameObject mScroll;
        public List<BEEquipment> produceList;

        private List<GameObject> itemList = new List<GameObject>();
        /// <summary>
        /// Set while the coroutine is building rows and cleared once the grid has received them.
        /// </summary>
        private bool rendering;
        private bool isFirstLaunch = true;

        // Use this for initialization
        public void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            AddMoveEventHandler();
        }

		IEnumerator InitializeEquipmentGenerateItemList()
		{
			if (rendering)
				yield return true;
			
			rendering = true;
			
			// Rows from any earlier build are destroyed first so they are not duplicated.
			ClearAllItems();

            // Rows are parented to the object found by the name "grid", while mGrid only receives
            // the finished list.
            GameObject parrent = GameObject.Find("grid");
			int index = 0;
			// Event equipment is skipped until the quest tutorial is cleared, so itemList can hold
			// fewer rows than produceList.
			for( int i=0; i < produceList.Count; i++ ){
				BEEquipment produce = produceList[i];

				// 戦闘チュートリアルが終わっていないイベント武器は表示を行わない
				if (! PlayerData.playerSignInResponseData.play_tutorials.quest_clear && produce.isEvent)
				{
					continue;
				}
				
	            GameObject item = (GameObject)Instantiate(Resources.Load("prefab/equipmentGenerateItem"));
				item.name = string.Format("equipmentProduceItem_{0}", i);
	            item.transform.parent = parrent.transform;
	            item.transform.localScale = new Vector3(1f, 1f, 1f);
	            // The offset uses i rather than the count of created rows, so skipped entries
	            // leave gaps. For example, entry 3 sits at y = -510 even if entry 1 was skipped.
	            item.transform.localPosition = new Vector3(0,-i*170,0);
                EquipmentGenerateItem equipmentGenerateItemScript = item.GetComponent<EquipmentGenerateItem>();
                equipmentGenerateItemScript.isFirstLaunch = false;
                equipmentGenerateItemScript.isSpecialEffect = true;
                equipmentGenerateItemScript.allowClick = true;
				equipmentGenerateItemScript.SetItemSeparatorVisible(false);
				equipmentGenerateItemScript.isShowAllowProduceFlag = true;

                if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
                {
                    if (produce.weaponCategoryId == Game.BusinessEntities.BEPlayerInfoManager.GetPlayerCharacterInfo().weaponCategoryId)
                    {
                        // If several entries match the player's weapon category, the last one
                        // wins. The index matches the 170-unit row spacing used for the tutorial
                        // scroll.
                        TutorialInventory.Instance.equipmentProduceSelectIndex = i;                        
                        equipmentGenerateItemScript.isShowAllowProduceFlag = false;
                    }
                }

                equipmentGenerateItemScript.SetProduceValue(produce, true);
                equipmentGenerateItemScript.GetItem().allowClick = true;
                equipmentGenerateItemScript.GetItem().gameObject.GetComponent<BoxCollider>().enabled = true;

                equipmentGenerateItemScript.GetItem().itemClickFunc = OnItemClickCallback;

                // すでにNEWを開封済みであったら、NEWを表示させない
                equipmentGenerateItemScript.ShowNewAnmation(produce.isNew);

                itemList.Add(item);
				
				index++;
				// index counts created rows, and after the 30th it resets and yields one frame.
				// For example, 75 rows yield after rows 30 and 60.
				if (index > 29)
				{
					index = 0;
					yield return 1;
				}
			}            
            
            // The grid gets the list only after every batch has finished.
            mGrid.GetComponent<GALDETRAGrid>().MChildren = itemList;
			rendering = false;

            SceneController.GetInstance().ShowCommunicationAnimation(false);
		}
		
		public void RefreshList()
		{
            for (int i=0; i<itemList.Count; i++)
            {
                GameObject go1 = itemList[i];
                EquipmentGenerateItem equipmentItemScript = go1.GetComponent<EquipmentGenerateItem>();

                // 作製に必要な素材が足りるかどうかを再計算する
                // Logicから有効な素材所有数をセットして取得させる
                equipmentItemScript.equipmentProduce.LoadProduceData();
                // LoadProduceData must run first so the ingredient check sees current material
                // counts.
                equipmentItemScript.allowProduce = equipmentItemScript.equipmentProduce.checkIngredientsEnough();                    

                // Achievementチェックをすりぬけて作製した武器の可能性あり
                if (equipmentItemScript.equipmentProduce.receiptId == PlayerSceneData.GetInstance().playerChangedItemId)
                {
                    // "NEW"の再表示を禁止する
                    PlayerSceneData.GetInstance().playerChangedItemId = -1;
                }
            }
		}
		
		private void ClearAllItems()
		{
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject go1 = itemList[i];
                Destroy(go1);
            }
            
            // The list is emptied after destroying so it keeps no references to destroyed objects.
            itemList.Clear();
		}

        public void OnItemClickCallback(ListItem item)
        {
            GameObject equipmentGo = (GameObject)Instantiate(Resources.Load("prefab/equipmentDetail"));
            equipmentGo.name = "equipmentDetail";
            EquipmentDetail equipmentDetailScript = equipmentGo.GetComponent<EquipmentDetail>();
            equipmentDetailScript.fromEquipmentProduce = true;
            // The full produceList is passed along with the clicked equipment.
            equipmentDetailScript.SetEquipment(item.itemObject as BEEquipment, produceList);
            SceneController.GetInstance().PushPrefabWithName(equipmentGo, Game.Language.LanguageJP.EquipmentDetail_Title, false);
        }

        public override void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart += new SceneController.OnMoveInStart(ViewMoveInStart);
            SceneController.GetInstance().onMoveInComplete += new SceneController.OnMoveInComplete(ViewMoveInComplete);
        }

        public override void RemoveMoveEventHandler()
        {
            // Removal with new delegates works because C# delegate equality compares target and
            // method.
            SceneController.GetInstance().onMoveInStart -= new SceneController.OnMoveInStart(ViewMoveInStart);
            SceneController.GetInstance().onMoveInComplete -= new SceneController.OnMoveInComplete(ViewMoveInComplete);
        }

        public void ViewMoveInStart(GameObject go)
        {
            // Move events are raised for every view, so only this view's own transitions are
            // handled.
            if(go != this.gameObject)
                return;

            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
            if (isFirstLaunch)
            {
                isFirstLaunch = false;
                SceneController.GetInstance().ShowCommunicationAnimation(true);
            }
            else
            {
                RefreshList();
            }
        }

        private void ViewMoveInComplete(GameObject go)
        {
            if(go != this.gameObject)
                return;
            
            // Unsubscribing here makes the full build happen once. Later entries go through
            // RefreshList in ViewMoveInStart instead.
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
            mScroll.GetComponent<UIScrollView>().enabled = true;

			StartCoroutine(InitializeEquipmentGenerateItemList());

            // チュートリアル 2015 03 17
            if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
            {
                if (Game.Scene.Tutorial.TutorialController.getInstance().currentPage == "0340")
                {
                    // StartCoroutine runs the build up to its first yield right away, so
                    // equipmentProduceSelectIndex is already set here when the matching row is
                    // among the first 30.
                    SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(mScroll);
                    sp.target.y = TutorialInventory.Instance.equipmentProduceSelectIndex * 170;
                    sp.enabled = true;

                    // Input stays disabled until the spring finishes, then turorialSpringFinished
                    // re-enables it and advances the tutorial step.
                    SceneController.GetInstance().DisableUserInterface(true);
                    sp.onFinished = new SpringPanel.OnFinished(turorialSpringFinished);
                }
            }
        }
        void turorialSpringFinished()
        {
            SceneController.GetInstance().DisableUserInterface(false);
            TutorialInventory.Instance.MoveStep();
        }

        private void OnDestroy()
        {
            // With no shared SceneController there are no handlers left to remove, so
            // unsubscription is skipped.
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            RemoveMoveEventHandler();
        }
    }
}
