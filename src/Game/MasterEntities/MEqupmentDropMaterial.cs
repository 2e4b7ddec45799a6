using System;
 
namespace Game.MasterEntities
{
	// マスタ名		装備ドロップマテリアル
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEqupmentDropMaterial
	{
		#region properties
		/// <summary>
		/// Links a material to the quest it drops in.
		/// </summary>
		public Int32 ID;   // ID
		public int m_material_id;					// マテリアルID
		public Int32 m_quest_id;					// クエストID
		public string description;					// Equip概要
		#endregion
	}
}
