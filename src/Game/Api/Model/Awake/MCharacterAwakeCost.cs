/*
 * Pairs a rarity number and awakening count with a price under one ID.
 */
namespace Game.Api.Model.Awake
{
    public class MCharacterAwakeCost
    {
        public int ID;
        public int rarity_num;
        public int awaked_num;
        public int price;
    }
}
