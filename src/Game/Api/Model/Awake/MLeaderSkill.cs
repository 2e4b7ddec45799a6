/*
 * Plain record of a leader skill ID with its name and description.
 */
namespace Game.Api.Model.Awake
{
    public class MLeaderSkill
    {
        public int ID;
        public string name;
        public string description;
    }
}
