using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;

namespace Game.Scene.Quest
{
	public class QuestInfoCacheManager
	{
		public static int chapterId;
		public static int worldId;	//showWorldで指定したワールドのIDを格納し、戻ってくるときに使用する
		public static int m_quest_battle_background_id = 0;

	    /// <summary>
	    /// 現在選択している
	    /// クエストのID
		/// * BEQuest
		/// * BELQuestSpecialStage
		/// * BELQuestEventStage
		/// * BEQuestInfo
		/// なら中に入っている m_quest_id
	    /// </summary>
	    public static int m_quest_id = 0;
	    
	    /// <summary>
	    /// クエストIDを記憶する
	    /// </summary>
	    /// <param name="id">Identifier.</param>
	    public static void SetActiveQuestId(int id)
	    {
	        // A zero id is only logged as a warning; it is still stored.
	        if (id == 0)
	        {
	            MyDebug.Log("warning: setting 0 quest id");
	        }
	        m_quest_id = id;
	    }
	}
}
