/*
 * Six members, from ID = 0 through display_text = 5.
 */
namespace Game.MasterEntities
{
	public enum Enum_MProductBonus
	{
		ID,
		product_id,
		start_at,
		end_at,
		available_count,
		display_text
	}
}
