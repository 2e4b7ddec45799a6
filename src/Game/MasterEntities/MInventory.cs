using System;
 
namespace Game.MasterEntities
{
	// マスタ名		持ち物増減ShopMaster
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MInventory
	{
		#region properties
		/// <summary>
		/// Describes one inventory kind: starting size, purchase limit and the amount each purchase
		/// adds.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 inventory_type;   // Inventory種別
		public Int32 initial_amount;   // 初期所持数
		public Int32 purchaseable_count_limit;   // 所持可能上限数
		public Int32 added_size;   // 増加数
		public string name;   // 名称
		#endregion
	}
}
