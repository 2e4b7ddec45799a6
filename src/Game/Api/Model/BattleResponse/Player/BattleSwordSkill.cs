/*
 * Sword skill record with power, level, effect detail ids and the resource names used for motion,
 * effect, background and animation.
 */
using System.Collections.Generic;

namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleSwordSkill
    {
        public int id;

        public List<int> m_attatched_effect_detail_id;

        public string motion_info;

        public int power;

        public string name;

        public string motion_resource_name;

        public string effect_resource_name;

        public string background_effect_resource_name;

        public string animation_resoure_name;

        /// <summary>
        /// Defaults to 1 rather than 0.
        /// </summary>
        public int sword_skill_level = 1;
    }
}
