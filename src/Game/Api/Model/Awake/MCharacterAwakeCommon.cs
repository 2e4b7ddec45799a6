/*
 * Holds an ID with maximum awakening count and maximum rarity count.
 */
namespace Game.Api.Model.Awake
{
    public class MCharacterAwakeCommon
    {
        public int ID;
        public int max_awaked_num;
        public int max_rarity_num;
    }
}
