using System;
 
namespace Game.MasterEntities
{
	// マスタ名		武器、防具、アクセサリー強化成功率
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEquipmentLevelUpSuccessRate
	{
		#region properties
		/// <summary>
		/// Rows are keyed by equipment type and level together.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 equip_type;   // 装備種別
		public Int32 level;   // レベル
		public float equip_levelup_rate;   // 装備強化成功率
		public Int32 reinforce_price;   // 強化価格
		public Int32 material_required_amount_plus_num;   // マテリアル必要数加算分
		#endregion
	}
}
