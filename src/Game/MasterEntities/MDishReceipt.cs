using System;
 
namespace Game.MasterEntities
{
	// マスタ名		料理レシピマスタ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MDishReceipt
	{
		#region properties
		/// <summary>
		/// Recipe for one dish; ingredients are in the breakdown rows.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 required_player_rank;   // 必要プレイヤーランク
		public Int32 m_dish_id;   // 料理ID
		public Int32 price;   // 価格
		public Int32 disp_order;   // 表示順
		#endregion
	}
}
