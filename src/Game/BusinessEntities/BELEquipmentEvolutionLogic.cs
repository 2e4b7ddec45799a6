/*
 * Evolves one owned piece of equipment on the server and mirrors the result in the player's local
 * data. The caller sets the three public fields before SendAPIRequest posts them as JSON. The
 * reply arrives in UpdateLocalDataAndCallDelegateFunction as a BELEquipmentEvolutionLogicResponse.
 * That method swaps the base item for the returned one and passes a freshly built BEEquipment to
 * functionDel.
 */
using System;
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.Scene;
using Game.Scene.Tutorial;

namespace Game.BusinessEntities
{
	public class BELEquipmentEvolutionLogic: BELGeneralAPILogic
	{
		/// <summary>
		/// Picks the equipment_type that is sent, and also the response field and local table that
		/// the handler uses.
		/// </summary>
		public EquipmentType equipmentType;
		/// <summary>
		/// Id of the item being evolved; the handler removes this id from the matching local table.
		/// </summary>
		public Int32 baseEquipmentId;
		public Int32 mEquipmentEvoleId;
		public override void SendAPIRequest()
		{
			LitJson.JsonData data = new LitJson.JsonData();
			data["equipment_type"] = (int)equipmentType;
			data["base_equipment_id"] = baseEquipmentId;
			data["m_equipment_evolve_id"] = mEquipmentEvoleId;
			string json = data.ToJson();
			MyDebug.Log(json);
			StartCoroutine(Api.APIs.Post<BELEquipmentEvolutionLogicResponse>(APIs.SERVER_HOST + APIs.EQUIPMENT_EVOLVE, json, HttpResponse));
		}
		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
			BELEquipmentEvolutionLogicResponse response = obj as BELEquipmentEvolutionLogicResponse;
			// The item_clear tutorial flag is set on every reply, before the type switch,
			// including the default branch.
			PlayerData.playerSignInResponseData.play_tutorials.item_clear = true;

			switch(equipmentType)
			{
				case EquipmentType.EquipmentWeapon:
				PlayerWeapon comingPlayerWeapon = response.player_weapon;
				// The base item is removed first, then the returned item is added under the
				// server's new id, so the table holds the evolved item in its place.
				PlayerData.playerSignInResponseData.RemoveWeaponOfId(baseEquipmentId);
				PlayerData.playerSignInResponseData.player_weapon_hb.Add(comingPlayerWeapon.id, comingPlayerWeapon);

				BEEquipment newWeaponEquipment = new BEEquipment();
				// Master data for the new master id fills the object first, and the reply's
				// per-item values are written over it afterwards.
				BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(newWeaponEquipment, comingPlayerWeapon.m_weapon_id, EquipmentType.EquipmentWeapon, -1);
				newWeaponEquipment.bonus = comingPlayerWeapon.bonus;
				newWeaponEquipment.id = comingPlayerWeapon.id;
				newWeaponEquipment.str = comingPlayerWeapon._str;
				newWeaponEquipment.intl = comingPlayerWeapon._int;
				newWeaponEquipment.vit = comingPlayerWeapon._vit;
				newWeaponEquipment.men = comingPlayerWeapon._men;
				newWeaponEquipment.maxLv = comingPlayerWeapon._max_lv;
				newWeaponEquipment.lv = comingPlayerWeapon.level;
				functionDel(true, newWeaponEquipment);
				break;

				case EquipmentType.EquipmentArmor:
				PlayeArmor comingArmor = response.player_armor;
				PlayerData.playerSignInResponseData.RemoveArmorOfId(baseEquipmentId);
				PlayerData.playerSignInResponseData.player_armor_hb.Add(comingArmor.id, comingArmor);

				BEEquipment newArmorEquipment = new BEEquipment();
				BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(newArmorEquipment, comingArmor.m_armor_id, EquipmentType.EquipmentArmor, -1);
				newArmorEquipment.id = comingArmor.id;
				newArmorEquipment.str = comingArmor._str;
				newArmorEquipment.intl = comingArmor._int;
				newArmorEquipment.vit = comingArmor._vit;
				newArmorEquipment.men = comingArmor._men;
				newArmorEquipment.maxLv = comingArmor._max_lv;
				newArmorEquipment.lv = comingArmor.level;
				functionDel(true, newArmorEquipment);
				break;

				case EquipmentType.EquipmentAccessory:
				PlayerAccessory comingAccessory = response.player_accessory;
				PlayerData.playerSignInResponseData.RemoveAccessoryOfId(baseEquipmentId);
				PlayerData.playerSignInResponseData.player_accessory_hb.Add(comingAccessory.id, comingAccessory);

				BEEquipment newAccessoryEquipment = new BEEquipment();
				BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(newAccessoryEquipment, comingAccessory.m_accessory_id, EquipmentType.EquipmentAccessory, -1);
				newAccessoryEquipment.id = comingAccessory.id;
				// Accessory stats come from GetMAccessory(), not from per-item fields, and no
				// bonus, maxLv or lv is copied.
				newAccessoryEquipment.str = comingAccessory.GetMAccessory().str;
				newAccessoryEquipment.intl = comingAccessory.GetMAccessory().intl;
				newAccessoryEquipment.vit = comingAccessory.GetMAccessory().vit;
				newAccessoryEquipment.men = comingAccessory.GetMAccessory().men;
				functionDel(true, newAccessoryEquipment);
				break;

				default:
				// An unknown type still reports success with a null result, and only the tutorial
				// flag has changed.
				functionDel(true, null);
				break;
			}
		}
	}
}
