/*
 * Holds one weapon attached effect row. Its static helper builds battle effect objects for a given
 * weapon generate group from the table loaded in MasterData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Player;
using Game.GlobalData;

namespace Game.MasterEntities
{
    /// <summary>
    /// マスタ名		武器付加効果
    //   用途	武器基礎エフェクト情報参照で使用する
    /// ゲーム起動時にマスタテーブルからロードするように
    /// </summary>
    public class MWeaponAttachedEffect
    {
        #region properties
        public Int32 ID;							// ID
        public Int32 m_weapon_generate_group_id;	//武器生成グループID
        public string name;							//付加効果名
        public string description;					// 説明
        public Int32 m_attatched_effect_detail_id;	// 付加効果詳細ID
        #endregion

        #region method
        /// <summary>
        /// Walks every entry of MasterData.weaponAttachedEffectHb in that collection's enumeration
        /// order. For each row whose m_weapon_generate_group_id equals the argument, it adds a new
        /// BattleAttachedEffect. Only ID, description and the detail ID are copied; name is not.
        /// When no row matches, it returns null instead of an empty list, so callers must check for
        /// null.
        /// </summary>
        public static List<BattleAttachedEffect> GetAttachedEffect(int weapontGroupId)
        {
            List<Game.Api.Model.BattleResponse.Player.BattleAttachedEffect> result = new List<Game.Api.Model.BattleResponse.Player.BattleAttachedEffect>();

            foreach (System.Collections.DictionaryEntry node in MasterData.weaponAttachedEffectHb)
            {
                // Every value in the table must be an MWeaponAttachedEffect, or this cast throws
                // InvalidCastException.
                MWeaponAttachedEffect attachedeffect = (MWeaponAttachedEffect)node.Value;
                if (weapontGroupId == attachedeffect.m_weapon_generate_group_id)
                {
                    BattleAttachedEffect effect = new BattleAttachedEffect();
                    effect.ID = attachedeffect.ID;
                    effect.description = attachedeffect.description;
                    effect.m_attached_effect_detail_id = attachedeffect.m_attatched_effect_detail_id;
                    result.Add(effect);
                }
            }
            if (result.Count == 0)
            {
                return null;
            }
            return result;
        }
        #endregion method
    }
}
