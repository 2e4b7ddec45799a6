/*
 * Builds the character list screen: one ListItem for the player's own character, then one per
 * owned NPC character in the chosen sort order, plus a count label checked against the inventory
 * limit. The constructor captures the active party for each item, and Awake swaps in the current
 * server time as the check time, keeping the old value to flag newer characters. InitializeList is
 * a coroutine that creates the items and yields once every 30. Later sorts and returns to the
 * screen rewrite the existing items in place instead of rebuilding them. tempCharacterList mirrors
 * the sorted NPC order and is handed to the detail screen on click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.GlobalData;
using Game.Scene.Equipment;
using Game.BusinessEntities;
using Game.Language;


namespace Game.Scene.Unit
{
	/// <summary>
	/// ユニット(キャラクター、装備)リストシーン
	/// </summary>
	public class UnitList : BaseList
	{
		/// <summary>
		/// Characters of the player's selected party, passed to every list item through
		/// SetCurrentPartyCharacters.
		/// </summary>
		protected List<BEPlayerCharacterInfo> sz;
		
		/// <summary>
		/// Check time saved on the previous visit; an item is flagged new only when this is
		/// positive and the character was created after it.
		/// </summary>
		int lastCheckTime;
		
		/// <summary>
		/// NPC characters in the current sort order, with the player character excluded. It is
		/// rebuilt on every full build or refreshing sort and copied into the detail screen's
		/// roleList.
		/// </summary>
		private List<BEPlayerCharacterInfo> tempCharacterList = new List<BEPlayerCharacterInfo>();

        /// <summary>
        /// partyIndex must be a valid index into the list of all parties.
        /// </summary>
        public UnitList()
        {
            BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo();

            List<List<BEPlayerCharacterInfo>> beList = BEPlayerInfoManager.GetAllPartyInfoForPlayer(playerInfo);

            sz = beList[playerInfo.partyIndex];

        }

		/// <summary>
		/// The order matters: the stored value is read first so it can serve as this visit's
		/// threshold, then replaced with now. In the reverse order, nothing would ever count as
		/// new.
		/// </summary>
		public void Awake ()
		{
			int serverTime = PlayerData.GetCurrentSeverTime();
			lastCheckTime = Setting.getSetting(SettingType.CharacterCheck);
			Setting.UpdateSetting(SettingType.CharacterCheck,serverTime);
		}
		
		public override void Start()
        {
			FootPanelShow(false,true);
			SetFilterButtonState( FilterButtonState.ShowNone);

            AddMoveEventHandler();
        }
		
        public override IEnumerator InitializeList()
		{
			SceneController.GetInstance().ShowCommunicationAnimation(true);
            // Restores the sort order that SortEquipmentCallback saves under the same key.
            if(PlayerPrefs.HasKey("UnitList_key"))
            {
                this.SortType =(SortType) PlayerPrefs.GetInt("UnitList_key");
            }
            // When a build is already marked as running, this waits one yield and then proceeds
            // with a new build.
            if (rendering == true)
            {
                yield return true;
            }
			
            tempCharacterList.Clear();

            rendering = true;
            int i = 0;
			ClearAllItems();
		    // Cleared before the rebuild and reassigned at the end with every item's object.
		    grid.GetComponent<GALDETRAGrid>().MChildren = null;

			int nowTime = PlayerData.GetCurrentSeverTime();
            //キャラクターリスト
            BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
			if (playerCharacter != null)
			{			
				// The player item, when present, is always itemList[0]; RefreshList and
				// SortEquipmentCallback rely on that slot. This item never gets the new flag set.
				GameObject listItem = ((GameObject)Object.Instantiate(Resources.Load("prefab/ListItem")));
				listItem.name = "playerCharacter";
				listItem.transform.parent = grid.transform;
				listItem.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				listItem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);	
				
				ListItem itemScript = listItem.GetComponent<ListItem>();            
				
				itemScript.SetCurrentPartyCharacters(sz);
	            itemScript.SetItemData(playerCharacter, ItemType.Character, sortType);            
	            itemScript.isSelected = false;
				itemScript.itemClickFunc = OnItemClickCallback;
				
	            itemList.Add(itemScript);
				
				++i;
			}
			
            //NPCキャラクターリスト            
            List<BEPlayerCharacterInfo> playerNpcCharacterInfoArr = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacterInfoArr != null && playerNpcCharacterInfoArr.Count > 0)
            {
                playerNpcCharacterInfoArr = SortUnitList.SortUnitListOf(playerNpcCharacterInfoArr, sortType);
				
                for (int j = 0; j < playerNpcCharacterInfoArr.Count; j++)
                {                    
                    // ユニットの詳細画面公開用に手持ちキャラクターリストを保持しておく
                    tempCharacterList.Add(playerNpcCharacterInfoArr[j]);
					
                    GameObject listItem = ((GameObject)Object.Instantiate(Resources.Load("prefab/ListItem")));
                    listItem.name = string.Format("playerNpcCharacter_{0}",j);
                    listItem.transform.parent = grid.transform;
                    listItem.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
                    listItem.transform.localPosition = new Vector3(640.0f, 0.0f, 0.0f);   

                    ListItem itemScript = listItem.GetComponent<ListItem>();           
				
					itemScript.SetCurrentPartyCharacters(sz);
                    itemScript.SetItemData(playerNpcCharacterInfoArr[j], ItemType.Character, sortType);
					itemScript.isSelected = false;
					
					// Example: with lastCheckTime 1000, a character created at 1200 is new and one
					// created at 900 is not; with lastCheckTime 0, nothing is new.
					if(lastCheckTime >0 && playerNpcCharacterInfoArr[j].createdTime >lastCheckTime)
					{
						itemScript.isNew = true;
					}
					else
					{
						itemScript.isNew = false;
					}
					
					itemScript.itemClickFunc = OnItemClickCallback;

	                itemList.Add(itemScript);
					
					++i;
					// i also counts the player item, so with it present the first yield comes
					// after 29 NPC items (1 + 29 = 30) and then after every 30.
					if (i > 29 ) 
					{
						i = 0;
						yield return 1;
					}
                }
            }
			
			// itemList.Count includes the player item. Over the limit, for example 51 against 50,
			// the text uses NGUI color tags. Otherwise the whole label takes the color matching
			// the [1a8395] tag.
			if (itemList.Count > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
			{
				lblOwnNum.color = Color.white;
				lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", itemList.Count, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
			}
			else
			{
				lblOwnNum.color = new Color(0.101960786f,0.5137255f,0.58431375f);
				lblOwnNum.text = string.Format("{0}/{1}", itemList.Count, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
			}
            grid.repositionNow = true;
			
			List<GameObject> mChildren = new List<GameObject>();
            for (int j = 0; j < itemList.Count; ++j)
            {
				mChildren.Add(itemList[j].gameObject);
            }
			grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;
			
	        rendering = false;
			SceneController.GetInstance().ShowCommunicationAnimation(false);
		}

        /// <summary>
        /// Only the player item at itemList[0] is rewritten; NPC items are left to
        /// SortEquipmentCallback.
        /// </summary>
        public void RefreshList()
        {
			BEPlayerCharacterInfo playerCharacter =BEPlayerInfoManager.GetPlayerCharacterInfo();
			if (playerCharacter != null)
			{				
				ListItem itemScript = itemList[0];
	            itemScript.SetItemData(playerCharacter, ItemType.Character, sortType);
			}
		}

        private void AddMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart += OnViewMoveInStart;
        }

        private void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart -= OnViewMoveInStart;
        }

        /// <summary>
        /// Reacts only to this screen's own move-in. The first arrival is skipped because
        /// InitializeList has just built the list; later arrivals reread the player and NPC data
        /// and rewrite the items in the current sort.
        /// </summary>
        private void OnViewMoveInStart(GameObject go)
        {
            if (go != gameObject)
                return;            

            if (isFirstLaunch == true)
            {             
                isFirstLaunch = false;
            }
            else
            {
                RefreshList();
                SortEquipmentCallback(sortType, true);               
            }
			
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);            
        }

        /// <summary>
        /// Checks sharedInstance directly, so teardown without a controller skips unsubscribing.
        /// </summary>
        void OnDestroy()
        {
            if (SceneController.sharedInstance == null)
                return;

            RemoveMoveEventHandler();
        }

        /// <summary>
        /// Opens the sort popup in character mode with the current sort preselected; the chosen
        /// sort comes back through SortEquipmentCallback.
        /// </summary>
        protected override void OnBtnSortClicked(GameObject button)
        {
            base.OnBtnSortClicked(button);
		
            GameObject equipmentSortView = ((GameObject)Object.Instantiate(Resources.Load("prefab/equipmentSort")));
            equipmentSortView.name="equipmentSort";
            equipmentSortView.transform.localPosition = new Vector3(0f,0f,0f);
			equipmentSortView.transform.localScale = new Vector3(1f,1f,1f);

			EquipmentSort equipmentSortScript = equipmentSortView.GetComponent<EquipmentSort>();
			equipmentSortScript.sortType = sortType;
			equipmentSortScript.SetEquipmentSortType(ItemType.Character);
			equipmentSortScript.sortCallback = SortEquipmentCallback;
			SceneController.GetInstance().PushInWindowPopup(equipmentSortView,
                                                 new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), null,false);
	    }
		
		/// <summary>
		/// Always stores the type and re-enables the sort button's collider. Only when needRefresh
		/// is true are the items rewritten in place: NPC i goes into itemList[i + 1] after the
		/// player at index 0. This assumes itemList still holds one item per NPC plus the player
		/// item from the last build. The sort is saved to PlayerPrefs only when there are NPC
		/// characters.
		/// </summary>
		protected virtual void SortEquipmentCallback(SortType type, bool needRefresh)
		{
			this.SortType = type;
			btnSort.GetComponent<BoxCollider>().enabled = true;
			if (needRefresh != true)
			{
				return;
			}            
            
            tempCharacterList.Clear();

			BEPlayerCharacterInfo playerCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
			ListItem itemScript = itemList[0];
            itemScript.SetItemData(playerCharacter, ItemType.Character, sortType);
            itemScript.isSelected = false;
            				
            List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
            if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
            {
                playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, sortType);
                PlayerPrefs.SetInt("UnitList_key",(int)sortType);
                for (int i = 0; i < playerNpcCharacters.Count; i++)
                {
                    // ユニットの詳細画面公開用に手持ちキャラクターリストを保持しておく
                    tempCharacterList.Add(playerNpcCharacters[i]);
					
                    ListItem itemScript1 = itemList[i + 1];
                    itemScript1.SetItemData(playerNpcCharacters[i], ItemType.Character, sortType);
                    itemScript1.isSelected = false;
					if(lastCheckTime >0 && playerNpcCharacters[i].createdTime >lastCheckTime)
					{
						itemScript1.isNew = true;
					}
					else
					{
						itemScript1.isNew = false;
					}
                }
            }
		}
		
		/// <summary>
		/// Clearing isFirstLaunch makes the next move-in back to this list refresh it. The detail
		/// screen gets the NPC characters in display order, without the player character, plus the
		/// clicked item's character.
		/// </summary>
		public virtual void OnItemClickCallback(ListItem item)
		{
            isFirstLaunch = false;
            

			GameObject unitDetailView = ((GameObject)Object.Instantiate(Resources.Load("prefab/UnitDetail")));			
			unitDetailView.name="UnitDetail";
			
			UnitDetail uintDetailScript = unitDetailView.GetComponent<UnitDetail>();
			
			uintDetailScript.isSort = true;
			uintDetailScript.roleList.Clear();
			foreach(BEPlayerCharacterInfo characterInfo in tempCharacterList)
			{
				uintDetailScript.roleList.Add(characterInfo);
			}

			uintDetailScript.SetCharacter(item.itemObject as BEPlayerCharacterInfo);
			SceneController.GetInstance().PushPrefabWithName(unitDetailView,LanguageJP.UnitDetail_Tile);
		}	
    }
}
