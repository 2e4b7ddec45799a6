/*
 * Five members, from ID = 0 through m_attatched_effect_detail_id = 4.
 */
namespace Game.MasterEntities
{
	public enum Enum_AccesssoryAttachedEffect
	{
		ID,
		m_accessory_id,
		name,
		description,
		m_attatched_effect_detail_id
	}
}
