/*
 * Cooks a number of one dish. It posts the dish's receipt id and the amount. On reply it stores
 * the returned PlayerDish and takes the used ingredients and sub-dishes out of the owned tables.
 * It builds a new BEDish from master data, with its ingredient list, and sets money from the
 * reply. The delegate receives that BEDish.
 */
using Game.Api;
using Game.Api.Model;
using Game.MasterEntities;
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using LitJson;
namespace Game.BusinessEntities
{
public class BELDishCookLogic : BELGeneralAPILogic
{
	public class BELDishCookResponse : Response
	{
		public PlayerDish player_dish;
		public int player_money;
	}

    public BEDish dish;
    public int amount;

	public override void SendAPIRequest ()
	{
		LitJson.JsonData jsonBody = new LitJson.JsonData();
		// dish must be set before sending; its cookReceiptId is the receipt the server cooks from.
		jsonBody["m_receipt_id"] = dish.cookReceiptId;
		jsonBody["amount"] = amount;
		string bodyString = jsonBody.ToJson();

        MyDebug.Log(bodyString);
		
		StartCoroutine(APIs.Post<BELDishCookResponse>(APIs.SERVER_HOST + APIs.DISH_COOK, bodyString, HttpResponse));
	}

    public override void UpdateLocalDataAndCallDelegateFunction(object obj)
    {
        BELDishCookResponse result = obj as BELDishCookResponse;

        //新しく作られたdishを追加し、材料を無くす
        GlobalData.PlayerData.playerSignInResponseData.player_dish_hb.Remove(result.player_dish.id);
        // The earlier Remove clears any existing entry for this id so that Add does not fail on a
        // duplicate key; removing an absent id does nothing.
        GlobalData.PlayerData.playerSignInResponseData.player_dish_hb.Add(result.player_dish.id, result.player_dish);

        // Each owned entry loses requiredNumber × amount: 2 per dish × 3 dishes from 10 leaves 4,
        // while from 6 it reaches 0 and the entry is deleted; an ingredient that is absent from
        // its table makes the cast null and throws.
        foreach (BEDishedProducingIngredient ingredient in dish.ingredients)
        {
            if (ingredient.ingredientType == IngredientType.Ingredient)
            {
                (GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb[ingredient.id] as PlayerIngredient).amount -= ingredient.requiredNumber * amount;
                if ((GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb[ingredient.id] as PlayerIngredient).amount <= 0)
                {
                    GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb.Remove(ingredient.id);
                }
            }
            else if (ingredient.ingredientType == IngredientType.MDish)
            {
                (GlobalData.PlayerData.playerSignInResponseData.player_dish_hb[ingredient.id] as PlayerDish).amount -= ingredient.requiredNumber * amount;
                if ((GlobalData.PlayerData.playerSignInResponseData.player_dish_hb[ingredient.id] as PlayerDish).amount <= 0)
                {
                    GlobalData.PlayerData.playerSignInResponseData.player_dish_hb.Remove(ingredient.id);
                }
            }
        }

        BEDish newDish = new BEDish();
        // The new dish is filled from master data for the cooked dish's m_dish_id, so it reflects
        // the server's result and not the dish object that was sent.
        BEDishDataManager.BindDataIntoDish(newDish, result.player_dish.m_dish_id);

        //レシートをかき集める
        foreach (DictionaryEntry entry in GlobalData.MasterData.dishReceiptHb)
        {
            MDishReceipt dr = entry.Value as MDishReceipt;
            // The loop stops at the first receipt for this dish, so if several match, the table's
            // enumeration order decides which ingredient list is used.
            if (dr.m_dish_id == newDish.masterId)
            {
                BEDishDataManager.FetchIngredientsRequiredForDish(newDish, dr.ID);
                break;
            }
        }

        // The count shown is the server's amount on the returned player dish.
        newDish.gainedNumber = result.player_dish.amount;

        //お金を更新
        GlobalData.PlayerData.playerSignInResponseData.player.money = result.player_money;

		functionDel (true, newDish);
    }
}
}
