/*
 * Fills one card that shows a single equipment slot of a character: either the item now in the
 * slot (SetCharacterAndChangeType) or a candidate replacement (SetChangedEquipment). Both setters
 * first branch on whether the item is null. A null item shows an empty-slot panel and moves the
 * card. Otherwise the slot type picks icons, quality, buttons and effect text, and then the name
 * and four stats are filled in. SetChangedEquipment also re-reads the character's current item
 * into originalEquipment so it can show colored differences. The two click handlers prefer
 * changedEquipment and fall back to originalEquipment, so they rely on a setter having run first.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Language;

namespace Game.Scene.Unit
{
    public class EquipmentChangeItem : MonoBehaviour
    {
        /// <summary>
        /// Widgets that the setters show, hide or relabel; both setters reuse these objects and
        /// create nothing.
        /// </summary>
        public UISprite  equipmentFrame;
        public UISprite  equipmentBg;
        public UISprite  weaponCategory;
        public UISprite  equipmentImage;
        public UISprite  favoriteIcon;
        public GameObject deletePanel;
        public GameObject infoPanel;
        public UILabel equipmentHoderLabel;
        public GameObject statusPanel;
        public GameObject  battleAbilityButton;
        public GameObject bonusButton;

        /// <summary>
        /// Status badges; SetEquipmentStatusIcon switches each one between a lit sprite name and
        /// its "_gray" variant.
        /// </summary>
        public UISprite maleOnlyIcon;
        public UISprite femaleOnlyIcon;
        public UISprite pcOnlyIcon;
        public UISprite npcOnlyIcon;
        public UISprite lvMaxIcon;
        public UISprite rarityIcon;

        /// <summary>
        /// Slot type from the most recent setter call; it decides every per-type branch.
        /// </summary>
        private EquipmentType equipmentType;
        private BEPlayerCharacterInfo currentCharacter;
        /// <summary>
        /// Item currently in the character's slot. SetCharacterAndChangeType sets it, and
        /// SetChangedEquipment sets it only when the candidate is non-null. Otherwise it keeps the
        /// value from an earlier call, and the click handlers use it as a fallback.
        /// </summary>
        private BEEquipment originalEquipment;
        /// <summary>
        /// Candidate item, set only by SetChangedEquipment; when it is null the click handlers show
        /// originalEquipment instead.
        /// </summary>
        private BEEquipment changedEquipment;

        void Start()
        {
        }
        /// <summary>
        /// Sets the character and Change type of the equipment 
        /// </summary>
        /// <param name="charater">Charater.</param>
        /// <param name="type">Type.</param>
        /// 
        public void SetCharacterAndChangeType(BEPlayerCharacterInfo charater, EquipmentType type)
        {
            equipmentType = type;
            currentCharacter = charater;
        
            // The slot type chooses which of the character's three equipment fields is shown. An
            // unmatched type leaves originalEquipment as it was from any earlier call.
            switch (equipmentType) 
            {
                case EquipmentType.EquipmentWeapon:
                    originalEquipment = charater.weapon;
                    break;
                case EquipmentType.EquipmentArmor:
                    originalEquipment = charater.armor;
                    break;
                case EquipmentType.EquipmentAccessory:
                    originalEquipment = charater.accessory;
                    break;
                default:
                    break;   
            }

			// The effect labels are looked up once, before branching; only the armor and accessory
			// branches use them.
			Transform depict = this.gameObject.transform.Find ("background/effect/effectDepict");
			Transform title = this.gameObject.transform.Find ("background/effect/effectTitle");

            // Empty slot: the image, category, info and status are hidden and the empty-slot
            // notice is shown. The card moves to y=200, while SetChangedEquipment uses y=-160, so
            // the current and candidate cards sit at different heights.
            if(originalEquipment == null)
            {
                equipmentImage.gameObject.SetActive(false);
                weaponCategory.gameObject.SetActive(false);
                infoPanel.SetActive(false);
                statusPanel.SetActive(false);
                transform.localPosition = new Vector3(0, 200, 0);
                this.gameObject.transform.Find ("background/effect").gameObject.SetActive(false);


                deletePanel.SetActive(true);
                deletePanel.transform.FindChild("deleteLabel").GetComponent<UILabel>().text = LanguageJP.UnitEquipmentChange_Empty;

                // Each slot type gets its own empty frame sprite, and the item background is
                // hidden in all three cases.
                switch (equipmentType) {
                case EquipmentType.EquipmentWeapon:
                    equipmentFrame.spriteName = "05_Unit_Equipment_weaponBg";
                    equipmentBg.gameObject.SetActive(false);
                    this.gameObject.transform.Find ("background/effect").gameObject.SetActive(false);
                    break;
                case EquipmentType.EquipmentArmor:
                    equipmentFrame.spriteName = "05_Unit_Equipment_armaBg";
                    equipmentBg.gameObject.SetActive(false);
                    break;
                case EquipmentType.EquipmentAccessory:
                    equipmentFrame.spriteName = "05_Unit_Equipment_acceBg";
                    equipmentBg.gameObject.SetActive(false);
                    break;
                default:
                    break;
                }

                // Resizes the frame to the native size of the sprite just assigned, since the
                // three frame sprites may differ.
                equipmentFrame.MakePixelPerfect();

            }
            else
            {
                // Filled slot: the status badges are drawn from the item before the per-type
                // details.
                statusPanel.SetActive(true);
                SetEquipmentStatusIcon(originalEquipment);

                switch(equipmentType)
                {
                case EquipmentType.EquipmentWeapon:
                    {
                        SceneCommon.GetItemImage(ItemType.Weapon,originalEquipment,ref equipmentImage);
                        favoriteIcon.gameObject.SetActive(originalEquipment.is_favorite);
                        // Pads the category id to two digits, e.g. id 7 gives "skill_compose_07"
                        // and id 12 gives "skill_compose_12".
                        if(originalEquipment.weaponCategoryId > 9)
                        {
                            weaponCategory.spriteName = string.Format("skill_compose_{0}",originalEquipment.weaponCategoryId);					
                        }	
                        else{
                            weaponCategory.spriteName = string.Format("skill_compose_0{0}",originalEquipment.weaponCategoryId);
                        }

                        // Quality sprite is "sharpText00" plus the quality ID, e.g. ID 3 gives
                        // "sharpText003".
                        infoPanel.transform.FindChild("quality/value").GetComponent<UISprite>().spriteName = "sharpText00"+originalEquipment.quality.ID;

                        // The bonus button appears when either the bonus list or the
                        // attached-effect list has entries; a null list counts as empty.
                        if((originalEquipment.bonus != null && originalEquipment.bonus.Count > 0) || (originalEquipment.attachedEffect != null && originalEquipment.attachedEffect.Count > 0)) {
                            bonusButton.SetActive(true);
                        } else {
                            bonusButton.SetActive(false);
                        }
                        // Weapons never show the battle-ability button, and their effect area
                        // stays hidden.
                        battleAbilityButton.SetActive(false);
                        this.gameObject.transform.Find ("background/effect").gameObject.SetActive(false);
                        break;
                    }

                case EquipmentType.EquipmentArmor:
                    {
                        SceneCommon.GetItemImage(ItemType.Armor,originalEquipment,ref equipmentImage);
                        // Armor uses a fixed category sprite and hides the quality row and both
                        // buttons.
                        weaponCategory.GetComponent<UISprite>().spriteName = "armor";
                        infoPanel.transform.FindChild("quality").gameObject.SetActive(false) ;
                        bonusButton.SetActive(false);
                        battleAbilityButton.SetActive(false);

						// Only the first attached effect is shown; with no effects the label keeps
						// whatever text it already had.
						if((originalEquipment.attachedEffect != null && originalEquipment.attachedEffect.Count > 0))
						{
							depict.GetComponent<UILabel>().text = originalEquipment.attachedEffect[0].description;

                        }

						// Font size and position are applied whether or not the text was replaced.
						depict.GetComponent<UILabel>().fontSize = 18;
						title.GetComponent<UILabel>().fontSize = 18;
						depict.localPosition = new Vector3(-165,20,0);
                        break;
                    }
                // Accessory: the effect text is handled as for armor, and the battle-ability
                // button depends on accessoryUnitSkill1 being non-null.
                case EquipmentType.EquipmentAccessory:
                    {
                        SceneCommon.GetItemImage(ItemType.Accessory,originalEquipment,ref equipmentImage);

						if((originalEquipment.attachedEffect != null && originalEquipment.attachedEffect.Count > 0))
						{
							depict.GetComponent<UILabel>().text = originalEquipment.attachedEffect[0].description;
						}

						depict.GetComponent<UILabel>().fontSize = 18;
						title.GetComponent<UILabel>().fontSize = 18;
						depict.localPosition = new Vector3(-165,20,0);

                        weaponCategory.GetComponent<UISprite>().spriteName = "accessory";
                        infoPanel.transform.FindChild("quality").gameObject.SetActive(false);
                        if(originalEquipment.accessoryUnitSkill1 != null)
                        {
                            battleAbilityButton.SetActive(true);   
                        }else{
                            battleAbilityButton.SetActive(false);  
                        }
                        bonusButton.SetActive(false);
                        break;
                    }
                default:
                    break;

                }

                // The background is shown for any filled slot, undoing the hide done in the
                // empty-slot branch.
                equipmentBg.gameObject.SetActive(true);

                // Only absolute stats are shown here; this card has no comparison, so the
                // changeValue labels are left alone.
                infoPanel.transform.FindChild("name").GetComponent<UILabel>().text = originalEquipment.name;

                infoPanel.transform.FindChild("int/value").GetComponent<UILabel>().text = originalEquipment.intl.ToString();
                infoPanel.transform.FindChild("men/value").GetComponent<UILabel>().text = originalEquipment.men.ToString();
                infoPanel.transform.FindChild("str/value").GetComponent<UILabel>().text = originalEquipment.str.ToString();
                infoPanel.transform.FindChild("vit/value").GetComponent<UILabel>().text = originalEquipment.vit.ToString();
            }
        
        }

        /// <summary>
        /// Shows a candidate item and compares it with what the character holds in the same slot.
        /// It also stores the candidate for the click handlers.
        /// </summary>
        public void SetChangedEquipment(BEEquipment equipment, BEPlayerCharacterInfo charater, EquipmentType type)
        {
            equipmentType = type;
            currentCharacter = charater;
            changedEquipment = equipment;

			Transform depict = this.gameObject.transform.Find ("background/effect/effectDepict");
			Transform title = this.gameObject.transform.Find ("background/effect/effectTitle");
               
            // Empty candidate: the layout matches the empty current slot but sits at y=-160. The
            // deletePanel text is not set here, so it keeps its existing text.
            if(changedEquipment == null)
            {
                equipmentImage.gameObject.SetActive(false);
                weaponCategory.gameObject.SetActive(false);
                infoPanel.SetActive(false);
                deletePanel.SetActive(true);
                statusPanel.SetActive(false);
                transform.localPosition = new Vector3(0, -160, 0);
                this.gameObject.transform.Find ("background/effect").gameObject.SetActive(false);
              
                switch (equipmentType) {
                case EquipmentType.EquipmentWeapon:
                    equipmentFrame.spriteName = "05_Unit_Equipment_weaponBg";
                    equipmentBg.gameObject.SetActive(false);
                    this.gameObject.transform.Find ("background/effect").gameObject.SetActive(false);
                    break;
                case EquipmentType.EquipmentArmor:
                    equipmentFrame.spriteName = "05_Unit_Equipment_armaBg";
                    equipmentBg.gameObject.SetActive(false);
                    break;
                case EquipmentType.EquipmentAccessory:
                    equipmentFrame.spriteName = "05_Unit_Equipment_acceBg";
                    equipmentBg.gameObject.SetActive(false);
                    break;
                default:
                    break;
                }
                
                equipmentFrame.MakePixelPerfect();
                
            }
            else
            {
                // The holder line is written only when the candidate has a holder; otherwise the
                // label keeps its previous text.
                SetEquipmentHoderString(changedEquipment);

                statusPanel.SetActive(true);
                SetEquipmentStatusIcon(changedEquipment);
                switch(equipmentType)
                {
                case EquipmentType.EquipmentWeapon:
                    // Each slot case re-reads the character's current item, because the stat
                    // differences below subtract it from the candidate.
                    originalEquipment = charater.weapon;
                    SceneCommon.GetItemImage(ItemType.Weapon,changedEquipment,ref equipmentImage);
                    favoriteIcon.gameObject.SetActive(changedEquipment.is_favorite);
                    if(changedEquipment.weaponCategoryId > 9)
                    {
                        weaponCategory.spriteName = string.Format("skill_compose_{0}",changedEquipment.weaponCategoryId);					
                    }	
                    else{
                        weaponCategory.spriteName = string.Format("skill_compose_0{0}",changedEquipment.weaponCategoryId);
                    }
                    
                    infoPanel.transform.FindChild("quality/value").GetComponent<UISprite>().spriteName = "sharpText00"+changedEquipment.quality.ID;
                
                    if((changedEquipment.bonus != null && changedEquipment.bonus.Count > 0) || (changedEquipment.attachedEffect != null && changedEquipment.attachedEffect.Count > 0))
                    {
                        bonusButton.SetActive(true);
                    } else {
                        bonusButton.SetActive(false);
                    }
                    battleAbilityButton.SetActive(false);
                    this.gameObject.transform.Find ("background/effect").gameObject.SetActive(false);
                    break;
                case EquipmentType.EquipmentArmor:
                    originalEquipment = charater.armor;
                    SceneCommon.GetItemImage(ItemType.Armor,changedEquipment,ref equipmentImage);

                    weaponCategory.GetComponent<UISprite>().spriteName = "armor";
                    infoPanel.transform.FindChild("quality").gameObject.SetActive(false) ;
                    bonusButton.SetActive(false);
                    battleAbilityButton.SetActive(false);

					// equipment is the same reference just stored in changedEquipment.
					if(equipment.attachedEffect != null && equipment.attachedEffect.Count > 0)
					{
						depict.GetComponent<UILabel>().text = equipment.attachedEffect[0].description;
					}

					depict.GetComponent<UILabel>().fontSize = 18;
					title.GetComponent<UILabel>().fontSize = 18;
					depict.localPosition = new Vector3(-165,20,0);
                    break;

                case EquipmentType.EquipmentAccessory:
                    originalEquipment = charater.accessory;
                    SceneCommon.GetItemImage(ItemType.Accessory,changedEquipment,ref equipmentImage);

					if(equipment.attachedEffect != null && equipment.attachedEffect.Count > 0)
					{
						depict.GetComponent<UILabel>().text = equipment.attachedEffect[0].description;
					}

					depict.GetComponent<UILabel>().fontSize = 18;
					title.GetComponent<UILabel>().fontSize = 18;
					depict.localPosition = new Vector3(-165,20,0);

                    weaponCategory.GetComponent<UISprite>().spriteName = "accessory";
                    infoPanel.transform.FindChild("quality").gameObject.SetActive(false);
                    if(changedEquipment.accessoryUnitSkill1 != null)
                    {
                        battleAbilityButton.SetActive(true);   
                    }else{
                        battleAbilityButton.SetActive(false);  
                    }
                    bonusButton.SetActive(false);
                    break;
                default:
                    break;
                    
                }
                
                equipmentBg.gameObject.SetActive(true);
                
                infoPanel.transform.FindChild("name").GetComponent<UILabel>().text = changedEquipment.name;
                
                infoPanel.transform.FindChild("int/value").GetComponent<UILabel>().text = changedEquipment.intl.ToString();
                // Differences are written only when there is a current item. For example,
                // candidate intl 30 against current 25 gives a cyan "+5". With an empty slot the
                // changeValue label is left untouched.
                if(originalEquipment != null)
                {
                    infoPanel.transform.FindChild("int/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.intl - originalEquipment.intl);
                }

                infoPanel.transform.FindChild("men/value").GetComponent<UILabel>().text = changedEquipment.men.ToString();
                if(originalEquipment != null)
                {
                    infoPanel.transform.FindChild("men/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.men - originalEquipment.men);
                }

                infoPanel.transform.FindChild("str/value").GetComponent<UILabel>().text = changedEquipment.str.ToString();
                if(originalEquipment != null)
                {
                    infoPanel.transform.FindChild("str/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.str - originalEquipment.str);
                }

                infoPanel.transform.FindChild("vit/value").GetComponent<UILabel>().text = changedEquipment.vit.ToString();
                if(originalEquipment != null)
                {
                    infoPanel.transform.FindChild("vit/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.vit - originalEquipment.vit);
                }


               
            }
        }


     


        /// <summary>
        /// Builds NGUI color-markup text for a stat difference, with "[-]" closing the color. A
        /// positive value gives cyan "+n"; a negative value is negated and prefixed in orange-red,
        /// e.g. -4 gives "[ff4200]-4[-]". Zero returns an empty string, so the label shows nothing.
        /// </summary>
        private string GetStatusChanedValueString(int changedValue)
        {
            if(changedValue > 0)
            {
                return string.Format("[00fff6]+{0}[-]",changedValue);
            }
            if(changedValue < 0)
            {
                return string.Format("[ff4200]-{0}[-]",-changedValue);
            }

            return string.Empty;
        }

        /// <summary>
        /// Fills the localized "held by" template with the holder's name and current level; items
        /// without a holder leave the label unchanged.
        /// </summary>
        private void SetEquipmentHoderString(BEEquipment equip)
        {
            if(equip.holder != null)
            {
                equipmentHoderLabel.text = string.Format(Game.Language.LanguageJP.UnitEquipmentSelect_BeHode,equip.holder.getHeadNameAndShortName(),equip.holder.currentLv);
            }
        }

        /// <summary>
        /// Sets the badges from item fields. sexType 1 lights male and 2 lights female, and any
        /// other value grays both. selfOrNPCOrCommon 1 lights PC and 2 lights NPC, and any other
        /// value grays both. Lvmax is lit only when lv equals maxLv.
        /// </summary>
        private void SetEquipmentStatusIcon(BEEquipment equip)
        {
            if(equip.sexType == 1)
            {
                maleOnlyIcon.spriteName = "MaleOnly";
                femaleOnlyIcon.spriteName = "FemaleOnly_gray";
            }else if(equip.sexType == 2)
            {
                maleOnlyIcon.spriteName = "MaleOnly_gray";
                femaleOnlyIcon.spriteName = "FemaleOnly";     
            }else
            {
                maleOnlyIcon.spriteName = "MaleOnly_gray";
                femaleOnlyIcon.spriteName = "FemaleOnly_gray"; 
            }

            if(equip.selfOrNPCOrCommon == 2)
            {
                pcOnlyIcon.spriteName = "PcOnly_gray";
                npcOnlyIcon.spriteName = "NpcOnly";
            }else if(equip.selfOrNPCOrCommon == 1){
                pcOnlyIcon.spriteName = "PcOnly";
                npcOnlyIcon.spriteName = "NpcOnly_gray";
            }else
            {
                pcOnlyIcon.spriteName = "PcOnly_gray";
                npcOnlyIcon.spriteName = "NpcOnly_gray";
            }

            if(equip.lv == equip.maxLv)
            {
                lvMaxIcon.spriteName = "Lvmax";
            }else
            {
                lvMaxIcon.spriteName = "Lvmax_gray";
            }


            // Rarity buckets run from the top down, so rarity 6 still gives overRarity5 and rarity
            // 3 gives overRarity3. Anything below 2 is gray.
            if(equip.rarity >= 5)
            {
                rarityIcon.spriteName = "overRarity5";

            }else if(equip.rarity >= 4)
            {
                rarityIcon.spriteName = "overRarity4";
            }else if(equip.rarity >= 3 )
            {
                rarityIcon.spriteName = "overRarity3";
            }else if(equip.rarity >= 2)
            {
                rarityIcon.spriteName = "overRarity2";
            }else
            {
                rarityIcon.spriteName = "overRarity_gray";
            }



        }

	/// <summary>
	/// Instantiates the bonus popup from Resources and resets its transform. It fills the popup
	/// from the candidate if one is set, else from the current item, and always passes the weapon
	/// type.
	/// </summary>
	public void BonusButtonClicked()
	{
		Object _object = Object.Instantiate(Resources.Load("prefab/WeaponBonusPopup"));
		GameObject prefab = (GameObject)_object;
		prefab.name = "WeaponBonusPopup";
		prefab.transform.localPosition = Vector3.zero;
		prefab.transform.localScale =Vector3.one;

		if(changedEquipment == null)
		{
			prefab.GetComponent<WeaponBonusPopup>().SetCharaterWeaponBonus(originalEquipment.bonus,originalEquipment.attachedEffect,EquipmentType.EquipmentWeapon);
		}else{
			prefab.GetComponent<WeaponBonusPopup>().SetCharaterWeaponBonus(changedEquipment.bonus,changedEquipment.attachedEffect,EquipmentType.EquipmentWeapon);
		}
		
		// The scene controller receives the popup instance and shows it as an in-window popup.
		Common.SceneController.GetInstance().PushInWindowPopup(prefab, Vector3.zero, Vector3.one, null, false);
	}

	/// <summary>
	/// Same flow as the bonus button, but it hands the whole accessory to the battle-ability popup,
	/// with the candidate taking priority over the current item.
	/// </summary>
	public void BattleAbilityButtonClicked()
	{
		Object _object = Object.Instantiate(Resources.Load("prefab/BattleAbilityPopup"));
		GameObject prefab = (GameObject)_object;
		prefab.name = "BattleAbilityPopup";
		prefab.transform.localPosition = Vector3.zero;
		prefab.transform.localScale =Vector3.one;
		
		if(changedEquipment == null)
		{
			prefab.GetComponent<BattleAbilityPopup>().SetAccessory(originalEquipment);
		}else{
			prefab.GetComponent<BattleAbilityPopup>().SetAccessory(changedEquipment);
		}
		
		Common.SceneController.GetInstance().PushInWindowPopup(prefab, Vector3.zero, Vector3.one, null, false);


    }
  }
}
