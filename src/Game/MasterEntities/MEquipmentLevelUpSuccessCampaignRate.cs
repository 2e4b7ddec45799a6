using System;
 
namespace Game.MasterEntities
{
	// マスタ名		強化成功キャンペーン
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEquipmentLevelUpSuccessCampaignRate
	{
		#region properties
		/// <summary>
		/// Same key as the normal success rate, grouped per campaign.
		/// </summary>
		public Int32 ID;						// ID
		public Int32 equip_type;				// 装備種別
		public Int32 level;						// レベル
		public float equip_levelup_rate;		// 装備強化成功率
		public Int32 group_id;					// キャンペーングループID
		#endregion
	}
}
