/*
 * Pairs a weapon category ID with a damage rate.
 */
using Game.Api.Model.BattleResponse.Player;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class MonsterWeakWeaponCategoryInfo
	{
		public int weapon_category_id;
        public double damage_rate;
	}
}
