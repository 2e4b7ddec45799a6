 
/*
 * Holds one hero avatar classification row: an ID, a name and twelve integer weapon category
 * slots. The slots are separate fields, weapon_category_1 through weapon_category_12, rather than
 * an array.
 */
namespace Game.MasterEntities
{
	// マスタ名		武器キャラアバター分類
	/// <summary>
	/// 主にヒーローの構え姿勢を決められる仕組み。
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHeroAvatarType
	{
		#region properties
		public int ID;						// ID
		public string name;					// 武器キャラアバター分類名
		public int weapon_category_1;                   // 武器カテゴリー
		public int weapon_category_2;	
		public int weapon_category_3;	
		public int weapon_category_4;	
		public int weapon_category_5;	
		public int weapon_category_6;	
		public int weapon_category_7;	
		public int weapon_category_8;	
		public int weapon_category_9;	
		public int weapon_category_10;  
		public int weapon_category_11; 
		public int weapon_category_12; 
		#endregion
	}
}
