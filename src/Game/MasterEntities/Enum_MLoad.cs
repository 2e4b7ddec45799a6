/*
 * Six members, from ID = 0 through appearance = 5.
 */
namespace Game.MasterEntities
{
	public enum Enum_MLoad
	{
		ID,
		view_category_id,
		disp_text,
		start_at,
		end_at,
		appearance
	}
}
