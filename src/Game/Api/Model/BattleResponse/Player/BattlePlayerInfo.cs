/*
 * Player id, HP with its recovery info, and coin and money totals for battle.
 */
namespace Game.Api.Model.BattleResponse.Player
{
	public class BattlePlayerInfo
	{
		public string id;

		public int bng_id;

		public int hp;

		public BattleHpInfo hp_info;

		public int coin;

		public int money;
	}

}
