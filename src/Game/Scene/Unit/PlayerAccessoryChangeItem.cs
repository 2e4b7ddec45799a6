/*
 * Fills one accessory card with either the character's current accessory or a candidate accessory.
 * SetCharacterAndChangeType shows the current accessory's icon, name, four stats and up to three
 * innate skills. SetChangedEquipment shows a candidate in the same widgets and writes a colored
 * difference from the current accessory beside each stat. Before that, it calls
 * SetEquipmentChangeEnable, which writes the requirement text and turns the disabled overlay on or
 * off. Every label is found by its child path under infoPanel, skillPanel or disabledPanel, so the
 * prefab must keep those child names.
 */
using UnityEngine;

using Game.Scene.Unit;
using Game.BusinessEntities;
using Game.MasterEntities;

namespace Game.Scene.Unit
{
    public class PlayerAccessoryChangeItem : MonoBehaviour
    {
        public UISprite equipmentFrame;
        public UISprite equipmentBg;
        public UISprite equipmentImage;

        public GameObject infoPanel;
        public GameObject disabledPanel;
        public GameObject skillPanel;

        EquipmentType equipmentType;

        /// <summary>
        /// Read by SetEquipmentChangeEnable for the level, sex and NPC checks, so it must be set
        /// before that call.
        /// </summary>
        BEPlayerCharacterInfo currentCharacter;
        /// <summary>
        /// Always taken from the character's accessory field; in SetChangedEquipment it can be null
        /// and serves as the baseline for the stat differences.
        /// </summary>
        BEEquipment originalEquipment;
        /// <summary>
        /// The candidate accessory; it must be assigned before SetEquipmentChangeEnable runs,
        /// because that method reads its requirements.
        /// </summary>
        BEEquipment changedEquipment;

        // Use this for initialization
        void Start()
        {

        }
        
        /// <summary>
        /// Shows the accessory the character already wears. originalEquipment is dereferenced
        /// without a null check here, so the character must have an accessory.
        /// </summary>
        public void SetCharacterAndChangeType(BEPlayerCharacterInfo charater, EquipmentType type)
        {
            equipmentType = type;
            currentCharacter = charater;
            // The current accessory is already worn, so the requirement overlay is hidden rather
            // than evaluated.
            disabledPanel.SetActive(false);
            

            originalEquipment = charater.accessory;
            // The icon sprite is written back through the ref parameter into equipmentImage.
            SceneCommon.GetItemImage(ItemType.Accessory, originalEquipment, ref equipmentImage);

			equipmentBg.gameObject.SetActive(true);


            // 加载基础数据
            infoPanel.transform.FindChild("name").GetComponent<UILabel>().text = originalEquipment.name;
            infoPanel.transform.FindChild("int/value").GetComponent<UILabel>().text = originalEquipment.intl.ToString();
            infoPanel.transform.FindChild("men/value").GetComponent<UILabel>().text = originalEquipment.men.ToString();
            infoPanel.transform.FindChild("str/value").GetComponent<UILabel>().text = originalEquipment.str.ToString();
            infoPanel.transform.FindChild("vit/value").GetComponent<UILabel>().text = originalEquipment.vit.ToString();

            // 加载固有技能
            if (originalEquipment.accessoryUnitSkill1 != null)
            {
                GameObject skillItem = skillPanel.transform.FindChild("skill1").gameObject;
                skillItem.transform.FindChild("name").GetComponent<UILabel>().text = originalEquipment.accessoryUnitSkill1.name;
                skillItem.transform.FindChild("effect").GetComponent<UILabel>().text = originalEquipment.accessoryUnitSkill1.description;
            }

            if (originalEquipment.accessoryUnitSkill2 != null)
            {
                GameObject skillItem = skillPanel.transform.FindChild("skill2").gameObject;
                skillItem.transform.FindChild("name").GetComponent<UILabel>().text = originalEquipment.accessoryUnitSkill2.name;
                skillItem.transform.FindChild("effect").GetComponent<UILabel>().text = originalEquipment.accessoryUnitSkill2.description;
            }

            if (originalEquipment.accessoryUnitSkill3 != null)
            {
                GameObject skillItem = skillPanel.transform.FindChild("skill3").gameObject;
                skillItem.transform.FindChild("name").GetComponent<UILabel>().text = originalEquipment.accessoryUnitSkill3.name;
                skillItem.transform.FindChild("effect").GetComponent<UILabel>().text = originalEquipment.accessoryUnitSkill3.description;
            }
        }

        public void SetChangedEquipment(BEEquipment equipment, BEPlayerCharacterInfo charater, EquipmentType type)
        {
            equipmentType = type;
            currentCharacter = charater;

            // Stored before SetEquipmentChangeEnable, which reads changedEquipment and
            // currentCharacter from the fields rather than from the parameters.
            changedEquipment = equipment;
            // Writes the requirement text, and shows the disabled overlay only where the
            // character misses a requirement.
            SetEquipmentChangeEnable();

            // A null here means the character has no accessory, which selects the else branches
            // below.
            originalEquipment = charater.accessory;
            SceneCommon.GetItemImage(ItemType.Accessory, changedEquipment, ref equipmentImage);

			equipmentBg.gameObject.SetActive(true);

            // 加载基础数据
            infoPanel.transform.FindChild("name").GetComponent<UILabel>().text = changedEquipment.name;
            
            infoPanel.transform.FindChild("int/value").GetComponent<UILabel>().text = changedEquipment.intl.ToString();
            // With an accessory worn, the change label shows candidate minus current; for example
            // intl 12 against 8 gives GetStatusChanedValueString(4), which is "+4". Without one,
            // the candidate's own value is shown as a gain, so 12 gives "+12".
            if (originalEquipment != null)
            {
                infoPanel.transform.FindChild("int/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.intl - originalEquipment.intl);
            }
            else
            {
                infoPanel.transform.FindChild("int/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.intl);
            }
            
            infoPanel.transform.FindChild("men/value").GetComponent<UILabel>().text = changedEquipment.men.ToString();
            if (originalEquipment != null)
            {
                infoPanel.transform.FindChild("men/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.men - originalEquipment.men);
            }
            else
            {
                infoPanel.transform.FindChild("men/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.men);
            }
            
            infoPanel.transform.FindChild("str/value").GetComponent<UILabel>().text = changedEquipment.str.ToString();
            if (originalEquipment != null)
            {
                infoPanel.transform.FindChild("str/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.str - originalEquipment.str);
            }
            else
            {
                infoPanel.transform.FindChild("str/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.str);
            }

            infoPanel.transform.FindChild("vit/value").GetComponent<UILabel>().text = changedEquipment.vit.ToString();
            if (originalEquipment != null)
            {
                infoPanel.transform.FindChild("vit/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.vit - originalEquipment.vit);
            }
            else
            {
                infoPanel.transform.FindChild("vit/changeValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedEquipment.vit);
            }

            // 加载固有技能
            if (changedEquipment.accessoryUnitSkill1 != null)
            {
                // As in SetCharacterAndChangeType, a null skill leaves that slot showing whatever
                // it held before.
                GameObject skillItem = skillPanel.transform.FindChild("skill1").gameObject;
                skillItem.transform.FindChild("name").GetComponent<UILabel>().text = changedEquipment.accessoryUnitSkill1.name;
                skillItem.transform.FindChild("effect").GetComponent<UILabel>().text = changedEquipment.accessoryUnitSkill1.description;
            }

            if (changedEquipment.accessoryUnitSkill2 != null)
            {
                GameObject skillItem = skillPanel.transform.FindChild("skill2").gameObject;
                skillItem.transform.FindChild("name").GetComponent<UILabel>().text = changedEquipment.accessoryUnitSkill2.name;
                skillItem.transform.FindChild("effect").GetComponent<UILabel>().text = changedEquipment.accessoryUnitSkill2.description;
            }

            if (changedEquipment.accessoryUnitSkill3 != null)
            {
                GameObject skillItem = skillPanel.transform.FindChild("skill3").gameObject;
                skillItem.transform.FindChild("name").GetComponent<UILabel>().text = changedEquipment.accessoryUnitSkill3.name;
                skillItem.transform.FindChild("effect").GetComponent<UILabel>().text = changedEquipment.accessoryUnitSkill3.description;
            }
        }

        /// <summary>
        /// Positive values get a '+' sign and negative values a '-' sign with the absolute value,
        /// each in its own NGUI color markup. Zero returns an empty string so an unchanged stat
        /// shows no label; for example -3 takes the second branch and negates to 3, giving "-3".
        /// </summary>
        string GetStatusChanedValueString(int changedValue)
        {
            if (changedValue > 0)
            {
                return string.Format("[00fff6]+{0}[-]", changedValue);
            }
            else if (changedValue < 0)
            {
                return string.Format("[ff4200]-{0}[-]", -changedValue);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the requirement text: the level line always, then a sex line for sexType 1 or 2,
        /// then a hero or NPC line for selfOrNPCOrCommon 1 or 2; other values add nothing. The
        /// overlay shows where the character's level, sex or kind misses them, as in
        /// UnitEquipmentSelect.
        /// </summary>
        void SetEquipmentChangeEnable()
        {
            // The overlay is shown if any check fails. For example, requiredLevel 20 with
            // currentLv 15 fails the level check. A sexType other than the all-value fails unless
            // it equals the character's sex. A holder type other than AllTypes fails unless it
            // matches CertainNPC for an NPC or CertainPlayer otherwise.
            disabledPanel.SetActive(changedEquipment.requiredLevel > currentCharacter.currentLv
                || (changedEquipment.sexType != (int)SexType.SexType_All && changedEquipment.sexType != currentCharacter.sex)
                || (changedEquipment.selfOrNPCOrCommon != (int)ItemWithHolderType.AllTypes && changedEquipment.selfOrNPCOrCommon != (currentCharacter.isNPC ? (int)ItemWithHolderType.CertainNPC : (int)ItemWithHolderType.CertainPlayer)));

            // 获取禁止更换Reason的string
            string reason = string.Format(Language.LanguageJP.UnitEquipmentSelect_Level, changedEquipment.requiredLevel);
            // Text accumulates by concatenation: the level line first, then at most one sex line
            // and at most one holder line.
            if (changedEquipment.sexType == 1)
            {
                reason = string.Format(reason + Language.LanguageJP.UnitEquipmentSelect_Male);
            }
            else if (changedEquipment.sexType == 2)
            {
                reason = string.Format(reason + Language.LanguageJP.UnitEquipmentSelect_Female);
            }

            if (changedEquipment.selfOrNPCOrCommon == 1)
            {
                reason = string.Format(reason + Language.LanguageJP.UnitEquipmentSelect_Hero);
            }
            else if (changedEquipment.selfOrNPCOrCommon == 2)
            {
                reason = string.Format(reason + Language.LanguageJP.UnitEquipmentSelect_NPC);
            }

            // The reason is written even when the overlay stays hidden, so the label always
            // matches the current candidate.
            disabledPanel.transform.FindChild("disableReason").GetComponent<UILabel>().text = reason;
        }
    }
}
