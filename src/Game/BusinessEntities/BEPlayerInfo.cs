/*
 * Holds a player's profile values and estimates stamina (hp) from the hp_info snapshot in the
 * sign-in response, measured against the device clock. Times are whole seconds since the Unix
 * epoch. The next recovery moment is current_time + next_recover_hp_time + timeDifference, and
 * each hp method compares it with the current device timestamp. GetActualHP gives the hp now,
 * SecondsToRecoverHP the seconds until full, and SecondsPerHpToRecoverHP the seconds until the
 * next point, with the instance's maxHp as the cap.
 */
using System;
using System.Collections.Generic;
using Game.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Util;

namespace Game.BusinessEntities
{
    public class BEPlayerInfo : BEBusinessEntity
    {
        static public int lastTimeOverDate;

        public string id;
        public int player_character_id;
        public int player_party_id;
        public int exp;
        public int next_lv_exp = 10;
        public int level = 1;
        public int coin;
        public int money;
        public int friend_point;
        public int cook_lv;
        public int cook_exp;
        public int hp;
        public int maxHp = 1;
        public long complicateID;
        public int bng_id;
        public int bng_simple_id;
        public string display_comment;
        public int partyIndex;
        public List<BEPlayerCharacterInfo> partyCharacters;

        /// <summary>
        /// The epoch is treated as UTC and moved to local time, so subtracting it from a local time
        /// gives seconds since the Unix epoch.
        /// </summary>
        private static int ConvertDateTimeInt(DateTime time)
        {
            DateTime starttime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); //  1970-1-1 0:0:0
            int seconds = (int)(time - starttime).TotalSeconds;
            return seconds;
        }


        static public int GetMaxCost()
        {
            return PlayerData.playerSignInResponseData.player._max_cost;
        }

        static public int GetMaxRank()
        {
            return PlayerData.playerSignInResponseData.player._max_lv;
        }

        static public int GetCurrentLocalTimeStamp()
        {
            DateTime currTime = DateTime.Now;
            int seconds = ConvertDateTimeInt(currTime);
            return seconds;
        }

        /// <summary>
        /// 获取实际体力数
        /// </summary>
        /// <returns></returns>
        public int GetActualHP()
        {
            Player player = GlobalData.PlayerData.playerSignInResponseData.player;

            int aActualHP = player.hp_info.hp;

            //当前手机秒数
            int currentLocalTimeStamp = GetCurrentLocalTimeStamp() - player.hp_info.timeDifference;

            int recoveredFactor = 0;//已恢复

            // While the next recovery moment is still ahead of the device time, hp stays at the
            // stored value.
            if ((player.hp_info.current_time + player.hp_info.next_recover_hp_time + player.hp_info.timeDifference) > GetCurrentLocalTimeStamp())
            {
            }
            else
            {

                // Example: stored hp 5, maxHp 10, need_recover_seconds 300 and a recovery moment
                // 700 seconds past give 5 + 1 + 700 / 300 truncated to 2, so 8. The result is
                // capped at maxHp, and an hp already at maxHp is returned unchanged.
                if (aActualHP < this.maxHp)
                {
                    aActualHP += 1;

                    int totalRecoverTime = GetCurrentLocalTimeStamp() - (player.hp_info.current_time + player.hp_info.next_recover_hp_time + player.hp_info.timeDifference);

                    if (totalRecoverTime > 0)
                    {
                        recoveredFactor = (int)(((float)totalRecoverTime) / ((float)player.hp_info.need_recover_seconds));
                        aActualHP += recoveredFactor;
                    }

                    if (aActualHP > this.maxHp)
                        aActualHP = this.maxHp;
                }

            }

            return aActualHP;
        }

        public string GetServerTime()
        {
            return TimeStampController.GetTime(GlobalData.PlayerData.playerSignInResponseData.player.hp_info.current_time.ToString()).ToString();
        }

        public int SecondsToRecoverHP()
        {
            int retTime = 0;
            Player player = GlobalData.PlayerData.playerSignInResponseData.player;
            // Seconds until the next point, plus one full interval for each further point: next
            // point in 120 s, maxHp 10, hp 7 and 300 s per point give 120 + 2 * 300 = 720.
            retTime += (player.hp_info.current_time + player.hp_info.next_recover_hp_time + player.hp_info.timeDifference) - GetCurrentLocalTimeStamp();
            retTime += ((this.maxHp - player.hp_info.hp-1) * player.hp_info.need_recover_seconds);
            // A negative total, as when hp already equals maxHp and the next point is under one
            // interval away, becomes 0.
            if (retTime < 0)
            {
                retTime = 0;
            }

            return retTime;
        }

        /// <summary>
        /// 恢复1体力实际所需时间
        /// </summary>
        /// <param name="actualHp"></param> 当前实际hp
        /// <returns></returns>
        public int SecondsPerHpToRecoverHP(int actualHp)
        {
            int secondsToRecoverHp = SecondsToRecoverHP();//剩余时间（秒）
            int secondsPerHpToRecoverHp = 0;

            Player player = GlobalData.PlayerData.playerSignInResponseData.player;

            // When actualHp still equals the stored hp, no point has been recovered. The result is
            // then the time left until this moment, floored at 0.
            int firstRecoverHp = player.hp_info.current_time + player.hp_info.next_recover_hp_time + player.hp_info.timeDifference;

            //如果没发生恢复
            if (actualHp == player.hp_info.hp)
            {
                //距离下一次恢复的时间
                int remainSecond = firstRecoverHp - GetCurrentLocalTimeStamp();

                if (remainSecond > 0)
                {
                    secondsPerHpToRecoverHp = remainSecond;
                }
                else
                {
                    secondsPerHpToRecoverHp = 0;
                }
                
            }
            else
            {

                // After recovery has happened, the wait for the next point is the time until full
                // modulo the interval: 720 seconds left with 300 per point gives 120.
                secondsPerHpToRecoverHp = secondsToRecoverHp % player.hp_info.need_recover_seconds;

                if (secondsPerHpToRecoverHp < 0)
                {
                    secondsPerHpToRecoverHp = 0;
                }

            }

            return secondsPerHpToRecoverHp;

        }

        public BEPlayerInfo()
        {
        }
    }
}
