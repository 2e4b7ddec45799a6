using System;
 
namespace Game.MasterEntities
{
	// マスタ名		武器の品質
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MWeaponQuality
	{
		#region properties
		/// <summary>
		/// Bonus count is drawn between the min and max; weight sets how often this quality
		/// results.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 名前
		public Int32 level_max;   // 最大レベル
		public Int32 bonus_num_min;   // ボーナス数範囲（最小）
		public Int32 bonus_num_max;   // ボーナス数範囲（最大）
		public Int32 result_weight;   // 結果重み付け係数
		#endregion
	}
}
