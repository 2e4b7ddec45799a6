/*
 * Reports a retired or failed quest battle to the server and then updates local state.
 * SendAPIRequest builds a BELBattleRetireRequest from the current quest id, the failure status and
 * the battle items used, and posts it to the retire endpoint; with local battle data it skips the
 * post and calls back at once. On reply, used item counts are taken from the player's battle item
 * table, per-battle counters are reset, PlayerData is refreshed from the reply, and the quest
 * scene is set up according to the quest kind. The callback receives null in both paths, never the
 * reply.
 */
using UnityEngine;
using System.Collections;
using Game.GlobalData;
using System.Text;
using System.Collections.Generic;
using Game.Api.Model;
using Game.Api;
using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.PlayerSignIn;
using Game.Util;

namespace Game.BusinessEntities
{
    public class BELBattleRetireResponse : Response
    {
        public PlayerSignInResponse updated_player_signin_response;
    }

    public class BELBattleRetireLogic : BELGeneralAPILogic
    {
        public List<BattleItem> usedItems;

        #region Class for Json Format
        public class BELBattleRetireItem
        {
            public int m_item_id;
            public int item_type;
            public int amount;
        }
        public class BELBattleRetireRequest
        {
            public int m_quest_id;
            public int pattern;
            public List<BELBattleRetireItem> used_item_list;
            public string debug_log;
            public string unique_key;
            public int clear_battle_order;
        }
        #endregion

        public override void SendAPIRequest()
        {
            if (BattleEnemyDropManager.isUsingLocalBattleData)
            {
                functionDel(true, null);
                return;
            }
            needResent = true;

            BELBattleRetireRequest request = new BELBattleRetireRequest();
            request.m_quest_id = Scene.Quest.QuestInfoCacheManager.m_quest_id;
            request.used_item_list = new List<BELBattleRetireItem>();
            // The failure status is sent shifted by one; for example a status of 0 goes out as
            // pattern 1.
            request.pattern = BattleEnemyDropManager.battleFailedStatus + 1;
            request.debug_log = string.Empty;
            // Without a used-item list the request is still sent, with an empty used_item_list.
            if (BattleEnemyDropManager.usedBattleItems != null)
            {
                foreach (BattleItem battleItem in BattleEnemyDropManager.usedBattleItems)
                {
                    BELBattleRetireItem usedItem = new BELBattleRetireItem();
                    usedItem.m_item_id = battleItem.m_item_id;
                    usedItem.item_type = battleItem.item_type;
                    usedItem.amount = battleItem.count;
                    request.used_item_list.Add(usedItem);
                }
            }
            request.unique_key = GlobalData.BattleData.battleResponsData.unique_key;
            // Sends CurrentOfSection, while the finished call sends TotalOfSection.
            request.clear_battle_order = BattleDataManager.GetInstance().CurrentOfSection;

            string postJsonStr = LitJson.JsonMapper.ToJson(request);
            MyDebug.Log(postJsonStr);
            StartCoroutine(APIs.Post<BELBattleRetireResponse>(APIs.SERVER_HOST + APIs.QUEST_RETIRE, postJsonStr, HttpResponse));

        }
        public override void UpdateLocalDataAndCallDelegateFunction(object arg)
        {
            BattleEnemyDropManager.logStr = new StringBuilder();
            if (BattleEnemyDropManager.usedBattleItems != null)
            {
                Hashtable playerBattleItems = PlayerData.playerSignInResponseData.player_battle_item_hb;
                foreach (BattleItem battleItem in BattleEnemyDropManager.usedBattleItems)
                {
                    // The lookup uses the BattleItem's id, not m_item_id; items not found in the
                    // table are skipped.
                    PlayerBattleItem playerBattleItem = playerBattleItems[battleItem.id] as PlayerBattleItem;
                    if (playerBattleItem != null)
                    {
                        playerBattleItem.amount -= battleItem.count;
                        // An entry is removed once its amount reaches zero or less; for example, 2
                        // held minus 3 used gives -1, and the entry is removed.
                        if (playerBattleItem.amount <= 0)
                        {
                            playerBattleItems.Remove(battleItem.id);
                        }
                    }
                }
            }
            BattleEnemyDropManager.usedBattleItems.Clear();
            BattleEnemyDropManager.gainedCoinForDisplay = 0;
            BattleEnemyDropManager.gainedItemsCountForDisplay = 0;
            Game.Scene.PlayerSceneData.GetInstance().isQuestRetire = true;
            BELBattleRetireResponse response = arg as BELBattleRetireResponse;
            PlayerData.GetPlayerData(response.updated_player_signin_response);

            // Crusade quests only show the footer; other quests that are not special are restarted
            // with the same quest id, and special quests get neither.
            if (Game.Scene.PlayerSceneData.GetInstance().questIsCrusade)
            {
                Game.Scene.Common.SceneController.GetInstance().HideFooter(false);
            }
            else
            {
                if (!Game.Scene.PlayerSceneData.GetInstance().isQuestSpecial)
                {
                    BEQuestInfoManager.PlayQuestOfId(Scene.Quest.QuestInfoCacheManager.m_quest_id);
                }
            }

            if (functionDel != null)
            {
                functionDel(true, null);
            }
        }
    }
}
