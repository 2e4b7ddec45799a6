/*
 * Requests the top-screen state of a hunter quest event with an empty JSON body. The reply is
 * parsed as BELHHTOPRespon and passed through the inherited HttpResponse callback. It carries the
 * schedule, the boss and bonus flags, the regular and bonus stage lists, the current and last
 * sub-groups and the player's ranking. UpdateLocalDataAndCallDelegateFunction writes none of this
 * to local data and only forwards it through functionDel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Game.Api;
using LitJson;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
    public class BELHHTOPRespon : Game.Api.Model.Response {

        public string bgm_resource_name;
        public string boss_bgm_resource_name;
        /// <summary>
        /// start_at, end_at and boss_appear_at are declared as object, so callers must check what
        /// runtime type the JSON mapper produced before reading them.
        /// </summary>
        public System.Object start_at;
        public string description_url;
        public string all_boss_last_hunt_num_description;
        public string boss_wait_description;
        public string boss_disp_name;
        public System.Object end_at;
        public HunterQuestSubGroup current_hunter_quest_sub_group;
        public bool is_hunter_quest_open;
        public List<Stage> stages;
        public List<Stage> bonus_stages;
        public string boss_wait_sec_text;
        public string name;
        public PlayRanking player_ranking;
        public bool is_all_clear;
        public bool is_boss_start;
        public bool is_relock;
        public bool is_change_boss;
        public bool is_appear_boss;
        public bool is_bonus_start;
        public int bonus_start_quest_id;
        public HunterQuestSubGroup last_hunter_quest_sub_group; 
        public string title_name;
        public string description;
        public string reward_list_url;
        public int m_hunter_quest_group_id;
        public System.Object boss_appear_at;         


    }
    public class BELHHTopRequestLogic : BELGeneralAPILogic
    {
        public override void SendAPIRequest()
        {
            StartCoroutine(APIs.Post<BELHHTOPRespon>(APIs.SERVER_HOST + Game.Api.APIs.HH_TOP, "{}", HttpResponse));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            // A reply that is not a BELHHTOPRespon becomes null here and is reported as failure
            // with no payload.
            BELHHTOPRespon response = obj as BELHHTOPRespon;
            if (functionDel != null)
            {
                if (response != null)
                {
                    functionDel(true, response);
                }
                else
                {
                    functionDel(false, null);
                }
            }
        }
    }




}
