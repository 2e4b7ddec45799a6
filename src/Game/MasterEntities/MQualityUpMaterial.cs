using System;
 
namespace Game.MasterEntities
{
	// マスタ名		限界突破素材マスタ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MQualityUpMaterial
	{
		#region properties
		/// <summary>
		/// Type selects which limit break this material serves.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 素材名
		public string description;   // 説明
		public Int32 quality_up_type;   // 限界突破種別
		public string image_resource_name;   // アイコン画像
		#endregion
	}
}
