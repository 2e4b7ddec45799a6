using System;
 
namespace Game.MasterEntities
{
	// マスタ名		料理レアリティマスタ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MDishRarity
	{
		#region properties
		/// <summary>
		/// Same columns as the base rarity row, kept as its own type.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 料理レアリティ名
		public Int32 sell_price;   // 売値
		public Int32 rarity_num;   // レアリティ値
		#endregion
	}
}
