/*
 * Holds one equipment recipe row: which equipment it makes, its price, the player rank it needs,
 * its start and end dates and its display order. Clone returns a separate instance, so a caller
 * can edit the copy without touching the loaded row.
 */
using System;
 
namespace Game.MasterEntities
{
	// マスタ名		装備レシピ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEquipmentReceipt
	{
		#region properties
		public Int32 ID;						// ID
		public Int32 equipment_type;			// 装備品種別
		public Int32 m_equipment_id;			// 装備品マスタID
		public Int32 price;						// 価格
		public Int32 required_player_rank;		// 必要プレイヤーランク
		public string start_at;					// 開始日
		public string end_at;					// 終了日
		public Int32 disp_order;				// 表示順
		#endregion
		
		#region Clone
		/// <summary>
		/// Copies all eight fields into a new instance. The two date strings are shared references,
		/// but strings are immutable, so reassigning a field on either object never changes the
		/// other.
		/// </summary>
		public MEquipmentReceipt Clone()
		{
			MEquipmentReceipt entity = new MEquipmentReceipt();
			entity.ID = this.ID;
			entity.equipment_type = this.equipment_type;
			entity.m_equipment_id = this.m_equipment_id;
			entity.price = this.price;
			entity.required_player_rank = this.required_player_rank;
			entity.start_at = this.start_at;
			entity.end_at = this.end_at;
			entity.disp_order = this.disp_order;

			return entity;
		}
		#endregion
	}
}
