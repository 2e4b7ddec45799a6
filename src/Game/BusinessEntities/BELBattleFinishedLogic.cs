/*
 * Reports the end of a quest battle to the server and copies the result into shared battle state.
 * BELBattleFinishedLogic builds a BELBattleFinishedRequest from BattleEnemyDropManager,
 * BattleDataManager and BattleData, serializes it with LitJson and posts it to the quest-end
 * endpoint. The reply is read into BELBattleFinishedResponse and the plain classes here, whose
 * public fields LitJson maps by name. The handler takes hero and NPC snapshots before and after
 * PlayerData is refreshed from the reply and finds newly unlocked weapon proficiencies by
 * comparing the two tables. It then resets per-battle counters and fills BattleEnemyDropManager
 * with level-ups, drops, quest info, clear rewards and, for hunter quests, hunter data and limited
 * equipment. With local battle data nothing is posted and the callback gets null.
 */
using UnityEngine;
using System.Collections;
using Game.GlobalData;
using System.Collections.Generic;
using Game.Api.Model;
using Game.Api;
using LitJson;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.PlayerSignIn;
using System.Text;
using Game.Api.Model.BattleResponse.Player;

namespace Game.BusinessEntities
{
    /// <summary>
    /// Experience and level of one leveled-up entity before and after the battle; the subclasses
    /// add the fields that differ for NPCs, the hero and the player.
    /// </summary>
    public class BELBattleFinishedLevelUpEntity
    {
        public int exp_before;
        public int lv_before;
        public int exp_after;
        public int lv_after;
        /// <summary>
        /// The default of 500 remains only when the reply omits the key; a value in the JSON
        /// overwrites it.
        /// </summary>
        public int to_next_exp_before = 500;
        public int to_next_exp_after = 500;
        public int gained_exp;
        public int characterId;
        public bool isNpc;
        public int up_max_stamina_num;
        public int up_max_friends_num;
        public int up_max_cost_num;
        public bool is_add_equipment_receipt;
        public bool is_add_dish_receipt;
        public int max_level;
        public int cost_before;
        public int cost_after;

        /// <summary>
        /// Returns gained_exp unchanged; nothing else is added to it.
        /// </summary>
        public int TotalGainedExp()
        {
            return gained_exp;
        }

    }
    /// <summary>
    /// npc_character_id is the key the reply handler uses for the before and after character
    /// tables.
    /// </summary>
    public class BELBattleFinishedLevelUpNpcCharacter : BELBattleFinishedLevelUpEntity
    {
        public int npc_character_id;
        public int party_position;
        public int like_point;
    }

    public class BELBattleFinishedLevelUpHeroCharacter : BELBattleFinishedLevelUpEntity
    {
        public int party_position;
    }

    /// <summary>
    /// Adds no fields to the base entity.
    /// </summary>
    public class BELBattleFinishedLevelUpPlayer : BELBattleFinishedLevelUpEntity
    {
    }

    public class BELBattleFinishDropRewardEntity
    {
        public bool is_new;
        public string image_resource_name;
        public int quest_drop_item_type;
        public string name;
        public int m_drop_item_id;
    }

    /// <summary>
    /// Quest record from the reply's quest_info, stored as BattleEnemyDropManager.quest_info.
    /// </summary>
    public class BELBattleFinishQuestEntity
    {
        public int previous_quest_id;
        public int gained_money;
        public string name;
        public int m_quest_battle_background_id;
        public int gained_player_exp;
        public int quest_order;
        public int gained_character_exp;
        public int m_quest_clear_reward_group_id;
        public int m_start_story_id;
        public int m_end_story_id;
        public int required_stamina;
        public int m_quest_group_id;
        public int m_elemental_id;
        public int m_quest_key_item_id;
        public int quest_category;
        public int battle_num;
        public int ID;
        public string description;
    }

    /// <summary>
    /// Element type of monster_drop_list, which is stored in BattleEnemyDropManager unchanged.
    /// </summary>
    public class BELBattleFinishDropEntity
    {
        public string name;
        public int quest_drop_item_type;
        public string image_resource_name;
        public bool is_new;
        public int amount;
        public int master_id;
        public int id;
        public int elemental_id;
        public int rarity_num;
        public int m_npc_character_id;
        public int m_character_kind_id;
        public int player_npc_character_id;
        public string description;
    }
    public class BELQuestClearRewardsInfo
    {
        public int reward_quantity;
        public string image_resource_name;
        public int reward_level;
        public string reward_message;
        public string reward_title;
        public int reward_type;
        public int reward_id;
    }

    /// <summary>
    /// 狩人クエスト
    /// </summary>
    public class BELBattleFinishedHunterQuestEntity
    {
        /// <summary>
        /// The reply handler copies these from the matching BELBattleFinishedResponse members;
        /// point_arrival_rewards and next_point_arrival_reward_info are not part of that copy and
        /// stay null.
        /// </summary>
        public bool is_hunter_quest;
        public bool is_hunter_quest_clear;
        public bool is_hunter_quest_sub_group_clear;
        public bool is_change_boss;
        public HunterQuestSubGroupInfo last_hunter_quest_sub_group_info;
        public HunterQuestSubGroupInfo current_hunter_quest_sub_group_info;
        public int get_total_ranking_point;
        public int last_player_total_ranking;
        public int last_player_total_poing;
        public int current_player_total_ranking;
        public int current_player_total_point;
        public string ranking_name;
        public List<HunterQuestHuntInfo> hunter_quest_hunt_info;
        public List<ArrivalRewardInfo> point_arrival_rewards;
        public List<ArrivalRewardInfo> next_point_arrival_reward_info;

    }

    public class HunterQuestSubGroupInfo
    {
        public int hunter_quest_sub_group_id;
        public int hunter_quest_sub_group_order;
        public string bannar_image_name;
    }
    public class HunterQuestHuntInfo
    {
        public string image_resource_name;
        public string name;
        public int required_type;
        public string required_type_name;
        public int required_id;
        public int required_hunt_num;
        public int before_hunt_num;
        public int hunt_num;
        public int after_hunt_num;
        public int hunt_unit_point;
        public int m_elemental_id;
    }
    public class ArrivalRewardInfo
    {
        public int arrival_point;
        public string image_resource_name;
        public int reward_id;
        public int reward_level;
        public string reward_message;
        public int reward_quantity;
        public string reward_title;
        public int rewatd_type;
    }

    /// <summary>
    /// One entry of the request's kill_monsters list: a monster id parsed from a killMonsters key
    /// and the number killed.
    /// </summary>
    public class HunterQuestDeathMonsterData
    {
        public int monster_id;
        public int amount;
    }

    /// <summary>
    /// The hunter-quest fields are read only when is_hunter_quest is true.
    /// </summary>
    public class BELBattleFinishedResponse : Response
    {
        public int unlock_m_chapter_id;
        public List<BELBattleFinishDropEntity> monster_drop_list;
        public BELBattleFinishQuestEntity quest_info;
        /// <summary>
        /// This list, not quest_clear_rewards_info, is what goes into
        /// BattleEnemyDropManager.quest_clear_rewards_info.
        /// </summary>
        public List<LoginBonusEntity> clear_reward_list;
        public PlayerCharacterProficiency player_hero_weapon_unlock_info;
        public List<string> quest_clear_rewards_info;
        public Game.Api.Model.PlayerSignIn.Player updated_player_info;
        /// <summary>
        /// Passed to PlayerData.GetPlayerData, so every PlayerData read after that call sees the
        /// post-battle state.
        /// </summary>
        public PlayerSignInResponse updated_player_signin_response;
        public BELBattleFinishedLevelUpHeroCharacter leveled_up_hero_character;
        /// <summary>
        /// The reply must contain this list, even if it is empty, because the handler loops over it
        /// twice with no null check.
        /// </summary>
        public List<BELBattleFinishedLevelUpNpcCharacter> leveled_up_npc_characters;
        public BELBattleFinishedLevelUpPlayer leveled_up_player;
        public bool is_hunter_quest;
        // 狩人クエスト
        public bool is_hunter_quest_clear;
        public bool is_hunter_quest_sub_group_clear;
        public bool is_change_boss;
        public HunterQuestSubGroupInfo last_hunter_quest_sub_group_info;
        public HunterQuestSubGroupInfo current_hunter_quest_sub_group_info;
        public int get_total_ranking_point;
        public int last_player_total_ranking;
        public int last_player_total_poing;
        public int current_player_total_ranking;
        /// <summary>
        /// Copied into BattleEnemyDropManager.get_total_ranking_point for every quest, not only for
        /// hunter quests.
        /// </summary>
        public int current_player_total_point;
        public string ranking_name;
        public List<HunterQuestHuntInfo> hunter_quest_hunt_info;

        /// <summary>
        /// Checked for null and then loaded into MasterData keyed by id, only for hunter quests.
        /// </summary>
        public List<BELimitedEquipment> limited_m_equipment_receipt;
    }

    public class BELBattleFinishedLogic : BELGeneralAPILogic
    {
        /// <summary>
        /// When this is left null, an empty list is sent in its place.
        /// </summary>
        public List<BattleQuestBattleMonsterDrop> gained_monster_drops;
        public int gained_coin;
        public List<BattleItem> spent_battle_items;



        #region Class for Json Format
        /// <summary>
        /// JsonMapper turns each public field into a JSON key of the same name, so renaming a field
        /// changes the request.
        /// </summary>
        public class BELBattleFinishedRequest
        {
            public List<BattleQuestBattleMonsterDrop> gained_monster_drops;
            public List<BattleItem> spent_battle_items;
            /// <summary>
            /// Taken from BattleEnemyDropManager.logStr; the reply handler replaces that builder
            /// with a new one.
            /// </summary>
            public string debug_log;
            /// <summary>
            /// Use count of the player's own character, the entry with is_friend and is_npc both 0;
            /// it stays 0 when no entry matches.
            /// </summary>
            public int hero_character_attack;
            #region 追加
            public bool is_hunter_quest;
            public List<HunterQuestDeathMonsterData> kill_monsters;
            public int oamdmg;
            public int mchn;
            public string unique_key;
            /// <summary>
            /// Filled from TotalOfSection, while the retire call sends CurrentOfSection.
            /// </summary>
            public int clear_battle_order;
            #endregion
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

            BELBattleFinishedRequest request = new BELBattleFinishedRequest();
            request.hero_character_attack = 0;
            if (BattleEnemyDropManager.character_use_num != null)
            {
                foreach (BattleCharacterUseNumberEntity character in BattleEnemyDropManager.character_use_num)
                {
                    // If several entries match, the last one wins because each match overwrites
                    // the value.
                    if (character.is_friend == 0 && character.is_npc == 0)
                    {
                        request.hero_character_attack = character.use_num;
                    }
                }
            }
            request.gained_monster_drops = gained_monster_drops == null ? new List<BattleQuestBattleMonsterDrop>() : gained_monster_drops;
            request.spent_battle_items = BattleEnemyDropManager.usedBattleItems != null ? BattleEnemyDropManager.usedBattleItems :
                new List<BattleItem>();


            #region 追加
            request.is_hunter_quest = (GlobalData.BattleData.battleResponsData.is_hunter_quest);
            request.unique_key = GlobalData.BattleData.battleResponsData.unique_key;

            // killMonsters keys are monster ids held as strings, and int.Parse throws on a key
            // that is not a number; for example the pair "12" → 3 becomes monster_id 12 with
            // amount 3.
            List<HunterQuestDeathMonsterData> list = new List<HunterQuestDeathMonsterData>();
            if (BattleDataManager.battleDetailData != null)
            {
                foreach (KeyValuePair<string, int> item in BattleDataManager.battleDetailData.killMonsters)
                {
                    HunterQuestDeathMonsterData data = new HunterQuestDeathMonsterData();
                    data.monster_id = int.Parse(item.Key);
                    data.amount = item.Value;
                    list.Add(data);
                }
            }
            request.kill_monsters = list;
            request.oamdmg = BattleDataManager.battleDetailData.maxDamage;
            request.mchn = BattleDataManager.battleDetailData.maxChain;
            request.debug_log = BattleEnemyDropManager.logStr.ToString();
            request.clear_battle_order = BattleDataManager.GetInstance().TotalOfSection;
            #endregion

            string postJsonStr = LitJson.JsonMapper.ToJson(request);
            MyDebug.Log(postJsonStr);
            StartCoroutine(APIs.Post<BELBattleFinishedResponse>(APIs.SERVER_HOST + APIs.QUEST_END, postJsonStr, HttpResponse));

        }
        public override void UpdateLocalDataAndCallDelegateFunction(object obj)
        {
            BELBattleFinishedResponse response = obj as BELBattleFinishedResponse;

            // Reset on every reply and filled below only with proficiencies that exist after the
            // sign-in refresh but not before it.
            BattleEnemyDropManager.unlockedWeaponCategory = new List<PlayerCharacterProficiency>();
            // The comparison below can find new entries only if GetPlayerData installs a new table
            // rather than changing this one in place.
            System.Collections.Hashtable temp = PlayerData.playerSignInResponseData.player_character_proficiency_hb;
            // The before snapshots must be taken here, while PlayerData still holds the pre-battle
            // data and GetPlayerData has not yet run.
            BattleEnemyDropManager.beHeroCharacterBefore = BEPlayerInfoManager.GetPlayerCharacterInfo();
            if (BattleEnemyDropManager.beNpcCharactersBefore == null)
            {
                BattleEnemyDropManager.beNpcCharactersBefore = new System.Collections.Hashtable();
            }
            else
            {
                // An existing table is cleared instead of replaced, so any other reference to it
                // also sees the reset.
                BattleEnemyDropManager.beNpcCharactersBefore.Clear();
            }
            foreach (BELBattleFinishedLevelUpNpcCharacter npc_character in response.leveled_up_npc_characters)
            {
                // Hashtable.Add throws if the same npc_character_id appears twice in the level-up
                // list.
                BattleEnemyDropManager.beNpcCharactersBefore.Add(npc_character.npc_character_id, BEPlayerCharacterInfo.CharacterInfoFromID(npc_character.npc_character_id, true));
            }
            BattleEnemyDropManager.logStr = new StringBuilder();
            PlayerData.GetPlayerData(response.updated_player_signin_response);
            BattleEnemyDropManager.usedBattleItems.Clear();
            BattleEnemyDropManager.gainedCoinForDisplay = 0;
            BattleEnemyDropManager.gainedItemsCountForDisplay = 0;
            System.Collections.Hashtable temp2 = PlayerData.playerSignInResponseData.player_character_proficiency_hb;
            // The count grows only when proficiencies were unlocked; for example, 3 entries before
            // and 4 after adds the one id absent from the old table.
            if (temp2.Count > temp.Count)
            {

                foreach (System.Collections.DictionaryEntry item in temp2)
                {
                    PlayerCharacterProficiency category = item.Value as PlayerCharacterProficiency;
                    // The Hashtable indexer returns null for a missing key, which marks the
                    // category as new.
                    if (temp[category.id] == null)
                    {
                        BattleEnemyDropManager.unlockedWeaponCategory.Add(category);
                    }
                }
            }
            // After snapshots read the refreshed PlayerData, so pairing them with the before
            // snapshots gives the battle's gains.
            BattleEnemyDropManager.beHeroCharacterAfter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            if (BattleEnemyDropManager.beNpcCharactersAfter == null)
            {
                BattleEnemyDropManager.beNpcCharactersAfter = new System.Collections.Hashtable();
            }
            else
            {
                BattleEnemyDropManager.beNpcCharactersAfter.Clear();
            }
            foreach (BELBattleFinishedLevelUpNpcCharacter npc_character in response.leveled_up_npc_characters)
            {
                BattleEnemyDropManager.beNpcCharactersAfter.Add(npc_character.npc_character_id, BEPlayerCharacterInfo.CharacterInfoFromID(npc_character.npc_character_id, true));
            }
            BattleEnemyDropManager.levelupNpcCharacters = response.leveled_up_npc_characters;
            BattleEnemyDropManager.levelupHeroCharacter = response.leveled_up_hero_character;
            BattleEnemyDropManager.levelUpPlayer = response.leveled_up_player;
            BattleEnemyDropManager.PrepareReturnedData();
            BattleEnemyDropManager.monster_drop_list = response.monster_drop_list;
            BattleEnemyDropManager.quest_info = response.quest_info;
            // Cleared first so a non-hunter quest never keeps the hunter result of an earlier
            // battle.
            BattleEnemyDropManager.hunter_quest_info = null;

            BattleEnemyDropManager.quest_clear_rewards_info = response.clear_reward_list;
            BattleEnemyDropManager.get_total_ranking_point = response.current_player_total_point;

            if (response.is_hunter_quest)
            {
                BattleEnemyDropManager.hunter_quest_info = new BELBattleFinishedHunterQuestEntity()
                {
                    is_hunter_quest = response.is_hunter_quest,
                    is_hunter_quest_clear = response.is_hunter_quest_clear,
                    is_hunter_quest_sub_group_clear = response.is_hunter_quest_sub_group_clear,
                    is_change_boss = response.is_change_boss,
                    last_hunter_quest_sub_group_info = response.last_hunter_quest_sub_group_info,
                    current_hunter_quest_sub_group_info = response.current_hunter_quest_sub_group_info,
                    get_total_ranking_point = response.get_total_ranking_point,
                    last_player_total_ranking = response.last_player_total_ranking,
                    last_player_total_poing = response.last_player_total_poing,
                    current_player_total_ranking = response.current_player_total_ranking,
                    current_player_total_point = response.current_player_total_point,
                    hunter_quest_hunt_info = response.hunter_quest_hunt_info,
                    ranking_name = response.ranking_name
                };
                // Dictionary.Add throws if the reply lists the same receipt id twice.
                Dictionary<int,BELimitedEquipment> limitedEquipmentData=new Dictionary<int, BELimitedEquipment>();
                if(response.limited_m_equipment_receipt!=null)
                {
                    for(int i=0; i<response.limited_m_equipment_receipt.Count; i++)
                    {
                        limitedEquipmentData.Add(response.limited_m_equipment_receipt[i].id,response.limited_m_equipment_receipt[i]);
                    }
                }
                // Also called when the receipt list is null, in which case it receives an empty
                // dictionary.
                MasterData.FillLimitedEquipmentData(limitedEquipmentData);
            }
            if (functionDel != null)
            {
                // On success the callback receives the whole reply, unlike the retire call, which
                // passes null.
                functionDel(true, response);
            }
        }
    }
}
