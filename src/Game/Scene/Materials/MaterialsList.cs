/*
 * Shows the player's equipment materials as a scrolling list of rows, with an owned/capacity label
 * and an empty-state panel. The first completed move-in starts InitializeMaterialsList, which
 * rebuilds every row from the item manager in batches. After that, each move-in start calls
 * RefreshMaterialsList instead. A sale reported through OnSellCompleteCallBack records the
 * material's master id, and the next refresh updates, removes or repositions only the affected
 * rows and then clears that id. Rows live in materialGameobjectList and are handed to the grid
 * after each build or refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Equipment;

namespace Game.Scene.Materials
{
    public class MaterialsList : MoveAble
    {
        public UILabel lblOwnNum;

        public GameObject mGrid;

        public GameObject mScroll;

        public GameObject noItemPanel;

        /// <summary>
        /// Passed to every row so each one knows which list mode it is shown in.
        /// </summary>
        public Enum_ListType listType = Enum_ListType.List;

        private List<GameObject> materialGameobjectList;

        private bool rendering;

        /// <summary>
        /// Zero means no pending change, and RefreshMaterialsList returns at once in that case.
        /// </summary>
        private int changedMaterialMasterId;

        bool isFirstLaunch = true;

        public MaterialsList()
        {
            materialGameobjectList = new List<GameObject>();
        }

        public void Start()
        {
            changedMaterialMasterId = 0;
            Initialize();
            AddMoveEventHandler();
        }

        public void Initialize()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
        }

        public IEnumerator InitializeMaterialsList()
        {
            if (rendering)
            {
                yield return true;
            }
            rendering = true;
            
            // Rows from any earlier build are destroyed first, so the list is never doubled.
            ClearAllItems();

            // Materials.
            List<BEEquipmentMaterial> materialList = BEItemManager.GetAllMaterials(true);
            Api.Model.PlayerSignIn.PlayerInventory playerInventory = BEInventoryManager.GetMeterialInventoryCount();

            int index = 0;
            // Rows are spaced 170 units apart by their position in materialList; for example, the
            // fourth row sits at y = -510.
            for (int i = 0; i < materialList.Count; i++)
            {
                BEEquipmentMaterial material = materialList[i];
                GameObject item = Instantiate(Resources.Load("prefab/materialItem")) as GameObject;
                item.name = string.Format("material_{0}", i);
                item.transform.parent = mGrid.transform;
                item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                item.transform.localPosition = new Vector3(0, -i * 170, 0);
                MaterialItem materialItemScript = item.GetComponent<MaterialItem>();
                materialItemScript.SetItemData(material, listType);
                materialGameobjectList.Add(item);
                materialItemScript.OnSellComplete = OnSellCompleteCallBack;
                // After every 30th row the coroutine yields one frame and resets the counter. With
                // 75 materials it pauses after rows 30 and 60 and finishes on the third frame.
                index++;
                if (index > 29)
                {
                    index = 0;
                    yield return 1;
                }
            }

            int materialsAmount = materialList == null ? 0 : materialList.Count;
            int inventoryTotalAmount = playerInventory == null ? 0 : playerInventory._total_amount;
            // When the row count exceeds the inventory total, the label turns white and uses
            // inline colour tags. The count is shown in the first colour, and the slash and total
            // in the same 26/131/149 colour that the else branch sets directly. For example, 52
            // rows against 50 reads 52/50 with 52 highlighted.
            if (materialsAmount > inventoryTotalAmount)
            {
                lblOwnNum.color = Color.white;
                lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", materialsAmount, inventoryTotalAmount);
            }
            else
            {
                lblOwnNum.color = new Color(26f / 255, 131f / 255, 149f / 255);
                lblOwnNum.text = string.Format("{0}/{1}", materialsAmount, inventoryTotalAmount);
            }

            // The empty panel is shown only when no row was created.
            if (materialGameobjectList.Count > 0)
            {
                noItemPanel.SetActive(false);
            }
            else
            {
                noItemPanel.SetActive(true);
            }

            mGrid.GetComponent<GALDETRAGrid>().MChildren = materialGameobjectList;

            rendering = false;
            SceneController.GetInstance().ShowCommunicationAnimation(false);
        }

        // Sell material.
        public void OnSellCompleteCallBack(int masterId)
        {
            changedMaterialMasterId = masterId;
        }

        List<BEEquipmentMaterial> GetChangedMaterialList()
        {
            // Takes a fresh list from the manager and keeps only entries with the sold master id,
            // in the order returned. The result may be shorter than before, or empty if every one
            // was sold.
            List<BEEquipmentMaterial> materialList = BEItemManager.GetAllMaterials(true);
            List<BEEquipmentMaterial> changedMaterialList = new List<BEEquipmentMaterial>();
            for (int i = 0; i < materialList.Count; i++)
            {
                if (materialList[i].masterId == changedMaterialMasterId)
                {
                    changedMaterialList.Add(materialList[i]);
                }
            }
            return changedMaterialList;
        }

        public void RefreshMaterialsList()
        {
            if (changedMaterialMasterId == 0)
            {
                return;
            }

            // Refresh material list.
            List<BEEquipmentMaterial> changedMaterialList = GetChangedMaterialList();
            Api.Model.PlayerSignIn.PlayerInventory playerInventory = BEInventoryManager.GetMeterialInventoryCount();

            List<GameObject> destroyMaterialItemList = new List<GameObject>();
            int index = -1;
            // Walks the rows in screen order, with index tracking the slot of the latest surviving
            // row. Each matching row takes the next fresh entry in order. Once the fresh entries
            // run out, any further matching rows are marked for removal.
            for (int i = 0; i < materialGameobjectList.Count; ++i)
            {
                GameObject itemGameObject = materialGameobjectList[i];
                if (changedMaterialMasterId == itemGameObject.GetComponent<MaterialItem>().materialItem.masterId)
                {
                    if (changedMaterialList.Count > 0)
                    {
                        BEEquipmentMaterial material = changedMaterialList[0];
                        MaterialItem mi = itemGameObject.GetComponent<MaterialItem>();
                        mi.isFirstLaunch = false;
                        mi.SetItemData(material, listType);
                        changedMaterialList.RemoveAt(0);
                        index++;
                    }
                    else
                    {
                        destroyMaterialItemList.Add(itemGameObject);
                    }
                }
                else
                {
                    index++;
                }
                // Once any row has been marked, each later row moves up to its surviving slot.
                // Example: for rows A, B and C, where only B matched and none remain, A keeps slot
                // 0, B is marked, and C moves from -340 to -170.
                if (destroyMaterialItemList.Count != 0)
                {
                    itemGameObject.transform.localPosition = new Vector3(0, -index * 170, 0);
                }
            }
            // Rows are removed only after the walk, because removing them inside the loop would
            // shift the indices being iterated.
            for (int i = 0; i < destroyMaterialItemList.Count; i++)
            {
                materialGameobjectList.Remove(destroyMaterialItemList[i]);
                Destroy(destroyMaterialItemList[i]);
            }
            destroyMaterialItemList.Clear();

            // Counts the rows that remain rather than fetching again, so the label matches what is
            // on screen.
            int materialsAmount = materialGameobjectList == null ? 0 : materialGameobjectList.Count;
            int inventoryTotalAmount = playerInventory == null ? 0 : playerInventory._total_amount;
            if (materialsAmount > inventoryTotalAmount)
            {
                lblOwnNum.color = Color.white;
                lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", materialsAmount, inventoryTotalAmount);
            }
            else
            {
                lblOwnNum.color = new Color(26f / 255, 131f / 255, 149f / 255);
                lblOwnNum.text = string.Format("{0}/{1}", materialsAmount, inventoryTotalAmount);
            }

            // Cleared so that the next move-in without a new sale skips the refresh.
            changedMaterialMasterId = 0;

            if (materialGameobjectList.Count > 0)
            {
                noItemPanel.SetActive(false);
            }
            else
            {
                noItemPanel.SetActive(true);
            }
			mGrid.GetComponent<GALDETRAGrid>().MChildren = materialGameobjectList;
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

        void ViewMoveInStart(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
            // First entry only shows the loading animation, which InitializeMaterialsList turns
            // off once the build finishes; later entries refresh in place.
            if (isFirstLaunch)
            {
                SceneController.GetInstance().ShowCommunicationAnimation(true);
                isFirstLaunch = false;
            }
            else
            {
                RefreshMaterialsList();
            }

        }

        void ViewMoveInComplete(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }
            // Unsubscribing here makes the full build happen only once per component.
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
            mScroll.GetComponent<UIScrollView>().enabled = true;
            
            StartCoroutine(InitializeMaterialsList()); 
        }

        void OnDestroy()
        {
            ClearAllItems();
            // With no shared controller, unsubscribing is skipped; the rows have already been
            // destroyed by this point.
            if (SceneController.sharedInstance == null)
            {
                return;
            }
            RemoveMoveEventHandler();
        }

        void ClearAllItems()
        {
            for (int i = 0; i < materialGameobjectList.Count; i++)
            {
                GameObject go = materialGameobjectList[i];
                Destroy(go);
            }
            materialGameobjectList.Clear();
        }

        public enum Enum_ListType
        {
            List,// 素材管理。
            SellList, // 素材売却。
            ForReadOnly // a list that only shows the materials; a tap opens no sell page.
        }
    }
}
