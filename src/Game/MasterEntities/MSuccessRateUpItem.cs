using System;
 
namespace Game.MasterEntities
{
	// マスタ名		成功率上昇アイテムマスタ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MSuccessRateUpItem
	{
		#region properties
		/// <summary>
		/// Value is added to the equipment level-up success rate.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // アイテム名
		public string description;   // 説明
		public float level_up_success_rate;   // 成功率上昇値
		public string image_resource_name;   // アイコン画像
		#endregion
	}
}
