/*
 * Enhances either the main hero or one NPC unit by consuming other NPC units as material.
 * SendAPIRequest builds the same parameter object in both cases but picks the reply type from
 * baseCharacterId. UpdateLocalDataAndCallDelegateFunction must therefore see the same
 * baseCharacterId and materialIDs, so that it casts the reply the same way. On success every
 * material unit is removed locally, the enhanced character replaces the stored one, money and the
 * stone count are overwritten from the reply, and the reply goes to the callback. The two reply
 * classes mirror each other and differ only in the character type they carry.
 */
using Game.Api;
using LitJson;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using UnityEngine;
using Game.Scene.Common;

namespace Game.BusinessEntities
{
    public class BELPlayerUnitEnhanceResponse : Api.Model.Response
    {
        public int player_medal_general_item_id;
        public int player_medal_num;
        public int medal_num;
        public string medal_name;
        public string medal_image_resource_name;
        public int player_money;
        public int success_type;
        public Api.Model.PlayerSignIn.HeroCharacter character;
    }

    public class BELPlayerNPCUnitEnhanceResponse : Api.Model.Response
    {
        public int player_medal_general_item_id;
        public int player_medal_num;
        public int medal_num;
        public string medal_name;
        public string medal_image_resource_name;
        public int player_money;
        public int success_type;
        public Api.Model.PlayerSignIn.PlayerNpcCharacter character;
    }

    public class BELUnitEnhanceLogic : BELGeneralAPILogic {
        /// <summary>
        /// LitJson maps these field names directly to JSON keys, so renaming a field changes the
        /// request body.
        /// </summary>
        private class UnitUpgradePara
        {
            public int character_type;
            public int[] player_npc_character_list;
            public int character_id;
        }
        /// <summary>
        /// Ids of the NPC units consumed; it must be non-null, because the local removal loop reads
        /// its Length.
        /// </summary>
        public int[] materialIDs;
        // -1 NO BASE ID, it is the main hero
        public int baseCharacterId = -1;

        public override void SendAPIRequest()
        {
			UnitUpgradePara para = new UnitUpgradePara();

			// The hero is always sent as type 1 with id 1; an NPC is sent as type 2 with its own
			// id.
			if (baseCharacterId == -1)
			{
				// main hero
				para.character_type = 1;
				para.character_id = 1;
			}
			else
			{
				// npc
				para.character_type = 2;
				para.character_id = baseCharacterId;
			}
			para.player_npc_character_list = materialIDs;
			string jsonString = LitJson.JsonMapper.ToJson(para);
            MyDebug.Log(jsonString);
            if (baseCharacterId == -1)
            {
                base.StartCoroutine(APIs.Post<BELPlayerUnitEnhanceResponse>(
                    APIs.SERVER_HOST + APIs.UNIT_UPGRADE,
                    jsonString,
                    new APIs.HttpResponseHandler(this.HttpResponse)));
            } else
            {
                base.StartCoroutine(APIs.Post<BELPlayerNPCUnitEnhanceResponse>(
                    APIs.SERVER_HOST + APIs.UNIT_UPGRADE,
                    jsonString,
                    new APIs.HttpResponseHandler(this.HttpResponse)));
            }
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj) {
            for (int i = 0; i < materialIDs.Length; i++)
            {
                GlobalData.PlayerData.playerSignInResponseData.RemoveUnitOfId(materialIDs[i]);
            }
            if (baseCharacterId == -1)
            {
                // is hero
                BELPlayerUnitEnhanceResponse response = obj as BELPlayerUnitEnhanceResponse;
                GlobalData.PlayerData.playerSignInResponseData.hero_character = response.character;
                GlobalData.PlayerData.playerSignInResponseData.player.money = response.player_money;
                // The reply's player_medal_num is stored as stone_num.
                GlobalData.PlayerData.playerSignInResponseData.player.stone_num = response.player_medal_num;
                functionDel(true, response);
            } else
            {
                BELPlayerNPCUnitEnhanceResponse response = obj as BELPlayerNPCUnitEnhanceResponse;
                // The old entry is removed before Add, so that re-inserting the updated character
                // under an existing id does not hit a duplicate key.
                if (GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Contains(response.character.id))
                {
                    GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Remove(response.character.id);
                }
                GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Add(response.character.id, response.character);
                GlobalData.PlayerData.playerSignInResponseData.player.money = response.player_money;
                GlobalData.PlayerData.playerSignInResponseData.player.stone_num = response.player_medal_num;
                functionDel(true, response);
            }
        }


    }
}
