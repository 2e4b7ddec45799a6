/*
 * Limit-breaks one NPC unit by consuming other units. The base id and the material ids are sent
 * together. On success each material is removed locally, the returned character replaces the
 * stored entry under its id, money is overwritten, and the reply goes to the callback. Unlike the
 * enhance logic there is no hero branch, and is_success is passed along without being read here.
 */
using Game.Api;
using LitJson;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using System;
using Game.Scene.Common;

namespace Game.BusinessEntities
{
    public class BELUnitLimitBreakResponse : Api.Model.Response
    {
        public int player_money;
        public bool is_success;
        public Api.Model.PlayerSignIn.PlayerNpcCharacter character;
    }
        
    public class BELUnitLimitBreakLogic : BELGeneralAPILogic {
        public int[] materialIDs;
        /// <summary>
        /// The -1 default is sent unchanged if the caller never sets it, because this class has no
        /// hero case.
        /// </summary>
        public int baseCharacterId = -1;

        private class UnitLimitBreakPara
        {
            public int[] material_player_npc_character_id_list;
            public int base_player_npc_character_id;
        }

        public override void SendAPIRequest()
        {
            UnitLimitBreakPara para = new UnitLimitBreakPara();
            para.base_player_npc_character_id = baseCharacterId;
            para.material_player_npc_character_id_list = materialIDs;
            string jsonString = LitJson.JsonMapper.ToJson(para);
        MyDebug.Log(jsonString);

            base.StartCoroutine(APIs.Post<BELUnitLimitBreakResponse>(
                APIs.SERVER_HOST + APIs.UNIT_LIMITBREAK,
                jsonString,
                new APIs.HttpResponseHandler(this.HttpResponse)));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj) {
            for (int i = 0; i < materialIDs.Length;i++)
            {
                GlobalData.PlayerData.playerSignInResponseData.RemoveUnitOfId(materialIDs[i]);
            }
            BELUnitLimitBreakResponse response = obj as BELUnitLimitBreakResponse;
            // Remove before Add keeps the re-insert from meeting a duplicate key; character.id is
            // the key, so the reply must include a character.
            if (GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Contains(response.character.id))
            {
                GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Remove(response.character.id);
            }
            GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Add(response.character.id, response.character);
            GlobalData.PlayerData.playerSignInResponseData.player.money = response.player_money;
            functionDel(true, response);
        }
    }
}
