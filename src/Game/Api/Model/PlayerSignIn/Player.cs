/*
 * Player record with profile, level and experience, HP, currencies, pre-battle level values and a
 * private ticket store. SaveTicket and GetTicket share the tickets dictionary, which is keyed by
 * consume id and created on the first save.
 */
using Game.GlobalData;
using System.Collections.Generic;

namespace Game.Api.Model.PlayerSignIn
{
    public class Player
    {
        public int _max_cost;

        public int _max_friends;

        public object created_at;

        public object last_quest_at;

        public string name;

        public int _lv;

        public int player_party_index;

        public int hp;

        public int _max_hp;

        public int game_start_times;

        public int bng_id;

        public int hero_character_id;

        public int _now_lv_exp;

        public object last_login_at;

        public object game_begin_at;

        public int exp;

        public int friend_point;

        public int _max_lv;

        public object tutorial_clear_at;

        public string id;

        public int _to_next_lv_exp;

        public string device_id;

        public int money;

        public int coin;

        public int max_level;

        public string _complicate_id;

        public string display_comment;

        public string _secret_key;

        /// <summary>
        /// 所持チケット(プレイヤーが持っているチケット)
        /// 消費IDをキー とする
        /// </summary>
        private Dictionary<int, int> tickets;

        public HpInfo hp_info;

		public int stone_num;


        public int _before_battle_lv_exp;
        public int _before_battle_to_next_lv_exp;
        public int _before_battle_lv;

		public int spent_hp;

        /// <summary>
        /// Resolves the party through PlayerData by player_party_index on each call.
        /// </summary>
        public PlayerParty GetPlayerParty()
        {
            return PlayerData.GetPlayerPartyFromIndex(player_party_index);
        }

        public int GetPlayerMaxLevel()
        {

            // プレイヤーの上限値
            return 5;
        }

        /// <summary>
        /// Creates the dictionary on first use and overwrites any existing count, so saving 3 and
        /// then 5 for one id leaves 5.
        /// </summary>
        public void SaveTicket(int consumeId, int havingNum)
        {
            if (tickets == null) {
                tickets = new Dictionary<int, int>();
            }

            if (tickets.ContainsKey(consumeId)) {
                tickets[consumeId] = havingNum;
            } else {
                tickets.Add(consumeId, havingNum);
            }
        }

        /// <summary>
        /// Returns 0 both for an id never saved and before any save, so 0 cannot tell the two cases
        /// apart.
        /// </summary>
        public int GetTicket(int consumeId)
        {
            if (tickets == null || !tickets.ContainsKey(consumeId)) {
                return 0;
            }

            return tickets[consumeId];
        }
    }
}
