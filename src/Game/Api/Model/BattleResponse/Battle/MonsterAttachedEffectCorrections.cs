/*
 * Same shape as the single correction: attached effect category ID and correction rate.
 */
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class MonsterAttachedEffectCorrections
	{
        public int m_attached_effect_category_id;
        public double correction_rate;
	}
}
