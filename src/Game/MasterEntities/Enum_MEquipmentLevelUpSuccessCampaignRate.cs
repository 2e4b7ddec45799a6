/*
 * Ordinals run from ID = 0 to equip_levelup_rate = 4.
 */
namespace Game.MasterEntities
{
	public enum Enum_MEquipmentLevelUpSuccessCampaignRate
	{
		ID,
		group_id,
		equip_type,
		level,
		equip_levelup_rate
	}
}
