/*
 * Pairs a character kind ID with an after-kind ID; start_at and end_at stay DateTime.MinValue
 * until assigned.
 */
using System;

namespace Game.Api.Model.Awake
{
    public class MCharacterAwakeReceipt
    {
        public int ID;
        public int m_character_kind_id;
        public int m_after_character_kind_id;
        public DateTime start_at = DateTime.MinValue;
        public DateTime end_at = DateTime.MinValue;
    }
}
