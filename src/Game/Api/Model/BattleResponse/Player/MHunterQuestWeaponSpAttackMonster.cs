/*
 * Damage rate paired with a monster id field.
 */
namespace Game.Api.Model.BattleResponse.Player
{
    public class MHunterQuestWeaponSpAttackMonster
    {
        public int m_mondter_id;

        public double damage_rate;
    }
}
