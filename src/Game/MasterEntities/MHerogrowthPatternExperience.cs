
namespace Game.MasterEntities
{
	// マスタ名		ヒーロー成長パターン経験値
	//   用途	ヒーローハンターなど、疑似ヒーローのデータマスタリングのために使用される		
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>
	public class MHerogrowthPatternExperience
	{
		#region properties
		/// <summary>
		/// One row per pattern and level; stats here are absolute values at that level, not
		/// increments.
		/// </summary>
		public int ID;                          // ID
		public int m_hero_growth_pattern_id;    // ヒーローの成長パターンID
		public int hero_level;                  // レベル
		public int required_exp;                // 必要経験値
		public int hp;                          // HP
		public int str;                         // STR
		public int vit;                         // VIT
		public int intl;                        // INT
		public int men;                         // MEN
		/// <summary>
		/// Stored as double, unlike the float rates used elsewhere.
		/// </summary>
		public double sword_skill_power_rate;   // ソードスキル補正値
		public int cost;                        // パーティーコスト
        public int rarity_num;                //レアリティナンバー
		#endregion
	}
}
