/*
 * HP state with recovery timing and campaign fields, extended by BattleHpInfo.
 */
using Game.GlobalData;

namespace Game.Api.Model.PlayerSignIn
{
    public class HpInfo
    {
        public int need_recover_seconds;
        public int hp;
        public int next_recover_hp_time;
        public int max_hp;
        public int current_time;
        public int campaign_rate_num;
        public int timeDifference;
    }
}
