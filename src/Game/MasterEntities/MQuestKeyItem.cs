using System;
 
namespace Game.MasterEntities
{
	// マスタ名		クエストキーアイテムマスタ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MQuestKeyItem
	{
		#region properties
		/// <summary>
		/// Validity is counted in seconds.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // キーアイテム名
		public string description;   // 説明
		public Int32 max_amountem_effect_id;   // キーアイテム効果ID
		public Int32 valid_seconds_num;   // キーアイテム有効時間数
		#endregion
	}
}
