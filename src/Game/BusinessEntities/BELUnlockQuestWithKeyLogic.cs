/*
 * Unlocks a special quest by spending quest key items. It posts the master quest id. On success it
 * lowers the first local key item stack whose key item id matches the quest's, by the quest's
 * required count, then marks the quest unlocked and calls the callback if one is set.
 */
using Game.Api;
using LitJson;
using Game.Api.Model;
using System.Collections.Generic;
using System.Collections;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
    public class BELUnlockQuestWithKeyResponse : Api.Model.Response
    {
        /// <summary>
        /// Not read here; the whole reply is passed on to the callback.
        /// </summary>
        public List<BELQuestSpecialGroup> limited_time_quest;
    }
        
    public class BELUnlockQuestWithKeyLogic : BELGeneralAPILogic {
        public BEQuest quest;
        
        public override void SendAPIRequest()
        {
            JsonData jsonData = new JsonData();
            jsonData ["m_quest_id"] = quest.masterQuest.ID;
            
            string jsonString = jsonData.ToJson ();
            MyDebug.Log(jsonString);
            
            base.StartCoroutine(APIs.Post<BELUnlockQuestWithKeyResponse>(
                APIs.SERVER_HOST + APIs.QUEST_SPECIAL_UNLOCK,
                jsonString,
                new APIs.HttpResponseHandler(this.HttpResponse)));
        }

        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            // Only the first match is changed, because of the break; if none matches, no amount is
            // lowered, but the quest is still unlocked.
            foreach (DictionaryEntry kvp in GlobalData.PlayerData.playerSignInResponseData.player_quest_key_item_hb)
            {
                PlayerQuestkeyItem item = kvp.Value as PlayerQuestkeyItem;
                if (item.m_quest_key_item_id == quest.masterQuest.m_quest_key_item_id)
                {
                    item.amount -= quest.require_quest_key_item_num;
                    break;
                }
            }

            quest.isLocked = false;
            if (functionDel != null)
                functionDel(true, obj);
        }
    }
}
