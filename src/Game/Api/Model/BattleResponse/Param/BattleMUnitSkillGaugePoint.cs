/*
 * Two rates, one tied to damage given and one to damage received.
 */
using Game.Api.Model.BattleResponse.Param;

namespace Game.Api.Model.BattleResponse.Param
{
    public class BattleMUnitSkillGaugePoint
    {
        public double give_damage_rate;

        public double receive_damage_rate;
    }
}
