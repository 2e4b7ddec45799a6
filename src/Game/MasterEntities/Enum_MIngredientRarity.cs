/*
 * ID = 0, name = 1, sell_price = 2 and rarity_num = 3.
 */
namespace Game.MasterEntities
{
	public enum Enum_MIngredientRarity
	{
		ID,
		name,
		sell_price,
		rarity_num
	}
}
