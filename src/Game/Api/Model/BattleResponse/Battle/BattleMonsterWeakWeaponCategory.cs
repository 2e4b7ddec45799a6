/*
 * Pairs a weapon category ID with a damage rate.
 */
using Game.GlobalData;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class BattleMonsterWeakWeaponCategory
	{
		public int m_weapon_category_id;

      	public double damage_rate;
	}
}
