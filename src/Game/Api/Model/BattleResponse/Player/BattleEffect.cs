/*
 * Effect data carried by a battle item. It holds a range, an elemental limit, a heal rate, revive
 * rates, and the attached effect category and detail ids that BattleItem reads.
 */
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Param;

namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleEffect
    {
        public int effect_range;

        public int elemental_limit;

        public double heal_rate;

        public bool is_revive;

        public int m_attached_effect_category_id;

        public int m_attached_effect_detail_id;

        public double revived_hp_rate;

        public double revived_sword_skill_point_rate;

        public double revived_unit_skill_point_rate;
    }
}
