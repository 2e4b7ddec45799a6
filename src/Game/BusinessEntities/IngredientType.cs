/*
 * MDish is 0, and so the default; Ingredient is 1.
 */
namespace Game.BusinessEntities
{
	public enum IngredientType
	{
		MDish,
		Ingredient
	}
}
