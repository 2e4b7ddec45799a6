/*
 * Forges an owned item with a receipt and an optional success-rate item, then updates local data.
 * SendAPIRequest sends the item id, the receipt id and the item's master id. When the reply comes
 * back, the handler deducts the receipt materials and the success-rate item. It overwrites money,
 * then replaces the forged item in its table and repoints its holder's slot to the new id. Finally
 * it hands a rebuilt BEEquipment, or null, to functionDel.
 */
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.Scene;
using Game.Scene.Tutorial;

namespace Game.BusinessEntities
{
	public class BELEquipmentForgeLogic: BELGeneralAPILogic
	{
		public BEEquipment equip;
		public BEEquipmentItem item;
		public override void SendAPIRequest ()
		{
			// LoadForgeData runs before receiptId is read, and equip.materials is consumed later
			// by the handler.
			equip.LoadForgeData();
			LitJson.JsonData data = new LitJson.JsonData();
			data["base_player_equipment_id"] = equip.id;
			data["m_equipment_receipt_id"] = equip.receiptId;
			// Sends 0 when no success-rate item was chosen.
			data["m_success_rate_up_item_id"] = item != null ? item.masterId : 0;
			string json = data.ToJson();
			MyDebug.Log(json);
			StartCoroutine(Api.APIs.Post<BELEquipmentEvolutionLogicResponse>(APIs.SERVER_HOST + APIs.EQUIPMENT_FORGE, json, HttpResponse));
		}
		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELEquipmentEvolutionLogicResponse response = obj as BELEquipmentEvolutionLogicResponse;
			// During the InventoryTop tutorial step, materials are not deducted locally.
			if(!TutorialController.TutorialSecond(TutorialSecondPageType.InventoryTop))
			{
				foreach(BEEquipmentMaterial eqMat in equip.materials)
				{
					((PlayerMaterial)PlayerData.playerSignInResponseData.player_material_hb[eqMat.id]).amount -= eqMat.requiredNumber;
					// The test is <= 0, so an amount pushed below zero is also dropped. For
					// example, 3 owned and 5 required gives -2, and the entry is removed.
					if(((PlayerMaterial)PlayerData.playerSignInResponseData.player_material_hb[eqMat.id]).amount <= 0)
					{
						PlayerData.playerSignInResponseData.player_material_hb.Remove(eqMat.id);
					}
				}
			}
			// The local entry is looked up by item.id, while the request sent item.masterId. The
			// step is skipped when item is null or its id is 0.
			if(item != null && item.id != 0)
			{
				((PlayerSuccessRateUpItem)PlayerData.playerSignInResponseData.player_success_rate_up_item_hb[item.id]).amount--;
				if(((PlayerSuccessRateUpItem)PlayerData.playerSignInResponseData.player_success_rate_up_item_hb[item.id]).amount <= 0)
				{
					PlayerData.playerSignInResponseData.player_success_rate_up_item_hb.Remove(item.id);
				}
			}

			// Money is overwritten with the server's value, not adjusted by a local cost.
			PlayerData.playerSignInResponseData.player.money = response.player_money;
			// If the reply has none of the three item kinds, nothing is swapped and the result is
			// null, but materials and money are already updated.
			if(response.player_weapon != null || response.player_accessory != null || response.player_armor != null)
			{
				switch(equip.type)
				{
					case EquipmentType.EquipmentWeapon:
					PlayerWeapon startingWeapon = response.player_weapon;
					PlayerData.playerSignInResponseData.RemoveWeaponOfId(equip.id);
					// The favorite flag is carried from the old item onto the reply before it is
					// stored.
					startingWeapon.is_favorite = equip.is_favorite;
					PlayerData.playerSignInResponseData.player_weapon_hb.Add(startingWeapon.id, startingWeapon);
					// A nonzero status means the item is held. Character type 2 points an NPC's
					// weapon slot at the new id; any other type points the hero's slot at it.
					if(startingWeapon.status != 0)
					{
						if(startingWeapon._character_type == 2)
						{
							(PlayerData.playerSignInResponseData.player_npc_character_hb[startingWeapon._character_id] as PlayerNpcCharacter).player_weapon_id = startingWeapon.id;
						}
						else
						{
							PlayerData.playerSignInResponseData.hero_character.player_weapon_id = startingWeapon.id;
						}
					}

					BEEquipment weapon = new BEEquipment();
					BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(weapon, startingWeapon.m_weapon_id, equip.type, -1);
					weapon.bonus = startingWeapon.bonus;
					weapon.attachedEffect = startingWeapon.attached_effect;
					weapon.id = startingWeapon.id;
					// Holder state is derived from the reply: status 0 gives noHolder, and
					// character type 2 gives isNPC.
					weapon.noHolder = startingWeapon.status == 0;
					weapon.isNPC = startingWeapon._character_type == 2;
					weapon.is_favorite = startingWeapon.is_favorite;
					weapon.holderId = startingWeapon._character_id;
					weapon.str = startingWeapon._str;
					weapon.intl = startingWeapon._int;
					weapon.vit = startingWeapon._vit;
					weapon.men = startingWeapon._men;
					weapon.maxLv = startingWeapon._max_lv;
					weapon.lv = startingWeapon.level;
					// The returned object gets LoadForgeData applied, just as equip had before the
					// request.
					weapon.LoadForgeData();
					functionDel(true, weapon);
					break;

					case EquipmentType.EquipmentArmor:
					PlayeArmor startingArmor = response.player_armor;
					PlayerData.playerSignInResponseData.RemoveArmorOfId(equip.id);
					PlayerData.playerSignInResponseData.player_armor_hb.Add(startingArmor.id, startingArmor);
					if(startingArmor.status != 0)
					{
						if(startingArmor._character_type == 2)
						{
							(PlayerData.playerSignInResponseData.player_npc_character_hb[startingArmor._character_id] as PlayerNpcCharacter).player_armor_id = startingArmor.id;
						}
						else
						{
							PlayerData.playerSignInResponseData.hero_character.player_armor_id = startingArmor.id;
						}
					}

					BEEquipment armor = new BEEquipment();
					BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(armor, startingArmor.m_armor_id, equip.type, -1);
					armor.id = startingArmor.id;
					armor.noHolder = startingArmor.status == 0;
					armor.isNPC = startingArmor._character_type == 2;
					armor.holderId = startingArmor._character_id;
					armor.str = startingArmor._str;
					armor.intl = startingArmor._int;
					armor.vit = startingArmor._vit;
					armor.men = startingArmor._men;
					armor.attachedEffect = startingArmor.attached_effect;
					armor.maxLv = startingArmor._max_lv;
					armor.lv = startingArmor.level;
					armor.LoadForgeData();
					functionDel(true, armor);
					break;

					case EquipmentType.EquipmentAccessory:
					PlayerAccessory startingAccessory = response.player_accessory;
					PlayerData.playerSignInResponseData.RemoveAccessoryOfId(equip.id);
					PlayerData.playerSignInResponseData.player_accessory_hb.Add(startingAccessory.id, startingAccessory);
					if(startingAccessory.status != 0)
					{
						if(startingAccessory._character_type == 2)
						{
							(PlayerData.playerSignInResponseData.player_npc_character_hb[startingAccessory._character_id] as PlayerNpcCharacter).player_accessory_id = startingAccessory.id;
						}
						else
						{
							PlayerData.playerSignInResponseData.hero_character.player_accessory_id = startingAccessory.id;
						}
					}

					BEEquipment accessory = new BEEquipment();
					BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(accessory, startingAccessory.m_accessory_id, equip.type, -1);
					accessory.id = startingAccessory.id;
					accessory.noHolder = startingAccessory.status == 0;
					accessory.isNPC = startingAccessory._character_type == 2;
					accessory.holderId = startingAccessory._character_id;
					// Accessory stats come from GetMAccessory(), and no maxLv or lv is set.
					accessory.str = startingAccessory.GetMAccessory().str;
					accessory.intl = startingAccessory.GetMAccessory().intl;
					accessory.vit = startingAccessory.GetMAccessory().vit;
					accessory.men = startingAccessory.GetMAccessory().men;
					accessory.LoadForgeData();
					functionDel(true, accessory);
					break;

					default:
					// An unknown type reports success with null, after the money and material
					// updates.
					functionDel(true, null);
					break;
				}
			}
			else
			{
				functionDel(true, null);
			}
		}
	}
}
