/*
 * Cooking entity: a dish's cost, recipe ID and the ingredients it needs, each with required and
 * held counts.
 */
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Api.Model.PlayerSignIn;
using Game.GlobalData;


namespace Game.BusinessEntities
{
	public class BEDish : BEEquipmentItemOrMaterial
	{
		
		public static int STACK_LIMIT = 99; //料理制造可能最大限度

		public int cookMoneyRequired;

		/// <summary>
		/// 正材料はまだ満たされていないかどうかを確認するために、材料リストが満たされているかどうかを確認してください
		/// </summary>
		/// <returns><c>true</c> if this instance has all ingredients enough; otherwise, <c>false</c>.</returns>
		public bool checkIngredientsEnough()
		{
			bool result = true;
			// Loads the ingredient list through BEDishDataManager on first use; that call must
			// fill this.ingredients for the loop to run. Returns false at the first ingredient
			// that needs more than it has gained (3 needed, 2 held). Otherwise returns true,
			// including for an empty list.
			if(this.ingredients == null)
			{
				BEDishDataManager.FetchIngredientsRequiredForDish(this, this.cookReceiptId);
			}
			foreach(BEDishedProducingIngredient ingredient in this.ingredients)
			{
				if(ingredient.requiredNumber > ingredient.gainedNumber)
				{
					result = false;
					break;
				}
			}
			return result;
		}

		public BEDish() : base()
		{
			this.typeForItemComposeOnly = 2; 
		}

		public bool isNew;
		public List<BEDishedProducingIngredient> ingredients;
		
		public int cookReceiptId;
	}
	public class BEDishedProducingIngredient : BEBusinessEntity
	{
		public int requiredNumber;
		public int gainedNumber;
		public string ingredientImage;
		public int price;
		
		public IngredientType ingredientType;
		
	}
}
