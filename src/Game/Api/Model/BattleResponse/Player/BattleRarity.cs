/*
 * Holds only a rarity id.
 */
namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleRarity
    {
        public int id;
    }

}
