using System;
 
namespace Game.MasterEntities
{
	// マスタ名		武器カテゴリー
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MWeaponCategory
	{
		#region properties
		/// <summary>
		/// Maximum level is set per category.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 武器カテゴリー名
		public string description;   // 説明
		public Int32 level_max;   // 最大レベル
		#endregion
	}
}
