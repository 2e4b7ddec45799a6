using System;
 
namespace Game.MasterEntities
{
	// マスタ名		Client表示禁止や検索禁止単語
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MNgWordClient
	{
		#region properties
		/// <summary>
		/// One banned or unsearchable word per row.
		/// </summary>
		public Int32 ID;   // ID
		public string word_text;   // 文言
		#endregion
	}
}
