using System;
 
namespace Game.MasterEntities
{
	// マスタ名		料理効果グループ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MDishEffectGroup
	{
		#region properties
		/// <summary>
		/// Links a dish to one item effect; a dish can have several rows.
		/// </summary>
		public Int32 ID;	// ID
		public Int32 m_dish_id;	// 料理ID
		public Int32 m_item_effect_id;	// アイテム効果ID
		#endregion
	}
}
