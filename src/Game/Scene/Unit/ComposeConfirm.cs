/*
 * Confirmation popup shown before an enhancement, a limit break or a composition. ShowSelecedList
 * places a list item for each selected material into the matching slot under theParent. It also
 * totals the stone cost and notes whether any material is valuable enough to need the stronger
 * warning, and SetTitle then writes the title and message for enhanceType. The owner sets
 * enhanceType and clickEvent before showing the list, and both buttons and the Android back key
 * report through clickEvent. When the popup finishes moving in, the composition tutorial page is
 * requested.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.BusinessEntities;
using Game.Language;
using Holoville.HOTween;

namespace Game.Scene.Unit
{
    public class ComposeConfirm : MonoBehaviour
    {
        /// <summary>
        /// Receives Cancel or Confirm; while it is unset, button presses do nothing.
        /// </summary>
        [HideInInspector]
        public ButtonClickedCallback clickEvent = null;
        public delegate void ButtonClickedCallback (PopupButtonType buttonType);

        public UILabel txtTitle;
        public UILabel confirmMsg;
        public UILabel stonename;
        public UILabel stonetext;
        public UILabel glodname;
        public UILabel goldtext;
        public  GameObject theParent;

        /// <summary>
        /// Chooses both the item data type in ShowSelecedList and the texts in SetTitle, so it must
        /// be set before ShowSelecedList runs.
        /// </summary>
        [HideInInspector]
        public UnitEnhanceType enhanceType;

        public void Start()
        {            
            SceneController.GetInstance().onMoveInComplete += OnViewMoveInComplete;
            // The Android back key behaves like the cancel button.
            AndroidPopupBackCheck check = NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject);
            check.EventTriggerDleCallback = OnBtnCancelClicked;
        }

        void OnViewMoveInComplete(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }

            TutorialController.TutorialSecond(TutorialSecondPageType.UnitCompose);
        }

        void OnDestroy()
        {
            // Skips unsubscribing when the shared controller is already gone.
            if (SceneController.sharedInstance == null)
                return;

            SceneController.GetInstance().onMoveInComplete -= OnViewMoveInComplete;
        }

        #region Private Method

        /// <summary>
        /// Item i goes into the child named "slot" plus i, so theParent needs one slot per selected
        /// item; every placed item is shown as not selected.
        /// </summary>
        public void ShowSelecedList(List<ListItem> selectedItemList)
        {
            bool haveRarity3 = false;
            int glodnum = 0;
            int stonenum = 0;

            for (int i = 0; i < selectedItemList.Count; i++) {
                Transform scrollslot = theParent.transform.FindChild ("slot" + i);
                GameObject listItemAsset = Resources.Load ("prefab/ListItem") as GameObject;
                GameObject instantiate = Instantiate (listItemAsset) as GameObject;
                instantiate.name = string.Format ("Item{0}", i);
                instantiate.transform.parent = scrollslot;
                instantiate.transform.localScale = new Vector3 (1, 1, 1);
                instantiate.transform.localPosition = new Vector3 (4, -6.5f, 0.0f);

                if (enhanceType == UnitEnhanceType.Enhance) {
                    BEPlayerCharacterInfo composeitem = selectedItemList [i].itemObject as BEPlayerCharacterInfo;
                    ListItem item1 = instantiate.GetComponent<ListItem> ();
                    item1.SetItemData (composeitem, ItemType.Character, SortType.Level);
                    item1.isSelected = false;
                    // Only enhancement totals costs: stones come from each material's medalNum and
                    // gold from its sellPrice.
                    glodnum += composeitem.sellPrice;
                    stonenum += composeitem.medalNum;
                    if (composeitem.rarity >= 3) {
                        haveRarity3 = true;
                    }
                } else if (enhanceType == UnitEnhanceType.LimitBreak) {
                    BEPlayerCharacterInfo composeitem = selectedItemList [i].itemObject as BEPlayerCharacterInfo;
                    ListItem item1 = instantiate.GetComponent<ListItem> ();
                    item1.SetItemData (composeitem, ItemType.Character, SortType.Level);
                    item1.isSelected = false;
                    if (composeitem.rarity >= 3) {
                        haveRarity3 = true;
                    }
                } else {
                    // Any other type treats the items as equipment; the warning triggers on rarity
                    // 3 or more, level 2 or more, or quality ID 4 or more, so a rarity 1 item at
                    // level 2 still warns.
                    BEEquipment composeitem = selectedItemList [i].itemObject as BEEquipment;
                    ListItem item1 = instantiate.GetComponent<ListItem> ();
                    item1.SetItemData (composeitem, ItemType.Weapon, SortType.Level);
                    item1.isSelected = false;
                    if (composeitem.rarity >= 3 || composeitem.lv >= 2 || composeitem.quality.ID >= 4) {
                        haveRarity3 = true;
                    }
                }
            }
            SetTitle (haveRarity3, glodnum, stonenum);
        }

        void SetTitle (bool rarity3, int glodnum, int stonenum)
        {
            if (enhanceType == UnitEnhanceType.Enhance) {
                txtTitle.text = LanguageJP.UnitEnhanceConfirm_Title;
                if (rarity3) {
                    confirmMsg.text = LanguageJP.UnitEnhance_Message_Rarity;
                } else {
                    confirmMsg.text = LanguageJP.UnitEnhance_Message;
                }
                // Enhancement shows only the stone cost, and the gold total is computed but its
                // labels are hidden; the other types leave these labels as they were.
                stonename.gameObject.SetActive(true);
                stonetext.gameObject.SetActive(true);
                stonetext.text = TextFormatter.CommaSeperatedNumberFromInt (stonenum);
                glodname.gameObject.SetActive(false);
                goldtext.gameObject.SetActive(false);
            } else if (enhanceType == UnitEnhanceType.LimitBreak) {
                txtTitle.text = LanguageJP.UnitLimitBreakConfirm_Title;
                if (rarity3) {
                    confirmMsg.text = LanguageJP.UnitLimitBreak_Message_Rarity;
                } else {
                    confirmMsg.text = LanguageJP.UnitLimitBreak_Message;
                }
            } else {
                txtTitle.text = LanguageJP.UnitComposeConfirm_Title;
                if (rarity3) {
                    confirmMsg.text = LanguageJP.UnitCompose_Message_Rarity;
                } else {
                    confirmMsg.text = LanguageJP.UnitCompose_Message;
                }
            }
            // Resizes the title widget to fit the new text.
            txtTitle.MakePixelPerfect ();
        }

        #endregion

        #region Touch Event

        /// <summary>
        /// Also runs when the Android back key is pressed, through the handler registered in Start.
        /// </summary>
        public void OnBtnCancelClicked ()
        {
            if (clickEvent != null) {
                clickEvent (PopupButtonType.ButtonTypeCancel);
            }
        }

        public void OnBtnConfirmClicked ()
        {
            if (clickEvent != null) {
                clickEvent (PopupButtonType.ButtonTypeConfirm);
            }
        }

        #endregion
    }
}
