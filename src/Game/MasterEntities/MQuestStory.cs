using System;
 
namespace Game.MasterEntities
{
	// マスタ名		クエストストーリ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MQuestStory
	{
		#region properties
		/// <summary>
		/// Maps a story ID to its script file.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 名前
		public string file_name;   // ファイル名
		#endregion
	}
}
