/*
 * Requests a free gacha draw for gacha_id and count and, once the reply arrives, marks each drawn
 * NPC character as awake in the player data before reporting success to functionDel. The base
 * class's Update sends the request when launch is set, and its HttpResponse routes a reply without
 * an error code here.
 */
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using Game.Api.Model.PlayerSignIn;
using Game.Scene.Common;
using LitJson;
using System.Collections.Generic;


namespace Game.BusinessEntities
{
    /// <summary>
    /// One consumption entry: a type string, the id of the consumed item and the count held of it.
    /// </summary>
    public class GachaConsume
    {
        public string type;
		public int consume_id;
		public int having_num;
	}
			
	public class BELGaChaFreeLogic : BELGeneralAPILogic
    {
        public int gacha_id;
        public int count;

        public override void SendAPIRequest()
        {
	        JsonData json = new JsonData();
	        // The body carries only the draw's settings, e.g. gacha_id 3 and count 1 give
	        // {"gacha_id":3,"count":1}.
	        json["gacha_id"] = gacha_id;
			json["count"] = count;
			string assetJson = json.ToJson();
			MyDebug.Log(assetJson);
			StartCoroutine(APIs.Post<BELGaChaFreeRespon>(APIs.SERVER_HOST + APIs.GACHA_FREE, assetJson, HttpResponse));
        }
        
		public override void UpdateLocalDataAndCallDelegateFunction(object obj)
		{
			BELGaChaFreeRespon gachaResponse = obj as BELGaChaFreeRespon;
			List<BEPlayerCharacterInfo> characterInfos = new List<BEPlayerCharacterInfo>();

			foreach (PlayerNpcCharacter npcCharacter in gachaResponse.result_npc)
			{
                GlobalData.PlayerData.updateAwakeNpcChatercterIds(npcCharacter.m_npc_character_id);
            }

            functionDel(true, characterInfos);
		}
		
	}
}
