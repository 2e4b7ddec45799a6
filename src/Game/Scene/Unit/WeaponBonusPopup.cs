/*
 * Popup that shows the extra effects of one equipment slot. SetCharaterWeaponBonus switches
 * between a weapon panel, with five bonus rows plus a special effect, and an armor panel with one
 * effect line. The close handler is also bound to the Android back check and closes the popup
 * through SceneController.
 */
using UnityEngine;
using Game.Util;
using Game.Scene.Common;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Language;
using Game.Api.Model.BattleResponse.Player;
using Game.Scene.Equipment;

namespace Game.Scene.Unit
{
    public class WeaponBonusPopup : MonoBehaviour
    {
		public GameObject weaponPanel;
		public GameObject armorPanel;
		public UILabel title;

        public void Start()
        {
			// Binds the Android back check to OnBtnCloseClicked, so back closes this popup.
			this.gameObject.AddMissingComponent<AndroidPopupBackCheck> ().EventTriggerDleCallback = OnBtnCloseClicked;
        }

		/// <summary>
		/// Set武器激活
		/// </summary>
		public void SetCharaterWeaponBonus(List<PlayerWeaponBonus> weaponBonus,List<BattleAttachedEffect> attachedEffect,EquipmentType type = EquipmentType.EquipmentWeapon)
		{
			// Types other than the three listed leave the title and both panels unchanged.
			switch (type)
			{
				case EquipmentType.EquipmentWeapon:
				title.text = LanguageJP.WeaponAddtionalEffect;
				weaponPanel.SetActive(true);
				armorPanel.SetActive(false);
				// i runs from 0 through 4, so the loop always builds five rows at y = 199, 159,
				// 119, 79 and 39; rows past the end of weaponBonus, or all rows when it is null,
				// get SetItemData(null).
				for (int i = 0; i <= 4; i++)
				{
					GameObject weaponBonusItem = (GameObject)GameObject.Instantiate(Resources.Load("prefab/WeaponBonusItem"));
					weaponBonusItem.name = "weaponBonusItem";
					// Rows are parented under the child named weaponPanel, found by path rather
					// than through the weaponPanel field.
					weaponBonusItem.transform.parent = base.transform.Find("weaponPanel");
					weaponBonusItem.transform.localScale = new Vector3(1, 1, 1);
					weaponBonusItem.transform.localPosition = new Vector3(-10, 199 - i * 40, 0);
					WeaponBonusItem itemScript = weaponBonusItem.GetComponent<WeaponBonusItem>();
					if (weaponBonus != null && i < weaponBonus.Count)
					{
						PlayerWeaponBonus pwBonus = weaponBonus[i];
						itemScript.SetItemData(pwBonus);
					}
					else
					{
						itemScript.SetItemData(null);
					}
				}
				Transform weaponAttachedEffect = this.gameObject.transform.Find("weaponPanel/special/effect/effectDepict");
				if (null != weaponAttachedEffect)
				{
					// Only the first attached effect's description is shown, and a null or empty
					// list shows "---"; a missing label object is skipped.
					if (attachedEffect != null && attachedEffect.Count > 0 )
					{
						weaponAttachedEffect.gameObject.GetComponent<UILabel>().text = attachedEffect[0].description;				
					}
					else
					{
						weaponAttachedEffect.gameObject.GetComponent<UILabel>().text = "---";				
					}
				}
				break;
				case EquipmentType.EquipmentArmor:
				title.text = LanguageJP.ArmorAddtionalEffect;
				weaponPanel.SetActive(false);
				armorPanel.SetActive(true);
				Transform armorAttachedEffect = this.gameObject.transform.Find("armorPanel/effectDepict");
				if (null != armorAttachedEffect)
				{
					if (attachedEffect != null  && attachedEffect.Count > 0)
					{
						armorAttachedEffect.gameObject.GetComponent<UILabel>().text = attachedEffect[0].description;				
					}
					else
					{
						armorAttachedEffect.gameObject.GetComponent<UILabel>().text = "---";				
					}
				}
				break;
				case EquipmentType.EquipmentAccessory:
				title.text = LanguageJP.AccessoryAddtionalEffect;
				weaponPanel.SetActive(false);
				// Accessories reuse the armor panel and its effectDepict label; only the title
				// differs from the armor case.
				armorPanel.SetActive(true);
				Transform accessoryAttachedEffect = this.gameObject.transform.Find("armorPanel/effectDepict");
				if (null != accessoryAttachedEffect)
				{
					if (attachedEffect != null  && attachedEffect.Count > 0)
					{
						accessoryAttachedEffect.gameObject.GetComponent<UILabel>().text = attachedEffect[0].description;				
					}
					else
					{
						accessoryAttachedEffect.gameObject.GetComponent<UILabel>().text = "---";				
					}
				}
				break;
			}

		}

        #region "响应事件"

        public void OnBtnCloseClicked()
        {
            SceneController.GetInstance().ClosePopup(false);
        }      
        #endregion
    }
}
