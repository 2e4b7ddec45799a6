/*
 * Buys gacha draws: it posts gacha_id and count to the payment endpoint, then applies the reply to
 * the cached player data. The coin balance is replaced with the server's player_coin, and each
 * drawn character is stored, converted to a BEPlayerCharacterInfo for the caller and marked awake.
 * functionDel receives the converted list in the order the reply lists the characters.
 */
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.Language;
using Game.Scene;
using Game.Scene.Shop;


namespace Game.BusinessEntities
{
	public class BELGaChaPaymentRespon : Response
	{
		public List<PlayerNpcCharacter> result_list;
		public int player_coin;
	}
			
	public class BELGaChaPaymentLogic : BELGeneralAPILogic
    {
        public int gacha_id;
        public int count;

        public override void SendAPIRequest()
        {
	        JsonData json = new JsonData();
	        json["gacha_id"] = gacha_id;
			json["count"] = count;
			string assetJson = json.ToJson();
			MyDebug.Log(assetJson);
			StartCoroutine(APIs.Post<BELGaChaPaymentRespon>(APIs.SERVER_HOST + APIs.GACHA_PAYMENT, assetJson, HttpResponse));

	    }
        
		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
			BELGaChaPaymentRespon gachaResponse = obj as BELGaChaPaymentRespon;
			List<BEPlayerCharacterInfo> characterInfos = new List<BEPlayerCharacterInfo>();
            // Coin is taken from the server's figure rather than reduced locally, so the cache
            // holds whatever balance the server reports after the purchase.
            GlobalData.PlayerData.playerSignInResponseData.player.coin = gachaResponse.player_coin;

            for (int i = 0; i < gachaResponse.result_list.Count; i++)
            {
                PlayerNpcCharacter npcCharacter = gachaResponse.result_list[i];
                GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Add(npcCharacter.id, npcCharacter);
				BEPlayerCharacterInfo characterInfo = BEPlayerCharacterInfo.CharacterInfoFromID(npcCharacter.id, true);
				characterInfos.Add(characterInfo);
                GlobalData.PlayerData.updateAwakeNpcChatercterIds(npcCharacter.m_npc_character_id);
            }
			functionDel(true, characterInfos);
		}
		
	}
}
