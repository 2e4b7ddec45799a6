/*
 * Holds an awakening count requirement and a maximum weapon category level per ID.
 */
namespace Game.Api.Model.Awake
{
    public class MNpcCharacterAwakeSwordSkill
    {
        public int ID;
        public int required_awaked_num;
        public int max_weapon_category_level;
    }
}
