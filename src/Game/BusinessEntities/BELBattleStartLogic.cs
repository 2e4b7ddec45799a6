/*
 * Starts and acknowledges quest battles. BELBattleStartLogic builds a BELBattleStartRequest from
 * its public fields and posts it to the quest-start endpoint. On a BattleResponse it copies the HP
 * state into the signed-in player data and stores the derived battle data. It then rebuilds the
 * per-character use counts before it calls the delegate. BELBattleStartReceiveLogic posts a
 * smaller body with the same three keys to a separate endpoint and passes no callback.
 */
using System.Collections.Generic;
using Game.Scene;
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.BattleResponse;
using Game.GlobalData;
using LitJson;
using Game.Scene.Quest;

namespace Game.BusinessEntities
{
	// 要求構造体
	public class BELBattleStartRequest 
	{
		public int m_quest_id;
		public string guest_player_id;
		public int serial_number;
		public Game.Api.Model.BattleResponse.Battle.BattlePlayerCharacter battle_info;
		public int weapon_generate_group_id;
	}

    public class BELBattleStartLogic : BELGeneralAPILogic
    {
		public int partyIndex;	//3人分の1,2,3いずれか
		
		//なくてもいい変数
		public int mQuestId;		//quest_startに必要な情報
		public string guestId;
		public Game.Api.Model.BattleResponse.Battle.BattlePlayerCharacter battleInfo;
        public int weapon_generate_group_id;
		
        public override void SendAPIRequest()
        {
            usesGenericErrorPopup = false;

            BELBattleStartRequest req = new BELBattleStartRequest();
            req.m_quest_id = mQuestId;
            req.guest_player_id = guestId;
            req.serial_number = partyIndex;
            req.battle_info = battleInfo;
            req.weapon_generate_group_id = weapon_generate_group_id;

            // JsonMapper writes the request's public fields under their own names, so the field
            // names (m_quest_id, serial_number, and so on) are the JSON keys the server receives.
            string body = JsonMapper.ToJson(req);
            StartCoroutine(APIs.Post<BattleResponse>(APIs.SERVER_HOST + APIs.QUEST_START, body, HttpResponse));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
			BattleResponse response = obj as BattleResponse;
			// A reply that is not a BattleResponse goes to the delegate as false with the raw
			// object; unlike the end of this method, this call does not null-check functionDel.
			if (response == null)
			{
				MyDebug.Log(@"error: battle response is null");
				functionDel(false, obj);
				return;
			}
			

			PlayerData.playerSignInResponseData.player.hp_info = response.player.player.hp_info;
			PlayerData.playerSignInResponseData.player.hp = response.player.player.hp;
			
			// The offset is local time minus server time: local 1000 and server current_time 990
			// give 10, meaning the local clock runs ahead of the server by 10.
			PlayerData.playerSignInResponseData.player.hp_info.timeDifference = BEPlayerInfo.GetCurrentLocalTimeStamp () - PlayerData.playerSignInResponseData.player.hp_info.current_time;

			BattleData.battleResponsData = BattleData.getBattleResponseData(response);

			// The list is rebuilt on every start, so counts never carry over between battles; each
			// character gets one entry with use_num 0, is_friend 0 and is_npc 1, and the list
			// stays empty when characters is null.
			BattleEnemyDropManager.character_use_num = new List<BattleCharacterUseNumberEntity>();
			if (BattleData.battleResponsData.player.characters != null)
			{
				foreach (Game.Api.Model.BattleResponse.Battle.BattlePlayerCharacter bpc in BattleData.battleResponsData.player.characters)
				{
					BattleCharacterUseNumberEntity bcun = new BattleCharacterUseNumberEntity ();

					bcun.is_friend = 0;
					bcun.is_npc = 1;
					bcun.character_id = bpc.id;
					bcun.use_num = 0;

					BattleEnemyDropManager.character_use_num.Add(bcun);
				}
			}
			
			if (functionDel != null)
			{
				functionDel (true, obj);
			}
        }
    }

    public class BELBattleStartReceiveLogic : BELGeneralAPILogic
    {
        public int partyIndex;	
		public int mQuestId;
		public string guestId;
		
        public override void SendAPIRequest()
        {
            LitJson.JsonData jsonBody = new LitJson.JsonData();
			jsonBody["m_quest_id"] = mQuestId;
			jsonBody["guest_player_id"] = guestId;
			jsonBody["serial_number"] = partyIndex;
			
			string bodyString = jsonBody.ToJson();
			
			// No callback is given, so this class's empty update hook is not reached from here.
			StartCoroutine(APIs.Post<Response>(APIs.SERVER_HOST + APIs.QUEST_START_RECEIVE, bodyString, null));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
        }
    }
}
