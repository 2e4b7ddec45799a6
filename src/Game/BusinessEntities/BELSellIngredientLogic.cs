/*
 * Sells a number of one owned ingredient. It posts the ingredient id and count, then subtracts the
 * count from the local stack, drops the stack once it reaches zero or below, and stores the
 * server's new money total. The callback receives the money gained rather than the response.
 */
using Game.Api;
using LitJson;
using Game.Scene.Common;

namespace Game.BusinessEntities
{

    public class BELSellIngredientLogic : BELGeneralAPILogic
    {
        public int playerIngredientId;
        public int sellCount;

        public override void SendAPIRequest()
        {
            JsonData jsonData = new JsonData();
            jsonData ["player_ingredient_id"] = playerIngredientId;
            jsonData ["sell_count"] = sellCount;

            string jsonString = jsonData.ToJson ();
            MyDebug.Log(jsonString);
            base.StartCoroutine(APIs.Post<BELSellMaterialResponse>(
                APIs.SERVER_HOST + APIs.INGREDIENT_SELL,
                jsonString,
                new APIs.HttpResponseHandler(this.HttpResponse)));

        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELSellMaterialResponse response = obj as BELSellMaterialResponse;
            ((Api.Model.PlayerSignIn.PlayerIngredient)GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb[playerIngredientId]).amount -= sellCount;

            // playerIngredientId must already be a key in player_ingredient_hb, since the cast
            // entry is read directly.
            if (((Api.Model.PlayerSignIn.PlayerIngredient)GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb[playerIngredientId]).amount <= 0)
            {
                GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb.Remove(playerIngredientId);
            }

            // Computed before the overwrite below; for example, 1200 held locally and 1500
            // returned gives an increment of 300.
            int increment = response.player_money - GlobalData.PlayerData.playerSignInResponseData.player.money;
            GlobalData.PlayerData.playerSignInResponseData.player.money = response.player_money;
                
            functionDel(true,increment);
        }
    }
}
