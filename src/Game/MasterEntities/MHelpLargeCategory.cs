 
namespace Game.MasterEntities
{
	// マスタ名		ヘルプ大分類
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHelplargecategory
	{
		#region properties
		/// <summary>
		/// Top level of help; small categories point here.
		/// </summary>
		public int ID;	// ID
		public string name;	// ヘルプ分類名
		#endregion
	}
}
