/*
 * Battle item record with its effect, plus a comparer that orders items by list position. Both
 * effect lookups read the item's effect field, so effect must be set before either is called. The
 * add lookup returns the entry from the global detail table itself, not a copy.
 */
using System.Collections;
using System.Collections.Generic;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Api.Model.BattleResponse.Param;

namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleItem
    {
        public int id;

        public string name;

        public string description;

        public int m_item_id;

        public int item_type;

        public int count;

        public BattleEffect effect;

        public string image_resource_name;

        // 一覧表示用のポジション
        public int position;

        #region 効果データ
        public int GetRemovalAttachedEffectCategoryId()
        {
            return effect.m_attached_effect_category_id;
        }
        public BattleMAttachedEffectDetail GetAddAttachedEffectDetail()
        {
            // A detail id of 0 means the item adds no effect.
            if (effect.m_attached_effect_detail_id == 0) {
                return null;
            }

            // Unlike BattleUnitSkill, this makes no copy, so changes to the returned object alter
            // the table entry. An id missing from the table yields null.
            return BattleParamData.GlobalBattleParamData().m_attachedeffectdetail_hb[effect.m_attached_effect_detail_id] as BattleMAttachedEffectDetail;
        }
        #endregion
    }
    public class SortBattleItem : IComparer<BattleItem>
    {
        #region IComparer implementation

        /// <summary>
        /// Ascending by position. Equal positions compare as 0, and List.Sort is not stable, so
        /// such items may end up in either order.
        /// </summary>
        public int Compare(BattleItem A, BattleItem B)
        {

            if (A.position < B.position) {
                return -1;
            } else if (A.position == B.position) {
                return 0;
            } else {
                return 1;
            }
        }
        #endregion
    }
}
