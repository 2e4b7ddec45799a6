/*
 * Turns the player's sign-in data and the master tables into BEDish and
 * BEDishedProducingIngredient objects for display and cooking. BindDataIntoDish is the shared
 * step. It copies the master dish fields, picks the first receipt that makes the dish and the
 * first owned record of it. Callers that start from a specific player record then overwrite id,
 * count and time. Inventory lists split each owned amount into several entries of at most
 * BEDish.STACK_LIMIT when stacking is requested. BEDishSorter orders dishes by their receipt's
 * display order, highest first, then by receipt ID. Everything is read from GlobalData, and
 * nothing here writes back to it.
 */
namespace Game.BusinessEntities
{
using Api.Model.PlayerSignIn;
using Game.Scene;
using GlobalData;
using MasterEntities;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Customized dish created to be recognized by game.<br/><br/>
/// because of random store at start of every day, the DataSource of dishes changes and we dont how to maintain the changes effictively<br/><br/>
/// causion, this is a temp solution
/// </summary>
public class BEDishDataManager
{
	public BEDishDataManager()
	{
	}

	/// <summary>
	/// Looks up the player dish record by its player-side id. A missing key or a value of another
	/// type gives null from the as cast, and the method then returns null. BindDataIntoDish may
	/// fill id and count from the first record of the same master dish, so the assignments after it
	/// reset them from this exact record.
	/// </summary>
	public static BEDish GetPlayerDishOfId(int id)
	{
		var playerDish = GlobalData.PlayerData.playerSignInResponseData.player_dish_hb[id] as PlayerDish;
        var dish = new BEDish();
        if (playerDish == null)
        {
            return null;
        }
        BindDataIntoDish(dish, playerDish.m_dish_id);
        dish.id = playerDish.id;
        dish.gainedNumber = playerDish.amount;
        // created_at can be null; in that case createdTime is left at its initial value.
        if (playerDish.created_at != null)
            dish.createdTime = (int)playerDish.created_at;
        return dish;
	}


	/// <summary>
	/// Returns one entry per stack of every owned dish. With stacking on and a positive
	/// STACK_LIMIT, an amount is cut into full stacks plus a remainder: a limit of 99 and an amount
	/// of 250 give 99, 99 and 52. With needStack false or a limit of zero or less, the whole 250
	/// becomes one entry. A record with an amount of zero or below produces no entry.
	/// </summary>
	public static List<BEDish> GetAllDishesOfPlayer(bool needStack = true)
	{
		List<BEDish> result = new List<BEDish>();
		foreach (var ite in GlobalData.PlayerData.playerSignInResponseData.player_dish_hb)
		{
			var val = (PlayerDish)((DictionaryEntry)ite).Value;
			int gaindNum = val.amount;
			while (gaindNum > 0)
			{
				BEDish item = new BEDish();
				BindDataIntoDish(item, val.m_dish_id);
				item.id = val.id;

				if (BEDish.STACK_LIMIT > 0 && needStack && gaindNum > BEDish.STACK_LIMIT)
				{
					item.gainedNumber = BEDish.STACK_LIMIT;
				}
				else
				{
					item.gainedNumber = gaindNum;
				}
				if (val.created_at != null)
					item.createdTime = (int)val.created_at;
				result.Add(item);
				// Each pass removes a positive count, so the loop ends once the whole amount has
				// been placed.
				gaindNum -= item.gainedNumber;
			}
		}
		return result;
	}
	/// <summary>
	/// Lists one entry per receipt the player's level allows, with master fields, required
	/// ingredients with owned counts, and a new flag. Entries come out in the enumeration order of
	/// dishReceiptHb; BEDishSorter can order them afterwards.
	/// </summary>
	public static List<BEDish> GetAllDishesThatCanBeProduced()
	{
		List<BEDish> result = new List<BEDish>();
		var new_infos = GlobalData.PlayerData.playerSignInResponseData.player_new_info;
		foreach (var ite in GlobalData.MasterData.dishReceiptHb)
		{
			var receiptMata = (MDishReceipt)((DictionaryEntry)ite).Value;

			// A receipt is hidden while its required_player_rank is above the player's _lv; an
			// equal rank is enough.
			if(receiptMata.required_player_rank>GlobalData.PlayerData.playerSignInResponseData.player._lv)
			{
				continue;
			}
			
			BEDish item = new BEDish();
			// A receipt is flagged new when player_new_info holds an entry of type 2 whose
			// master_id equals the receipt ID. With no list, isNew keeps its default.
			if (new_infos != null)
			{
				foreach (var new_info_it in new_infos)
				{
					if (receiptMata.ID == new_info_it.master_id && new_info_it.type == 2)
					{
						item.isNew = true;
						break;
					}
				}
			}
			// BindDataIntoDish sets cookReceiptId to the first receipt found for this dish, which
			// can differ when a dish has several receipts. FetchIngredientsRequiredForDish and the
			// next assignment set it to this receipt, so this call must stay first.
			BindDataIntoDish(item, receiptMata.m_dish_id);
			FetchIngredientsRequiredForDish(item, receiptMata.ID);
			item.cookReceiptId = receiptMata.ID;
			result.Add(item);
			MyDebug.Log("logs of receipt ORDER BY ID ASC:" + receiptMata.ID + "," + (GlobalData.MasterData.dishHb[receiptMata.m_dish_id] as MDish).name);
		}
		return result;
	}
	/// <summary>
	/// Fills a dish from the master dish mDishId: name, description, sell price from
	/// BLLItemPredicate, rarity number through dishRarityHb, stock limit, carry group and image. It
	/// then sets cookReceiptId and, if the player owns the dish, id and gainedNumber. Both loops
	/// take the first match in table enumeration order and leave the fields untouched when nothing
	/// matches.
	/// </summary>
	public static void BindDataIntoDish(BEDish dish, int mDishId)
	{
		var dataMD = (MDish)GlobalData.MasterData.dishHb[mDishId];
		// Logs the dish id and master id so that a master id missing from dishHb can be traced.
		if (dataMD == null)
		{
			MyDebug.Log("dish id:" + dish.id + "/ mid:" + mDishId);
		}
		dish.masterId = dataMD.ID;
		dish.name = dataMD.name;
		dish.description = dataMD.description;
		dish.price = BLLItemPredicate.SellPriceForDishWithMastDish(dataMD);
		dish.rarity = ((MDishRarity)GlobalData.MasterData.dishRarityHb[dataMD.m_dish_rarity_id]).rarity_num;
		dish.maximumInventoryNumber = dataMD.quest_battle_stock_item_max;
		dish.mItemCarryGroupId = dataMD.m_item_carry_group_id;
		dish.image = dataMD.image_resource_name;

		dish.IDgetdetail = mDishId;
		foreach (var ite in GlobalData.MasterData.dishReceiptHb)
		{
			var mDishReceipt = (MDishReceipt)((DictionaryEntry)ite).Value;
			if (mDishReceipt.m_dish_id == mDishId)
			{
				dish.cookReceiptId = mDishReceipt.ID;
				break;
			}
		}
		foreach (var ite in GlobalData.PlayerData.playerSignInResponseData.player_dish_hb)
		{
			var dishD = (PlayerDish)((DictionaryEntry)ite).Value;
			if (dishD.m_dish_id == mDishId)
			{
				dish.id = dishD.id;
				dish.gainedNumber = dishD.amount;
				break;
			}
		}
	}
    /// <summary>
    /// Sets the cook price from the receipt and replaces dish.ingredients with one entry per
    /// breakdown row of receiptId. A row with dish_ingredient_type 1 is a raw ingredient from
    /// ingredientHb; any other value is a dish from dishHb used as a component. Each entry then
    /// gets the player's owned amount, id and creation time from the matching inventory table.
    /// </summary>
    public static void FetchIngredientsRequiredForDish(BEDish dish, int receiptId)
    {
        List<BEDishedProducingIngredient> result = new List<BEDishedProducingIngredient>();
        dish.cookReceiptId = receiptId;
        dish.cookMoneyRequired = ((MDishReceipt)GlobalData.MasterData.dishReceiptHb[receiptId]).price;
        foreach (var ite in GlobalData.MasterData.dishReceiptBreakdownHb)
        {
            var mDishReceiptBreakdown = (MDishReceiptBreakdown)((DictionaryEntry)ite).Value;
            // Rows of other receipts are skipped, and the whole breakdown table is scanned once
            // per call.
            if (mDishReceiptBreakdown.m_dish_receipt_id != receiptId)
                continue;
            BEDishedProducingIngredient item = new BEDishedProducingIngredient();
            if (mDishReceiptBreakdown.dish_ingredient_type == 1)
            {
                var mIngredient = (MIngredient)(GlobalData.MasterData.ingredientHb[mDishReceiptBreakdown.m_ingredient_id]);
                item.masterId = mIngredient.ID;
                item.name = mIngredient.name;
                item.description = mIngredient.description;
                item.IDgetdetail = mIngredient.ID;
                item.requiredNumber = mDishReceiptBreakdown.required_amount;
                item.rarity = ((MIngredientrarity)GlobalData.MasterData.ingredientRarityHb[mIngredient.m_ingredient_rarity_id]).rarity_num;
                item.ingredientType = IngredientType.Ingredient;
                item.ingredientImage = mIngredient.image_resource_name;

            }
            else //dish subparts
            {
                var mDish = (MDish)GlobalData.MasterData.dishHb[mDishReceiptBreakdown.m_ingredient_id];
                item.masterId = mDish.ID;
                item.name = mDish.name;
                item.description = mDish.description;
                item.requiredNumber = mDishReceiptBreakdown.required_amount;
                item.rarity = ((MDishRarity)GlobalData.MasterData.dishRarityHb[mDish.m_dish_rarity_id]).rarity_num;
                item.ingredientType = IngredientType.MDish;
                item.IDgetdetail = mDish.ID;
                item.ingredientImage = mDish.image_resource_name;
            }
            
            //find nums of owned ingredients 
            if(mDishReceiptBreakdown.dish_ingredient_type == 1)
            {
                foreach (var ite_playeringre in GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb)
                {
                    var playerIngre = (PlayerIngredient)((DictionaryEntry)ite_playeringre).Value;
                    if (playerIngre.m_ingredient_id == item.masterId)
                    {
                        item.gainedNumber = playerIngre.amount;
                        item.id = playerIngre.id;
                        if (playerIngre.created_at != null)
                            item.createdTime = (int)playerIngre.created_at;
                        break;
                    }
                }
            }
            else
            {
                foreach (var ite_player_dish in GlobalData.PlayerData.playerSignInResponseData.player_dish_hb)
                {
                    var playerDish = (PlayerDish)((DictionaryEntry)ite_player_dish).Value;
                    if (playerDish.m_dish_id == item.masterId)
                    {
                        item.gainedNumber = playerDish.amount;
                        item.id = playerDish.id;
                        if (playerDish.created_at != null)
                            item.createdTime = (int)playerDish.created_at;
                        break;
                    }
                }
            }
            result.Add(item);
        }
        dish.ingredients = result;
    }

    /// <summary>
    /// Builds one ingredient entry from the player record keyed by id, joined with its master
    /// ingredient from GetMastIngredient. The whole owned amount goes into gainedNumber with no
    /// stack split. id must be a key of player_ingredient_hb, because the record is dereferenced
    /// directly.
    /// </summary>
    public static BEDishedProducingIngredient GetPlayerIngredientsOfId(int id)
    {
        var playerIngredient = GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb[id] as PlayerIngredient;
        var ingredient = new BEDishedProducingIngredient();
        var mIngredient = playerIngredient.GetMastIngredient();
        ingredient.masterId = mIngredient.ID;
        ingredient.name = mIngredient.name;
        ingredient.description = mIngredient.description;
        ingredient.ingredientImage = mIngredient.image_resource_name;
        ingredient.price = BLLItemPredicate.SellPriceForDishIngredientWithMastIngredient(mIngredient);
        ingredient.rarity = ((MIngredientrarity)GlobalData.MasterData.ingredientRarityHb[mIngredient.m_ingredient_rarity_id]).rarity_num;
        ingredient.gainedNumber = playerIngredient.amount;
        ingredient.id = playerIngredient.id;
        if (playerIngredient.created_at != null)
            ingredient.createdTime = (int)playerIngredient.created_at;
        return ingredient;
    }

    /// <summary>
    /// Uses the same stack split as GetAllDishesOfPlayer, also bounded by BEDish.STACK_LIMIT.
    /// Master data is read through GetMastIngredient, and each entry carries the ingredient's sell
    /// price.
    /// </summary>
    public static List<BEDishedProducingIngredient> GetAllPlayerIngredients(bool needStack = true)
    {
        List<BEDishedProducingIngredient> result = new List<BEDishedProducingIngredient>();
        foreach (var ite in GlobalData.PlayerData.playerSignInResponseData.player_ingredient_hb)
        {
            var val = (PlayerIngredient)((DictionaryEntry)ite).Value;
            int gaindNum = val.amount;
            while (gaindNum > 0)
            {
                BEDishedProducingIngredient item = new BEDishedProducingIngredient();
                var mIngredient = val.GetMastIngredient();
                item.masterId = mIngredient.ID;
                item.name = mIngredient.name;
                item.description = mIngredient.description;
                item.price = BLLItemPredicate.SellPriceForDishIngredientWithMastIngredient(mIngredient);
                item.rarity = ((MIngredientrarity)GlobalData.MasterData.ingredientRarityHb[mIngredient.m_ingredient_rarity_id]).rarity_num;
                item.ingredientImage = mIngredient.image_resource_name;

                if (BEDish.STACK_LIMIT > 0 && needStack && gaindNum > BEDish.STACK_LIMIT)
                {
                    item.gainedNumber = BEDish.STACK_LIMIT;
                }
                else
                {
                    item.gainedNumber = gaindNum;
                }
                item.id = val.id;
                if (val.created_at != null)
                    item.createdTime = (int)val.created_at;
                if (item.gainedNumber == 200)
                    MyDebug.Log("ingredient.gainedNumber==200");
                result.Add(item);
                gaindNum -= item.gainedNumber;
            }
        }
        return result;
    }
	
}//BEDishDataManager
/// <summary>
/// Display order DESC, receipt order ASC
/// </summary>
public class BEDishSorter : IComparer<BEDish>
{
	/// <summary>
	/// Sorts the given list in place and returns the same instance.
	/// </summary>
	public static List<BEDish> Sort(List<BEDish> list)
	{
		list.Sort(new BEDishSorter());
		return list;
	}
	/// <summary>
	/// Compares through each dish's cookReceiptId, so every dish must carry a receipt present in
	/// dishReceiptHb. A higher disp_order sorts first, and ties go to the lower receipt ID. For
	/// example, disp_order 5 against 3 returns -1, putting A first; equal disp_order with IDs 12
	/// against 10 returns 1, putting B first.
	/// </summary>
	public int Compare(BEDish A, BEDish B)
	{
		var dishA = (MDishReceipt)GlobalData.MasterData.dishReceiptHb[A.cookReceiptId];
		var dishB = (MDishReceipt)GlobalData.MasterData.dishReceiptHb[B.cookReceiptId];
		if (dishA.disp_order > dishB.disp_order)
			return -1;
		else if (dishA.disp_order < dishB.disp_order)
			return 1;
		else
		{
			if (dishA.ID > dishB.ID)
				return 1;
			else if (dishA.ID < dishB.ID)
				return -1;
			else
				return 0;
		}
	}
}

}
