/*
 * Nineteen members numbered 0 to 18; previous_quest_id is 14 and battle_num, the last, is 18.
 */
namespace Game.MasterEntities
{
	public enum Enum_MQuest
	{
		ID,
		quest_order,
		name,
		description,
		m_quest_group_id,
		required_stamina,
		gained_player_exp,
		gained_character_exp,
		gained_money,
		m_start_story_id,
		m_end_story_id,
		m_quest_clear_reward_group_id,
		m_quest_key_item_id,
		quest_key_item_num,
		previous_quest_id,
		m_elemental_id,
		m_quest_battle_background_id,
		quest_category,
		battle_num
	}
}
