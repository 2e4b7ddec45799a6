using System;

namespace Game.MasterEntities
{
	/// <summary>
	// マスタ名		クエストグループ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <para>ゲーム起動時にマスタテーブルからロードするように</para>
	/// </summary>

	public class MQuestGroup
	{
		#region properties
		/// <summary>ID</summary>
		public Int32 ID;   

		/// <summary>クエストグループ表示順</summary>
		public Int32 quest_group_order;   

		/// <summary>Questgroup名</summary>
		public string name;   

		/// <summary>説明表示文言	</summary>
		public string description;   

		/// <summary>クエストチャプターID</summary>
		public Int32 m_quest_chapter_id;   
		
		/// <summary>previous_quest_group_id</summary>
		public Int32 previous_quest_group_id;   
		#endregion
	}
}
