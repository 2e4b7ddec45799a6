/*
 * Confirmation popup for an equipment change that involves two characters. It fills two localized
 * messages with the name and level of the changed and original characters. It also shows the
 * original character as a non-clickable UnitEquipmentChangeItem, using the player's current party.
 * Change closes the popup and runs clickEvent, while Cancel and the Android back key only close
 * it.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using System.Collections.Generic;

namespace Game.Scene.Unit
{
    public class EquipmentDisarmConfirm : MonoBehaviour
    {
        [HideInInspector]
        public PopupButtonClickedCallback clickEvent;
        public UILabel messageLabel1;
        public UILabel messageLabel2;
        

        void Start()
        {
            NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject).EventTriggerDleCallback = CancelButtonOnClicked;
        }
        public void SetEquipmentChangeData(EquipmentType equipmentType,BEPlayerCharacterInfo originalCha,BEPlayerCharacterInfo changedCha,BEEquipment selectedEquipment)
        {
            // The current party is picked from all parties by the player's partyIndex and is
            // passed to the item so it can render party context.
            BEPlayerInfo player = BEPlayerInfoManager.GetPlayerInfo(true);

            List<List<BEPlayerCharacterInfo>> allParties = BEPlayerInfoManager.GetAllPartyInfoForPlayer(player,false);
            List<BEPlayerCharacterInfo> partyInfo = allParties[player.partyIndex];

            BEPlayerCharacterInfo originalCharacter = originalCha;
            BEPlayerCharacterInfo changedCharacter = changedCha;


            messageLabel1.text = string.Format(Game.Language.LanguageJP.UnitEquipmentChangeMessage1,changedCharacter.getHeadNameAndShortName(),changedCharacter.currentLv);
            messageLabel2.text = string.Format(Game.Language.LanguageJP.UnitEquipmentChangeMessage2,originalCharacter.getHeadNameAndShortName(),originalCharacter.currentLv);
            // The card is instantiated under this popup at (0, 165) and given its own UIPanel at
            // depth 125.
            GameObject originalCharacterObject = (GameObject)Instantiate(Resources.Load("prefab/UnitEquipmentChangeItem"));
            originalCharacterObject.name = "originalCharacter";
            originalCharacterObject.transform.parent = this.gameObject.transform;
            originalCharacterObject.transform.localScale =new Vector3(1,1,1);
            originalCharacterObject.transform.localPosition = new Vector3(0,165,0);

            UIPanel charaPanel = originalCharacterObject.AddComponent<UIPanel>() as UIPanel;
            charaPanel.depth = 125;
           

            UnitEquipmentChangeItem item = originalCharacterObject.GetComponent<UnitEquipmentChangeItem>();
            item.allowClick = false;
            // equipmentType and allowClick are set before SetItemInfo, so the item is configured
            // before it renders.
            item.equipmentType = equipmentType;
            item.SetItemInfo(originalCharacter, SortType.Rarity, partyInfo);

        }

        /// <summary>
        /// Confirms the change: it closes the popup and then runs the optional callback.
        /// </summary>
        public void ChangeButtonOnClicked()
        {
			SceneController.GetInstance().ClosePopup(false);
            if(clickEvent != null)
            {
                clickEvent();
            }
        }

        /// <summary>
        /// Cancel and the back key only close the popup; clickEvent is not run.
        /// </summary>
        public void CancelButtonOnClicked()
        {
			SceneController.GetInstance().ClosePopup(false);
        }

        public delegate void PopupButtonClickedCallback();
    }
}
