/*
 * Ties a receipt ID to a required amount of one NPC character ID.
 */
namespace Game.Api.Model.Awake
{
    public class MCharacterAwakeReceiptBreakDown
    {
        public int ID;
        public int m_character_awake_receipt_id;
        public int m_npc_character_id;
        public int required_amout;
    }
}
