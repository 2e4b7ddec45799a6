using System;
 
namespace Game.MasterEntities
{
	// マスタ名		材料マスター
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>
	
	public class MIngredient
	{
		#region properties
		/// <summary>
		/// Rarity refers to the ingredient rarity table.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 材料名
		public string description;   // 説明
		public Int32 m_ingredient_rarity_id;   // 材料レアリティID
		public string image_resource_name;   // アイコン画像
		#endregion
	}
}
