/*
 * ID, weapon_category_level and ngui_color_code_name take ordinals 0, 1 and 2.
 */
namespace Game.Api.Model.Awake
{
	public enum MSwordSkillNgui_enum
	{
		ID,
		weapon_category_level,
		ngui_color_code_name
	}
}
