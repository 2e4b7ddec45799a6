 
namespace Game.MasterEntities
{
	// マスタ名		ヘルプ小分類
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHelpSmallCategory
	{
		#region properties
		/// <summary>
		/// Holds the help text under one large category.
		/// </summary>
		public int ID;									// ID
		public int m_helplargecategory_id;				// ヘルプ大分類ID
		public string name;								// ヘルプ分類名
		public string help_text;						// ヘルプ文言
		#endregion
	}
}
