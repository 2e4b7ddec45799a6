/*
 * One row that pairs a combo count range with a skill point amount and a damage rate.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMComboGetSkillPoint
    {
        public int id;

        public int combo_range_min;

        public int combo_range_max;

        public int skill_point;

        public double damage_rate;
    }
}
