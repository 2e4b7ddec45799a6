/*
 * Five members from ID = 0 to end_at = 4, with start_at at 3.
 */
namespace Game.Api.Model.Awake
{
	public enum MCharacterAwakeReceipt_enum
	{
		ID,
		m_character_kind_id,
		m_after_character_kind_id,
		start_at,
		end_at
	}
}
