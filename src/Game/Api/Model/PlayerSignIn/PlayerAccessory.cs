/*
 * Player-owned accessory record with master accessory id, stats, owning character and attached
 * effects. It includes a lookup of the master accessory definition.
 */
using Game.GlobalData;
using Game.MasterEntities;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Player;

namespace Game.Api.Model.PlayerSignIn
{
    public class PlayerAccessory
    {
        public int id;

        public int m_accessory_id;

        /// <summary>
        /// 状態　武器医装備中かどうか
        /// </summary>
        public int status;

        public int _character_id;

        public int _character_type;

        public int _vit;

        public int _int;

        public int _str;

        public int _men;

        public int createtime;

        public List<string> attached_effect_detail_description_list;

        public List<BattleAttachedEffect> attached_effect;
        public object created_at;

        /// <summary>
        /// Fetches the master definition for m_accessory_id through MasterData on each call, with
        /// no caching here.
        /// </summary>
        public MAccessory GetMAccessory()
        {
            return MasterData.GetMAccessory(m_accessory_id);
        }
    }
}
