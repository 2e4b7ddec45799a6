/*
 * Awakens an owned NPC character by id. On a BELCharacterAwakeResponse the before-entry in
 * player_npc_character_hb is swapped for the after-entry. Each material character named in
 * awake_use_npc_character_ids is deleted, and money is set to after_money. The delegate gets the
 * response with true, or false and null when the reply is not this type.
 */
using Game.Api;
using Game.Api.Model;
using System;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using LitJson;

namespace Game.BusinessEntities
{
    /// <summary>
    /// Only the before and after characters, the material ids and after_money change local data;
    /// the delegate receives the other fields as they arrived.
    /// </summary>
    public class BELCharacterAwakeResponse : Response
    {
        public int m_character_awake_receipt_id;
        public List<BELAwakeUseNpcCharacterIds> awake_use_npc_character_ids;
        public int rarity_num_base;
        public int rarity_num_upd;
        public int rarity_num_all;
        public int before_rarity_num;
        public int after_rarity_num;
        public int ss_lv_up_num;
        public int player_money;
        public bool is_ba_up;
        public bool is_leader_skill_add;
        public PlayerNpcCharacter before_player_npc_character;
        public PlayerNpcCharacter after_player_npc_character;
        public PlayerNpcCharacterProficiency player_npc_character_proficiency;
        public int after_money;
    }

    public class BELCharacterAwake : BELGeneralAPILogic
    {
        public int Id;

        public override void SendAPIRequest()
        {
            LitJson.JsonData jsonBody = new LitJson.JsonData();
            jsonBody["id"] = Id;
            string bodyString = jsonBody.ToJson();

            StartCoroutine(APIs.Post<BELCharacterAwakeResponse>(APIs.SERVER_HOST + APIs.CHARACTER_AWAKE, bodyString, HttpResponse));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELCharacterAwakeResponse result = obj as BELCharacterAwakeResponse;
            if (result != null)
            {
                // The old entry is removed first because Add fails on an existing key, which
                // happens when the before and after ids are the same.
                if (Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Contains(result.before_player_npc_character.id))
                {
                    Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Remove(result.before_player_npc_character.id);
                }
                Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Add(result.after_player_npc_character.id, result.after_player_npc_character);

                // 素材キャラクターを削除
                foreach (BELAwakeUseNpcCharacterIds niceHB in result.awake_use_npc_character_ids)
                {
                    // Removing an id that is absent from the table does nothing, so material ids
                    // the client never held are skipped.
                    Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Remove(niceHB.id);
                }

                // 特訓費ポイント反映
                Game.GlobalData.PlayerData.playerSignInResponseData.player.money = result.after_money;
            }

            if (functionDel != null)
            {
                if (result != null)
                {
                    functionDel(true, result);
                }
                else
                {
                    functionDel(false, null);
                }
            }
        }
    }

    /// <summary>
    /// Only id is used locally, as the key of the material character to delete.
    /// </summary>
    public class BELAwakeUseNpcCharacterIds
    {
        public int id;
        public int m_npc_character_id;
    }
}
