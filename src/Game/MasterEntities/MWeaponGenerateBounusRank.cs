using System;
 
namespace Game.MasterEntities
{
	// マスタ名		追加ボーナスランク
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MWeaponGenerateBounusRank
	{
		#region properties
		/// <summary>
		/// Ranks share the bonus category key with bonus rows and give a rate band for display.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 名称
		public Int32 bonus_category;   // ボーナス分類
		public float bonus_min_rate;   // ボーナス幅（最小）
		public float bonus_max_rate;   // ボーナス幅（最大）
		public string image_resource_name;   // アイコン画像リソース
		#endregion
	}
}
