using System;
 
namespace Game.MasterEntities
{
	// マスタ名		装備ドロップ食材
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEqupmentDropingredient
	{
		#region properties
		/// <summary>
		/// Links an ingredient to the quest it drops in.
		/// </summary>
		public Int32 ID;   // ID
		public int m_ingredient_id;   // 食材ID
		public Int32 m_quest_id;   // クエストID
		public string description;   // Equip概要
		#endregion
	}
}
