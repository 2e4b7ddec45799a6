using System;
 
namespace Game.MasterEntities
{
	// マスタ名		料理マスタ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MDish
	{
		#region properties
		/// <summary>
		/// Stock max limits how many of this dish can be carried into quest battle.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 料理名
		public string description;   // 説明
		public Int32 quest_battle_stock_item_max;   // クエスト戦闘ストック個数
		public Int32 m_dish_rarity_id;   // 料理レアリティID
		public Int32 m_item_carry_group_id;   // アイテム所持グループID
		public string image_resource_name;   // アイコン画像
		#endregion
	}
}
