/*
 * One stat bonus. BattleWeapon.PrepareData reads target_parameter_type and value_type to decide
 * how bonus_value applies.
 */
namespace Game.Api.Model.BattleResponse.Player
{
    public class BattleBonus
    {
        public double bonus_value;

        public int target_parameter_type;

        public int value_type;

        public int m_elemental_id;
    }
}
