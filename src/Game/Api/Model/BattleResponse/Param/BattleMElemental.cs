/*
 * Elemental row keyed by id in BattleParam, whose strong_elemental_id is untyped.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMElemental
    {
        public int id;

        public object strong_elemental_id;

        public double strong_effect_change_rate;
    }
}
