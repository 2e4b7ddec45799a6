/*
 * Eight members, from ID = 0 through reward_title = 7.
 */
namespace Game.MasterEntities
{
	public enum Enum_MHunterQuestClearReward
	{
		ID,
		m_hunter_quest_id,
		reward_type,
		reward_id,
		reward_quantity,
		reward_level,
		reward_message,
		reward_title
	}
}
