/*
 * ID = 0, inventory_type = 1 and price = 2, in declaration order.
 */
namespace Game.MasterEntities
{
	public enum Enum_MInventoryShop
	{
		ID,
		inventory_type,
		price
	}
}
