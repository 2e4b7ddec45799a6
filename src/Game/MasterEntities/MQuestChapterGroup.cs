using System;
 
namespace Game.MasterEntities
{
	// マスタ名		クエストチャプターグループ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MQuestChapterGroup
	{
		#region properties
		/// <summary>
		/// Group ordering and the previous group link chain.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 chapter_group_order;   // Questチャプターグループ表示順
		public string name;   // クエストチャプターグループ名
		public string description;   // 説明表示文言
		public Int32 previous_chapter_group_id;   // previous_chapter_group_id
		#endregion
	}
}
