/*
 * Top-level battle response: the battle tree, the player, the params, and the quest point, ranking
 * and hunter fields.
 */
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse.Param;

namespace Game.Api.Model.BattleResponse
{
	public class BattleResponse : Response
	{
		public BattleBattle battle;

		public Player.BattlePlayer player;

		public BattleParam param;

		public int player_total_point; // クエスト達成ポイント

		public int player_total_ranking; // クエスト達成ランキング

		public bool is_hunter_quest;// ハンターからのクエストかどうか

		public string unique_key;// ユニーク番号

		
		/// <summary>
		/// Prepares the battle before the player; both must be non-null, since neither is checked.
		/// </summary>
		public void PrepareData()
		{
			battle.PrepareData();
			
			player.PrepareData();
		}
	}
}
