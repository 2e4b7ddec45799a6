/*
 * Wrapper that holds a single overkill rate value.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMOverKillRate
    {
        public double over_kill_rate;
    }
}
