/*
 * Fetches the special quest groups and their stages, posting only the is_skip_version_check flag
 * with needResent set. The parsed BELQuestSpecialResponse is forwarded through functionDel, and a
 * reply of any other type is reported as failure. Each BELQuestSpecialGroup carries its schedule,
 * its display and audio resource names and a list of BELQuestSpecialStage entries. BERepresentive
 * turns one stage into a BEQuest with an attached MQuest, building the master record from the
 * stage's own fields rather than looking one up.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Api;
using Game.Api.Model;
using Game.GlobalData;
using Game.Scene.Common;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using Game.MasterEntities;

namespace Game.BusinessEntities
{
    public class BELQuestSpecialResponse : Game.Api.Model.Response {
        public List<BELQuestSpecialGroup> special_quest_groups;
    }
    public class BELQuestSpecialLogic : BELGeneralAPILogic
    {
        public bool isSkipVersionCheck;
        public override void SendAPIRequest()
        {
            needResent = true;
            JsonData json = new JsonData();
            json["is_skip_version_check"] = isSkipVersionCheck;
            string param = json.ToJson();
            MyDebug.Log("!!!!!!!!!!!quest_check::" + param);
            StartCoroutine(APIs.Post<BELQuestSpecialResponse>(APIs.SERVER_HOST + APIs.QUEST_SPECIAL, param, HttpResponse));
        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELQuestSpecialResponse response = obj as BELQuestSpecialResponse;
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



    public class BELQuestSpecialGroup{
        /// <summary>
        /// current_time, start_at and end_at are declared as object, so their runtime type depends
        /// on how the JSON mapper read each value.
        /// </summary>
        public object current_time;
        public object start_at;
        public object end_at;
        public string field_image_name;
        public string name;
        public int quest_category;
        public int player_key_item_num;
        public string bgm_resource_name;
        public string boss_bgm_resource_name;
        public string reward_list_url;
        public int quest_group_id;
        public bool is_ranking;
        public List<BELQuestSpecialStage> stages;
    }

    public class BELQuestSpecialStage {
        public int battle_num;
        public int m_elemental_id;
        public bool is_new;
        public bool is_locked;
        public bool is_cleared;
        public int m_quest_key_item_id;
        public int player_key_item_num;
        public int m_quest_id;
        public int m_start_story_id;
        public int m_end_story_id;
        public string name;
        public int quest_order;
        public int required_stamina;
        public int require_quest_key_item_num;
        public object end_at;
        public string condition_description;
        /// <summary>
        /// Each call returns a new BEQuest with a new MQuest and caches nothing, so changes to the
        /// result are not written back to this stage.
        /// </summary>
        public BEQuest BERepresentive() {
            var QuestData = this;
            var beQuest = new BEQuest();
            beQuest .is_new = QuestData.is_new;
            // The stage's is_cleared and is_locked map to BEQuest's isCleared and isLocked, while
            // is_new keeps its name.
            beQuest .isCleared = QuestData.is_cleared;
            beQuest .isLocked = QuestData.is_locked;
            beQuest .m_quest_key_item_id = QuestData.m_quest_key_item_id;
            beQuest .player_key_item_num = QuestData.player_key_item_num;
            beQuest .require_quest_key_item_num = QuestData.require_quest_key_item_num;
            // The MQuest receives only the fields this stage carries, and all its other fields
            // keep their default values.
            var mQuest = new MQuest();
            mQuest.ID = QuestData.m_quest_id;
            mQuest.quest_order = QuestData.quest_order;	
            mQuest.name = QuestData.name;			
            mQuest.required_stamina = QuestData.required_stamina;
            mQuest.m_start_story_id = QuestData.m_start_story_id;
            mQuest.m_end_story_id = QuestData.m_end_story_id;
            mQuest.m_quest_key_item_id = QuestData.m_quest_key_item_id;
            // The master record's quest_key_item_num takes the player's held count,
            // player_key_item_num; require_quest_key_item_num goes only onto the BEQuest.
            mQuest.quest_key_item_num = QuestData.player_key_item_num;
            mQuest.m_elemental_id = QuestData.m_elemental_id;
            mQuest.battle_num = QuestData.battle_num;
            beQuest.masterQuest = mQuest;
            return beQuest;
        }
    }

}
