 
namespace Game.MasterEntities
{
	// マスタ名		ハンタークエスト対象モンスター
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHunterQuestHuntMonster
	{
		#region properties
		/// <summary>
		/// Required hunt count is per monster per hunter quest.
		/// </summary>
		public int ID;						// ID
		public int m_hunter_quest_id;		// ハンタークエストID
		public int m_monster_id;			// モンスターID
		public int required_hunt_num;		// 必要狩猟数
		#endregion
	}
}
