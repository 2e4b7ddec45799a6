/*
 * Sells a number of one owned dish and parses the reply as BELSellMaterialResponse. Money gained
 * is the new total minus the old one, so 500 before and 650 after give 150. The owned entry
 * shrinks or is removed, and the delegate receives the gained amount.
 */
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using System.Collections.Generic;
using LitJson;
namespace Game.BusinessEntities
{
public class BELDishSellLogic : BELGeneralAPILogic
{
    public int player_dish_id;
    public int sell_count;

	public override void SendAPIRequest ()
	{
		LitJson.JsonData jsonBody = new LitJson.JsonData();
		jsonBody["player_dish_id"] = player_dish_id;
        jsonBody["sell_count"] = sell_count;
		string bodyString = jsonBody.ToJson();

        MyDebug.Log(bodyString);
		
		StartCoroutine(APIs.Post<BELSellMaterialResponse>(APIs.SERVER_HOST + APIs.DISH_SELL, bodyString, HttpResponse));
	}

    public override void UpdateLocalDataAndCallDelegateFunction(object obj)
    {
        BELSellMaterialResponse result = obj as BELSellMaterialResponse;

        // This must run before the money is overwritten on the next line, or the difference would
        // always be 0.
        int addedMoney = result.player_money - GlobalData.PlayerData.playerSignInResponseData.player.money;

        GlobalData.PlayerData.playerSignInResponseData.player.money = result.player_money;

        int remain = (GlobalData.PlayerData.playerSignInResponseData.player_dish_hb[player_dish_id] as PlayerDish).amount;

        // Selling 5 of 5, or more, deletes the entry; selling 2 of 5 leaves 3; the dish must be in
        // the table, or the cast above is null and throws.
        if (sell_count >= remain)
        {
            GlobalData.PlayerData.playerSignInResponseData.player_dish_hb.Remove(player_dish_id);
        }
        else
        {
            (GlobalData.PlayerData.playerSignInResponseData.player_dish_hb[player_dish_id] as PlayerDish).amount -= sell_count;
        }

		functionDel (true, addedMoney);
    }
}
}
