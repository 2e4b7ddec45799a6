/*
 * Changes one equipment slot, weapon, armor or accessory as chosen by equipmentType, on the hero
 * or an NPC character. SendAPIRequest first records the id of the item the character wears in that
 * slot. It then posts the character type and id with the new item id to that slot's endpoint. On
 * reply, returned hero and NPC records replace the local copies. The new item is marked worn and
 * the recorded old item unworn, then the character info is rebuilt and passed on. The _original*Id
 * fields carry state from sending to the reply, so the same instance must handle both steps.
 */
using System.Collections.Generic;
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using Game.GlobalData;
using Game.Scene;

namespace Game.BusinessEntities
{
    /// <summary>
    /// Any of the four records may be null; only the non-null ones replace local data.
    /// </summary>
    public class BELEquipmentChangingResponse : Response
    {
        public HeroCharacter equipmented_hero_character;
        public HeroCharacter removed_hero_character;
        public PlayerNpcCharacter equipmented_npc_character;
        public PlayerNpcCharacter removed_npc_character;
    }

	public class BELEquipmentChangingLogic : BELGeneralAPILogic
	{
        /// <summary>
        /// A new item id of 0 leaves no item marked as worn, so only the old item's status changes
        /// locally.
        /// </summary>
        public int _weaponId;
		public int _armorId;
		public int _accId;
		public int _characterId;
		public bool _isPlayer;
		
		/// <summary>
		/// -1 means nothing was worn in that slot; these are set only in SendAPIRequest and never
		/// reset, so -1 holds only for an instance that has not sent before.
		/// </summary>
		private int _originalWeaponId = -1;
		private int _originalArmorId = -1;
		private int _originalAccId = -1;
		
		public EquipmentType equipmentType;
		
		public override void SendAPIRequest()
        {
			LitJson.JsonData jsonBody = new LitJson.JsonData();
			
			// The hero is sent as type 1 with id 0, and an NPC as type 2 with its own id; the
			// local update below writes the same 1 or 2 onto the new item.
			if (_isPlayer)
			{
				jsonBody["character_type"] = 1;
				jsonBody["character_id"] = 0;
			}
			else
			{
				jsonBody["character_id"] = _characterId;
				jsonBody["character_type"] = 2;
			}
			
			BEPlayerCharacterInfo pci;
			// The hero's info comes from BEPlayerInfoManager, and an NPC's from its id; it is read
			// before sending because the reply may replace these records.
			if (_isPlayer) {
				pci = BEPlayerInfoManager.GetPlayerCharacterInfo();
			}
			else {
				pci = BEPlayerCharacterInfo.CharacterInfoFromID(_characterId, true);
			}

            switch (equipmentType) {
                case EquipmentType.EquipmentWeapon:
					// The current item is captured now so its status can be cleared when the reply
					// arrives.
					if (pci.weapon != null)
					{
                    	_originalWeaponId = pci.weapon.id;
					}
                    jsonBody["player_weapon_id"] = _weaponId;
                    string weaponBodyString = jsonBody.ToJson();
                    MyDebug.Log(weaponBodyString);
					StartCoroutine(APIs.Post<BELEquipmentChangingResponse>(
                        APIs.SERVER_HOST + APIs.UNIT_CHANGE_WEAPON, weaponBodyString, HttpResponse));
					break;
				
                case EquipmentType.EquipmentArmor:
					if (pci.armor != null)
					{
                    	_originalArmorId = pci.armor.id;
					}
                    jsonBody["player_armor_id"] = _armorId;
                    string armorBodyString = jsonBody.ToJson();
                    MyDebug.Log(armorBodyString);
					StartCoroutine(APIs.Post<BELEquipmentChangingResponse>(
                        APIs.SERVER_HOST + APIs.UNIT_CHANGE_ARMOR, armorBodyString, HttpResponse));
					break;

                case EquipmentType.EquipmentAccessory:
					if (pci.accessory != null)
					{
                    	_originalAccId = pci.accessory.id;
					}
                    jsonBody["player_accessory_id"] = _accId;
                    string accBodyString = jsonBody.ToJson();
                    MyDebug.Log(accBodyString);
					StartCoroutine(APIs.Post<BELEquipmentChangingResponse>(
                        APIs.SERVER_HOST + APIs.UNIT_CHANGE_ACCESSORY, accBodyString, HttpResponse));
					break;

                // Any other equipmentType sends nothing, so no reply follows and the delegate is
                // not called.
                default:
					break;
            }
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELEquipmentChangingResponse result = obj as BELEquipmentChangingResponse;
            if (result.equipmented_hero_character != null) 
			{
                PlayerData.playerSignInResponseData.hero_character = result.equipmented_hero_character;
			}
            // When both hero records are present, this one is applied last and wins.
            if (result.removed_hero_character != null) 
			{
                PlayerData.playerSignInResponseData.hero_character = result.removed_hero_character;
			}

			if (result.equipmented_npc_character != null) 
			{
                // The existing entry is removed first so that Add does not fail on a duplicate id.
                if (PlayerData.playerSignInResponseData.player_npc_character_hb[result.equipmented_npc_character.id] != null)
				{
				    PlayerData.playerSignInResponseData.player_npc_character_hb.Remove(result.equipmented_npc_character.id);
				}
                PlayerData.playerSignInResponseData.player_npc_character_hb.Add(result.equipmented_npc_character.id, result.equipmented_npc_character);
			}
			
			// When both NPC records share one id, this removed record is applied last and is the
			// one kept.
			if (result.removed_npc_character != null) 
			{
                if (PlayerData.playerSignInResponseData.player_npc_character_hb[result.removed_npc_character.id] != null)
				{
				    PlayerData.playerSignInResponseData.player_npc_character_hb.Remove(result.removed_npc_character.id);
				}
                PlayerData.playerSignInResponseData.player_npc_character_hb.Add(result.removed_npc_character.id, result.removed_npc_character);
			}

            // いずれもローカルを更新
            switch (equipmentType) {
            // Example: equipping weapon 7 over weapon 3 sets 7 to status 1, with this character
            // and type, and sets 3 to status 0.
            case EquipmentType.EquipmentWeapon:
				if (_weaponId != 0)
				{
					PlayerWeapon playerWeapon = PlayerData.playerSignInResponseData.player_weapon_hb [_weaponId] as PlayerWeapon;
					playerWeapon.status = 1;
					playerWeapon._character_id = _characterId;
					playerWeapon._character_type = _isPlayer ? 1 : 2;
				}
				// Only the old item's status is reset; its _character_id and _character_type stay
				// as they were.
				if (_originalWeaponId != -1)
				{
					PlayerWeapon originalPlayerWeapon = PlayerData.playerSignInResponseData.player_weapon_hb [_originalWeaponId] as PlayerWeapon;
					originalPlayerWeapon.status = 0;
				}
                break;
				
            case EquipmentType.EquipmentArmor:
				if (_armorId != 0)
				{
					PlayeArmor playerArmor = PlayerData.playerSignInResponseData.player_armor_hb [_armorId] as PlayeArmor;
					playerArmor.status = 1;
					playerArmor._character_id = _characterId;
					playerArmor._character_type = _isPlayer ? 1 : 2;
				}
				if (_originalArmorId != -1)
				{
					PlayeArmor originalPlayerArmor = PlayerData.playerSignInResponseData.player_armor_hb [_originalArmorId] as PlayeArmor;
					originalPlayerArmor.status = 0;
				}
                break;

           case EquipmentType.EquipmentAccessory:
				if (_accId != 0)
				{
					PlayerAccessory playerAccessory = PlayerData.playerSignInResponseData.player_accessory_hb [_accId] as PlayerAccessory;
					playerAccessory.status = 1;
					playerAccessory._character_id = _characterId;
					playerAccessory._character_type = _isPlayer ? 1 : 2;
				}
				if (_originalAccId != -1)
				{
					PlayerAccessory originalPlayerAccessory = PlayerData.playerSignInResponseData.player_accessory_hb [_originalAccId] as PlayerAccessory;
					originalPlayerAccessory.status = 0;
				}
                break;

            default:
                break;
            }
			
			//プレイヤーのキャラクター情報を更新して装着度を反映
			BEPlayerCharacterInfo pci = BEPlayerCharacterInfo.CharacterInfoFromID(_characterId, !_isPlayer);
			
            // The info is rebuilt after the tables change so that it shows the new equipment; the
            // second argument is true for an NPC and false for the hero.
            functionDel(true, pci);
        }
	}

}
