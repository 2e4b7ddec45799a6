/*
 * Unit skill record that resolves its added attached effect from the global detail table. The
 * first lookup clones the table entry and caches the copy in a private field. Later calls return
 * that same object, so changes made for this skill never reach the table. Clone builds a new
 * instance from this skill's fields but not from its cache, so each clone resolves and owns a
 * separate detail copy.
 */
using System;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Param;
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleUnitSkill : ICloneable
    {
        #region Game.Api.Model.BattleResponse.Player.BattleUnitSkill
        public int ID;
        public int power;
        public int unit_skill_level;
        public int hit_num;
        public int m_effect_id;
        public List<int> m_attached_effect_category_id;
        public int elemental_limit;
        public int effect_range;
        public int m_motion_id;
        public int m_attached_effect_detail_id;
        public List<int> m_attached_effect_detail_ids;
        public int unit_skill_type;
        public int m_cutin_id;
        public double heal_rate;
        public string name;
        public string description;
        public string image_resource_name;

		/// <summary>
		/// Filled on the first GetAddAttachedEffectDetail call. It is not reset if
		/// m_attached_effect_detail_id changes afterwards, so the earlier detail keeps being
		/// returned.
		/// </summary>
		private BattleMAttachedEffectDetail _battleMAttachedEffectDetail;

		public string whole_effect_resource_name;

		public string single_effect_resource_name;
		#endregion
		#region Game.Api.Model.BattleResponse.Player.BattleUnitSkill

		/// <summary>
		/// Returns the list itself, not a copy, so callers that change it change this skill.
		/// </summary>
		public List<int> GetRemovalAttachedEffectCategoryId()
        {
            return m_attached_effect_category_id;
        }

        public BattleMAttachedEffectDetail GetAddAttachedEffectDetail()
        {
            // 0 means the skill adds no effect, and nothing is cached.
            if (m_attached_effect_detail_id == 0) {
                return null;
            }

			if (_battleMAttachedEffectDetail == null)
			{
				_battleMAttachedEffectDetail = BattleParamData.GlobalBattleParamData().m_attachedeffectdetail_hb [m_attached_effect_detail_id] as BattleMAttachedEffectDetail;
				// Cloning keeps changes to this skill's detail out of the table entry that other
				// lookups of the same id receive.
				_battleMAttachedEffectDetail = _battleMAttachedEffectDetail.Clone() as BattleMAttachedEffectDetail;
			}

			return _battleMAttachedEffectDetail;


        }

        #region ICloneable implementation

		public object Clone()
		{
			// The category id list is assigned by reference, so the clone and the original share
			// one list.
			return new BattleUnitSkill
			{
				ID = this.ID,
				power = this.power,
				unit_skill_level = this.unit_skill_level,
				hit_num = this.hit_num,
				m_effect_id = this.m_effect_id,
				m_attached_effect_category_id = this.m_attached_effect_category_id,
				elemental_limit = this.elemental_limit,
				effect_range = this.effect_range,
				m_motion_id = this.m_motion_id,
				m_attached_effect_detail_id = this.m_attached_effect_detail_id,
				unit_skill_type = this.unit_skill_type,
				m_cutin_id = this.m_cutin_id,
				heal_rate = this.heal_rate,
				name = this.name,
				description = this.description,
				image_resource_name = this.image_resource_name,
				whole_effect_resource_name = this.whole_effect_resource_name,
				single_effect_resource_name = this.single_effect_resource_name,
			};
		}

		#endregion
		#endregion
	}
}
