using System;
 
namespace Game.MasterEntities
{
	// マスタ名		料理レシピ内訳マスタ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MDishReceiptBreakdown
	{
		#region properties
		/// <summary>
		/// One row per ingredient needed by one dish recipe.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 m_dish_receipt_id;   // 料理レシピID
		public Int32 dish_ingredient_type;   // 料理素材種別
		public Int32 m_ingredient_id;   // 食材ID
		public Int32 required_amount;   // 必要個数
		#endregion
	}
}
