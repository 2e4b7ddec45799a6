using Game.MasterEntities;
using Game.GlobalData;
namespace Game.BusinessEntities
{	
	/// <summary>
	/// Dish and ingredient sell prices are flat by rarity; an unknown rarity id makes the as-cast
	/// null and throws.
	/// </summary>
	public class BLLItemPredicate
	{
		/// <summary>
		/// Sells the price for dish with mast dish.
		/// </summary>
		/// <returns>
		/// The price for dish with mast dish.
		/// </returns>
		/// <param name='mDish'>
		/// M dish.
		/// </param>
		public static int SellPriceForDishWithMastDish(MDish mDish)
		{
			int sellPrice = (GlobalData.MasterData.dishRarityHb[mDish.m_dish_rarity_id] as MDishRarity).sell_price;
			return sellPrice;
		}
		/// <summary>
		/// Sells the price for dish ingredient with mast ingredient.
		/// </summary>
		/// <returns>
		/// The price for dish ingredient with mast ingredient.
		/// </returns>
		/// <param name='mIngredient'>
		/// M ingredient.
		/// </param>
		public static int SellPriceForDishIngredientWithMastIngredient(MIngredient mIngredient)
		{
			int sellPrice = (GlobalData.MasterData.ingredientRarityHb[mIngredient.m_ingredient_rarity_id] as MIngredientrarity).sell_price;
			return sellPrice;
		}
	}
}
