/*
 * Pairs an ID with a turn limit.
 */
namespace Game.Api.Model.BattleResponse.Param
{
	public class BattleMLoseTurnLimit
	{
		public int id;
		public int turn_limit;
	}
}
