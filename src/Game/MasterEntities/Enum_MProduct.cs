/*
 * Seven members numbered 0 to 6, with additional_free_coin last at 6.
 */
namespace Game.MasterEntities
{
	public enum Enum_MProduct
	{
		ID,
		product_id,
		platform,
		name,
		description,
		additional_paid_coin,
		additional_free_coin
	}
}
