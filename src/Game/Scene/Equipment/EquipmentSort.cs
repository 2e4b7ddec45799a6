/*
 * Drives a sort-selection popup for unit, weapon and equipment lists. The opener sets sortType to
 * the sort in use and assigns sortCallback, then calls SetEquipmentSortType, which shows the
 * matching panel and recolours the label of the active sort; Start separately shows or hides the
 * equipment buttons from the inspector flags. Every sort button stores its SortType and closes
 * through CloseSortWin with a refresh request, while the close button and the Android back key
 * close without one. sortCallback is invoked directly, so it must be assigned before any button or
 * back press.
 */
using System;
using UnityEngine;
using Game.GlobalData;
using Game.Scene.Common;
using Game.MasterEntities;
using Game.BusinessEntities;
using Game.Api.Model;
using Game.Language;
namespace Game.Scene.Equipment
{
    public class EquipmentSort : MonoBehaviour
    {
        /// <summary>
        /// Receives the chosen sort and whether the list should be rebuilt; set by the code that
        /// opens this popup.
        /// </summary>
        [HideInInspector]
        public EquipmentSortCallback sortCallback;
        /// <summary>
        /// Current sort when the popup opens, read by the highlight methods; each sort button
        /// overwrites it before the callback reports it.
        /// </summary>
        [HideInInspector]
        public SortType sortType;

        /// <summary>
        /// Inspector flags read once in Start: isForge shows the level button, isQualityUp shows
        /// the quality button, and when both are false the equipment buttons are shifted.
        /// </summary>
        public bool isForge;
        public bool isQualityUp;
        /// <summary>
        /// Inverted: true hides the acquisition-time button.
        /// </summary>
        public bool isGetTime;
        /// <summary>
        /// Defaults to true, so the store-up button is shown unless turned off in the inspector.
        /// </summary>
        public bool isStoreUp = true;

        //equipment
        public GameObject equipMenBtn;
        public GameObject equipDefenseBtn;
        public GameObject equipGetTimeBtn;
        public GameObject equipRareBtn;
        public GameObject equipINTBtn;
        public GameObject equipAttBtn;
        public GameObject equipLvBtn;
        public GameObject equipQualityBtn;
        public GameObject equipStoreUpBtn;

        //unit
        public GameObject unitPanel;
        public UILabel unitLvButtonTitle;
        public UILabel unitGetTimeButtonTitle;
        public UILabel unitAttackButtonTitle;
        public UILabel unitDefenseButtonTitle;
        public UILabel unitRarityButtonTitle;
        public UILabel unitElementButtonTitle;
        public UILabel unitExperienceButtonTitle;
        public UILabel unitSellPriceButtonTitle;
        public UILabel unitIntButtonTitle;
        public UILabel unitMenButtonTitle;
        public UILabel unitHPButtonTitle;
        public UILabel unitCostButtonTitle;
        public UILabel unitWeaponCateButtonTitle;
        public UILabel unitWeaponLvButtonTilte;
        public UILabel unitWorldView;

        //weapon
        public GameObject weaponPanel;
        public UILabel weaponCategoryButtonTitle;
        public UILabel weaponGetTimeButtonTitle;
        public UILabel weaponAttackButtonTitle;
        public UILabel weaponDefenseButtonTitle;
        public UILabel weaponRarityButtonTitle;
        public UILabel weaponIntButtonTitle;
        public UILabel weaponMenButtonTitle;
        public UILabel weaponLvButtonTitle;
        public UILabel weaponQualityButtonTile;
        public UILabel weaponStoreUpButtonTile;

        //armor
        public GameObject armorPanel;
        public UILabel armorGetTimeButtonTitle;
        public UILabel armorAttackButtonTitle;
        public UILabel armorDefenseButtonTitle;
        public UILabel armorRarityButtonTitle;
        public UILabel qualityButtonTitle;
        public UILabel lvButtonTitle;

        private ItemType sortItemType;
        private string sortTitle;

        /// <summary>
        /// Shift the buttons.
        /// Because there might be any button hided.
        /// So we need to shift the buttons.
        /// </summary>
        private void ShiftButtons()
        {
            // Only these six are moved; the level, quality and store-up buttons keep their places.
            // Start calls this exactly when both the level and quality buttons end up hidden.
            ShiftButton(equipMenBtn);
            ShiftButton(equipDefenseBtn);
            ShiftButton(equipGetTimeBtn);
            ShiftButton(equipRareBtn);
            ShiftButton(equipINTBtn);
            ShiftButton(equipAttBtn);
        }

        /// <summary>
        /// Moves a button one 190-unit column left on a three-column layout at x = 190, 0 and -190;
        /// a button pushed past the left column wraps to x = 190 one row up (y + 88.62). For
        /// example x = 0 becomes -190, and x = -190 becomes -380, which wraps to (190, y + 88.62).
        /// </summary>
        private void ShiftButton(GameObject button)
        {
            var pos = button.transform.localPosition;
            pos.x -= 190;
            if (pos.x < -190)
            {
                pos.x = 190;
                pos.y += 88.62f;
            }
            // The position is written back whole because localPosition returns a copy of the
            // Vector3.
            button.transform.localPosition = pos;
        }

        public void Start()
        {
            // The shift runs before the SetActive calls and only when neither forge nor quality-up
            // mode is on, i.e. when both the quality and level buttons are about to be hidden.
            if (!isForge && !isQualityUp)
            {
                ShiftButtons();
            }

            equipQualityBtn.SetActive(isQualityUp);
            equipLvBtn.SetActive(isForge);
            equipGetTimeBtn.SetActive(!isGetTime);
            equipStoreUpBtn.SetActive(isStoreUp);

            // Adds the back-key handler if the object lacks one and routes it to the close path,
            // so a back press reports the unchanged sortType with needRefresh false.
            NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject).EventTriggerDleCallback = EquipmentSort_OnBtnCloseClicked;
        }

        /// <summary>
        /// Equipment sort.
        /// </summary>
        /// <param name="type">Type.</param>
        public void SetEquipmentSortType(ItemType type)
        {
            // sortType must already be set before this call, since the highlight methods read it;
            // ItemTypes other than the four below change no panel.
            sortItemType = type;
            if (type == ItemType.Character)
            {
                // Each branch sets all three panels, leaving only the unit panel visible for
                // characters and only the weapon panel for the other three types.
                unitPanel.SetActive(true);
                weaponPanel.SetActive(false);
                armorPanel.SetActive(false);
                // Only the character branch moves the child named btnClose 50 units down; calling
                // this twice for Character moves it 100.
                this.transform.FindChild("btnClose").transform.localPosition -= new Vector3(0,50,0);
                DisplayUnitSortPanelButtons();
            }
            else if (type == ItemType.Weapon)
            {
                unitPanel.SetActive(false);
                weaponPanel.SetActive(true);
                armorPanel.SetActive(false);
                DisplayWeaponSortPanelButtons();
            }
            else if (type == ItemType.Armor)
            {
                // Armor and accessories reuse the weapon panel and its highlight method; the armor
                // panel stays hidden.
                unitPanel.SetActive(false);
                weaponPanel.SetActive(true);
                armorPanel.SetActive(false);
                DisplayWeaponSortPanelButtons();
            }
            else if (type == ItemType.Accessory)
            {
                unitPanel.SetActive(false);
                weaponPanel.SetActive(true);
                armorPanel.SetActive(false);
                DisplayWeaponSortPanelButtons();
            }
        }

        private void DisplayUnitSortPanelButtons()
        {
            // Colours only the label matching sortType with the fixed highlight colour (RGB 248,
            // 0, 109 out of 255); sorts not listed, such as Category, leave every label as it is.
            // Labels are never set back to another colour here.
            switch (sortType)
            {
                case SortType.Level:
                    unitLvButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.GetTime:
                    unitGetTimeButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Attack:
                    unitAttackButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Defense:
                    unitDefenseButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Rarity:
                    unitRarityButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Property:
                    unitElementButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.GetExperience:
                    unitExperienceButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.SellPrice:
                    unitSellPriceButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Int:
                    unitIntButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Men:
                    unitMenButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.HP:
                    unitHPButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.WeaponLevel:
                    unitWeaponLvButtonTilte.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.WeaponCategory:
                    unitWeaponCateButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Cost:
                    unitCostButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Worldview:
                    unitWorldView.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                default:
                    break;
            }
        }

        private void DisplayWeaponSortPanelButtons()
        {
            // Weapon-panel counterpart: covers Category, EquipmentQualityUpLv and StoreUp but not
            // unit-only sorts such as HP or Cost, which fall to default.
            switch (sortType)
            {
                case SortType.GetTime:
                    weaponGetTimeButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Attack:
                    weaponAttackButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Defense:
                    weaponDefenseButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Category:
                    weaponCategoryButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Rarity:
                    weaponRarityButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Int:
                    weaponIntButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Men:
                    weaponMenButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.EquipmentQualityUpLv:
                    weaponQualityButtonTile.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Level:
                    weaponLvButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.StoreUp:
                    weaponStoreUpButtonTile.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                default:
                    break;
            }
        }

        private void DisplayArmorSortPanelButtons()
        {
            // Armor-panel counterpart limited to four sorts.
            switch (sortType)
            {
                case SortType.GetTime:
                    armorGetTimeButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Attack:
                    armorAttackButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Defense:
                    armorDefenseButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                case SortType.Rarity:
                    armorRarityButtonTitle.color = new Color(248f / 255f, 0, 109f / 255f);
                    break;
                default:
                    break;
            }
        }

        public void EquipmentSort_OnBtnGetTimeClicked()
        {
            // Each handler below is wired to a button, sets one SortType and closes with
            // needRefresh true.
            sortType = SortType.GetTime;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnRareClicked()
        {
            sortType = SortType.Rarity;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnAttackClicked()
        {
            sortType = SortType.Attack;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnWeaponLvClicked()
        {
            // WeaponLevel and WeaponCategory have labels only on the unit panel; the weapon panel
            // highlights nothing for them.
            sortType = SortType.WeaponLevel;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnWeaponCateClicked()
        {
            sortType = SortType.WeaponCategory;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnDefenseClicked()
        {
            sortType = SortType.Defense;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnQualityClicked()
        {
            // EquipmentQualityUpLv has a label only on the weapon panel.
            sortType = SortType.EquipmentQualityUpLv;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnPropertyClicked()
        {
            sortType = SortType.Property;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnHPClicked()
        {
            sortType = SortType.HP;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnCostClicked()
        {
            sortType = SortType.Cost;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnCategoryClicked()
        {
            sortType = SortType.Category;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnWorldviewClicked()
        {
            sortType = SortType.Worldview;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnGetExperienceClicked()
        {
            sortType = SortType.GetExperience;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnMenClicked()
        {
            sortType = SortType.Men;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnIntClicked()
        {
            sortType = SortType.Int;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnSellPriceClicked()
        {
            sortType = SortType.SellPrice;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnLevelClicked()
        {
            sortType = SortType.Level;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnElementClicked()
        {
            // Maps to SortType.Property like the property handler, so both buttons produce the
            // same sort and highlight the unit element label.
            sortType = SortType.Property;
            CloseSortWin(true);
        }

        public void EquipmentSort_OnBtnStoreUpClicked()
        {
            sortType = SortType.StoreUp;
            CloseSortWin(true);
        }

        /// <summary>
        /// When the close button was clicked.
        /// pop this view.
        /// </summary>
        public void EquipmentSort_OnBtnCloseClicked()
        {
            // Leaves sortType unchanged, so the callback receives the sort the popup opened with.
            CloseSortWin(false);
        }

        /// <summary>
        /// Notifies the opener first and only then closes every popup through the scene controller;
        /// the callback gets the final sortType and the refresh flag.
        /// </summary>
        private void CloseSortWin(bool needRefresh)
        {
            sortCallback(sortType, needRefresh);
            SceneController.GetInstance().CloseAllPopup();
        }

        /// <summary>
        /// This is the delegae of the EquipmentSortCallback
        /// </summary>
        public delegate void EquipmentSortCallback(SortType type, bool needRefresh);
    }
}
