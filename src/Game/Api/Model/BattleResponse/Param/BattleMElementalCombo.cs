/*
 * One elemental chain link, which BattleParam nests by from id and then by to id.
 */
namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMElementalCombo
    {
        public int id;

        public int chain_from_elemental_id;

        public int chain_to_elemental_id;
    }
}
