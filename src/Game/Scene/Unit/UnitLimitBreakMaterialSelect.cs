/*
 * Lets the player pick up to ten characters as limit-break material for a base character. It also
 * shows the resulting success rate, coin cost and roster count. InitializeList builds one ListItem
 * per eligible owned character and restores earlier picks from PlayerSceneData. The click callback
 * adds or removes items in two parallel lists, unitSelectedList and unitSelectedIds, which share
 * an index order. After each change RefreshFootPanel recomputes the footer from those lists and
 * from enhanceBaseCharacter, which the list build sets. Re-sorting rebinds the existing items in
 * place, and ItemHasBeenSelected then moves each pick onto whichever item now shows its character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Equipment;
using UnityEngine;

namespace Game.Scene.Unit
{
	public class UnitLimitBreakMaterialSelect : UnitList
	{
		private const int Select_Unit_Total_Count = 10;

		private GameObject slotItem;

		/// <summary>
		/// Previous CharacterCheck setting read in Awake. Characters created after it get the new
		/// marker, and a value of 0 or less turns the marker off for every item.
		/// </summary>
		private int lastCheckTime;

		/// <summary>
		/// Picked items and their character ids are kept at matching indexes. ItemHasBeenSelected
		/// relies on this pairing when it swaps a pick onto another item.
		/// </summary>
		private List<ListItem> unitSelectedList;

		private List<int> unitSelectedIds;

		/// <summary>
		/// Character being limit-broken. It is set during list building from the PlayerSceneData
		/// entry flagged baseUnit, and it is passed to every rate and coin calculation.
		/// </summary>
		private BEPlayerCharacterInfo enhanceBaseCharacter;

		public UnitLimitBreakMaterialSelect()
		{
			this.unitSelectedList = new List<ListItem>();
			this.unitSelectedIds = new List<int>();
		}

		public void Awake()
		{
			int currentSeverTime = PlayerData.GetCurrentSeverTime();
			// The previous check time is read before it is overwritten with the current server
			// time. This visit's new markers therefore compare against the last visit, not against
			// now.
			this.lastCheckTime = Setting.getSetting(SettingType.CharacterCheck);
			Setting.UpdateSetting(SettingType.CharacterCheck, currentSeverTime);
		}

		public override void Start()
		{
			base.FootPanelShow(true, true);
			base.SetFilterButtonState(BaseList.FilterButtonState.ShowNone);
			this.AddMoveEventHandler();
		}

		public override IEnumerator InitializeList()
		{
			SceneController.GetInstance().ShowCommunicationAnimation(true);
			// If a build is already running, this waits one frame and then carries on with a fresh
			// build.
			if (this.rendering)
			{
				yield return true;
			}
			this.rendering = true;
			int lineCount = 0;
			// All selection state is rebuilt from PlayerSceneData below, so both lists start
			// empty. With unitSelectedIds empty, ItemHasBeenSelected returns false for every item
			// in this pass.
			this.unitSelectedList.Clear();
			this.unitSelectedIds.Clear();
			base.ClearAllItems();
			// MChildren is cleared before the old items are removed and set again at the end, once
			// the new items exist.
			this.grid.GetComponent<GALDETRAGrid>().MChildren = null;
			if (this.slotItem != null)
			{
				UnityEngine.Object.Destroy(this.slotItem);
			}
			List<BEPlayerCharacterInfo> playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
			if (playerNpcCharacters != null && playerNpcCharacters.Count > 0)
			{
				playerNpcCharacters = SortUnitList.SortUnitListOf(playerNpcCharacters, this.sortType);
				int item;
				for (item = 0; item < playerNpcCharacters.Count; item++)
				{
					BEPlayerCharacterInfo playerNpcCharacter = playerNpcCharacters[item];
					SceneUnitData sceneUnitData = PlayerSceneData.GetInstance().GetUnitItemState(playerNpcCharacter.id);
					// The base unit gets no item; it is only remembered as enhanceBaseCharacter in
					// the else branch. Characters whose cost is 999 are skipped as well.
					if (sceneUnitData == null || !sceneUnitData.baseUnit)
					{
						if (playerNpcCharacter.cost != 999)
						{
							GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/ListItem"));
							gameObject.name = string.Format("playerNpcCharacter_{0}", item);
							gameObject.transform.parent = this.grid.transform;
							gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
							gameObject.transform.localPosition = new Vector3(640f, 0f, 0f);
							ListItem itemScript = gameObject.GetComponent<ListItem>();
							itemScript.SetCurrentPartyCharacters(sz);
							itemScript.SetItemData(playerNpcCharacter, ItemType.Character, this.sortType);
							itemScript.isSelected = this.ItemHasBeenSelected(itemScript);
							// Party members stay in the list but cannot be clicked. They are
							// flagged selected with the check icon hidden.
							if (playerNpcCharacter.isAlreadyInParty())
							{
								itemScript.allowClick = false;
								itemScript.isSelected = true;
								itemScript.selectedIcon.gameObject.SetActive(false);
							}
							// Example: with lastCheckTime 1000, a createdTime of 1200 marks the
							// item new; with lastCheckTime 0, no item is marked.
							if (this.lastCheckTime > 0 && playerNpcCharacter.createdTime > this.lastCheckTime)
							{
								itemScript.isNew = true;
							}
							else
							{
								itemScript.isNew = false;
							}
							itemScript.itemClickFunc = new ListItem.ItemClickCallback(this.OnItemClickCallback);
							itemScript.itemPressFunc = new ListItem.ItemPressCallback(this.OnItemPressCallback);
							this.itemList.Add(itemScript);
							// A PlayerSceneData entry means the character was chosen earlier. Its
							// stored allowClick overrides the party rule, and a non-base entry
							// rejoins both selection lists once.
							if (sceneUnitData != null)
							{
								itemScript.allowClick = sceneUnitData.allowClick;
								itemScript.isSelected = true;
								if (!sceneUnitData.baseUnit)
								{
									if (!this.unitSelectedList.Contains(itemScript))
									{
										this.unitSelectedIds.Add(playerNpcCharacter.id);
										this.unitSelectedList.Add(itemScript);
									}
								}
								else
								{
									this.enhanceBaseCharacter = playerNpcCharacter;
									itemScript.selectedIcon.gameObject.SetActive(false);
									itemScript.partyIcon.gameObject.SetActive(false);
									itemScript.lblEquiped.gameObject.SetActive(false);
								}
							}
							// After every 30 items the coroutine yields a frame. For example, 95
							// items yield after items 30, 60 and 90, and the last 5 finish in the
							// final frame.
							lineCount++;
							if (lineCount > 29)
							{
								lineCount = 0;
								yield return 1;
							}
						}
					}
					else
					{
						this.enhanceBaseCharacter = playerNpcCharacter;
					}
				}
				// If the restored picks already fill the cap of ten, the remaining items are
				// locked straight away.
				if (this.unitSelectedList.Count == 10)
				{
					this.SetAllItemsEnabled(false);
				}
			}
			this.RefreshFootPanel();
			if (this.itemList.Count > 0)
			{
				base.ShowNoItemPanel(false, ItemType.Character);
			}
			else
			{
				base.ShowNoItemPanel(true, ItemType.Character);
			}
			// AddSlotItem runs after the grid lays out the items, because it needs the last item's
			// final position.
			this.grid.onReposition += new UIGrid.OnReposition(this.AddSlotItem);
			this.grid.repositionNow = true;
			List<GameObject> mChildren = new List<GameObject>();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				mChildren.Add(this.itemList[i].gameObject);
			}
			this.grid.GetComponent<GALDETRAGrid>().MChildren = mChildren;
			this.rendering = false;
			SceneController.GetInstance().ShowCommunicationAnimation(false);
			yield break;
		}

		private void AddSlotItem()
		{
			// The handler unhooks itself first, so later repositions do not add more slots.
			this.grid.onReposition -= new UIGrid.OnReposition(this.AddSlotItem);
			if (this.itemList.Count < 1)
			{
				return;
			}
			// The slot prefab goes 120 units below the last item at the same x. Any earlier slot
			// is destroyed first, so only one exists at a time.
			GameObject gameObject = this.itemList[this.itemList.Count - 1].gameObject;
			if (this.slotItem != null)
			{
				UnityEngine.Object.Destroy(this.slotItem);
			}
			this.slotItem = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/ListItemSlot"));
			this.slotItem.name = "equipment_slot";
			this.slotItem.transform.parent = this.grid.transform;
			this.slotItem.transform.localScale = new Vector3(1f, 1f, 1f);
			this.slotItem.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 120f, 0f);
		}

		private void RefreshFootPanel()
		{
			UILabel countLabel = this.selectedCountLabel;
			string text;
			this.selectedCountLabel.text = (text = string.Format("{0}/{1}", this.unitSelectedList.Count, 10));
			countLabel.text = (text);
			this.getExpTitle.text = LanguageJP.UnitLimitBreak_SuccessRateText;
			// The rate is shown as a percentage with one decimal. For example, 0.4567 shows as
			// 45.7%, and any value above 0.999 is capped and shows as 99.9%.
			float successRate = this.LimitBreakSuccessRate(this.unitSelectedList);
			this.getExpLabel.text = string.Format("{0:0.0}%", 100f * successRate);
			this.needCoinTitle.text = LanguageJP.UnitEnhance_NeedCoin_Title;
			// LimitBreakNeedCoins also colours this label red when the cost exceeds the player's
			// money.
			this.needCoinLabel.text = string.Format("{0}", TextFormatter.CommaSeperatedNumberFromInt(this.LimitBreakNeedCoins(this.unitSelectedList)));
			// Starts at 1 so the player's own character, which is not in the list, counts toward the
			// roster; e.g. 49 listed plus the hero gives 50. Above the inventory total the count turns red
			// through an NGUI colour tag.
			int ownedCount = 1;
			if (BEPlayerInfoManager.GetCharactersList() != null)
			{
				ownedCount += BEPlayerInfoManager.GetCharactersList().Count;
			}
			if (ownedCount > BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount)
			{
				this.lblOwnNum.color = Color.white;
				this.lblOwnNum.text = string.Format("[e60012]{0}[-][1a8395]/{1}[-]", ownedCount, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
			}
			else
			{
				this.lblOwnNum.color = new Color(0.101960786f, 0.5137255f, 0.58431375f);
				this.lblOwnNum.text = string.Format("{0}/{1}", ownedCount, BEInventoryManager.GetNPCCharacterInventoryCount()._total_amount);
			}
			// With at least one pick, both buttons are live. With none, Decide stays usable only
			// when PlayerSceneData holds more than one selected unit, and Cancel is disabled.
			if (this.unitSelectedList.Count > 0)
			{
				this.btnDecide.GetComponent<UISprite>().spriteName = "commonSelectBtn_left";
				this.btnDecide.GetComponent<BoxCollider>().enabled = true;
				this.btnCancel.GetComponent<UISprite>().spriteName = "commonSelectBtn_right";
				this.btnCancel.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				if (PlayerSceneData.GetInstance().GetAllSelectedUnit().Count > 1)
				{
					this.btnDecide.GetComponent<UISprite>().spriteName = "commonSelectBtn_left";
					this.btnDecide.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					this.btnDecide.GetComponent<UISprite>().spriteName = "commonBtnsmall_left_disabled";
					this.btnDecide.GetComponent<BoxCollider>().enabled = false;
				}
				this.btnCancel.GetComponent<UISprite>().spriteName = "commonBtnsmall_right_disabled";
				this.btnCancel.GetComponent<BoxCollider>().enabled = false;
			}
		}

		protected override void SortEquipmentCallback(SortType type, bool needRefresh)
		{
			this.SortType = type;
			this.btnSort.GetComponent<BoxCollider>().enabled = true;
			if (!needRefresh)
			{
				return;
			}
			// Rebinds the existing items in place instead of rebuilding them. The same filter as
			// InitializeList is applied to the newly sorted list, and each passing character goes
			// to the next item by index, so the number of passing characters has to equal
			// itemList.Count.
			List<BEPlayerCharacterInfo> list = BEPlayerInfoManager.GetCharactersList();
			if (list != null && list.Count > 0)
			{
				list = SortUnitList.SortUnitListOf(list, this.sortType);
				int itemIndex = 0;
				for (int i = 0; i < list.Count; i++)
				{
					BEPlayerCharacterInfo character = list[i];
					SceneUnitData unitItemState = PlayerSceneData.GetInstance().GetUnitItemState(character.id);
					if (unitItemState == null || !unitItemState.baseUnit)
					{
						if (character.cost != 999)
						{
							ListItem listItem = this.itemList[itemIndex];
							itemIndex++;
							listItem.allowClick = true;
							listItem.isSelected = false;
							listItem.SetCurrentPartyCharacters(sz);
							listItem.SetItemData(character, ItemType.Character, this.sortType);
							// If this item now shows a picked character, ItemHasBeenSelected moves
							// that pick onto this item.
							listItem.isSelected = this.ItemHasBeenSelected(listItem);
							if (character.isAlreadyInParty())
							{
								listItem.allowClick = false;
								listItem.isSelected = true;
								listItem.selectedIcon.gameObject.SetActive(false);
							}
							if (this.lastCheckTime > 0 && character.createdTime > this.lastCheckTime)
							{
								listItem.isNew = true;
							}
							else
							{
								listItem.isNew = false;
							}
							// A stored scene entry marks the item selected but, unlike the initial
							// build, does not add it to the selection lists.
							if (unitItemState != null)
							{
								listItem.allowClick = unitItemState.allowClick;
								listItem.isSelected = true;
							}
						}
					}
				}
			}
			if (this.itemList.Count > 0)
			{
				base.ShowNoItemPanel(false, ItemType.Character);
			}
			else
			{
				base.ShowNoItemPanel(true, ItemType.Character);
			}
			if (this.unitSelectedList.Count == 10)
			{
				this.SetAllItemsEnabled(false);
			}
		}

		private float LimitBreakSuccessRate(List<ListItem> selectdList)
		{
			List<BEPlayerCharacterInfo> list = new List<BEPlayerCharacterInfo>();
			// A null list asks for the base character's rate alone, while an empty list passes an
			// empty material list. Either way the result is capped at 0.999.
			if (selectdList != null)
			{
				foreach (ListItem current in selectdList)
				{
					BEPlayerCharacterInfo item = current.itemObject as BEPlayerCharacterInfo;
					list.Add(item);
				}
				float rate = BLLCharacterPrdicate.LimitBreakSuccessRate(this.enhanceBaseCharacter, list);
				return (rate > 0.999f) ? 0.999f : rate;
			}
			float baseRate = BLLCharacterPrdicate.LimitBreakSuccessRate(this.enhanceBaseCharacter, null);
			return (baseRate > 0.999f) ? 0.999f : baseRate;
		}

		private int LimitBreakNeedCoins(List<ListItem> selectdList)
		{
			// An empty selection passes null instead of an empty list. Both paths also colour
			// needCoinLabel red when the cost is above the player's current money, and white
			// otherwise.
			if (selectdList.Count > 0)
			{
				List<BEPlayerCharacterInfo> list = new List<BEPlayerCharacterInfo>();
				foreach (ListItem current in selectdList)
				{
					BEPlayerCharacterInfo item = current.itemObject as BEPlayerCharacterInfo;
					list.Add(item);
				}
				int coins = BLLCharacterPrdicate.LimitBreakCoinsForBEPlayerCharacter(this.enhanceBaseCharacter, list);
				if (coins > PlayerData.playerSignInResponseData.player.money)
				{
					this.needCoinLabel.color = Color.red;
				}
				else
				{
					this.needCoinLabel.color = Color.white;
				}
				return coins;
			}
			int baseCoins = BLLCharacterPrdicate.LimitBreakCoinsForBEPlayerCharacter(this.enhanceBaseCharacter, null);
			if (baseCoins > PlayerData.playerSignInResponseData.player.money)
			{
				this.needCoinLabel.color = Color.red;
			}
			else
			{
				this.needCoinLabel.color = Color.white;
			}
			return baseCoins;
		}

		private void AddMoveEventHandler()
		{
			// Subscribed in Start and removed in OnDestroy.
			SceneController.GetInstance().onMoveInStart += new SceneController.OnMoveInStart(this.OnViewMoveInStart);
		}

		private void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveInStart -= new SceneController.OnMoveInStart(this.OnViewMoveInStart);
		}

		private void OnViewMoveInStart(GameObject go)
		{
			// The move-in event fires for every screen SceneController moves in, so only this
			// object's event is handled.
			if (go != base.gameObject)
			{
				return;
			}
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow, false, 0);
			if (this.isFirstLaunch)
			{
				this.isFirstLaunch = false;
			}
		}

		private void OnDestroy()
		{
			// Unsubscribing is skipped when the shared controller no longer exists.
			if (SceneController.sharedInstance == null)
			{
				return;
			}
			this.RemoveMoveEventHandler();
		}

		public override void OnItemClickCallback(ListItem item)
		{
			// Membership is checked by item reference in unitSelectedList, not by isSelected.
			// Items flagged by the cap lock are therefore not treated as picks.
			if (this.ItemIsSelected(item))
			{
				this.unitSelectedIds.Remove(item.itemObject.id);
				this.unitSelectedList.Remove(item);
				item.isSelected = false;
				// Dropping from 10 picks to 9 unlocks the other items.
				if (this.unitSelectedList.Count == 9)
				{
					this.SetAllItemsEnabled(true);
				}
			}
			else if (this.unitSelectedList.Count < 10)
			{
				// A new pick is refused once ten are chosen, and reaching ten locks the rest.
				this.unitSelectedIds.Add(item.itemObject.id);
				this.unitSelectedList.Add(item);
				item.isSelected = true;
				if (this.unitSelectedList.Count == 10)
				{
					this.SetAllItemsEnabled(false);
				}
			}
			this.RefreshFootPanel();
		}

		public void OnItemPressCallback(ListItem item)
		{
			// A press opens the character's detail view, pushed on top of this screen through the
			// SceneController stack.
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/UnitDetail"));
			gameObject.name = "UnitDetail";
			UnitDetail component = gameObject.GetComponent<UnitDetail>();
			component.SetCharacter(item.itemObject as BEPlayerCharacterInfo, false);
			SceneController.GetInstance().PushPrefabWithName(gameObject, LanguageJP.UnitDetail_Tile, false);
		}

		private void SetAllItemsEnabled(bool enabled)
		{
			// Locking flags every unpicked, non-party item as selected with its icon hidden;
			// unlocking clears that flag. Picked items and party members are left as they are, so
			// party members stay flagged.
			if (enabled)
			{
				foreach (ListItem listItem in this.itemList)
				{
					BEPlayerCharacterInfo character = listItem.itemObject as BEPlayerCharacterInfo;
					if (!this.unitSelectedList.Contains(listItem) && !character.isAlreadyInParty())
					{
						listItem.isSelected = false;
						listItem.selectedIcon.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				foreach (ListItem listItem in this.itemList)
				{
					BEPlayerCharacterInfo character = listItem.itemObject as BEPlayerCharacterInfo;
					if (!this.unitSelectedList.Contains(listItem) && !character.isAlreadyInParty())
					{
						listItem.isSelected = true;
						listItem.selectedIcon.gameObject.SetActive(false);
					}
				}
			}
		}

		private bool ItemIsSelected(ListItem item)
		{
			bool result = false;
			for (int i = 0; i < this.unitSelectedList.Count; i++)
			{
				if (this.unitSelectedList[i] == item)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		private bool ItemHasBeenSelected(ListItem item)
		{
			// Matches by character id rather than by reference. On a hit, the stored item at the
			// same index is replaced by this one, and both entries move to the end, keeping ids
			// and items aligned. Example: ids [5,7] with items [A,B]; if C now shows id 7, the
			// lists become [5,7] and [A,C].
			bool result = false;
			for (int i = 0; i < this.unitSelectedIds.Count; i++)
			{
				int selectedId = this.unitSelectedIds[i];
				ListItem selectedItem = this.unitSelectedList[i];
				if (selectedId == item.itemObject.id)
				{
					this.unitSelectedList.Remove(selectedItem);
					this.unitSelectedList.Add(item);
					this.unitSelectedIds.Remove(selectedId);
					this.unitSelectedIds.Add(selectedId);
					result = true;
					break;
				}
			}
			return result;
		}
	}
}
