/*
 * Four members numbered in declaration order, from ID = 0 to price = 3.
 */
namespace Game.Api.Model.Awake
{
	public enum MCharacterAwakeCost_enum
	{
		ID,
		rarity_num,
		awaked_num,
		price
	}
}
