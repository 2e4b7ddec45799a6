/*
 * Ties a character kind ID and required awakening count to a leader skill ID.
 */
namespace Game.Api.Model.Awake
{
    public class MCharacterAwakeLeaderSkill
    {
        public int ID;
        public int m_character_kind_id;
        public int required_awaked_num;
        public int m_leader_skill_id;
    }
}
