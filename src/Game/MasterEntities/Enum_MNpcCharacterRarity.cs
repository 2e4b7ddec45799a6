/*
 * Twelve members numbered 0 to 11; medal_num is last at 11, after the two unlimited_training rates
 * at 9 and 10.
 */
namespace Game.MasterEntities
{
	public enum Enum_MNpcCharacterRarity
	{
		ID,
		name,
		max_level,
		sell_price,
		base_training_cost,
		training_acquired_exp,
		rarity_num,
		sword_skill_power_rate,
		base_unlimited_training_cost,
		unlimited_training_base_success_rate,
		unlimited_training_partner_success_rate,
		medal_num
	}
}
