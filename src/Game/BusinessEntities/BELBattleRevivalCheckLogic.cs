/*
 * Asks the server whether a failed quest can be continued. On reply it takes the continue price
 * from the returned coin total and writes the result to both BattleData and PlayerData. With local
 * battle data it calls back at once without posting.
 */
using UnityEngine;
using Game.GlobalData;
using Game.Api.Model;
using Game.Api;
using LitJson;

namespace Game.BusinessEntities
{
    public class BELBattleRevivalCheckResponse : Response
    {
        public int player_coin;
    }
    public class BELBattleRevivalCheckLogic : BELGeneralAPILogic
    {
        public override void SendAPIRequest()
        {
            if (BattleEnemyDropManager.isUsingLocalBattleData)
            {
                functionDel(true, null);
                return;
            }
            needResent = true;
            JsonData jsonData = new JsonData();

            jsonData["m_quest_id"] = Game.Scene.Quest.QuestInfoCacheManager.m_quest_id;
            jsonData["unique_key"] = GlobalData.BattleData.battleResponsData.unique_key;

            string postJsonStr = jsonData.ToJson();
            MyDebug.Log(APIs.SERVER_HOST + APIs.QUEST_REVIVAL_CHECK + postJsonStr);
            StartCoroutine(APIs.Post<BELBattleRevivalCheckResponse>(APIs.SERVER_HOST + APIs.QUEST_REVIVAL_CHECK, postJsonStr, HttpResponse));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object arg)
        {
            BELBattleRevivalCheckResponse response = arg as BELBattleRevivalCheckResponse;
            // A total of 0 or less gives 0; for example, 100 coins with a price of 30 sets 70, and
            // a positive total below the price gives a negative value.
            int coin = response.player_coin > 0 ? response.player_coin - BattleData.battleResponsData.param.m_ap_recovery_continue_shop.quest_continue_price : 0;
            BattleData.battleResponsData.player.player.coin = coin;
            PlayerData.playerSignInResponseData.player.coin = coin;
            if (functionDel != null)
            {
                functionDel(true, null);
            }
        }
    }
}
