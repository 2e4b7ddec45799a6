/*
 * Critical hit rate and damage rate for one side, keyed by id.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMCriticalAttack
    {
        public int id;

        public int side;

        public double critical_rate;

        public double damage_rate;
    }
}
