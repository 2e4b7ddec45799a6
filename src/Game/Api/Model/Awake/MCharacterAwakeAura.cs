/*
 * Row of awakening aura data: ID, awakening count and resource name.
 */
namespace Game.Api.Model.Awake
{
    public class MCharacterAwakeAura
    {
        public int ID;
        public int awaked_num;
        public string resource_name;
    }
}
