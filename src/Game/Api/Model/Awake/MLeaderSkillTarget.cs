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

        /// <summary>
        /// What targetType names, with targetValue the value the party member must have. The
        /// numbers are taken from the order the party screen checks them in, starting at 1.
        /// </summary>
        public enum TARGET_TYPE_FLAG
        {
            ELEMENT = 1,
            WEAPONLEVEL,
            WEAPONRARITY,
            WEAPONCATEGORY,
            RACE,
            GENDER
        }
    }
}
