/*
 * Fills one development tile from a piece of equipment: SetData keeps the equipment so click
 * handlers can read it back, and sets the tile's label and icon sprite according to the equipment
 * type.
 */
using UnityEngine;
using Game.BusinessEntities;

public class EquipmentDevelopmentItem : MonoBehaviour
{
		public GameObject equipIcon;
		public UILabel equipName;
		public BEEquipment equipment;

		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void SetData (BEEquipment equipment)
		{
				this.equipment = equipment;
				if (equipment.equipmentType == Game.Scene.EquipmentType.EquipmentWeapon) {
						equipName.text = equipment.weaponCategoryName;
						// Category ids up to 9 get a leading zero, so 7 gives skill_compose_07 and
						// 12 gives skill_compose_12. Armor gets a fixed label and icon, and any
						// other type leaves both unchanged.
						if (equipment.weaponCategoryId > 9) {
								equipIcon.GetComponent<UISprite> ().spriteName = string.Format ("skill_compose_{0}", equipment.weaponCategoryId);
						} else {
								equipIcon.GetComponent<UISprite> ().spriteName = string.Format ("skill_compose_0{0}", equipment.weaponCategoryId);
						}
				} else if (equipment.equipmentType == Game.Scene.EquipmentType.EquipmentArmor) {
						equipName.text = "防具";
						equipIcon.GetComponent<UISprite> ().spriteName = "icon_armor";
				}
		}
}
