/*
 * Shows the result popup after an equipment change. It contains a non-clickable list entry for the
 * changed character, five stats with their difference from before the change, and the first
 * attached effect of the new armor or accessory. equipmentType is public and read inside
 * SetEquipmentChangeData, so it must be set before that call. The OK button and the Android back
 * key both close the popup and then run clickEvent.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;

namespace Game.Scene.Unit
{
    public class EquipmentChangeResult : MonoBehaviour
    {
        /// <summary>
        /// Optional callback, run after the popup has closed; it is hidden from the inspector, so
        /// code must assign it.
        /// </summary>
        [HideInInspector]
        public PopupButtonClickedCallback clickEvent;
        public GameObject infoPanel;
        /// <summary>
        /// Both characters are stored, but only SetEquipmentChangeData reads them.
        /// </summary>
        private BEPlayerCharacterInfo originalCharacter;
        private BEPlayerCharacterInfo changedCharacter;
        public EquipmentType equipmentType;

        void Start()
        {
            // The Android back key is routed to the OK handler, so back also fires clickEvent.
            NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject).EventTriggerDleCallback = OkButtonOnClicked;
        }

        public void SetEquipmentChangeData(BEPlayerCharacterInfo originalCharacter,BEPlayerCharacterInfo changedCharacter)
        {
            this.originalCharacter = originalCharacter;
            this.changedCharacter = changedCharacter;

            // A list-item prefab is instantiated and parented under this popup at a fixed offset
            // (-190, 110).
            GameObject charaterObject = (GameObject)Instantiate(Resources.Load("prefab/ListItem"));
            charaterObject.name = "character";
            charaterObject.transform.parent = this.gameObject.transform;
            charaterObject.transform.localScale =new Vector3(1,1,1);
            charaterObject.transform.localPosition = new Vector3(-190,110,0);

            ListItem item = charaterObject.GetComponent<ListItem>();
            // The entry shows the changed character and is made inert by the allowClick flag and
            // by disabling its collider; the party icon is hidden.
            item.SetItemData(changedCharacter,ItemType.Character,SortType.Default);
            item.isSelected = false;
            item.allowClick = false;
            item.GetComponent<BoxCollider>().enabled = false;
            item.partyIcon.gameObject.SetActive(false);

            // Gives the entry its own UIPanel at depth 123, so NGUI draws it as a separate panel
            // at that depth.
            UIPanel charaPanel = charaterObject.AddComponent<UIPanel>() as UIPanel;
            charaPanel.depth = 123;

           
            infoPanel.transform.FindChild("hp/value").GetComponent<UILabel>().text = changedCharacter.GetHp().ToString();
            // Each difference is the new value minus the old. For example, HP 1200 after and 1150
            // before gives the Plus template with 50, and equal values leave the label empty.
            infoPanel.transform.FindChild("hp/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetHp() - originalCharacter.GetHp());
            
            infoPanel.transform.FindChild("str/value").GetComponent<UILabel>().text = changedCharacter.GetSTR().ToString();
            infoPanel.transform.FindChild("str/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetSTR() - originalCharacter.GetSTR());
            
            infoPanel.transform.FindChild("vit/value").GetComponent<UILabel>().text = changedCharacter.GetVIT().ToString();
            infoPanel.transform.FindChild("vit/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetVIT() - originalCharacter.GetVIT());
            
            infoPanel.transform.FindChild("int/value").GetComponent<UILabel>().text = changedCharacter.GetINT().ToString();
            infoPanel.transform.FindChild("int/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetINT() - originalCharacter.GetINT());
            
            infoPanel.transform.FindChild("men/value").GetComponent<UILabel>().text = changedCharacter.GetMEN().ToString();
            infoPanel.transform.FindChild("men/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetMEN() - originalCharacter.GetMEN());

            
            // Armor and accessory share one larger font and position for the effect labels;
            // weapons keep the prefab layout.
            if(equipmentType == EquipmentType.EquipmentArmor || equipmentType == EquipmentType.EquipmentAccessory)
            {
                this.gameObject.transform.Find ("special/effect/effectDepict").GetComponent<UILabel>().fontSize = 21;
                this.gameObject.transform.Find ("special/effect/effectDepict").transform.localPosition = new Vector3(-143,20,0);
                this.gameObject.transform.Find ("special/effect/effectTitle").GetComponent<UILabel>().fontSize = 21;
            }


            if(equipmentType == EquipmentType.EquipmentArmor  )
            {
				// The effect text is replaced only when the new item exists and has effects, and
				// only the first effect is used.
				if(changedCharacter.armor != null&& changedCharacter.armor.attachedEffect!= null && changedCharacter.armor.attachedEffect.Count > 0) 
				{
					this.gameObject.transform.Find ("special/effect/effectDepict").GetComponent<UILabel> ().text = changedCharacter.armor.attachedEffect [0].description;
				}
            }
			else if(equipmentType == EquipmentType.EquipmentAccessory  )
            {
				if(changedCharacter.accessory != null && changedCharacter.accessory.attachedEffect != null && changedCharacter.accessory.attachedEffect.Count > 0)
				{
					this.gameObject.transform.Find ("special/effect/effectDepict").GetComponent<UILabel> ().text = changedCharacter.accessory.attachedEffect [0].description;
				}
            }
        }



        /// <summary>
        /// Picks the localized Plus or Reduce template and passes the magnitude, so -8 is formatted
        /// as 8; zero gives an empty string.
        /// </summary>
        private string GetStatusChanedValueString(int changedValue)
        {
            if(changedValue > 0)
            {
                return string.Format(LanguageJP.UnitEquipmentChange_Plus,changedValue);
            }
            if(changedValue < 0)
            {
                return string.Format(LanguageJP.UnitEquipmentChange_Reduce,-changedValue);
            }
            
            return string.Empty;
        }
        

        /// <summary>
        /// The popup is closed before the callback runs, so the callback sees the popup already
        /// closed.
        /// </summary>
        public void OkButtonOnClicked()
        {
			SceneController.GetInstance().ClosePopup(false);
            if(clickEvent != null)
            {
                clickEvent();
            }
        }

        public delegate void PopupButtonClickedCallback();
    }
}
