/*
 * Pairs a weapon category level string with a color code name string.
 */
namespace Game.Api.Model.Awake
{
    public class MSwordSkillNgui
    {
        public int ID;
        public string weapon_category_level;
        public string ngui_color_code_name;
    }
}
