/*
 * Player-owned armor record with master armor id, level, stats, owning character and attached
 * effects. It includes a lookup of the master armor definition.
 */
using Game.GlobalData;
using Game.MasterEntities;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Player;

namespace Game.Api.Model.PlayerSignIn
{
    public class PlayeArmor
    {
        /// <summary>
        /// 状態　武器医装備中かどうか
        /// </summary>
        public int status;

        public int _max_lv;

        public int m_armor_id;

        public int level;

        public int _vit;

        public int _int;

        public int _str;

        public int _men;

        public int id;

        public object created_at;

		public int createtime;

		public int _character_id;

		public int _character_type;

		public List<string> attached_effect_detail_description_list;

		public List<BattleAttachedEffect> attached_effect;


        /// <summary>
        /// Fetches the master definition for m_armor_id through MasterData on each call, with no
        /// caching here.
        /// </summary>
        public MArmor GetMArmor()
        {
            return MasterData.GetMArmor(m_armor_id);
        }
    }
}
