/*
 * Lists the player's own character and the NPC characters so that one can be chosen as the base
 * unit for enhancing. Awake saves the previous check time, and InitializeList uses it to flag NPC
 * characters created since then as new. InitializeList builds one ListItem per character, with the
 * player character first, and hands the items to the grid. SortEquipmentCallback and RefreshList
 * later update those same items in place instead of rebuilding them. A tap on a character below
 * max level opens the enhance screen with it as the base, and a long press opens its detail view.
 * SceneController move events drive refreshing and the tutorial, and they are unregistered on
 * destroy.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Scene;
using Game.Language;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Equipment;
using Game.Scene.Tutorial;
using Game.GlobalData;

namespace Game.Scene.Unit
{
	public class UnitEnhanceBaseSelect : UnitList {
		/// <summary>
		/// Holds the NPC characters in their current sorted display order, without the player
		/// character. OnItemPressCallback hands this list to the detail view.
		/// </summary>
		private List<BEPlayerCharacterInfo> tempCharacterList = new List<BEPlayerCharacterInfo>();

		/// <summary>
		///  check status
		/// </summary>
		private int lastCheckTime;
		/// <summary>
		/// Reads the time saved on the previous visit before overwriting it with the current server
		/// time. Only characters created after that earlier time are flagged as new.
		/// </summary>
		public void Awake()
		{
			int currentTime = PlayerData.GetCurrentSeverTime();
			lastCheckTime = Setting.getSetting(SettingType.CharacterCheck);
			Setting.UpdateSetting(SettingType.CharacterCheck,currentTime);
		}
		
		
		#region 初始化
		
		public override void Start()
		{
			// 画面下共通メニューの非表示
			FootPanelShow(false, true);
			SetFilterButtonState(FilterButtonState.ShowNone);	// フィルター非表示
			AddMoveEventHandler();
		}

		public override IEnumerator InitializeList()
		{
			SceneController.GetInstance().ShowCommunicationAnimation(true);
			// Restores the sort order that SortEquipmentCallback saved under the same key.
			if(PlayerPrefs.HasKey("UnitEnhanceBaseSelect_key"))
			{
				this.SortType = (SortType)PlayerPrefs.GetInt("UnitEnhanceBaseSelect_key");
			}

			if (rendering)
				yield return true;

			tempCharacterList.Clear();
			rendering = true;
			int count = 0;

			ClearAllItems();
			// The grid's child list is cleared while the items are rebuilt and is set again from
			// itemList once the list is complete.
			grid.GetComponent<GALDETRAGrid>().MChildren = null;

			BEPlayerCharacterInfo _character = BEPlayerInfoManager.GetPlayerCharacterInfo();

			if (_character != null) {
				GameObject anchor = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
				anchor.name = "playerCharacter";
				anchor.transform.parent = grid.transform;
				anchor.transform.localScale = new Vector3(1,1,1);
				anchor.transform.localPosition = new Vector3(0,0,0);
				ListItem itemScript = anchor.GetComponent<ListItem>();
				itemScript.SetCurrentPartyCharacters(sz);
				itemScript.SetItemData(_character,ItemType.Character,sortType);
				itemScript.allowClick = true;
				// A character already at max level is shown as selected with its tick hidden and
				// gets no click handler, so it cannot be picked as a base. Its long press still
				// works.
				if (_character.currentLv < _character.maxLv) {
					itemScript.isSelected = false;
					itemScript.itemClickFunc = OnItemClickCallback;
				}else {
					itemScript.isSelected = true;
					itemScript.selectedIcon.gameObject.SetActive(false);
				}

				itemScript.itemPressFunc = OnItemPressCallback;
				itemList.Add(itemScript);
				count++;
			}

			List<BEPlayerCharacterInfo> _playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
			if (_playerNpcCharacters != null && _playerNpcCharacters.Count > 0) 
			{
				_playerNpcCharacters = SortUnitList.SortUnitListOf(_playerNpcCharacters,sortType);
				
				for (int i = 0; i < _playerNpcCharacters.Count; i++) {
					BEPlayerCharacterInfo _playerNpcCharacter = _playerNpcCharacters[i];
					tempCharacterList.Add(_playerNpcCharacter);
					GameObject anchor = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
					anchor.name = string.Format("playerNpcCharacter_{0}",i);
					anchor.transform.parent = grid.transform;
					anchor.transform.localScale = new Vector3(1,1,1);
					anchor.transform.localPosition = new Vector3(640,0,0);
					ListItem itemScript = anchor.GetComponent<ListItem>();
					itemScript.SetCurrentPartyCharacters(sz);
					itemScript.SetItemData(_playerNpcCharacter,ItemType.Character,sortType);
					itemScript.allowClick = true;
					if (_playerNpcCharacter.currentLv < _playerNpcCharacter.maxLv) {
						itemScript.isSelected = false;
						itemScript.itemClickFunc = OnItemClickCallback;
					}else {
						itemScript.isSelected = true;
						itemScript.selectedIcon.gameObject.SetActive(false);
					}
					
					// If lastCheckTime is zero or less, nothing is flagged as new.
					if(lastCheckTime > 0 && _playerNpcCharacter.createdTime > lastCheckTime)
					{
						itemScript.isNew = true;
					}
					else
					{
						itemScript.isNew = false;
					}
					
					itemScript.itemPressFunc = OnItemPressCallback;
					itemList.Add(itemScript);
					count++;
					// The player character also counts. With a player character present, the first
					// pause comes after 29 NPC items, which makes 30 items, and then after every
					// further 30.
					if (count > 29) {
						count = 0;
						yield return 1;
					}
				}
			}

			// itemList includes the player character. With a total of 50 and 51 items, the label
			// reads 51/50 with the first number in red markup. Otherwise it shows plain text in
			// the teal colour.
			if(itemList.Count > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
			{
				lblOwnNum.color = new Color(1f,1f,1f);
				lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]",itemList.Count,BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
			}
			else
			{
				lblOwnNum.color = new Color(26f/255f,131f/255f,149f/255f);
				lblOwnNum.text = string.Format("{0}/{1}",itemList.Count,BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
			}
			
			grid.repositionNow = true;
			List<GameObject> _mChildren = new List<GameObject>();
			for (int i = 0; i < itemList.Count; i++) {
				_mChildren.Add(itemList[i].gameObject);
			}
			grid.GetComponent<GALDETRAGrid>().MChildren = _mChildren;
			rendering = false;
			SceneController.GetInstance().ShowCommunicationAnimation(false);
		}
		#endregion
		
		#region 刷新列表
		/// <summary>
		/// Does work only when another screen has recorded a changed item id (anything other than
		/// -1) or removed ids in PlayerSceneData. It applies those changes to the existing items
		/// instead of rebuilding the list.
		/// </summary>
		public void RefreshList()
		{
			if (PlayerSceneData.GetInstance().playerChangedItemId != -1 || PlayerSceneData.GetInstance().playerRemovedItemIds.Count > 0) {
				List<ListItem> _removeItemList = new List<ListItem>();

				for (int i = 0; i < itemList.Count; i++) {
					ListItem _item = itemList[i];
					if (_item.itemObject.id == PlayerSceneData.GetInstance().playerChangedItemId) {
						// The changed item is given freshly loaded data. If the character now sits
						// at max level, its click handler is removed so it can no longer be
						// chosen.
						BEPlayerCharacterInfo _character = BEPlayerCharacterInfo.CharacterInfoFromID(PlayerSceneData.GetInstance().playerChangedItemId, ((BEPlayerCharacterInfo)_item.itemObject).isNPC);
						_item.SetItemData(_character,ItemType.Character,sortType);
						if (_character.currentLv < _character.maxLv) {
							_item.isSelected = false;
						} else {
							_item.isSelected = true;
							_item.selectedIcon.gameObject.SetActive(false);
							_item.itemClickFunc = null;
						}
						// Resetting to -1 marks the change as handled, so a later refresh skips
						// it.
						PlayerSceneData.GetInstance().playerChangedItemId = -1;
					} else if (PlayerSceneData.GetInstance().playerRemovedItemIds.Contains(_item.itemObject.id)) {
						UnityEngine.Object.Destroy(_item.gameObject);
						PlayerSceneData.GetInstance().playerRemovedItemIds.Remove(_item.itemObject.id);
						_removeItemList.Add(_item);
					}
				}

				// Items are taken out of itemList after the loop so the list is not changed while
				// it is being walked by index.
				foreach (var removeItem in _removeItemList) {
					itemList.Remove(removeItem);
				}

				PlayerSceneData.GetInstance().playerRemovedItemIds.Clear();

				if(itemList.Count > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
				{
					lblOwnNum.color = new Color(1f,1f,1f);
					lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]",itemList.Count,BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
				}
				else
				{
					lblOwnNum.color = new Color(26f/255f,131f/255f,149f/255f);
					lblOwnNum.text = string.Format("{0}/{1}",itemList.Count,BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
				}

				grid.repositionNow = true;
				List<GameObject> _mChildren = new List<GameObject>();
				for (int i = 0; i < itemList.Count; i++) {
					_mChildren.Add(itemList[i].gameObject);
				}
				grid.GetComponent<GALDETRAGrid>().MChildren = _mChildren;
			}
		}
		#endregion

		#region 并べ順
		/// <summary>
		/// Reuses the existing items and only rebinds their data in the new order. itemList must
		/// already hold the player character at index 0 and one item per NPC character after it, in
		/// the same count as GetCharactersList returns.
		/// </summary>
		protected override void SortEquipmentCallback(SortType type, bool needRefresh)
		{
			this.SortType = type;
			// The sort button's collider is turned back on whether or not the list is refreshed.
			btnSort.GetComponent<BoxCollider>().enabled = true;
			if (!needRefresh) return;
			tempCharacterList.Clear();
			
			BEPlayerCharacterInfo _character = BEPlayerInfoManager.GetPlayerCharacterInfo();
			ListItem itemScript = itemList[0];
			itemScript.SetItemData(_character,ItemType.Character,sortType);
			
			if (_character.currentLv < _character.maxLv) {
				itemScript.isSelected = false;
				itemScript.itemClickFunc = OnItemClickCallback;
			}else {
				itemScript.itemClickFunc = null;
				itemScript.isSelected = true;
				itemScript.selectedIcon.gameObject.SetActive(false);
			}

			List<BEPlayerCharacterInfo> _playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
			if (_playerNpcCharacters != null && _playerNpcCharacters.Count > 0)
			{
				_playerNpcCharacters = SortUnitList.SortUnitListOf(_playerNpcCharacters,sortType);
				// Saving the sort type here lets InitializeList restore it the next time the
				// screen is built.
				PlayerPrefs.SetInt("UnitEnhanceBaseSelect_key",(int)sortType);
				for (int i = 0; i < _playerNpcCharacters.Count; i++) {
					BEPlayerCharacterInfo _playerNpcCharacter = _playerNpcCharacters[i];
					tempCharacterList.Add(_playerNpcCharacter);
					ListItem _itemScript = itemList[i + 1];
					_itemScript.SetItemData(_playerNpcCharacter,ItemType.Character,sortType);
					if (_playerNpcCharacter.currentLv < _playerNpcCharacter.maxLv) {
						_itemScript.isSelected = false;
						_itemScript.itemClickFunc = OnItemClickCallback;
					}else {
						_itemScript.itemClickFunc = null;
						_itemScript.isSelected = true;
						_itemScript.selectedIcon.gameObject.SetActive(false);
					}
					
					if(lastCheckTime > 0 && _playerNpcCharacter.createdTime > lastCheckTime)
					{
						_itemScript.isNew = true;
					}
					else
					{
						_itemScript.isNew = false;
					}
				}
			}
		}
		#endregion
		
		#region level up popup
		/// <summary>
		/// These fields keep the arguments of UnitEnhanceMaxLvPopUp until its popup closes, because
		/// MaxLevelPopUp needs them to show the follow-up popup.
		/// </summary>
		private string name;
		private string text;
		private int num;
		private bool isvisable;

		public void UnitEnhanceMaxLvPopUp(string name,string text,int num,bool isvisable)
		{
			// The max-level popup is shown first. Its button callback, MaxLevelPopUp, then closes
			// it and, when isvisable is true, opens a second popup with the stored name, text and
			// stone icon count.
			SceneController.GetInstance().ShowMessagePopup( 1, LanguageJP.MaxLv_Title, LanguageJP.MaxLv_Message_EquipmentEnhanceResult, MaxLevelPopUp);
			this.name = name;
			this.text = text;
			this.num = num;
			this.isvisable = isvisable;
		}

		private void MaxLevelPopUp(PopupButtonType button)
		{
			SceneController.GetInstance().ClosePopup(false);
			if(isvisable)
			{
				MessagePopup popup = SceneController.GetInstance().ShowMessagePopup( 1, name, text, ReultPopUp);
				popup.SetStoneIcon(num,name);
			}
		}

		private void ReultPopUp(PopupButtonType button)
		{
			SceneController.GetInstance().ClosePopup(false);
		}
		#endregion
		
		#region ViewMove
		/// <summary>
		/// move in start event register
		/// </summary>
		private void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart += this.OnViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete += this.OnViewMoveInComplete;
		}
		
		/// <summary>
		/// move in start event unregister
		/// </summary>
		private void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -= this.OnViewMoveInStart;
			SceneController.GetInstance().onMoveInComplete -= this.OnViewMoveInComplete;
		}
		
		/// <summary>
		/// Raises the view move in complete event.
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnViewMoveInComplete(GameObject go)
		{
			// Every screen's move events reach this handler, so events for other screens are
			// ignored.
			if (go != gameObject) {
				return;
			}
			TutorialController.TutorialSecond(TutorialSecondPageType.UnitEnhanceBase);
		}

		/// <summary>
		/// Raises the view move in start event.
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnViewMoveInStart(GameObject go)
		{
			if (go != gameObject) {
				return;
			}
			// On the first arrival the list was just built, so stale removed ids are discarded. On
			// a return from another screen, recorded changes are applied and the list is re-sorted
			// to refresh every item's state.
			if(isFirstLaunch)
			{
				isFirstLaunch = false;
				PlayerSceneData.GetInstance().playerRemovedItemIds.Clear();
			}
			else
			{
				RefreshList();
				SortEquipmentCallback(sortType,true);
			}
			
			SceneController.GetInstance().SetMainBackgroundImageType( MainBackGroundImageType.CommonBgWithShadow, false, 0 );
		}
		
		void OnDestroy()
		{
			// When SceneController is already gone there are no event handlers left to remove.
			if(SceneController.sharedInstance == null)
			{
				return;
			}
			RemoveMoveEventHandler();
		}
		#endregion

		public override void OnItemClickCallback(ListItem item)
		{
			// The chosen character becomes the base unit of the enhance screen that is pushed.
			GameObject anchor = (GameObject)Instantiate(Resources.Load("prefab/UnitEnhanceSpecial"));
			anchor.name = "unitEnhance";
			anchor.GetComponent<UnitEnhance>().SetBaseUnit((BEPlayerCharacterInfo)item.itemObject);
            anchor.GetComponent<UnitEnhance>().SetStonelablePostion();
			SceneController.GetInstance().PushPrefabWithName(anchor, LanguageJP.UnitEnhance_Title, false);
		}
		
		//場需要長按功能時帶入該函數
		public void OnItemPressCallback(ListItem item)
		{
			BEPlayerCharacterInfo character =(BEPlayerCharacterInfo)item.itemObject;
			
			GameObject anchor = (GameObject)Instantiate(Resources.Load("prefab/UnitDetail"));
			anchor.name = "UnitDetail";
			UnitDetail script = anchor.GetComponent<UnitDetail>();
			script.isSort = true;
			// The detail view gets the sorted NPC list so it can page through characters in the
			// same order as this screen. The player character is not part of that list.
			script.roleList.Clear();
			foreach(var chara in tempCharacterList)
			{
				script.roleList.Add(chara);
			}
			script.SetCharacter(character,false);
			SceneController.GetInstance().PushPrefabWithName(anchor,LanguageJP.UnitDetail_Tile, false);
		}
	}
}
