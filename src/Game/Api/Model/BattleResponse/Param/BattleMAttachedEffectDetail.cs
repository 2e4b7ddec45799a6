/*
 * Plain record for one attached effect detail, with a composite category key and a field-by-field
 * copy. BattleParam indexes these records by ID into a table. BattleUnitSkill clones an entry so
 * that it can change its own copy without touching the table entry.
 */
using System;

namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMAttachedEffectDetail : ICloneable
    {
        public double attached_effect_value;

        public string name;

        public double attached_effect_incidence_rate;

        public int elemental_limit;

        public int m_attached_effect_category_id;

        public int attached_effect_num;

        public int attached_effect_turn;

        /// <summary>
        /// Defaults to 1 rather than 0.
        /// </summary>
        public int attached_effect_turn_random_min = 1;

        public int value_type;

        public bool is_turn_random;

        public int ID;

        public int m_reduce_attached_effect_category_id;

        /// <summary>
        /// Packs both category ids into one int. Category 3 with reduce category 12 gives 3 * 10000
        /// + 12 = 30012. Pairs stay distinct only while the reduce id is below 10000.
        /// </summary>
        public int AttachedEffectCategoryId
        {
            get {
                return m_attached_effect_category_id * 10000 + m_reduce_attached_effect_category_id;
            }
        }
        #region ICloneable implementation

        /// <summary>
        /// Every field is a value type or a string, so the copy shares nothing mutable with the
        /// source.
        /// </summary>
        public object Clone()
        {
            return new BattleMAttachedEffectDetail
            {
                attached_effect_value = this.attached_effect_value,
                name = this.name,
                attached_effect_incidence_rate = this.attached_effect_incidence_rate,
                elemental_limit = this.elemental_limit,
                m_attached_effect_category_id = this.m_attached_effect_category_id,
                attached_effect_num = this.attached_effect_num,
                attached_effect_turn = this.attached_effect_turn,
                attached_effect_turn_random_min = this.attached_effect_turn_random_min,
                value_type = this.value_type,
                is_turn_random = this.is_turn_random,
                ID = this.ID,
                m_reduce_attached_effect_category_id = this.m_reduce_attached_effect_category_id,
            };
        }

        #endregion

    }
}
