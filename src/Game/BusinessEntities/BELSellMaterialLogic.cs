/*
 * Sells owned materials in the same way as the ingredient sale: it posts the material id and
 * count, stores the server's money total, lowers the local amount by the count and removes the
 * entry at zero or below. BELSellMaterialResponse, declared here, is also the reply type of the
 * ingredient sale.
 */
using Game.Api;
using LitJson;
using UnityEngine;
using Game.Scene.Common;

namespace Game.BusinessEntities
{
    public class BELSellMaterialResponse : Api.Model.Response
    {
        public int player_money;
    }

    public class BELSellMaterialLogic : BELGeneralAPILogic
    {
        public int player_material_id;
        public int sell_count;

        public override void SendAPIRequest()
        {
            JsonData jsonData = new JsonData();
            jsonData ["player_material_id"] = player_material_id;
            jsonData ["sell_count"] = sell_count;

            string jsonString = jsonData.ToJson ();
            MyDebug.Log(jsonString);

            base.StartCoroutine(APIs.Post<BELSellMaterialResponse>(
                APIs.SERVER_HOST + APIs.MATERIAL_SELL,
                jsonString,
                new APIs.HttpResponseHandler(this.HttpResponse)));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELSellMaterialResponse response = obj as BELSellMaterialResponse;
            // Must run before money is overwritten; with 800 held and 950 returned, the callback
            // gets 150.
            int increment = response.player_money - GlobalData.PlayerData.playerSignInResponseData.player.money;
            GlobalData.PlayerData.playerSignInResponseData.player.money = response.player_money;

            ((Api.Model.PlayerSignIn.PlayerMaterial)GlobalData.PlayerData.playerSignInResponseData.player_material_hb[player_material_id]).amount -= sell_count;

            // A stack sold down to zero or below is taken out of player_material_hb instead of
            // being kept with a non-positive amount.
            if (((Api.Model.PlayerSignIn.PlayerMaterial)GlobalData.PlayerData.playerSignInResponseData.player_material_hb[player_material_id]).amount <= 0)
            {
                GlobalData.PlayerData.playerSignInResponseData.player_material_hb.Remove(player_material_id);
            }                

            functionDel(true,increment);
        }
    }
}
