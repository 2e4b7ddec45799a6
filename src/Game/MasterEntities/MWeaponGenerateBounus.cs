using System;
 
namespace Game.MasterEntities
{
	// マスタ名		武器作成強化
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MWeaponGenerateBounus
	{
		#region properties
		/// <summary>
		/// Bonus strength is drawn between the min and max rates; the interval rate sets the lower
		/// bound of the random draw.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // ボーナス名
		public Int32 target_parameter_type;   // オプションパラメータ種別
		public Int32 value_type;   // オプションパラメータ値種別
		public float value_min_interval_rate;   // 数値ランダム抽選下限区間
		public float bonus_min_rate;   // ボーナス幅（最小）
		public float bonus_max_rate;   // ボーナス幅（最大）
		public int m_elemental_id;         // 属性ID
		public Int32 m_weapon_quality;   // 武器の品質
		public string display_text;   // 表示用テキスト
		public Int32 bonus_category;   // ボーナス分類
		#endregion
	}
}
