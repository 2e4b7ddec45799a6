/*
 * Creates a new piece of equipment from a receipt. SendAPIRequest sends only equip.receiptId. The
 * handler deducts the receipt's materials, overwrites money and adds the returned item to its
 * table. It then passes a BEEquipment built from master data and the reply's values to
 * functionDel. Nothing is removed, because the result is a new item.
 */
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.Scene;
using Game.Scene.Tutorial;

namespace Game.BusinessEntities
{
	public class BELEquipmentProduceLogic: BELGeneralAPILogic
	{
		public BEEquipment equip;
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELEquipmentEvolutionLogicResponse response = obj as BELEquipmentEvolutionLogicResponse;

			// In the InventoryTop tutorial step, the id of the reply's player_weapon is handed to
			// TutorialInventory whatever the equipment type, and no materials are deducted.
			if(TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
			{
				TutorialInventory.Instance.equipmentProduceId = response.player_weapon.id;
			}
			else
			{
				foreach(BEEquipmentMaterial eqMat in equip.materials)
				{
					((PlayerMaterial)PlayerData.playerSignInResponseData.player_material_hb[eqMat.id]).amount -= eqMat.requiredNumber;
					// An amount at or below zero removes the material entry.
					if(((PlayerMaterial)PlayerData.playerSignInResponseData.player_material_hb[eqMat.id]).amount <= 0)
					{
						PlayerData.playerSignInResponseData.player_material_hb.Remove(eqMat.id);
					}
				}
			}

			PlayerData.playerSignInResponseData.player.money = response.player_money;
			switch(equip.type)
			{
				case EquipmentType.EquipmentWeapon:
				PlayerWeapon weapon = response.player_weapon;
				// Added as a new entry; no existing item is replaced.
				PlayerData.playerSignInResponseData.player_weapon_hb.Add(weapon.id, weapon);

				BEEquipment eqWeapon = new BEEquipment();
				BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(eqWeapon, weapon.m_weapon_id, equip.type, -1);
				eqWeapon.bonus = weapon.bonus;
				eqWeapon.attachedEffect = weapon.attached_effect;
				eqWeapon.id = weapon.id;
				eqWeapon.str = weapon._str;
				eqWeapon.intl = weapon._int;
				eqWeapon.vit = weapon._vit;
				eqWeapon.men = weapon._men;
				eqWeapon.maxLv = weapon._max_lv;
				eqWeapon.lv = weapon.level;
				functionDel(true, eqWeapon);
				break;

				case EquipmentType.EquipmentArmor:
				PlayeArmor armor = response.player_armor;
				PlayerData.playerSignInResponseData.player_armor_hb.Add(armor.id, armor);
				
				BEEquipment eqArmor = new BEEquipment();
				BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(eqArmor, armor.m_armor_id, equip.type, -1);
				eqArmor.id = armor.id;
				eqArmor.str = armor._str;
				eqArmor.intl = armor._int;
				eqArmor.vit = armor._vit;
				eqArmor.men = armor._men;
				eqArmor.maxLv = armor._max_lv;
				eqArmor.lv = armor.level;
				eqArmor.attachedEffect = armor.attached_effect;
				functionDel(true, eqArmor);
				break;

				case EquipmentType.EquipmentAccessory:
				PlayerAccessory accessory = response.player_accessory;
				PlayerData.playerSignInResponseData.player_accessory_hb.Add(accessory.id, accessory);
				
				BEEquipment eqAccessory = new BEEquipment();
				BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(eqAccessory, accessory.m_accessory_id, equip.type, -1);
				eqAccessory.id = accessory.id;
				// Accessory stats come from GetMAccessory(), and no bonus, maxLv or lv is copied.
				eqAccessory.str = accessory.GetMAccessory().str;
				eqAccessory.intl = accessory.GetMAccessory().intl;
				eqAccessory.vit = accessory.GetMAccessory().vit;
				eqAccessory.men = accessory.GetMAccessory().men;
				functionDel(true, eqAccessory);
				break;

				default:
				// An unknown type reports success with null, after money and materials were
				// updated.
				functionDel(true, null);
				break;
			}
		}
		public override void SendAPIRequest ()
		{
			LitJson.JsonData data = new LitJson.JsonData();
			// The receipt id is the only field sent.
			data["m_equipment_receipt_id"] = equip.receiptId;
			string json = data.ToJson();
			MyDebug.Log(json);
			StartCoroutine(Api.APIs.Post<BELEquipmentEvolutionLogicResponse>(APIs.SERVER_HOST + APIs.EQUIPMENT_GENERATE, json, HttpResponse));
		}
	}
}
