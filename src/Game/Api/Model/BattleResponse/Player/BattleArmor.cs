/*
 * Armor stats for battle, shaped like BattleAccessory plus an avatar parts id, with effect detail
 * ids split into self and enemy lists.
 */
using System.Collections.Generic;

namespace Game.Api.Model.BattleResponse.Player
{
	public class BattleArmor 
	{
		public string name;

		public int id;

		public int _vit;

		public int _int;

		public int _str;

		public int _men;

        public int m_avatar_parts_id;

		public List<int> m_attatched_effect_detail_id_self;

		public List<int> m_attatched_effect_detail_id_enemy;

		public int lv;

	}

}
