using System;
 
namespace Game.MasterEntities
{
	// マスタ名		持ち物増Shopマスタ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MInventoryShop
	{
		#region properties
		/// <summary>
		/// Price of one size increase for an inventory type.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 inventory_type;   // Inventory種別
		public Int32 price;   // 価格
		#endregion
	}
}
