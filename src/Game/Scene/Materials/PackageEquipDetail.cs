/*
 * Lets the player pick how many of one item or dish to place in the package slots, and writes that
 * choice into the shared PlayerSceneData lists. SetInventryItemDetail shows the item and reads its
 * starting counts from tempPackageList (the carried slots) and the matching inventory list.
 * OnDragSlider turns the slider position into a chosen count. OnCofirmClicked writes that count
 * into a slot, returns any displaced stack to the dish inventory and lowers the stored count,
 * while OnResetClicked removes the carried entry and restores the stored count. Both buttons close
 * the panel through PopPrefab, and their listeners attach half a second after Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Language;
using LitJson;
using Game.GlobalData;

namespace Game.Scene.Materials
{
    public class PackageEquipDetail : MonoBehaviour
    {
        [HideInInspector]
        public PackageEquipDetailCallBack CallBack;

        public delegate ItemComposeItem PackageEquipDetailCallBack(PackageEquipDetail entity);


        public GameObject upPanel;

        public UILabel txtMaterialName;
        public UILabel txtMaterialDescription;

        public UILabel txtTotalNumber;
        public UILabel txtSelectCount;
        public UISlider slider; //slider的uiConfig中设置 need repeat actions 为false ,at lease trigger at atvier分别为3和0；
        public UILabel sliderMaxNum;

        [HideInInspector]
        public BEEquipmentItemOrMaterial equipedItem;

        [HideInInspector]
        public ItemType itemType;

        private int currentIndex; //可选择数量为0时，代表是先选择了身上的装备或者道具后背包的index，背包此值无意义。

        /// <summary>
        /// Both stay 0 when no matching entry is found; confirm and reset compute totals from these
        /// opening values, not from the current list values.
        /// </summary>
        private int equipedItemCountInitial = 0; //身上的装备传过来的初始值
        private int inventryItemCountInitial = 0; //背包里的装备传过来的初始值

        public void Start()
        {
            // The coroutine attaches the listeners, so clicks on the two buttons have no effect
            // for the first 0.5 seconds.
            StartCoroutine (addLisener ());
            BEInventory tempSavedInventory = BEInventory.GetPlayerInventory();
        }

        public IEnumerator addLisener()
        {
            yield return new WaitForSeconds (0.5f); //need repeat actions 时 slider的value会在这个这段时间内变化

            // Needs children named btnConfirm and btnReset under this object.
            UIEventListener.Get (this.transform.FindChild("btnConfirm").gameObject).onClick = OnCofirmClicked;
            UIEventListener.Get (this.transform.FindChild("btnReset").gameObject).onClick = OnResetClicked;
        }

        /// <summary>
        /// Entry point after instantiation: clones prefab/ListItem under upPanel as a non-clickable
        /// preview, fills the name and description labels, then reads the starting counts.
        /// </summary>
        public void SetInventryItemDetail(BEBusinessEntity equipedItem, ItemType itemType)
        {
            this.itemType = itemType;

            //item
            GameObject tempItemObject = ((GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem")));
            tempItemObject.name = string.Format("equipedItem_{0}",equipedItem.id);
            tempItemObject.transform.parent = upPanel.transform;
            tempItemObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
            tempItemObject.transform.localPosition = new Vector3(-224.7f,-6,0);
            ListItem tempListItem = tempItemObject.GetComponent<ListItem>();
            tempListItem.SetItemData(equipedItem,itemType, SortType.Default);
            tempListItem.ShowItemSimpleInfo();
            tempListItem.allowClick = false;
            this.equipedItem = equipedItem as BEEquipmentItemOrMaterial;
            txtMaterialName.text = equipedItem.name;
            txtMaterialDescription.text = equipedItem.description;

            SetEquipedItemInfo ();
        }

        public void OnDragSlider()
        {
            // With numberOfSteps set, the value moves in steps of 1/(numberOfSteps-1), so step k
            // maps to count k+1: with 10 steps, 0 gives 1, 3/9 gives 4 and 1 gives 10. Both
            // branches give numberOfSteps at the top end.
            int temp = slider.value < 1f ? (int)(Mathf.Round (slider.value * (slider.numberOfSteps - 1)) + 1) : (int)(Mathf.Round (slider.value * slider.numberOfSteps - 1f) + 1);
    
            // Clamps the count to what the player owns in total: with 2 carried and 3 stored, a
            // count of 10 becomes 5.
            if (temp > (equipedItemCountInitial + inventryItemCountInitial))  //selectCount数字比totalNumber大时，将此数字设置为totalNumber对应的slider Value
            {
                temp = equipedItemCountInitial + inventryItemCountInitial;
                slider.value = (float)temp / (float)(slider.numberOfSteps + 1);
            }

    
            txtSelectCount.text = temp.ToString ();

            // The total label shows what would remain after the choice, capped at
            // BEDish.STACK_LIMIT: 2 carried plus 6 stored with 5 chosen shows 3.
            if ((inventryItemCountInitial + equipedItemCountInitial - temp) > BEDish.STACK_LIMIT)
            {
                txtTotalNumber.text = BEDish.STACK_LIMIT.ToString ();
            } 
            else
            {
                txtTotalNumber.text = (inventryItemCountInitial + equipedItemCountInitial - temp).ToString ();
            }
        }

        /// <summary>
        /// Reads the starting counts and places the slider. Items look for flag-1 entries in
        /// tempPackageList and then search tempInventoryItemList; every other type looks for flag-2
        /// entries and then searches tempInventoryDishList. A matching carried entry places the
        /// slider, and the inventory search then moves it only when nothing carried matched.
        /// </summary>
        private void SetEquipedItemInfo()
        {
            if (itemType == ItemType.Items)
            {                
                // Set before any value, so the values below are measured against this item's step
                // count.
                slider.numberOfSteps = equipedItem.maximumInventoryNumber;

                bool foundEquipedItem = false; //身上的装备中是否包含这个装备，

                //先在身上的装备里找
                for (int i = 0; i < PlayerSceneData.GetInstance ().tempPackageList.Count; i++)
                {
                    BEEquipmentItemOrMaterial tempEquipedItem = PlayerSceneData.GetInstance ().tempPackageList [i];

                    if (tempEquipedItem.typeForItemComposeOnly == 1 && tempEquipedItem.masterId == this.equipedItem.masterId)
                    {
                        equipedItemCountInitial = tempEquipedItem.gainedNumber;

                        if (tempEquipedItem.gainedNumber == tempEquipedItem.maximumInventoryNumber)
                        {
                            slider.value = 1f;
                        } 
                        else
                        {  
                            // Inverse of the mapping in OnDragSlider: with 10 steps, 4 carried
                            // gives 3/9, which OnDragSlider reads back as 4.
                            slider.value = (float)(tempEquipedItem.gainedNumber -1) / (float)(slider.numberOfSteps -1) ; //slider拖动到尽头value会是1，所以需要进位，进位的同时把value的比例缩小
                        }

                        foundEquipedItem = true;
                        break;
                    }
                }

                //再去背包里找物品，身上装备中如果不存在就去赋值，如果存在就取在背包中的初始值
                for (int i = 0; i < PlayerSceneData.GetInstance().tempInventoryItemList.Count; ++i)
                {
                    if (PlayerSceneData.GetInstance().tempInventoryItemList[i].masterId == this.equipedItem.masterId)
                    {
                        currentIndex = i;
                        inventryItemCountInitial = PlayerSceneData.GetInstance ().tempInventoryItemList [i].gainedNumber;
                        //如果身上的装备中不存在该物品就设置其数量
                        if (!foundEquipedItem)
                        {
                            // Stored counts at or above the step count pin the slider at the end,
                            // e.g. 12 owned with 10 steps shows 10.
                            if(inventryItemCountInitial >= slider.numberOfSteps)
                            {
                                slider.value = 1f;
                            }
                            else
                            {
                                slider.value = (float)(inventryItemCountInitial-1) / (float)(slider.numberOfSteps -1) ;
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                // Same steps as the Items branch, using flag 2 and the dish inventory.
                slider.numberOfSteps = equipedItem.maximumInventoryNumber;

                bool foundEquipedItem = false; //身上的装备中是否包含这个装备，
               
               //先在身上的装备里找
                for (int i = 0; i < PlayerSceneData.GetInstance ().tempPackageList.Count; i++)
                {
                    BEEquipmentItemOrMaterial tempEquipedItem = PlayerSceneData.GetInstance ().tempPackageList [i];
                    if (tempEquipedItem.typeForItemComposeOnly == 2 && tempEquipedItem.masterId == this.equipedItem.masterId)
                    {
                        equipedItemCountInitial = tempEquipedItem.gainedNumber;
                        if (tempEquipedItem.gainedNumber == tempEquipedItem.maximumInventoryNumber)
                        {
                            slider.value = 1f;
                        } 
                        else
                        {  
                            slider.value = (float)(tempEquipedItem.gainedNumber -1) / (float)(slider.numberOfSteps -1) ; //slider拖动到尽头value会是1，所以需要进位，进位的同时把value的比例缩小
                        }

                        foundEquipedItem = true;
                        break;
                    }
                }

                //再去背包里找物品，身上装备中如果不存在就去赋值，如果存在就取在背包中的初始值
                for (int i = 0; i < PlayerSceneData.GetInstance().tempInventoryDishList.Count; ++i)
                {
                    if (PlayerSceneData.GetInstance().tempInventoryDishList[i].masterId == this.equipedItem.masterId)
                    {
                        currentIndex = i;
                        inventryItemCountInitial = PlayerSceneData.GetInstance ().tempInventoryDishList [i].gainedNumber;
                       
                        if (!foundEquipedItem)
                        {
                            if(inventryItemCountInitial >= slider.numberOfSteps)
                            {
                                slider.value = 1f;
                            }
                            else
                            {
                                slider.value = (float)(inventryItemCountInitial-1) / (float)(slider.numberOfSteps -1) ;
                            }
                        }
                        break;
                    }
                }
            }

            // At first the total label shows the stored count alone, capped at STACK_LIMIT;
            // OnDragSlider later changes it to the remaining count.
            if (inventryItemCountInitial > Game.BusinessEntities.BEDish.STACK_LIMIT)
            {
                txtTotalNumber.text = Game.BusinessEntities.BEDish.STACK_LIMIT.ToString();
            } 
            else
            {
                txtTotalNumber.text = inventryItemCountInitial.ToString();
            } 

            sliderMaxNum.text =  equipedItem.maximumInventoryNumber.ToString();
        }

        /// <summary>
        /// Applies the chosen count to the shared lists in three steps: it updates or fills a
        /// package slot, returns any displaced stack to the dish inventory, then sets this item's
        /// dish-inventory count to the starting total minus the choice.
        /// </summary>
        public void OnCofirmClicked (GameObject go)
        {
            // Disabling the collider stops repeat clicks on confirm.
            this.transform.FindChild ("btnConfirm").GetComponent<BoxCollider>().enabled = false;

            ItemComposeItem itemPackage = CallBack.Invoke(this);

            bool foundEquipedItem = false;

            BEEquipmentItemOrMaterial itemMaterial = null;

            // The count comes from the label that OnDragSlider writes.
            int currentValue = int.Parse (txtSelectCount.text);

            // Slots are checked in list order, and the first one that matches either rule wins:
            // the same masterId, or the same non-zero mItemCarryGroupId as this item.
            for (int i = 0; i < PlayerSceneData.GetInstance ().tempPackageList.Count; i++)
            {
                if (PlayerSceneData.GetInstance ().tempPackageList [i].masterId == this.equipedItem.masterId)  //身上装备中有选择的此物品
                {                        
                    // A slot already holding this item takes the new count, and a count of 0
                    // removes the slot; the loop breaks right after the removal.
                    PlayerSceneData.GetInstance ().tempPackageList [i].gainedNumber = int.Parse (txtSelectCount.text);
                    if(PlayerSceneData.GetInstance ().tempPackageList [i].gainedNumber == 0)
                    {
                        PlayerSceneData.GetInstance ().tempPackageList.RemoveAt (i);
                    }
                    foundEquipedItem = true;
                    break;
                }
                else if(this.equipedItem.mItemCarryGroupId != 0 && PlayerSceneData.GetInstance ().tempPackageList [i].mItemCarryGroupId == this.equipedItem.mItemCarryGroupId)
                {
                    // With a count of 0, a same-group slot is left untouched and nothing else is
                    // placed, since the new-slot step below also needs a count above 0.
                    if(currentValue == 0) 
                    {
                        break;
                    }

                    // The slot's old entry is kept in itemMaterial so its stack can go back to the
                    // dish inventory below.
                    itemMaterial = PlayerSceneData.GetInstance ().tempPackageList [i];

                    BEDish material = new BEDish();
                    material.masterId = this.equipedItem.masterId;                  
                    material.name = this.equipedItem.name;                  
                    material.description = this.equipedItem.description;
                    material.price = this.equipedItem.price;
                    material.rarity = this.equipedItem.rarity;
                    material.maximumInventoryNumber = this.equipedItem.maximumInventoryNumber;
                    material.id = this.equipedItem.id;
                    material.gainedNumber = currentValue;
                    material.mItemCarryGroupId = this.equipedItem.mItemCarryGroupId;
                    material.image = this.equipedItem.image;
                    // The new BEDish keeps the position of the slot it replaces.
                    material.position = PlayerSceneData.GetInstance().tempPackageList[i].position;

                    PlayerSceneData.GetInstance().tempPackageList[i] = material;

                    foundEquipedItem = true;                   
                    break;
               }
            }               

            if (!foundEquipedItem && currentValue > 0) //身上装备中不含有相同装备时  在新的一格创建一个装备
            {
                // A new slot is made only while fewer than 5 slots are filled, unless a filled
                // slot was chosen, in which case that slot is replaced.
                if (PlayerSceneData.GetInstance ().tempPackageList.Count < 5 || itemPackage.packageItem != null)         //如果身上装备格子小于5 或者是点击装备格子位置进行装备
                {
                    BEDish material = new BEDish ();
                    material.masterId = this.equipedItem.masterId;                  
                    material.name = this.equipedItem.name;                  
                    material.description = this.equipedItem.description;
                    material.price = this.equipedItem.price;
                    material.rarity = this.equipedItem.rarity;
                    material.maximumInventoryNumber = this.equipedItem.maximumInventoryNumber;
                    material.id = this.equipedItem.id;
                    material.gainedNumber = currentValue;
                    material.mItemCarryGroupId = this.equipedItem.mItemCarryGroupId;
                    material.image = this.equipedItem.image;

                    if (itemPackage.packageItem == null)  //直接为空白格子赋值材料
                    {
                        // An appended entry takes the current list length as its position, so
                        // appending to a list of 3 gives position 3.
                        material.position = PlayerSceneData.GetInstance().tempPackageList.Count;
                        PlayerSceneData.GetInstance ().tempPackageList.Add (material);
                    } 
                    else
                    {
                        for (int i = 0; i < PlayerSceneData.GetInstance ().tempPackageList.Count; i++)
                        {
                            // The chosen slot is found by its item's masterId, and the entry it
                            // held is kept in itemMaterial to be returned.
                            if (itemPackage.packageItem.itemObject.masterId == PlayerSceneData.GetInstance().tempPackageList[i].masterId)         
                            {                        
                                itemMaterial = PlayerSceneData.GetInstance ().tempPackageList [i];
                                material.position = PlayerSceneData.GetInstance ().tempPackageList [i].position;
                                PlayerSceneData.GetInstance ().tempPackageList [i] = material;
                                break;
                            }
                        }
                    }                                     
                } 
                else
                {                  
                    // With 5 slots filled and no slot chosen, a message popup is shown and the
                    // method returns before any inventory count changes or PopPrefab.
                    SceneController.GetInstance ().ShowMessagePopup (1, LanguageJP.ItemCompose_Tile, "up to max",ComposeFailedCallback);
                    return;
                }               
            }

            // Only tempInventoryDishList is searched; the displaced count is added and capped,
            // e.g. 3 returned onto 8 stored gives 11 unless STACK_LIMIT is lower.
            if (itemMaterial != null)  //如果选择的身上装备中存在重复物品则加到背包的相同物品上，否则不进行创新添加
            {
                for (int i = 0; i < PlayerSceneData.GetInstance ().tempInventoryDishList.Count; i++)
                {
                    if (PlayerSceneData.GetInstance().tempInventoryDishList[i].masterId == itemMaterial.masterId)
                    {
                        int selectCount = itemMaterial.gainedNumber + PlayerSceneData.GetInstance ().tempInventoryDishList [i].gainedNumber;
                        PlayerSceneData.GetInstance ().tempInventoryDishList [i].gainedNumber = Mathf.Min (selectCount, BEDish.STACK_LIMIT);
                        break;
                    }
                }               
            }

            //继续把背包里的数据放到合成界面里去。
            for (int i = 0; i < PlayerSceneData.GetInstance ().tempInventoryDishList.Count; i++)
            {
                if (PlayerSceneData.GetInstance ().tempInventoryDishList [i].masterId == this.equipedItem.masterId)
                {
                    // For example, 2 carried plus 6 stored with 5 chosen leaves 3, capped at
                    // STACK_LIMIT.
                    int count = equipedItemCountInitial + inventryItemCountInitial - currentValue; //身上的数量+背包初始数量-合成界面选择数量

                    PlayerSceneData.GetInstance ().tempInventoryDishList [i].gainedNumber = Mathf.Min(count, BEDish.STACK_LIMIT);

                    break;
                }
            }

            SceneController.GetInstance ().PopPrefab (1); //最后把这个panel 删掉       
        }

        /// <summary>
        /// Undoes a placement. For Items, the flag-1 carried entry of this item is removed; for
        /// Dish, the flag-2 entry. The matching stored entry then gets back the starting
        /// carried-plus-stored total. Any other item type changes nothing but still closes the
        /// panel.
        /// </summary>
        public void OnResetClicked(GameObject go)
        {
            this.transform.FindChild ("btnReset").GetComponent<BoxCollider>().enabled = false;

            BEInventory tempSavedInventory = BEInventory.GetPlayerInventory();
            
            bool foundEquipedItem = false;  //土豆背包里如果有相同的物品重置时减去添加的数量
            
            if (itemType == ItemType.Items)
            {
                for (int i = 0; i < PlayerSceneData.GetInstance().tempPackageList.Count; i++) 
                {// typeForItemComposeOnly区别 是不是在装备上拿下来的物品和从背包里拿出来的物品 ， 服务器会把从背包里选择出来的物品保存起来。

                    if (PlayerSceneData.GetInstance().tempPackageList[i].typeForItemComposeOnly == 1 && PlayerSceneData.GetInstance().tempPackageList[i].masterId == this.equipedItem.masterId)
                    {
                        foundEquipedItem = true;                                                
                        PlayerSceneData.GetInstance().tempPackageList.RemoveAt(i);
                        break;
                    }
                }
                
                if (foundEquipedItem)
                {
                    for (int i = 0; i < PlayerSceneData.GetInstance ().tempInventoryItemList.Count; i++)
                    {
                        if (PlayerSceneData.GetInstance ().tempInventoryItemList [i].masterId == this.equipedItem.masterId)
                        {
                            // The restored value comes from the counts read at open time, so 2
                            // carried plus 6 stored gives 8.
                            PlayerSceneData.GetInstance ().tempInventoryItemList [i].gainedNumber = equipedItemCountInitial + inventryItemCountInitial;
                            break;    
                        }
                    }                    
                }                
            }
            else if(itemType == ItemType.Dish)
            {                
                for (int i = 0; i < PlayerSceneData.GetInstance().tempPackageList.Count; i++) 
                {// typeForItemComposeOnly区别 是不是在装备上拿下来的物品和从背包里拿出来的物品 ， 服务器会把从背包里选择出来的物品保存起来。
                    
                    if (PlayerSceneData.GetInstance().tempPackageList[i].typeForItemComposeOnly == 2 && PlayerSceneData.GetInstance().tempPackageList[i].masterId == this.equipedItem.masterId)
                    {
                        foundEquipedItem = true;                        
                        PlayerSceneData.GetInstance().tempPackageList.RemoveAt(i);
                        break;
                    }
                }
                
                if (foundEquipedItem)
                {
                    for (int i = 0; i < PlayerSceneData.GetInstance ().tempInventoryDishList.Count; i++)
                    {
                        if (PlayerSceneData.GetInstance ().tempInventoryDishList [i].masterId == this.equipedItem.masterId)
                        {
                            PlayerSceneData.GetInstance ().tempInventoryDishList [i].gainedNumber = equipedItemCountInitial + inventryItemCountInitial;
                            break;
                            
                        }
                    }                    
                }
            }            

            SceneController.GetInstance ().PopPrefab (1);
        }

        public void ComposeFailedCallback(PopupButtonType buttonType)
        {
          
        }
    }
}
