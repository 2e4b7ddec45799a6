/*
 * Plain record of skill point minimum and maximum values for attacks and overkills, with an id.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMBattleSkillPoint
    {
        public int over_kill_skill_point_max;

        public int over_kill_skill_point_min;

        public int attack_skill_point_min;

        public int attack_skill_point_max;

        public int id;
    }
}
