using System;
 
namespace Game.MasterEntities
{
	// マスタ名		商品ボーナス
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MProductBonus
	{
		#region properties
		/// <summary>
		/// Purchase count limit and validity window apply to the bonus only.
		/// </summary>
		public Int32 ID;	// ID
		public Int32 product_id;	// 商品ID
		public string start_at;	// 有効
		public string end_at;	// 無効
		public Int32 available_count;	// 購入回数制限
		public string display_text;	// 表示文言
		#endregion
	}
}
