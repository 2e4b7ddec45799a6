/*
 * Same four-member layout as the ingredient rarity, from ID = 0 to rarity_num = 3.
 */
namespace Game.MasterEntities
{
	public enum Enum_MMaterialRarity
	{
		ID,
		name,
		sell_price,
		rarity_num
	}
}
