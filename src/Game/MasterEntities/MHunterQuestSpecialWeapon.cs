 
namespace Game.MasterEntities
{
	// マスタ名		ハンタークエスト固有武器
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHunterQuestSpecialWeapon
	{
		#region properties
		/// <summary>
		/// Rate is the chance of a special attack for this weapon against this monster.
		/// </summary>
		public int ID;						// ID
		public int m_hunter_quest_id;		// ハンタークエストID
		public int m_weapon_generate_group_id;	// 武器生成グループID
		public int m_monster_id;			// モンスターID
		public float special_attack_rate;	// スペシャルアタック発生率
		#endregion
	}
}
