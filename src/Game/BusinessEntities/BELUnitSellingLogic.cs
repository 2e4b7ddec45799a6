/*
 * Sells a list of NPC units. Their ids are pulled out into a list, sent under npc_character_list,
 * and the reply is parsed with the NPC enhance reply type. On success each sold unit is removed
 * locally and money and the stone count are overwritten. The callback then receives the reply with
 * player_money rewritten to the amount gained.
 */
using Game.Api;
using LitJson;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using System.Collections.Generic;
using Game.Scene.Common;

namespace Game.BusinessEntities
{
    public class NpcCharacter
    {
        public int m_npc_character_id;
        public int npc_character_id;
    }

    public class UnitSellPara
    {
        public List<int> npc_character_list;
    }

    public class BELUnitSellingLogic : BELGeneralAPILogic {
        public List<PlayerNpcCharacter> unitsToBeSold;

        public override void SendAPIRequest()
        {
            List<int> unitsId = new List<int>();
            // unitsToBeSold must be set here, and it is walked again when the reply arrives.
            foreach (PlayerNpcCharacter unit in unitsToBeSold)
            {
                unitsId.Add(unit.id);
            }
            UnitSellPara para = new UnitSellPara();
            para.npc_character_list = unitsId;
            string jsonString = LitJson.JsonMapper.ToJson(para);
            MyDebug.Log(jsonString);
            base.StartCoroutine(APIs.Post<BELPlayerNPCUnitEnhanceResponse>(
                APIs.SERVER_HOST + APIs.UNIT_SELL,
                jsonString,
                new APIs.HttpResponseHandler(this.HttpResponse)));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            foreach (PlayerNpcCharacter unit in unitsToBeSold)
            {
                GlobalData.PlayerData.playerSignInResponseData.RemoveUnitOfId(unit.id);
            }
            // Computed before the overwrite; for example, 1000 held and 1600 returned gives 600,
            // which replaces player_money on the reply passed to the callback.
            int increment = (obj as BELPlayerNPCUnitEnhanceResponse).player_money - GlobalData.PlayerData.playerSignInResponseData.player.money;
            GlobalData.PlayerData.playerSignInResponseData.player.money = (obj as BELPlayerNPCUnitEnhanceResponse).player_money;
            GlobalData.PlayerData.playerSignInResponseData.player.stone_num = (obj as BELPlayerNPCUnitEnhanceResponse).player_medal_num;
            BELPlayerNPCUnitEnhanceResponse response = obj as BELPlayerNPCUnitEnhanceResponse;
            response.player_money = increment;
            functionDel(true, response);
        }
    }
}
