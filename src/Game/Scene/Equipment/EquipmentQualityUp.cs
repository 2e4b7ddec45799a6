/*
 * Drives a screen that shows one base equipment, lets the player choose a quality-up item,
 * previews the equipment that item would produce and sends the upgrade request. SetBaseEquipment
 * must run first: it stores equipmentProduce, builds the base card, clears the item choice and
 * fills the stats through updateQualityLevelUpData, which also copies the base into equipment. The
 * selection, preview, status icons and start button all read equipmentProduce. Starting an upgrade
 * adds a BELEquipmentQualityUpLogic component, and its result comes back through
 * EquipmentQualityUpCallback, which plays the result animation and replaces equipmentProduce.
 * Scene-transition events are subscribed in Start and removed in OnDestroy.
 */
using System;

using UnityEngine;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Tutorial;

namespace Game.Scene.Equipment {
    public class EquipmentQualityUp : MonoBehaviour {

        /// <summary>
        /// Parent transform for the base equipment card built in SetBaseEquipment.
        /// </summary>
        public GameObject equipmentParent;

        public UILabel noItemLabel;
        public GameObject itemDetailFrame;

        /// <summary>
        /// Parent transform for the preview card built in SetAfterEquipment.
        /// </summary>
        public GameObject afterEquipment;

        /// <summary>
        /// Null while no quality-up item is chosen; the start button stays disabled in that state.
        /// </summary>
        private BEEquipmentItem qualityUpItem;
        /// <summary>
        /// Copy of equipmentProduce taken in updateQualityLevelUpData; it is what gets sent in
        /// QualityUpStart, and it keeps the pre-upgrade value after a successful callback replaces
        /// equipmentProduce.
        /// </summary>
        private BEEquipment equipment;

        public GameObject itemImageOrCircle;
        public UILabel itemName;
        public UILabel itemDescription;
        public GameObject itemIcon;
        public UISprite itemImg;

        /// <summary>
        /// Base equipment the whole screen is built from; most methods dereference it, so it must
        /// be set by SetBaseEquipment first.
        /// </summary>
        public BEEquipment equipmentProduce;

        /// <summary>
        /// Instantiated base card, owned here and destroyed before a new base is shown.
        /// </summary>
        private GameObject baseItem;
        /// <summary>
        /// Instantiated preview card, owned here and destroyed at the start of every
        /// SetAfterEquipment call.
        /// </summary>
        private GameObject theAfter;
        /// <summary>
        /// Start button; UpdateButtonStatus toggles its sprite, tint and collider together.
        /// </summary>
        public GameObject btnNeedCoin;

		public GameObject weaponBonusButton;

        public UISprite lvMaxIcon;
        public UISprite npcOnlyIcon;
        public UISprite pcOnlyIcon;
        public UISprite maleOnlyIcon;
        public UISprite femaleOnlyIcon;
        public UISprite rarityIcon;

        /// <summary>
        /// Sets the header, then hooks the controller's move-in events so this screen can react
        /// when it becomes visible again.
        /// </summary>
        public void Start()
        {
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            SceneController.GetInstance().SetHeaderText(LanguageJP.EquipmentEvolution_Title);

            SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
        }

        /// <summary>
        /// The controller raises this for every screen that moves in, so the handler acts only when
        /// the object passed is this screen.
        /// </summary>
        public void ViewMoveInStart(GameObject go) 
        {
            if (go != this.gameObject)
			{
                return;
            }

            if (SceneController.sharedInstance != null)
            {
                // Lets the Android back button work again on this screen.
                SceneController.GetInstance().disableAndroidBack = false;
            }

            // During the inventory tutorial, arriving here on either of the two listed tutorial
            // pages advances the tutorial by one step.
            if (TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
            {
                if (TutorialController.getInstance().currentPage == "1570" ||
                    TutorialController.getInstance().currentPage == "1571")
                {
                    TutorialInventory.Instance.MoveStep();
                }

            }
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
		}
		
		/// <summary>
		/// After returning from another screen, refreshes the favorite flag if the base equipment
		/// was recorded as changed.
		/// </summary>
		public void ViewMoveInComplete(GameObject go)
		{
			if (go != this.gameObject)
			{
                return;
            }

			// playerChangedItemId is set by EquipmentQualityUpCallback, so this runs when the id
			// stored there matches the current base equipment's id.
			if (this.equipmentProduce != null && this.equipmentProduce.id == PlayerSceneData.GetInstance().playerChangedItemId) {
				// Reloads the stored equipment by id and type and copies only its favorite flag,
				// then mirrors it onto the favorite icons of both the base and preview cards.
				BEEquipment theEquipment = BEEquipment.EquipmentFromIdAndType (equipment.id, equipment.type);
				this.equipment.is_favorite = theEquipment.is_favorite;
				this.baseItem.GetComponent<EquipmentGenerateItem> ().itemScript.favoriteIcon.gameObject.SetActive (this.equipment.is_favorite);
				this.theAfter.GetComponent<EquipmentGenerateItem> ().itemScript.favoriteIcon.gameObject.SetActive (this.equipment.is_favorite);
			}
		}
			
		/// <summary>
		/// Removes the event handlers, but only while the shared controller still exists, so a
		/// destroyed screen is not called back later.
		/// </summary>
		public void OnDestroy() 
		{
            if (SceneController.sharedInstance != null)
            {
                SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
                SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
            }
        }

        /// <summary>
        /// Builds the preview card for the given equipment, drawing each stat in one color tag when
        /// it exceeds the base value and in another otherwise.
        /// </summary>
        public void SetAfterEquipment(BEEquipment equipment) {

            // Any earlier preview is destroyed first, so repeated calls leave at most one preview
            // card.
            if (this.theAfter != null)
            {
                GameObject.Destroy(this.theAfter);
                this.theAfter = null;
            }

            // With null input, the preview area is left empty.
            if (equipment == null)
            {
                return;
            }

            // The preview is shown at the base's current level; this writes into the passed object
            // itself.
            equipment.lv = this.equipmentProduce.lv;
            GameObject container = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentGenerateItem"));
            container.name =  String.Format("equipmentItem_{0}", equipment.name);

            container.transform.parent = this.afterEquipment.transform;
            container.transform.localScale = Vector3.one;
            container.transform.localPosition = Vector3.zero;

            this.theAfter = container;
            EquipmentGenerateItem script = container.GetComponent<EquipmentGenerateItem> ();
            script.SetProduceValue (equipment);
            script.SetBackgroundVisible (true);
            script.SetItemSeparatorVisible (false);
            script.ShowNewAnmation (false);
            // Unlike the base card, the preview keeps its background and is clickable through its
            // collider.
            script.GetItem().allowClick = true;
            ((Collider)script.GetItem().gameObject.GetComponent<BoxCollider>()).enabled = true;
            script.ShowQuality (true);



            script.txtINTOri.gameObject.SetActive (true);
            script.txtMenOri.gameObject.SetActive (true);
            script.txtSTROri.gameObject.SetActive (true);
            script.txtVITOri.gameObject.SetActive (true);

            // The plain stat label is cleared and its arrow hidden, so only the colored
            // original-value label shows each stat.
            script.txtINT.text = string.Empty;
            script.txtINTOri.transform.FindChild ("arrow").gameObject.SetActive (false);
            // Example: base intl 40 and preview intl 55 gives the first tag around 55; preview
            // intl 40 or lower gives the second tag.
            if (equipment.intl > this.equipmentProduce.intl) {
                script.txtINTOri.text = string.Format ("[00ffe4]{0}[-]", equipment.intl);
            } else {
                script.txtINTOri.text = string.Format ("[ffd200]{0}[-]", equipment.intl);
            }

            script.txtMen.text = string.Empty;
            script.txtMenOri.transform.FindChild ("arrow").gameObject.SetActive (false);
            if (equipment.men > this.equipmentProduce.men) {
                script.txtMenOri.text = string.Format ("[00ffe4]{0}[-]", equipment.men);
            } else {
                script.txtMenOri.text = string.Format ("[ffd200]{0}[-]", equipment.men);
            }

            script.txtSTR.text = string.Empty;
            script.txtSTROri.transform.FindChild ("arrow").gameObject.SetActive (false);
            if (equipment.str > this.equipmentProduce.str) {
                script.txtSTROri.text = string.Format ("[00ffe4]{0}[-]", equipment.str);
            } else {
                script.txtSTROri.text = string.Format ("[ffd200]{0}[-]", equipment.str);
            }

            script.txtVIT.text = string.Empty;
            script.txtVITOri.transform.FindChild ("arrow").gameObject.SetActive (false);
            if (equipment.vit > this.equipmentProduce.vit) {
                script.txtVITOri.text = string.Format ("[00ffe4]{0}[-]", equipment.vit);
            } else {
                script.txtVITOri.text = string.Format ("[ffd200]{0}[-]", equipment.vit);
            }
        }

        /// <summary>
        /// Records the chosen item, possibly null, refreshes the start button, and switches the
        /// item panel and preview to match.
        /// </summary>
        public void SetQualityUpItem(BEEquipmentItem item) {
            this.qualityUpItem = item;
            this.UpdateButtonStatus ();

            // Exactly one of the no-item label and the item detail frame is shown, depending on
            // whether an item is present.
            this.noItemLabel.gameObject.SetActive(item == null);
            this.itemDetailFrame.SetActive(item != null);
            this.itemIcon.SetActive(item != null);

            if (item != null)
            {
                this.itemImg.atlas = SceneCommon.CONTENTS_ATLAS;
                this.itemImg.spriteName = item.image;
                this.itemImg.MakePixelPerfect();

                this.itemIcon.transform.localPosition = new Vector3(-227f, 0f);
                this.itemIcon.transform.FindChild("itemFrame").localPosition = new Vector3(2f, 0f);
            }

            // With no item, a placeholder circle sprite is shown instead of the item image.
            this.itemImageOrCircle.GetComponent<UISprite>().spriteName = item == null ? "03_Inventry_EvolveBox_cricle" : item.image;
            this.itemImageOrCircle.GetComponent<UISprite>().MakePixelPerfect();

            if (item != null) 
            {
                this.itemDescription.text = item.description;
                this.itemName.text = item.name;

                // Type 2 items preview the maximum-quality weapon; every other type previews the
                // weapon produced by the next quality-up.
                if (item.qualityUpType == 2)
                    this.SetAfterEquipment (this.equipmentProduce.GetQualityUpMaxWeapon ());
                else
                    this.SetAfterEquipment (this.equipmentProduce.GetQualityUpWeapon ());
            }
            else 
            {
                this.itemDescription.text = string.Empty;
                this.itemName.text = string.Empty;
                // With no item chosen, the preview simply repeats the base equipment.
                this.SetAfterEquipment (this.equipmentProduce);
            }
        }

        /// <summary>
        /// Plays a sound effect and opens the item list, passing it this screen, whether a remove
        /// button is needed and whether only max items may be listed.
        /// </summary>
        public void ClickedSelectItem () {
            CriAtomSourceCreator criAtomSourceCreator = new CriAtomSourceCreator();
            criAtomSourceCreator.CreateSE("SE_010001");

            GameObject equipmentMaterialSelectorObj = (GameObject)GameObject.Instantiate(Resources.Load("prefab/EquipmentQualityUpItemList"));
            equipmentMaterialSelectorObj.GetComponent<EquipmentQualityUpItemList>().up = this;
            equipmentMaterialSelectorObj.GetComponent<EquipmentQualityUpItemList>().needRemoveButton = qualityUpItem != null;
            // maxItemOnly is true once the current quality ID reaches 3; for example ID 3 gives
            // true and ID 2 gives false.
            equipmentMaterialSelectorObj.GetComponent<EquipmentQualityUpItemList>().maxItemOnly = (equipment.quality.ID >= 3) ? true : false;

            SceneController.GetInstance().PushPrefabWithName(equipmentMaterialSelectorObj, LanguageJP.EquipmentQualityUpItemTitle, false);
        }

        /// <summary>
        /// Entry point that shows a new base equipment and resets the screen around it.
        /// </summary>
        public void SetBaseEquipment(BEEquipment equipmentProduce) {

            // When the equipment has no next-quality weapon, this pops one screen and returns
            // before any state changes.
            if (equipmentProduce.GetQualityUpWeapon() == null)
            {
                GameObject obj = SceneController.GetInstance().PopPrefab(1);
                return;
            }
            
            if (this.baseItem != null)
            {
                GameObject.Destroy(this.baseItem);
                this.baseItem = null;
            }
            // Must be assigned before SetQualityUpItem, because UpdateButtonStatus and
            // SetAfterEquipment read equipmentProduce.
            this.equipmentProduce = equipmentProduce;

            GameObject container = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentGenerateItem"));
            container.name =  String.Format("equipmentItem_{0}", equipmentProduce.name);

            container.transform.parent = this.equipmentParent.transform;
            container.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            container.transform.localPosition = new Vector3(1.0f, -11.0f, 0f);

            this.baseItem = container;
            // Clearing the item resets the item panel and the button; the following call rebuilds
            // the preview from the base.
            this.SetQualityUpItem(null);
            this.SetAfterEquipment(equipmentProduce);

			this.RefreshWeaponStatus ();

            this.updateQualityLevelUpData();
        }

        /// <summary>
        /// Chooses lit or gray sprites for the restriction, level-max and rarity icons, and shows
        /// the bonus button from the base equipment's data.
        /// </summary>
        private void RefreshWeaponStatus() {
            // sexType 1 lights the male icon and 2 lights the female icon; any other value grays
            // both.
            if (this.equipmentProduce.sexType == 1)
            {
                this.maleOnlyIcon.spriteName = "MaleOnly";
                this.femaleOnlyIcon.spriteName = "FemaleOnly_gray";
            }
            else if (this.equipmentProduce.sexType == 2)
            {
                this.maleOnlyIcon.spriteName = "MaleOnly_gray";
                this.femaleOnlyIcon.spriteName = "FemaleOnly";
            }
            else
            {
                this.maleOnlyIcon.spriteName = "MaleOnly_gray";
                this.femaleOnlyIcon.spriteName = "FemaleOnly_gray";
            }

            // selfOrNPCOrCommon 1 lights the PC icon and 2 lights the NPC icon; any other value
            // grays both.
            if (this.equipmentProduce.selfOrNPCOrCommon == 2)
            {
                this.pcOnlyIcon.spriteName = "PcOnly_gray";
                this.npcOnlyIcon.spriteName = "NpcOnly";
            }
            else if (this.equipmentProduce.selfOrNPCOrCommon == 1)
            {
                this.pcOnlyIcon.spriteName = "PcOnly";
                this.npcOnlyIcon.spriteName = "NpcOnly_gray";
            }
            else
            {
                this.pcOnlyIcon.spriteName = "PcOnly_gray";
                this.npcOnlyIcon.spriteName = "NpcOnly_gray";
            }
			
			if (this.equipmentProduce.lv == this.equipmentProduce.maxLv)
			{
                this.lvMaxIcon.spriteName = "Lvmax";
			}
			else
			{
                this.lvMaxIcon.spriteName = "Lvmax_gray";
			}
			
			// Thresholds are checked from highest down, so rarity 7 gives overRarity5, rarity 4
			// gives overRarity4, and rarity 1 or less gives the gray sprite.
			if (this.equipmentProduce.rarity >= 5)
			{
                this.rarityIcon.spriteName = "overRarity5";
			}
			else if (this.equipmentProduce.rarity >= 4)
			{
                this.rarityIcon.spriteName = "overRarity4";
			}
			else if (this.equipmentProduce.rarity >= 3)
			{
                this.rarityIcon.spriteName = "overRarity3";
			}
			else if (this.equipmentProduce.rarity >= 2)
			{
                this.rarityIcon.spriteName = "overRarity2";
			}
			else
			{
                this.rarityIcon.spriteName = "overRarity_gray";
			}

			// The button appears when either the bonus list or the attached-effect list exists and
			// is non-empty; null lists count as empty.
			if((equipmentProduce.bonus != null && equipmentProduce.bonus.Count > 0) || (equipmentProduce.attachedEffect != null && equipmentProduce.attachedEffect.Count > 0))
			{
				weaponBonusButton.SetActive(true);
			}
			else
			{
				weaponBonusButton.SetActive(false);
			}
        }

		/// <summary>
		/// Opens an in-window popup listing the base equipment's bonuses and attached effects as a
		/// weapon.
		/// </summary>
		public void BonusButtonClicked ()
		{
			GameObject npcEquipmentWeaponBonus = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/WeaponBonusPopup"));
			npcEquipmentWeaponBonus.name = "WeaponBonusPopup";
			npcEquipmentWeaponBonus.transform.localPosition = Vector3.zero;
			npcEquipmentWeaponBonus.transform.localScale = Vector3.one;
			npcEquipmentWeaponBonus.GetComponent<Game.Scene.Unit.WeaponBonusPopup>().SetCharaterWeaponBonus(
				this.equipmentProduce.bonus,
				this.equipmentProduce.attachedEffect,
				EquipmentType.EquipmentWeapon);

			SceneController.GetInstance().PushInWindowPopup(npcEquipmentWeaponBonus, Vector3.zero, Vector3.one, null, false);
		}

        /// <summary>
        /// The button is active only when the base can still be upgraded and an item is chosen;
        /// otherwise its collider is disabled to block taps and it is drawn faded at 0.6 alpha.
        /// </summary>
        private void UpdateButtonStatus() {

            if (!this.equipmentProduce.CanQualityUp() || this.qualityUpItem == null)
            {
                this.btnNeedCoin.GetComponent<UISprite>().spriteName = "commonBtnsmall_left_disabled";
                this.btnNeedCoin.gameObject.GetComponent<BoxCollider>().enabled = false;
                this.btnNeedCoin.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.6f);
                
                
            }
            else
            {
                this.btnNeedCoin.GetComponent<UISprite>().spriteName = "commonBtnsmall_left";
                this.btnNeedCoin.gameObject.GetComponent<BoxCollider>().enabled = true;
                this.btnNeedCoin.GetComponent<UISprite>().color = Color.white;
            }
        }

        /// <summary>
        /// Fills the base card with the base equipment's stats and makes it open the detail screen
        /// when tapped.
        /// </summary>
        public void updateQualityLevelUpData()
        {
            EquipmentGenerateItem script = this.baseItem.GetComponent<EquipmentGenerateItem>();
            script.SetProduceValue(this.equipmentProduce);
            script.SetBackgroundVisible(false);
            script.SetItemSeparatorVisible(false);
            script.ShowNewAnmation(false);
            script.ShowQuality(true);
            // This copy is what QualityUpStart sends and what ClickedSelectItem checks for
            // quality.
            this.equipment = this.equipmentProduce;

            script.GetItem().allowClick = true;
            ((Collider)script.GetItem().gameObject.GetComponent<BoxCollider>()).enabled = true;
            script.GetItem().itemClickFunc = this.OnItemClickCallback;

            script.txtINTOri.gameObject.SetActive (true);
            script.txtMenOri.gameObject.SetActive (true);
            script.txtSTROri.gameObject.SetActive (true);
            script.txtVITOri.gameObject.SetActive (true);

            // Base stats use a single color tag and hidden arrows, because there is nothing to
            // compare them against.
            script.txtINT.text = string.Empty;
            script.txtINTOri.text = string.Format ("[ffd200]{0}[-]", this.equipmentProduce.intl);
            script.txtINTOri.transform.FindChild ("arrow").gameObject.SetActive (false);

            script.txtMen.text = string.Empty;
            script.txtMenOri.text = string.Format ("[ffd200]{0}[-]", this.equipmentProduce.men);
            script.txtMenOri.transform.FindChild ("arrow").gameObject.SetActive (false);

            script.txtSTR.text = string.Empty;
            script.txtSTROri.text = string.Format ("[ffd200]{0}[-]", this.equipmentProduce.str);
            script.txtSTROri.transform.FindChild ("arrow").gameObject.SetActive (false);

            script.txtVIT.text = string.Empty;
            script.txtVITOri.text = string.Format ("[ffd200]{0}[-]", this.equipmentProduce.vit);
            script.txtVITOri.transform.FindChild ("arrow").gameObject.SetActive (false);

            this.UpdateButtonStatus ();
        }

        /// <summary>
        /// Opens the detail screen for the tapped card; the cast with as gives null when the item
        /// object is not equipment.
        /// </summary>
        public void OnItemClickCallback(ListItem item)
        {
            GameObject equipmentDetail = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentDetail"));
            equipmentDetail.name = "equipmentDetail";
            EquipmentDetail script = equipmentDetail.GetComponent<EquipmentDetail>();
            script.fromUnitCompose = true;
            script.SetEquipment(item.itemObject as BEEquipment);
            SceneController.GetInstance().PushPrefabWithName(equipmentDetail, LanguageJP.EquipmentDetail_Title, false);
        }

        /// <summary>
        /// Type 1 items first ask for confirmation, passing QualityUpStart as the popup callback;
        /// other types start at once as if confirmed.
        /// </summary>
        public void OnBtnUseCommonItem()
        {
            // Reads qualityUpItem without a null check; the button that leads here is disabled
            // while it is null.
            if (this.qualityUpItem.qualityUpType == 1) {
                SceneController.GetInstance().ShowMessagePopup(
                    2,
                    LanguageJP.PopupTitle_EquipmentQualityUpAlert,
                    LanguageJP.PopupMessage_EquipmentQualityUpAlert,
                    this.QualityUpStart);
            }
            else {
                this.QualityUpStart(PopupButtonType.ButtonTypeConfirm);
            }
        }

        /// <summary>
        /// Closes the popup whichever button was pressed; only a confirm goes on to build the
        /// request.
        /// </summary>
        public void QualityUpStart(PopupButtonType buttonType) {
            SceneController.GetInstance().ClosePopup(false);
            if (buttonType == PopupButtonType.ButtonTypeConfirm) {
                // A new logic component is added for each request and is removed again in
                // EquipmentQualityUpCallback on success.
                BELEquipmentQualityUpLogic script = this.gameObject.AddComponent<BELEquipmentQualityUpLogic>();
                script.equipment = this.equipment;
                script.item = this.qualityUpItem;

                script.functionDel = this.EquipmentQualityUpCallback;
                // The tutorial error handler is attached only while the player's item-clear
                // tutorial flag is false.
                if (!GlobalData.PlayerData.playerSignInResponseData.play_tutorials.item_clear)
                {
                    script.errorCallBack = TutorialInventory.ErrorPopupCallBack;
                }
                // launch is set last, after the equipment, item and callbacks are assigned.
                script.launch = true;
            }
        }

        /// <summary>
        /// Handles the request result; when succeed is false nothing here changes.
        /// </summary>
        public void EquipmentQualityUpCallback(bool succeed, object obj)
        {
            if (succeed)
            {
                // Blocks the start button so the same request cannot be sent again.
                this.btnNeedCoin.gameObject.GetComponent<BoxCollider>().enabled = false;

                // Records the changed id that ViewMoveInComplete compares against when this screen
                // is shown again.
                PlayerSceneData.GetInstance().playerChangedItemId = this.equipment.id;

                BELEquipmentQualityUpLogic logic = this.gameObject.GetComponent<BELEquipmentQualityUpLogic>();
                if (logic != null)
                {
                    UnityEngine.Object.DestroyObject(logic);
                }

                if (succeed)
                {
                    string title = string.Empty;
                    BEEquipment returnEquipment;
                    bool isEvolved = true;

                    // A non-null result is treated as evolved and read as the new equipment; null
                    // counts as not evolved and reuses the current equipment.
                    if (obj != null)
                    {
                        isEvolved = true;
                        title = LanguageJP.EquipmentSucceed_Title;
                        returnEquipment = obj as BEEquipment;
                    }
                    else
                    {
                        isEvolved = false;
                        title = LanguageJP.EquipmentFailed_Title;
                        returnEquipment = this.equipment;
                    }

                    // アニメーションシーン
                    GameObject equipmentEnhanceAnimationObj = (GameObject)GameObject.Instantiate(Resources.Load("prefab/EquipmentEnhanceAnimation"));
                    equipmentEnhanceAnimationObj.name = "animationView";
                    EquipmentEnhanceAnimation script = equipmentEnhanceAnimationObj.GetComponent<EquipmentEnhanceAnimation>();
                    
                    // The animation gets both the pre-upgrade equipment and the result, so it can
                    // show the change.
                    script.SetResultEquipment(this.equipment, returnEquipment, false, isEvolved);
                    SceneController.GetInstance().PushPrefabWithName(equipmentEnhanceAnimationObj, string.Empty, false);
                    
                    SceneController.GetInstance().UpdatePlayerData();

                    // From here on the screen's base is the result, while equipment still holds
                    // the pre-upgrade value.
                    this.equipmentProduce = returnEquipment;
                }
            }
        }

        /// <summary>
        /// Popup callback that pops one screen level whichever button was pressed.
        /// </summary>
        public void RequestSuccessful(PopupButtonType buttonType)
        {
            SceneController.GetInstance().PopPrefab(1);
        }
    }
}
