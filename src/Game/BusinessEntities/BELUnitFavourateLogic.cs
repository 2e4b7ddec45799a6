/*
 * Sends favourite flags for several NPC units in one request. Each cell pairs a unit id with its
 * flag, and the list is wrapped under player_npc_character_list before serialising. The reply is
 * read as the base Response, and success is reported with a null payload.
 */
using Game.Api;
using LitJson;
using Game.Api.Model;
using System.Collections.Generic;
using Game.Scene.Common;

namespace Game.BusinessEntities
{
    public class BELUnitFavouriteCell
    {
        public int player_npc_character_id;
        public bool is_favorite;
    }

    public class BELUnitFavouriteParam
    {
        public List<BELUnitFavouriteCell> player_npc_character_list;
    }

    public class BELUnitFavourateLogic : BELGeneralAPILogic
    {
        /// <summary>
        /// Must be set before SendAPIRequest, and is read again when the reply arrives.
        /// </summary>
        public List<BELUnitFavouriteCell> list;

        public override void SendAPIRequest()
        {
            BELUnitFavouriteParam para = new BELUnitFavouriteParam();
            para.player_npc_character_list = list;
            string jsonString = LitJson.JsonMapper.ToJson(para);
            MyDebug.Log(jsonString);
            base.StartCoroutine(APIs.Post<Response>(
                APIs.SERVER_HOST + APIs.UNIT_FAVORITE,
                jsonString,
                new APIs.HttpResponseHandler(this.HttpResponse)));

        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            foreach (BELUnitFavouriteCell cell in list)
            {
            }
            functionDel(true, null);
        }
    }
}
