/*
 * Popup showing a character after an equipment change. SetEquipmentChangeData draws the changed
 * character as a list item that only displays, then each stat's new value with its signed
 * difference from the original, five weapon bonus rows and the weapon's attached effect.
 * Confirming, by button or Android back, closes the popup and then runs the optional clickEvent
 * callback.
 */
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Equipment;
using UnityEngine;

namespace Game.Scene.Unit
{
	public class WeaponChangeResult : MonoBehaviour
	{
		public GameObject infoPanel;
		public GameObject effectDepict;
		[HideInInspector]
		public PopupButtonClickedCallback clickEvent;
		public delegate void PopupButtonClickedCallback();

		private BEPlayerCharacterInfo originalCharacter;
		private BEPlayerCharacterInfo changedCharacter;

		void Start () {
			this.gameObject.AddMissingComponent<AndroidPopupBackCheck>().EventTriggerDleCallback = OkButtonOnClicked;
		}

		public void SetEquipmentChangeData(BEPlayerCharacterInfo originalCharacter,BEPlayerCharacterInfo changedCharacter)
		{
			this.originalCharacter = originalCharacter;
			this.changedCharacter = changedCharacter;

			GameObject character = (GameObject)GameObject.Instantiate(Resources.Load("prefab/ListItem"));
			character.name = "character";
			character.transform.parent = this.gameObject.transform;
			character.transform.localScale = new Vector3(1, 1, 1);
			character.transform.localPosition = new Vector3(-165, 161, 0);
			ListItem listItem = character.GetComponent<ListItem>();
			// The preview uses the changed character, with clicking, selection and the party icon
			// turned off so it only displays.
			listItem.SetItemData(changedCharacter, ItemType.Character, SortType.Default);
			listItem.isSelected = false;
			listItem.allowClick = false;
			listItem.GetComponent<BoxCollider>().enabled = false;
			listItem.partyIcon.gameObject.SetActive(false);
			// Given its own UIPanel with depth 123 so the item draws in a separate panel at that
			// depth.
			UIPanel panel = character.AddComponent< UIPanel > ();
			panel.depth = 123;

			// 显示人物基础情报
			infoPanel.transform.FindChild("hp/value").GetComponent<UILabel>().text = changedCharacter.GetHp().ToString();
			// value shows the new stat and afterValue shows changed minus original; for example,
			// HP 1200 after 1000 passes 200 to UnitEquipmentChange_Plus.
			infoPanel.transform.FindChild("hp/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetHp() - originalCharacter.GetHp());
			infoPanel.transform.FindChild("str/value").GetComponent<UILabel>().text = changedCharacter.GetSTR().ToString();
			infoPanel.transform.FindChild("str/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetSTR() - originalCharacter.GetSTR());
			infoPanel.transform.FindChild("vit/value").GetComponent<UILabel>().text = changedCharacter.GetVIT().ToString();
			infoPanel.transform.FindChild("vit/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetVIT() - originalCharacter.GetVIT());
			infoPanel.transform.FindChild("int/value").GetComponent<UILabel>().text = changedCharacter.GetINT().ToString();
			infoPanel.transform.FindChild("int/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetINT() - originalCharacter.GetINT());
			infoPanel.transform.FindChild("men/value").GetComponent<UILabel>().text = changedCharacter.GetMEN().ToString();
			infoPanel.transform.FindChild("men/afterValue").GetComponent<UILabel>().text = GetStatusChanedValueString(changedCharacter.GetMEN() - originalCharacter.GetMEN());

			// Always builds five rows at y = 25, -15, -55, -95 and -135; slots beyond the weapon's
			// bonus count, or all of them when bonus is null, are filled with null data.
			for (int i = 0; i < 5; i++)
			{
				GameObject weaponBonus = (GameObject)GameObject.Instantiate(Resources.Load("prefab/WeaponBonusItem"));
				weaponBonus.name = "weaponBonusItem";
				weaponBonus.transform.parent = this.gameObject.transform;
				weaponBonus.transform.localScale = new Vector3(1, 1, 1);
				weaponBonus.transform.localPosition = new Vector3(0, 25 - i * 40, 0);
				WeaponBonusItem itemScript = weaponBonus.GetComponent<WeaponBonusItem>();
				if (changedCharacter.weapon.bonus != null && (changedCharacter.weapon.bonus.Count > i))
				{
					Api.Model.PlayerSignIn.PlayerWeaponBonus pwBonus = changedCharacter.weapon.bonus[i];
					itemScript.SetItemData(pwBonus);
				}
				else
				{
					itemScript.SetItemData(null);
				}
			}

			if (null != changedCharacter.weapon.attachedEffect && changedCharacter.weapon.attachedEffect.Count > 0)
			{
				// Only a non-empty attachedEffect list sets the description from its first entry.
				effectDepict.GetComponent<UILabel>().text = changedCharacter.weapon.attachedEffect[0].description;
			}



		}

		/// <summary>
		/// Positive differences use the Plus format and negative ones the Reduce format with the
		/// magnitude (-30 passes 30); zero returns an empty string, so no change text appears.
		/// </summary>
		private string GetStatusChanedValueString(int changedValue)
		{
			if (changedValue > 0 )
			{
				return string.Format(LanguageJP.UnitEquipmentChange_Plus,changedValue);
			}
			else if(changedValue < 0)
			{
				return string.Format(LanguageJP.UnitEquipmentChange_Reduce,-changedValue);
			}

			return string.Empty;
		}

		#region "响应事件"

		public void OkButtonOnClicked()
		{
			// The popup close is requested before clickEvent runs.
			SceneController.GetInstance().ClosePopup(false);
			if (clickEvent != null)
			{
				clickEvent();
			}
		}
		#endregion
	}
}
