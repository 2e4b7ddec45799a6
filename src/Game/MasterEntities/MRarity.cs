
namespace Game.MasterEntities
{
	// マスタ名		レアリティ
	// ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>
	public class MRarity
	{
		#region properties
		/// <summary>
		/// Base rarity row; armour rarity inherits these fields unchanged.
		/// </summary>
		public int ID;              // ID
		public string name;         // 名前
		public int sell_price;      // 売値
		public int rarity_num;      // レアリティ値
		#endregion
	}
}
