using System;
 
namespace Game.MasterEntities
{
	// マスタ名		ローディング
	//   用途	豆知識表示などに使用
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// 豆知識表示などに使用
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MLoad
	{
		#region properties
		/// <summary>
		/// Start and end are 32-bit timestamps, unlike the string dates in other tables.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 view_category_id;
		public string disp_text;   // 表示文言
		public Int32 start_at;   // 開始日(timestamp)
		public Int32 end_at;   // 終了日(timestamp)
		public Int32 appearance;
	    
		#endregion
	}
}
