/*
 * Shows the result popup after an accessory change. SetEquipmentChangeData takes the character
 * before and after the change. It fills the popup with a display-only list item, each stat with
 * its difference from before, the accessory's first attached effect, and up to three skills. Start
 * maps the Android back key to OkButtonOnClicked, which closes the popup and then invokes
 * clickEvent if one was assigned.
 */
using UnityEngine;

using Game.BusinessEntities;
using Game.MasterEntities;
using Game.Scene.Common;

namespace Game.Scene.Unit
{
    public class PlayerAccessoryChangeResult : MonoBehaviour
    {
        /// <summary>
        /// Set by the opener; it runs after the popup has been closed.
        /// </summary>
        [HideInInspector]
        public PopupButtonClickedCallback clickEvent;

        public GameObject infoPanel;
        public GameObject skillPanel;

        BEPlayerCharacterInfo originalCharacter;
        BEPlayerCharacterInfo changedCharacter;

        // Use this for initialization
        void Start()
        {
            // AddMissingComponent reuses an existing back-key checker, so the back key does the
            // same as the OK button.
            AndroidPopupBackCheck abc = gameObject.AddMissingComponent<AndroidPopupBackCheck>();
            abc.EventTriggerDleCallback = this.OkButtonOnClicked;
        }

        // 设置换装结果
        public void SetEquipmentChangeData(BEPlayerCharacterInfo originalCharacter, BEPlayerCharacterInfo changedCharacter)
        {
            this.originalCharacter = originalCharacter;
            this.changedCharacter = changedCharacter;

            // 实例化ListItem
            GameObject listItemGO = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
            listItemGO.name = "character";
            listItemGO.transform.parent = this.gameObject.transform;
            listItemGO.transform.localScale = new Vector3(1f, 1f, 1f);
            listItemGO.transform.localPosition = new Vector3(-197f, 150f, 0f);

            ListItem listItem = listItemGO.GetComponent<ListItem>();
            // The item is display-only: selection is off, clicks are refused and its collider is
            // disabled, so it takes no touches.
            listItem.SetItemData(changedCharacter, ItemType.Character, SortType.Default);
            listItem.isSelected = false;
            listItem.allowClick = false;
            listItem.GetComponent<BoxCollider>().enabled = false;

            // The item gets its own UIPanel, so its draw order follows this depth rather than the
            // parent panel's.
            UIPanel itemPanel = listItemGO.AddComponent<UIPanel>();
            itemPanel.depth = 123;

            // 加载数值
            infoPanel.transform.FindChild("hp/value").GetComponent<UILabel>().text = changedCharacter.GetHp().ToString();
            // The value column shows the new stat, and the second label shows new minus old; for
            // example hp 520 after and 480 before gives "+40" through the plus format string.
            infoPanel.transform.FindChild("hp/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetHp() - originalCharacter.GetHp());

            infoPanel.transform.FindChild("str/value").GetComponent<UILabel>().text = changedCharacter.GetSTR().ToString();
            infoPanel.transform.FindChild("str/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetSTR() - originalCharacter.GetSTR());

            infoPanel.transform.FindChild("vit/value").GetComponent<UILabel>().text = changedCharacter.GetVIT().ToString();
            infoPanel.transform.FindChild("vit/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetVIT() - originalCharacter.GetVIT());

            infoPanel.transform.FindChild("int/value").GetComponent<UILabel>().text = changedCharacter.GetINT().ToString();
            infoPanel.transform.FindChild("int/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetINT() - originalCharacter.GetINT());

            infoPanel.transform.FindChild("men/value").GetComponent<UILabel>().text = changedCharacter.GetMEN().ToString();
            infoPanel.transform.FindChild("men/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetMEN() - originalCharacter.GetMEN());

            // 加载固有加成
            if (changedCharacter.accessory != null && changedCharacter.accessory.attachedEffect != null && changedCharacter.accessory.attachedEffect.Count > 0)
            {
                this.gameObject.transform.FindChild("special/effect/effectDepict").GetComponent<UILabel>().text = changedCharacter.accessory.attachedEffect[0].description;
            }


            // 加载技能
            for (int i = 0; i < 3; i++)
            {
                GameObject temp = skillPanel.transform.FindChild("skill" + (i + 1)).gameObject;

                if (changedCharacter.unitSkills != null && changedCharacter.unitSkills.Count > i)
                {
                    MUnitSkill unitSkill = changedCharacter.unitSkills[i];
                    temp.transform.FindChild("name").GetComponent<UILabel>().text = unitSkill.name;
                    temp.transform.FindChild("effect").GetComponent<UILabel>().text = unitSkill.description;

                    temp.transform.FindChild("type").GetComponent<UISprite>().spriteName = unitSkill.image_resource_name;
                }
                else
                {
                    temp.transform.FindChild("name").GetComponent<UILabel>().text = "---";
                    temp.transform.FindChild("effect").GetComponent<UILabel>().text = string.Empty;

                    // The offset is added to the current position rather than assigned, so each
                    // call that leaves this slot empty moves the name again.
                    temp.transform.FindChild("name").localPosition += new Vector3(-50, -5, 0);

                    temp.transform.FindChild("type").GetComponent<UISprite>().spriteName = string.Empty;
                }
            }
        }

        // 获取数值
        string GetStatusChanedValueString(int changedValue)
        {
            if (changedValue > 0)
            {
                return string.Format(Language.LanguageJP.UnitEquipmentChange_Plus, changedValue);
            }
            else if (changedValue < 0)
            {
                return string.Format(Language.LanguageJP.UnitEquipmentChange_Reduce, -changedValue);
            }
            else
            {
                return string.Empty;
            }
        }

        public void OkButtonOnClicked()
        {
            // The popup is closed before the callback runs, so the callback already sees it
            // closed.
            SceneController.GetInstance().ClosePopup(false);
            if (clickEvent != null)
            {
                clickEvent();
            }
        }

        public delegate void PopupButtonClickedCallback();
    }
}
