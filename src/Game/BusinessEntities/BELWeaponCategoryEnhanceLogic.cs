/*
 * Trains one character's weapon category proficiency by consuming player weapons. characterType
 * selects the path: 1 means the hero, whose category comes from hero_character, and any other
 * value means an NPC looked up by characterId in player_npc_character_hb. The same type test picks
 * the reply class when posting and again when applying it, so characterType, characterId and
 * playerWeaponIds must stay unchanged until the reply arrives. On success the unit tutorial flag
 * is set, money is overwritten, the returned mastery replaces the stored one under its id, and
 * every consumed weapon is removed locally before the callback gets the reply.
 */
using Game.Api;
using System.Collections.Generic;
using LitJson;
using Game.Api.Model;
using UnityEngine;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
    public class BELHeroWeaponCategoryEnhanceResponse : Api.Model.Response
    {
        public int player_money;
        public int success_type;
        public PlayerCharacterProficiency weapon_mastery;
    }

    public class BELNPCWeaponCategoryEnhanceResponse : Api.Model.Response
    {
        public int player_money;
        public int success_type;
        public PlayerNpcCharacterProficiency weapon_mastery;
    }

    public class BELWeaponCategoryEnhanceLogic : BELGeneralAPILogic {
        /// <summary>
        /// Used as the request's character_id and, for NPCs, as the key into
        /// player_npc_character_hb.
        /// </summary>
        public int characterId;
        public int characterType;
        public List<int> playerWeaponIds;
        /// <summary>
        /// Serialised by LitJson, with these field names used as the JSON keys.
        /// </summary>
        private class WeaponCategoryEnhanceParams
        {
            public int character_id;
            public int character_type;
            public int weapon_category_id;
            public List<int> player_weapon_ids;
        }

        public class WeaponMastery
        {
            public int _lv;
            public int proficiency;
            public int next_level_proficiency;
            public int m_weapon_category_id;
            public int use_num;
            public int id;

        }

        public override void SendAPIRequest()
        {
            WeaponCategoryEnhanceParams para = new WeaponCategoryEnhanceParams();

            para.character_id = characterId;
            para.character_type = characterType;
            int weaponCategoryId = 0;
            if (characterType == 1)
            {
                weaponCategoryId = GlobalData.PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id;
            } else
            {
                // characterId must be a key in player_npc_character_hb, since the entry is cast
                // and dereferenced directly.
                weaponCategoryId = ((PlayerNpcCharacter)GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb[characterId]).GetMNpcCharacter().m_weapon_category_id;
            }
            para.weapon_category_id = weaponCategoryId;
           	para.player_weapon_ids = playerWeaponIds;

            string jsonString = LitJson.JsonMapper.ToJson(para);
            MyDebug.Log(jsonString);

            // Same test as above, choosing which reply class the response is parsed into.
            if (characterType == 1)
            {
                base.StartCoroutine(APIs.Post<BELHeroWeaponCategoryEnhanceResponse>(
                    APIs.SERVER_HOST + APIs.UNIT_WEAPON_TRAINING,
                    jsonString,
                    new APIs.HttpResponseHandler(this.HttpResponse)));
            }
            else
            {
                base.StartCoroutine(APIs.Post<BELNPCWeaponCategoryEnhanceResponse>(
                    APIs.SERVER_HOST + APIs.UNIT_WEAPON_TRAINING,
                    jsonString,
                    new APIs.HttpResponseHandler(this.HttpResponse)));
            }
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
             // When the user levels up a unit, the play tutorial for that unit is cleared
             
			 GlobalData.PlayerData.playerSignInResponseData.play_tutorials.unit_clear = true;
             
            if (characterType == 1)
            {
                //hero
                BELHeroWeaponCategoryEnhanceResponse response = obj as BELHeroWeaponCategoryEnhanceResponse;
                GlobalData.PlayerData.playerSignInResponseData.player.money = response.player_money;
                // Remove then Add replaces the stored mastery even when its id is already present,
                // so Add never meets a duplicate key.
                GlobalData.PlayerData.playerSignInResponseData.player_character_proficiency_hb.Remove(response.weapon_mastery.id);
                GlobalData.PlayerData.playerSignInResponseData.player_character_proficiency_hb.Add(response.weapon_mastery.id, response.weapon_mastery);
            } else
            {
                //npc
                BELNPCWeaponCategoryEnhanceResponse response = obj as BELNPCWeaponCategoryEnhanceResponse;
                GlobalData.PlayerData.playerSignInResponseData.player.money = response.player_money;
                GlobalData.PlayerData.playerSignInResponseData.player_npc_character_proficiency_hb.Remove(response.weapon_mastery.id);
                // HACK FIX FROM BACKEND
                if (response.weapon_mastery.player_npc_character_id == 0) {
                    MyDebug.Log("ERROR: NO PLAYER NPC CHARACTER ID IN WEAPON MASTERY");
                    // A zero player_npc_character_id in the reply is replaced with characterId
                    // before storing, so the stored mastery still points to the trained NPC.
                    response.weapon_mastery.player_npc_character_id = characterId;
                }
                // END OF FIX
                GlobalData.PlayerData.playerSignInResponseData.player_npc_character_proficiency_hb.Add(response.weapon_mastery.id, response.weapon_mastery);
            }
            // Weapons are removed only after the mastery is stored; playerWeaponIds must be
            // non-null here.
            foreach(int id in playerWeaponIds)
            {
                GlobalData.PlayerData.playerSignInResponseData.RemoveWeaponOfId(id);
            }
            // The callback receives the raw reply, whose type depends on characterType.
            functionDel(true, obj);
        }
    }
}
