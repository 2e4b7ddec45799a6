using System;
using LitJson;

namespace Game.MasterEntities
{
	// マスタ名		商品
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MProduct
	{
		#region properties
		/// <summary>
		/// Product ID here is a string store identifier; product bonus refers to the numeric row
		/// ID.
		/// </summary>
		public Int32 ID;	// ID
		public string product_id;	// プロダクトID
		public string platform;	// プラットフォーム
		public string name;	// 商品名
		public string description;	// 説明
		public Int32 additional_paid_coin;	// 追加有料コイン
		public Int32 additional_free_coin;	// 追加無料コイン
		#endregion
	}
}
