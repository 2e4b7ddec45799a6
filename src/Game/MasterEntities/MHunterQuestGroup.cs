 
namespace Game.MasterEntities
{
	// マスタ名		ハンタークエストグループ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHunterQuestGroup
	{
		#region properties
		/// <summary>
		/// Flag is an int, not a bool; dates are strings.
		/// </summary>
		public int ID;						// ID
		public int quest_group_order;		// クエストグループ表示順
		public int is_enable;				// 有効フラグ
		public string name;					// ハンタークエストグループ名
		public string description;	        // 説明
		public string start_at;				// 開始日
		public string end_at;	            // 終了日
		public string field_image_name;     //フィールド画像
		public string bgm_resource_name;    //BGM名
        public string boss_bgm_resource_name;    //ボスBGM名
		#endregion
	}
}
