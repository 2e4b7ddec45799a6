/*
 * A per-player quest record, located by world ID and big, middle and small stage IDs. It holds
 * counts of runs, clears, failures, retries and continues, the furthest battle progress reached,
 * and the first and last start and clear times as untyped objects.
 */
namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerQuestClear
	{

		public int m_quessmall_stage_id;
		public int m_quesmid_stage_id;
		public int quesretry_num;//遊戲重玩的次數
		public int max_battle_progress_num;//到達的最前線戰鬥進度數
		public object queslates_startime;//ケストを最後に開始した時刻 
		public object created_at;//ケストを解放した時刻
		public object quesini_clear_time;//初めてケストをクリアした時刻
		public int m_quesworld_id;
		public object queslatesclear_time;//ケストを最後にクリアした時刻
		public object quesini_startime;//初めてケストを開始した時刻
		public int quesfailure_num;//ケストに喪失した回数
		public int quesclear_num;//ケストをクリアした回数
		public int quescontinue_num;//ケストコンテニューした回数
		public int quesexcute_num;//ゲームの実施回数
		public int id;
		public int m_quesbig_stage_id;//ケストID
		
		public PlayerQuestClear ()
		{
		}
	}
}
