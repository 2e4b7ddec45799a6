/*
 * ID = 0 through m_leader_skill_id = 3; inserting a member renumbers every later one.
 */
namespace Game.Api.Model.Awake
{
	public enum MCharacterAwakeLeaderSkill_enum
	{
		ID,
		m_character_kind_id,
		required_awaked_num,
		m_leader_skill_id
	}
}
