using System;
 
namespace Game.MasterEntities
{
	// マスタ名		武器
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MWeapon
	{
		#region properties
		/// <summary>
		/// Only maximum stats are stored here; minimums come from the generate group row.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 m_weapon_generate_group_id;   // 武器生成グループID
		public Int32 m_weapon_quality;   // 武器の品質
		public Int32 str_max;   // STR最大値
		public Int32 vit_max;   // VIT最大値
		public Int32 int_max;   // INT最大値
		public Int32 men_max;   // MEN最大値
		public float critical_hit_incidence_rate;   // クリティカルヒット発生率
		#endregion
	}
}
