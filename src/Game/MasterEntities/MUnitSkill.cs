using System;
using System.Collections.Generic;

namespace Game.MasterEntities
{
	// マスタ名		ユニットスキル
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MUnitSkill
	{
		#region properties
		/// <summary>
		/// A unit skill as listed in m_unit_skill; a battle copies it into a BattleUnitSkill.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 名前
		public string description;   // 説明
		public string image_resource_name;   // アイコン画像
		public Int32 power;   // 威力
		public Int32 hit_num;   // ヒット数
		public Int32 unit_skill_type;   // スキル種類
		public Int32 effect_range;   // 効果範囲 (1: 単体)
		public double heal_rate;   // 回復率
		public List<int> m_attached_effect_category_id_List;   // 解除する追加効果カテゴリID
		public Int32 m_attached_effect_detail_id;   // 追加効果詳細ID (0: なし)
		public string whole_effect_resource_name;   // 全体エフェクト
		public string single_effect_resource_name;   // 単体エフェクト
		public string unique_motion_resource_name;   // 固有モーション
		public string sound_resource_name;   // 効果音
		#endregion
	}
}
