/*
 * Pairs an attached effect category ID with a correction rate.
 */
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class BattleMonsterAttachedEffectCorrection
	{
	    
		public int m_attached_effect_category_id;

		/**AI行動条件補正値 */
      	public double correction_rate;
	}
}
