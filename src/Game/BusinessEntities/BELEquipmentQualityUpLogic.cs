/*
 * Raises the quality of an owned weapon with a quality-up item. It posts to the EQUIPMENT_EVOLVE
 * endpoint and consumes one item locally. The local weapon entry is replaced by the reply's
 * weapon. That weapon keeps the old item's holder, bonus and favorite flag, so the holder's slot
 * follows the new id.
 */
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;
using Game.Scene;

namespace Game.BusinessEntities
{
	public class BELEquipmentQualityUpLogic: BELGeneralAPILogic
	{
		public BEEquipment equipment;
		public BEEquipmentItem item;
		public override void SendAPIRequest ()
		{
			LitJson.JsonData data = new LitJson.JsonData();
			// item is read without a check here, so it must be set before sending.
			data["base_player_weapon_id"] = equipment.id;
			data["quality_up_material_id"] = item.masterId;
			string json = data.ToJson();
			MyDebug.Log(json);
			StartCoroutine(Api.APIs.Post<BELEquipmentEvolutionLogicResponse>(APIs.SERVER_HOST + APIs.EQUIPMENT_EVOLVE, json, HttpResponse));
		}

		public override void UpdateLocalDataAndCallDelegateFunction (object obj)
		{
			BELEquipmentEvolutionLogicResponse response = obj as BELEquipmentEvolutionLogicResponse;
			((PlayerQualityUpItem)PlayerData.playerSignInResponseData.player_quality_up_item_hb[item.id]).amount--;
			// The entry is removed only when the amount reaches exactly zero.
			if(((PlayerQualityUpItem)PlayerData.playerSignInResponseData.player_quality_up_item_hb[item.id]).amount == 0)
			{
				PlayerData.playerSignInResponseData.player_quality_up_item_hb.Remove(item.id);
			}
			
			if(response.player_weapon != null)
			{
				PlayerData.playerSignInResponseData.RemoveWeaponOfId(equipment.id);
				// The reply's holder fields are overwritten from the local item. For example,
				// noHolder false with isNPC true gives status 1 and character type 2.
				response.player_weapon.status = equipment.noHolder ? 0 : 1;
				response.player_weapon._character_id = equipment.holderId;
				response.player_weapon._character_type = equipment.isNPC ? 2 : 1;
				response.player_weapon.bonus = equipment.bonus;
				response.player_weapon.is_favorite = equipment.is_favorite;
				PlayerData.playerSignInResponseData.player_weapon_hb.Add(response.player_weapon.id, response.player_weapon);
				// The holder's weapon slot is repointed, because the improved weapon has a new id.
				if(!equipment.noHolder)
				{
					if(equipment.isNPC)
					{
						(PlayerData.playerSignInResponseData.player_npc_character_hb[equipment.holderId] as PlayerNpcCharacter).player_weapon_id = response.player_weapon.id; 
					}
					else
					{
						PlayerData.playerSignInResponseData.hero_character.player_weapon_id = response.player_weapon.id;
					}
				}

				BEEquipment weapon = new BEEquipment();
				BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(weapon, response.player_weapon.m_weapon_id, EquipmentType.EquipmentWeapon, -1);
				weapon.bonus = response.player_weapon.bonus;
				weapon.attachedEffect = response.player_weapon.attached_effect;
				weapon.id = response.player_weapon.id;
				weapon.str = response.player_weapon._str;
				weapon.intl = response.player_weapon._int;
				weapon.vit = response.player_weapon._vit;
				weapon.men = response.player_weapon._men;
				weapon.noHolder = response.player_weapon.status == 0;
				weapon.isNPC = response.player_weapon._character_type == 2;
				weapon.holderId = response.player_weapon._character_id;
				weapon.maxLv = response.player_weapon._max_lv;
				weapon.lv = response.player_weapon.level;
				weapon.is_favorite = response.player_weapon.is_favorite;
				functionDel(true, weapon);
			}
			else
			{
				// Without a weapon in the reply, the item is still consumed and the result is
				// null.
				functionDel(true, null);
			}
		}
	}
}
