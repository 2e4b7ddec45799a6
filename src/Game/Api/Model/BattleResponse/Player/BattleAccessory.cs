/*
 * Accessory stats for battle: four stat values, a level, and two lists of effect detail ids, one
 * for self and one for the enemy.
 */
using System.Collections.Generic;


namespace Game.Api.Model.BattleResponse.Player
{
	public class BattleAccessory 
	{
		public int id;

		public string name;

		public int _vit;

		public int _int;

		public int _str;

		public int _men;

		public List<int> m_attatched_effect_detail_id_self;

		public List<int> m_attatched_effect_detail_id_enemy;

		public int lv;

	}

}
