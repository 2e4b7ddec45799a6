 
namespace Game.MasterEntities
{
	// マスタ名		武器レアリティ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MWeaponRarity
	{
		#region properties
		/// <summary>
		/// Besides price, weapon rarity also caps optional level and sets proficiency and training
		/// cost.
		/// </summary>
		public int ID;   // ID
		public string name;   // 武器レアリティ名
		public int proficiency;   // 習熟度
		public int sell_price;   // 売値
		public int weapon_category_training_cost;   // 武器カテゴリー訓練コスト
		public int optional_level_max;   // Optional最大Lv
		public int rarity_num;   // レアリティ値
		#endregion
	}
}
