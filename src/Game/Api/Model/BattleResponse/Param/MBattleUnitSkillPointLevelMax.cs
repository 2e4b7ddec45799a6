/*
 * Skill point ceiling for one unit skill level, which BattleParam keys by that level.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class MBattleUnitSkillPointLevelMax
    {
        public int unit_skill_level;

        public int unit_skill_point_max;
    }
}
