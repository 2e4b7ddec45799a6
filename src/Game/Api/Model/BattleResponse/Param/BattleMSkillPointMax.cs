/*
 * Wrapper that holds the single skill point ceiling value.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMSkillPointMax
    {
        public int skill_point_max;
    }
}
