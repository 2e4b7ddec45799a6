namespace Game.Api.Model.Awake
{
    /// <summary>
    /// One target rule of a leader skill, linked through mLeaderSkillID.
    /// </summary>
    public class MLeaderSkillTarget
    {
        public int ID;
        public int mLeaderSkillID;
        public int targetType;
        public int targetValue;
    }
}
