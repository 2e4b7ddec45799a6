using System;
 
namespace Game.MasterEntities
{
	// マスタ名		クエストワールド
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MQuestWorld
	{
		#region properties
		/// <summary>
		/// Acronym is a short display form of the world name.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // クエストワールド名
		public string acronym_name;   // 略称
		public string description;   // 説明表示文言
		public string story_name;   // ストーリー名
		public string story_description;   // 説明文
		#endregion
	}
}
