/*
 * Six members numbered 0 to 5, with name last at 5.
 */
namespace Game.MasterEntities
{
	public enum Enum_MInventory
	{
		ID,
		inventory_type,
		initial_amount,
		purchaseable_count_limit,
		added_size,
		name
	}
}
