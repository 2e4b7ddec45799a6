using System;
using LitJson;
 
namespace Game.MasterEntities
{
	// マスタ名		ヒーロー成長パターン
	//   用途	ヒーローハンターなど、疑似ヒーローのデータマスタリングのために使用される
    // ゲーム起動時にマスタテーブルからロードするように
    /// <summary>
    /// ヒーローハンターなど、疑似ヒーローのデータマスタリングのために使用される
    /// ゲーム起動時にマスタテーブルからロードするように
    /// </summary>

	public class MHeroGrowthPattern
	{
		#region properties
		/// <summary>
		/// A growth pattern only names a curve; its per-level stats live in the experience rows.
		/// </summary>
		public Int32 ID;        // ID
		public string name;	    // 名称
		#endregion
	}
}
