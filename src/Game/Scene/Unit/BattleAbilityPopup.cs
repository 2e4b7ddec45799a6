/*
 * Fills and closes a popup that lists an accessory's three unit skills. Start registers a back-key
 * handler that closes the popup through the scene controller, the same action as the close button.
 * SetAccessory looks up the child rows skill1 to skill3 under skillPanel by name and writes each
 * skill's name, description and type icon into that row's name, effect and type children.
 */
using UnityEngine;
using Game.Scene.Common;

namespace Game.Scene.Unit{
	public class BattleAbilityPopup : MonoBehaviour {

		public GameObject skillPanel;

		public BattleAbilityPopup()
		{
		}

		public void Start()
		{
			// AddMissingComponent reuses a back-key checker already on the object, so the callback
			// is set on a single instance.
			AndroidPopupBackCheck apbc = NGUITools.AddMissingComponent<AndroidPopupBackCheck>(gameObject);
			apbc.EventTriggerDleCallback = new AndroidPopupBackCheck.EventTriggerDle(OnBtnCloseClicked);
		}

		public void SetAccessory(Game.BusinessEntities.BEEquipment accessory)
		{
			// Rows are found by child name, so renaming skill1, skill2 or skill3 or their name,
			// effect and type children in the prefab breaks this lookup.
			GameObject skill1 = skillPanel.transform.FindChild("skill1").gameObject;

			if (accessory.accessoryUnitSkill1 != null)
			{
				skill1.transform.FindChild("name").GetComponent<UILabel>().text = accessory.accessoryUnitSkill1.name;
				skill1.transform.FindChild("effect").GetComponent<UILabel>().text = accessory.accessoryUnitSkill1.description;
				skill1.transform.FindChild("type").GetComponent<UISprite>().spriteName = accessory.accessoryUnitSkill1.image_resource_name;
			}
			else
			{
				// A missing skill shows "---" with its icon and effect cleared.
				skill1.transform.FindChild("name").GetComponent<UILabel>().text = "---";
				// The shift is added to the label's current position, so a second call on the same
				// popup moves it again.
				skill1.transform.FindChild("name").localPosition += new Vector3(-50, -5, 0);
				skill1.transform.FindChild("effect").GetComponent<UILabel>().text = string.Empty;
				skill1.transform.FindChild("type").GetComponent<UISprite>().spriteName = string.Empty;
			}

			GameObject skill2 = skillPanel.transform.FindChild("skill2").gameObject;

			if (accessory.accessoryUnitSkill2 != null)
			{
				skill2.transform.FindChild("name").GetComponent<UILabel>().text = accessory.accessoryUnitSkill2.name;
				skill2.transform.FindChild("effect").GetComponent<UILabel>().text = accessory.accessoryUnitSkill2.description;
				skill2.transform.FindChild("type").GetComponent<UISprite>().spriteName = accessory.accessoryUnitSkill2.image_resource_name;
			}
			else
			{
				skill2.transform.FindChild("name").GetComponent<UILabel>().text = "---";
				skill2.transform.FindChild("name").localPosition += new Vector3(-50, -5, 0);
				skill2.transform.FindChild("effect").GetComponent<UILabel>().text = string.Empty;
				skill2.transform.FindChild("type").GetComponent<UISprite>().spriteName = string.Empty;
			}

			GameObject skill3 = skillPanel.transform.FindChild("skill3").gameObject;
			if (accessory.accessoryUnitSkill3 != null)
			{
				skill3.transform.FindChild("name").GetComponent<UILabel>().text = accessory.accessoryUnitSkill3.name;
				skill3.transform.FindChild("effect").GetComponent<UILabel>().text = accessory.accessoryUnitSkill3.description;
				skill3.transform.FindChild("type").GetComponent<UISprite>().spriteName = accessory.accessoryUnitSkill3.image_resource_name;
			}
			else
			{
				skill3.transform.FindChild("name").GetComponent<UILabel>().text = "---";
				skill3.transform.FindChild("name").localPosition += new Vector3(-50, -5, 0);
				skill3.transform.FindChild("effect").GetComponent<UILabel>().text = string.Empty;
				skill3.transform.FindChild("type").GetComponent<UISprite>().spriteName = string.Empty;
			}
		}

		public void OnBtnCloseClicked()
		{
			// Closing goes through the scene controller.
			SceneController.GetInstance().ClosePopup();
		}
	}

}
