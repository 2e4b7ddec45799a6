/*
 * Base behaviour for the equipment list screens. Initialize finds the buttons, labels, grid and
 * panels by fixed child paths, wires their click handlers and sets the default sort. After that,
 * subclasses fill itemList through the InitializeList coroutine and override the virtual click
 * handlers. Pressing sort turns the sort button's collider off, and ClearAllItems turns it back on
 * when the list is rebuilt. The filter buttons reopen the sort panel and spring the grid back to
 * the top, and OnDestroy destroys every list item before unloading unused assets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Util;
using Game.Language;

namespace Game.Scene.Equipment
{
	public class BaseList : MonoBehaviour 
	{
		/// <summary>
		/// Each value names the set of filter buttons SetFilterButtonState leaves visible.
		/// </summary>
		protected enum FilterButtonState
		{
			ShowAll = 0,
			ShowWeaponAndArmor = 1,
			ShowWeapon = 2,
			ShowNone = 3,
		}

		protected GameObject btnWeaponFilter;
		protected GameObject btnArmorFilter;
		protected GameObject btnAccessoryFilter;
		
		protected GameObject sortPanel;
		private UILabel lblSortTitle;
		protected GameObject btnSort;
        /// <summary>
        /// Added at bind time to the grid's parent; InitializeGridPos uses it to scroll the list
        /// back to the top.
        /// </summary>
        private SpringPanel springPanel;
		
		protected GameObject footPanel;
		protected GameObject btnDecide;
		protected GameObject btnCancel;
		protected UILabel selectedCountLabel;
        protected UILabel selectedCountTitle;
        protected UILabel getExpLabel;
        protected UILabel getExpTitle;
		protected UILabel needCoinLabel;
        protected UILabel needCoinTitle;

		protected UILabel stoneTitle;
		protected UILabel stonevalue;
		
		protected GameObject ownNumPanel;
		protected UILabel lblOwnNum;
		
		protected GameObject scrollView;
		private GameObject scrollBar;
		public UIGrid grid;
		
		protected SortType sortType;
		/// <summary>
		/// Every row currently in the grid; ClearAllItems and OnDestroy destroy their game objects
		/// and empty it.
		/// </summary>
		protected List<ListItem> itemList;
		protected bool rendering;
		protected bool isFirstLaunch = true;
		
		protected GameObject noItemPanel;
        protected UILabel noItemLabel;

		public BaseList()
		{
			// Created here rather than in Initialize, so OnDestroy can iterate it even if
			// Initialize never ran.
			itemList = new List<ListItem>();
		}
		
		public virtual void Start () 
		{
		}
		
		/// <summary>
		/// Order matters: BindControl must run before the SortType setter, because the setter
		/// writes to the sort title label that BindControl binds.
		/// </summary>
		public void Initialize() 
		{
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
			BindControl();
			SortType = SortType.Rarity;
		}
		
		private void BindControl()
		{
			// Every lookup below uses a fixed child name or path, so renaming an object in the
			// prefab breaks binding.
			btnWeaponFilter = gameObject.transform.FindChild("btnWeaponFilter").gameObject;
			UIEventListener.Get(btnWeaponFilter).onClick = OnBtnWeaponFilterClicked;
			btnArmorFilter = gameObject.transform.FindChild("btnArmorFilter").gameObject;
			UIEventListener.Get(btnArmorFilter).onClick = OnBtnArmorFilterClicked;
			btnAccessoryFilter = gameObject.transform.FindChild("btnAccessoryFilter").gameObject;
			UIEventListener.Get(btnAccessoryFilter).onClick = OnBtnAccessoryFilterClicked;
			
			sortPanel = gameObject.transform.FindChild("sortPanel").gameObject;
			btnSort = sortPanel.transform.FindChild("sortBtn").gameObject;
			UIEventListener.Get(btnSort).onClick = OnBtnSortClicked;
			lblSortTitle = btnSort.transform.FindChild("sortTitle").gameObject.GetComponent<UILabel>();
			
			footPanel = gameObject.transform.FindChild("footPanel").gameObject;
			btnDecide = gameObject.transform.FindChild("footPanel/decideBtn").gameObject;
			UIEventListener.Get(btnDecide).onClick = OnBtnDecideClicked;
			btnCancel = gameObject.transform.FindChild("footPanel/allCancelBtn").gameObject;
			UIEventListener.Get(btnCancel).onClick = OnBtnCancelClicked;
			getExpLabel = gameObject.transform.FindChild("footPanel/ExpValue").gameObject.GetComponent<UILabel>();
			getExpTitle = gameObject.transform.FindChild("footPanel/Exp").gameObject.GetComponent<UILabel>();
			needCoinLabel = gameObject.transform.FindChild("footPanel/CoinValue").gameObject.GetComponent<UILabel>();
			needCoinTitle = gameObject.transform.FindChild("footPanel/Coin_title").gameObject.GetComponent<UILabel>();
            selectedCountLabel = gameObject.transform.FindChild("footPanel/SelectedValue").gameObject.GetComponent<UILabel>();
            selectedCountTitle = gameObject.transform.FindChild("footPanel/Selected_title").gameObject.GetComponent<UILabel>();

            // The stone labels are optional: they are bound and hidden only when both exist,
            // otherwise both fields stay null.
            Transform stoneTitleObj = gameObject.transform.FindChild("footPanel/Stone_title");
            Transform stonevalueObj = gameObject.transform.FindChild("footPanel/StoneValue");
            if (stoneTitleObj != null && stonevalueObj != null)
            {
                stoneTitle = stoneTitleObj.gameObject.GetComponent<UILabel>();
                stonevalue = stonevalueObj.gameObject.GetComponent<UILabel>();
                stoneTitle.gameObject.SetActive(false);
                stonevalue.gameObject.SetActive(false);
            }
			
			ownNumPanel = gameObject.transform.FindChild("bgOwnNum").gameObject;
			lblOwnNum = gameObject.transform.FindChild("bgOwnNum/lblOwnNum").gameObject.GetComponent<UILabel>();
			
			noItemPanel = gameObject.transform.FindChild("noItem").gameObject;
            noItemLabel = noItemPanel.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
            noItemPanel.SetActive(false);
			
			scrollView = gameObject.transform.FindChild("scrollView").gameObject;
			scrollBar = gameObject.transform.FindChild("scrollBar").gameObject;
			grid = scrollView.transform.FindChild("grid").gameObject.GetComponent<UIGrid>();
            // The spring target starts at the origin, so re-enabling the spring later returns the
            // grid to its starting position.
            springPanel = grid.transform.parent.gameObject.AddComponent<SpringPanel>();
            springPanel.target.x = 0;
            springPanel.target.y = 0;
			grid.Reposition();
		}

        protected virtual void ShowNoItemPanel(bool show, ItemType type)
        {
            // The base text is the same for every item type; the type parameter is available to
            // overrides.
            noItemPanel.SetActive(show);
            if (!show)
            {
                return ;
            }
            noItemLabel.text = LanguageJP.List_NoItem_Text;
        }

		public void ResetSrollViewForUnitSell()
		{
			// Layout for unit selling: the clip region is centred 15 below the panel origin, 640
			// wide and 728 high, with a 610-high scroll bar at y 35. The equipment version below
			// uses a 604-high region centred at -82 and a 490-high bar at y -27.
			scrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, -15, 640 , 728);
			// Clip offset and local position are reset too, so any earlier scrolling is discarded.
			scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0.0f);
            scrollView.transform.localPosition = Vector3.zero;

			scrollBar.transform.FindChild("Background").GetComponent<UISprite>().SetDimensions(7 , 610);
			scrollBar.transform.FindChild("Foreground").GetComponent<UISprite>().SetDimensions(7 , 610);

			scrollBar.transform.localPosition = new Vector3(315 , 35 , 0);
		}

		public void ResetSrollViewForEquipmentSell()
		{
			scrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, -82, 640 , 604);
			scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0.0f);
			scrollView.transform.localPosition = Vector3.zero;

            scrollBar.transform.FindChild("Background").GetComponent<UISprite>().SetDimensions(7, 490);
			scrollBar.transform.FindChild("Foreground").GetComponent<UISprite>().SetDimensions(7 , 490);

			scrollBar.transform.localPosition = new Vector3(315 , -27 , 0);
		}

		#region public 
		/// <summary>
		/// Setting the sort type also updates the sort button caption; values without a case leave
		/// the caption as it was. BindControl must have run first.
		/// </summary>
		public SortType SortType
		{
			get{ return sortType; }
			set
			{
				sortType = value;
				switch (sortType) 
				{
				case Game.Scene.SortType.EquipmentQualityUpLv:
					lblSortTitle.text = LanguageJP.EquipmentSort_Quality;
					break;
				case Game.Scene.SortType.Level:
					lblSortTitle.text = LanguageJP.EquipmentSort_Lv;
					break;
				case Game.Scene.SortType.GetTime:
					lblSortTitle.text = LanguageJP.EquipmentSort_GetTime;
					break;
				case Game.Scene.SortType.Property:
					lblSortTitle.text = LanguageJP.EquipmentSort_Property;
					break;
				case Game.Scene.SortType.Rarity:
					lblSortTitle.text = LanguageJP.EquipmentSort_Rarity;
					break;
				case Game.Scene.SortType.Attack:
					lblSortTitle.text = LanguageJP.EquipmentSort_Attack;
					break;
				case Game.Scene.SortType.Defense:
					lblSortTitle.text = LanguageJP.EquipmentSort_Defense;
					break;
				case Game.Scene.SortType.Category:
					lblSortTitle.text = LanguageJP.EquipmentSort_Category;
					break;
                case Game.Scene.SortType.GetExperience:
					lblSortTitle.text = LanguageJP.EquipmentSort_GetExperience;
					break;
                case Game.Scene.SortType.SellPrice:
					lblSortTitle.text = LanguageJP.EquipmentSort_SellPrice;
					break;
                case Game.Scene.SortType.Men:
					lblSortTitle.text = LanguageJP.EquipmentSort_Men;
					break;
                case Game.Scene.SortType.Int:
					lblSortTitle.text = LanguageJP.EquipmentSort_Int;
					break;
                case Game.Scene.SortType.HP:
					lblSortTitle.text = LanguageJP.EquipmentSort_HP;
					break;
                case Game.Scene.SortType.Cost:
					lblSortTitle.text = LanguageJP.EquipmentSort_Cost;
					break;
                case Game.Scene.SortType.WeaponLevel:
					lblSortTitle.text = LanguageJP.EquipmentSort_WeaponLv;
					break;
                case Game.Scene.SortType.WeaponCategory:
					lblSortTitle.text = LanguageJP.EquipmentSort_WeaponCate;
					break;
                case Game.Scene.SortType.StoreUp:
					lblSortTitle.text = LanguageJP.EquipmentSort_StoreUp;
					break;
                case Game.Scene.SortType.Worldview:
					lblSortTitle.text = LanguageJP.EquipmentSort_Worldview;
					break;
                default:
					break;
				}
			}
		}
		
		public virtual void StartInitializeList() 
		{
			// Runs InitializeList as a coroutine, so an override can spread list building over
			// several frames.
			StartCoroutine(InitializeList());
		}
		
		public virtual IEnumerator InitializeList()
		{
			// The base version only empties the list and waits one frame.
			ClearAllItems();
			yield return 1;
		}
		
		/// <summary>
		/// Destroys each row's game object, empties itemList and re-enables the sort button that
		/// OnBtnSortClicked switched off.
		/// </summary>
		protected void ClearAllItems()
		{
			for (int i = 0; i < itemList.Count; i++) 
			{
				ListItem item = itemList[i];
				Destroy(item.gameObject);
			}
			
			itemList.Clear();

			// Pairs with OnBtnSortClicked, which disables this collider to block repeat presses
			// until the list is rebuilt.
			btnSort.GetComponent<BoxCollider>().enabled = true;
		}

		protected void FootPanelShow(bool show, bool istrans = true)
		{
			footPanel.SetActive(show);

			// With istrans the owned-count panel also moves: up to y -305 while the foot panel
			// shows, down to y -385 when it is hidden.
			if( istrans)
			{
				if( show)
				{
					ownNumPanel.transform.localPosition = new Vector3(245,-305,0);
				}
				else
				{
					ownNumPanel.transform.localPosition = new Vector3(245,-385,0);
				}
			}
		}

		#endregion
		
		#region event
		protected virtual void OnBtnWeaponFilterClicked(GameObject button)
		{
			// Each filter button shows the sort panel and returns the grid to the top; overrides
			// can add their own handling.
			sortPanel.SetActive(true);
            InitializeGridPos();
		}
		
		protected virtual void OnBtnArmorFilterClicked(GameObject button)
		{
			sortPanel.SetActive(true);
            InitializeGridPos();
		}
		
		protected virtual void OnBtnAccessoryFilterClicked(GameObject button)
		{
			sortPanel.SetActive(true);
            InitializeGridPos();
		}

        /// <summary>
        /// Re-enabling the spring panel with target y 0 moves the scroll view back to the top of
        /// the list.
        /// </summary>
        private void InitializeGridPos()
        {
            springPanel.target.y = 0;
            springPanel.enabled = true;
        }
		
		protected virtual void OnBtnDecideClicked(GameObject button)
		{
           
        }
		
		protected virtual void OnBtnCancelClicked(GameObject button)
		{

        }

		protected virtual void OnBtnSortClicked(GameObject button)
		{
            // The collider stays off until ClearAllItems re-enables it.
            button.GetComponent<BoxCollider>().enabled = false;
		}
		
		protected void SetFilterButtonState(FilterButtonState filterButtonState)
		{
			// Each step down hides one more button: ShowAll shows all three, ShowWeaponAndArmor
			// drops accessory, ShowWeapon also drops armor, and ShowNone hides every one.
			switch(filterButtonState)
			{
			case FilterButtonState.ShowAll:
				btnWeaponFilter.gameObject.SetActive(true);
				btnArmorFilter.gameObject.SetActive(true);
                btnAccessoryFilter.gameObject.SetActive(true);
				break;
			case FilterButtonState.ShowWeaponAndArmor:
				btnWeaponFilter.gameObject.SetActive(true);
				btnArmorFilter.gameObject.SetActive(true);
                btnAccessoryFilter.gameObject.SetActive(false);
				break;
			case FilterButtonState.ShowWeapon:
				btnWeaponFilter.gameObject.SetActive(true);
				btnArmorFilter.gameObject.SetActive(false);
                btnAccessoryFilter.gameObject.SetActive(false);
				break;
			case FilterButtonState.ShowNone:
				btnWeaponFilter.gameObject.SetActive(false);
				btnArmorFilter.gameObject.SetActive(false);
                btnAccessoryFilter.gameObject.SetActive(false);
				break;
			}
		}
		
		void OnDestroy()
		{
            // Same row cleanup as ClearAllItems without touching the sort button, followed by
            // Resources.UnloadUnusedAssets to free assets no longer referenced once the rows are
            // gone.
            for (int i = 0; i < itemList.Count; i++)
            {
                ListItem item = itemList[i];
                Destroy(item.gameObject);
            }
			
			itemList.Clear();
			
			Resources.UnloadUnusedAssets();
		}
		
		#endregion
	}
}
