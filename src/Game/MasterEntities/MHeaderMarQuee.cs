using System;
 
namespace Game.MasterEntities
{
	// マスタ名		HeaderTelop
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHeaderMarQuee
	{
		#region properties
		/// <summary>
		/// View category selects where the text is shown.
		/// </summary>
		public Int32 ID;	// ID
		public Int32 view_category_id;	// 表示対象ID
		public string disp_text;	// 表示文言
		#endregion
	}
}
