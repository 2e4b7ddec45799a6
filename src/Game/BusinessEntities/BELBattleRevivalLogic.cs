/*
 * Asks the server to revive the player in the current quest battle by posting the quest id, the
 * battle's unique key and the current section. When local battle data is in use, it reports
 * success at once and sends nothing. The post passes no callback, and the update hook is empty.
 */
using Game.Scene;
using Game.Api;
using Game.Api.Model;
using Game.GlobalData;
using Game.MasterEntities;

namespace Game.BusinessEntities
{
public class BELBattleRevivalLogic : BELGeneralAPILogic
{	
	public class BELBattleRevivalResponse : Response
	{
        public int player_coin = 0;
	}
	
	public override void SendAPIRequest ()
	{
		// The local-data path calls the delegate with true and null without a null check, so
		// functionDel must be set first.
		if (BattleEnemyDropManager.isUsingLocalBattleData)
		{
			functionDel(true, null);
			return;
		}
		
		this.needResent = true;
		
		LitJson.JsonData jsonBody = new LitJson.JsonData();
		jsonBody["m_quest_id"] = Game.Scene.Quest.QuestInfoCacheManager.m_quest_id;
		jsonBody["unique_key"] = BattleData.battleResponsData.unique_key;
		jsonBody["clear_battle_order"] = BattleDataManager.GetInstance ().CurrentOfSection;

        string bodyString = jsonBody.ToJson();
        MyDebug.Log(bodyString);
        StartCoroutine(APIs.Post<BELBattleRevivalResponse>(APIs.SERVER_HOST + APIs.QUEST_REVIVAL, bodyString, null));
	}

    public override void UpdateLocalDataAndCallDelegateFunction(object obj)
    {
    }
}
}
