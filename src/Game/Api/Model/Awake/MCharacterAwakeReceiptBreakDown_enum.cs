/*
 * Ordinals run from ID = 0 to required_amout = 3, in declaration order.
 */
namespace Game.Api.Model.Awake
{
	public enum MCharacterAwakeReceiptBreakDown_enum
	{
		ID,
		m_character_awake_receipt_id,
		m_npc_character_id,
		required_amout
	}
}
