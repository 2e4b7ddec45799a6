/*
 * Keeps the signed-in player's state in static fields and converts the sign-in response into the
 * form the rest of the game reads. GetPlayerData is the entry point: it runs ListToHb, stores the
 * result in playerSignInResponseData and records the offset between the device clock and the
 * server clock. ListToHb also has effects outside this class. It rebuilds MasterData's equipment
 * receipt table from the response's limited receipts and adds asset names to
 * GameObjectDataLoader.LoginDisAssets. The remaining methods read or update
 * playerSignInResponseData, so they only work after GetPlayerData has set it.
 */
namespace Game.GlobalData
{
    using System.Collections;
    using System.Collections.Generic;
    using Game;
    using Game.Api.Model.PlayerSignIn;
    using Game.BusinessEntities;

    public class PlayerData
    {
        #region Original Variable

        /// <summary>
        /// Set by GetPlayerData; the other methods dereference it without a null check.
        /// </summary>
        public static PlayerSignInResponseData playerSignInResponseData;

        public static string playerUuid;

        public static PlayerAccessToken playerAccessToken;

        public static bool is_review;

        public static bool is_debug_player;
        #endregion Original Variable

        #region Original Method
        /// <summary>
        /// Copies plain fields across, replaces missing lists with empty ones, and fills the
        /// Hashtable fields through the response's Get helpers. player_quest_clear is read without
        /// a null check, so the response must include it.
        /// </summary>
        public static PlayerSignInResponseData ListToHb(PlayerSignInResponse playerSignInResponse)
        {
            PlayerSignInResponseData playerSignInResponseData = new PlayerSignInResponseData();
            playerSignInResponseData.player = playerSignInResponse.player;
            playerSignInResponseData.hero_character = playerSignInResponse.hero_character;
            playerSignInResponseData.player_new_info = playerSignInResponse.player_new_info;
            playerSignInResponseData.constant_data = playerSignInResponse.constant_data;
            // Keyed by each limited receipt's id; Dictionary.Add throws ArgumentException if two
            // limited receipts share an id.
            Dictionary<int, BELimitedEquipment> euipmentDic = new Dictionary<int, BELimitedEquipment>();
            if (playerSignInResponse.limited_m_equipment_receipt != null)
            {
                for (int i = 0; i < playerSignInResponse.limited_m_equipment_receipt.Count; i++)
                {
                    euipmentDic.Add(playerSignInResponse.limited_m_equipment_receipt[i].id, playerSignInResponse.limited_m_equipment_receipt[i]);
                }
            }

            // Rebuilds MasterData.equipmentReceiptHb as a side effect. With an empty dictionary,
            // only the copied base receipts are left.
            MasterData.FillLimitedEquipmentData(euipmentDic);

            playerSignInResponseData.m_character_training_campaign_info = playerSignInResponse.m_character_training_campaign_info;

            playerSignInResponseData.m_equipment_level_up_success_campaign_info = playerSignInResponse.m_equipment_level_up_success_campaign_info;

            playerSignInResponseData.current_cleared_quest_groups = playerSignInResponse.player_quest_clear.current_cleared_quest_groups;
            playerSignInResponseData.friend_request_count = playerSignInResponse.friend_request_count;
            playerSignInResponseData.mail_unread_count = playerSignInResponse.mail_unread_count;

            playerSignInResponseData.player_npc_character_hb = playerSignInResponse.GetPlayerNpcCharacterHb();
            playerSignInResponseData.player_armor_hb = playerSignInResponse.GetPlayeArmorHb();
            playerSignInResponseData.player_success_rate_up_item_hb = playerSignInResponse.GetPlayerSuccessRateUpItemHb();
            playerSignInResponseData.player_accessory_hb = playerSignInResponse.GetPlayerAccessoryHb();
            playerSignInResponseData.player_weapon_hb = playerSignInResponse.GetPlayerWeaponHb();
            playerSignInResponseData.player_character_proficiency_hb = playerSignInResponse.GetPlayerCharacterProficiencyHb();
            playerSignInResponseData.player_npc_character_proficiency_hb = playerSignInResponse.GetPlayerNpcCharacterProficiencyHb();
            playerSignInResponseData.player_party_hb = playerSignInResponse.GetPlayerPartyHb();
            playerSignInResponseData.player_party_detail_hb = playerSignInResponse.GetPlayerPartyDetailHb();
            playerSignInResponseData.player_dish_hb = playerSignInResponse.GetPlayerDishHb();
            playerSignInResponseData.player_ingredient_hb = playerSignInResponse.GetPlayerIngredientHb();
            playerSignInResponseData.player_material_hb = playerSignInResponse.GetPlayerMaterialHb();
            playerSignInResponseData.header_message_list =
                playerSignInResponse.header_message_list == null ? new List<string>()
                : playerSignInResponse.header_message_list;
            // Filled further down from player_quest_clear's own conversion helpers.
            playerSignInResponseData.playerQuestClear = new PlayerQuestClearObjData();

            playerSignInResponseData.login_campaign_list = playerSignInResponse.login_campaign_list == null ?
                                                                new List<LoginBonusEntity>()
                                                                : playerSignInResponse.login_campaign_list;
            playerSignInResponseData.login_disp_direction = playerSignInResponse.login_disp_direction == null ? new List<LoginDisplayData>() : playerSignInResponse.login_disp_direction;
            // For entries with direction_type 1, image_resource_name holds two parts joined by
            // '#'. The part before is added to LoginDisAssets, and the part after replaces the
            // field. Example: "bundleA#img01" becomes "img01" and adds "bundleA". A value without
            // '#' makes array[1] throw IndexOutOfRangeException. When the response supplied the
            // list, these entries are changed in place, so the response sees the change too.
            for (int i = 0; i < playerSignInResponseData.login_disp_direction.Count; i++)
            {
                if (playerSignInResponseData.login_disp_direction[i].direction_type == 1)
                {
                    string[] array = playerSignInResponseData.login_disp_direction[i].image_resource_name.ToString().Split('#');
                    playerSignInResponseData.login_disp_direction[i].image_resource_name = array[1];
                    // The Contains check keeps each asset name in the list once, even across
                    // repeated sign-ins.
                    if (!GameObjectDataLoader.LoginDisAssets.Contains(array[0]))
                    {
                        GameObjectDataLoader.LoginDisAssets.Add(array[0]);
                    }
                }
            }

            playerSignInResponseData.quest_guest_bonus = playerSignInResponse.quest_guest_bonus;
            playerSignInResponseData.my_page_ui_list = playerSignInResponse.my_page_ui_list == null ?
                                                        new List<MyPageUiEntity>()
                                                        : playerSignInResponse.my_page_ui_list;
            playerSignInResponseData.playerQuestClear.current_cleared_quest_groups_hb = playerSignInResponse.player_quest_clear.GetCurrentClearedQueestGroupsHb();
            playerSignInResponseData.playerQuestClear.last_m_quest_chapter_group_id = playerSignInResponse.player_quest_clear.last_m_quest_chapter_group_id;
            playerSignInResponseData.playerQuestClear.last_m_chapter_id = playerSignInResponse.player_quest_clear.last_m_chapter_id;
            playerSignInResponseData.playerQuestClear.current_cleared_chapters_hb = playerSignInResponse.player_quest_clear.GetCurrentClearedChaptersHb();
            playerSignInResponseData.player_quest_key_item_hb = playerSignInResponse.GetPlayerQuestKeyItemHb();
            playerSignInResponseData.player_quest_guest_hb = playerSignInResponse.GetPlayerQuestGuestHb();
            playerSignInResponseData.player_battle_item_hb = playerSignInResponse.GetPlayerBattleItemHb();
            playerSignInResponseData.player_quality_up_item_hb = playerSignInResponse.GetPlayerQualityUpItemHb();
            playerSignInResponseData.player_inventory_hb = playerSignInResponse.GetPlayerInventoryHb();
            playerSignInResponseData.guest_player_hb = playerSignInResponse.GetGuestPlayerListHb();
            playerSignInResponseData.player_mail = playerSignInResponse.player_mail;
            playerSignInResponseData.play_tutorials = playerSignInResponse.play_tutorials;
            playerSignInResponseData.is_disp_official_information = playerSignInResponse.is_disp_official_information;
            // A missing list becomes an empty list, so updateAwakeNpcChatercterIds can add to it.
            playerSignInResponseData.m_awake_already_npc_character_id = playerSignInResponse.m_awake_already_npc_character_ids == null ?
                                                                new List<int>()
                                                                : playerSignInResponse.m_awake_already_npc_character_ids;
            return playerSignInResponseData;
        }

        /// <summary>
        /// Matches on each party's serial_number, not the Hashtable key, and returns the first hit
        /// in the table's enumeration order. Returns null when no party has that number or the
        /// table is null.
        /// </summary>
        public static PlayerParty GetPlayerPartyFromIndex(int player_party_index)
        {
            PlayerParty playerParty = null;
            if (playerSignInResponseData.player_party_hb != null)
            {
                foreach (DictionaryEntry de in playerSignInResponseData.player_party_hb)
                {
                    PlayerParty temp_p = de.Value as PlayerParty;
                    if (temp_p.serial_number == player_party_index)
                    {
                        playerParty = temp_p;
                        break;
                    }
                }
            }
            return playerParty;
        }

        /// <summary>
        /// Order matters: ListToHb has to set playerSignInResponseData before hp_info is read. The
        /// stored timeDifference is the local timestamp minus the server's current_time, which
        /// GetCurrentSeverTime subtracts again later.
        /// </summary>
        public static void GetPlayerData(PlayerSignInResponse playerSignInResponse)
        {
            playerSignInResponseData = ListToHb(playerSignInResponse);
            playerSignInResponseData.player.hp_info.timeDifference = BEPlayerInfo.GetCurrentLocalTimeStamp() - playerSignInResponseData.player.hp_info.current_time;
        }

        /// <summary>
        /// Estimates server time from the device clock and the offset saved at sign-in. Example: a
        /// local reading of 1000 and a server reading of 940 at sign-in give an offset of 60, so a
        /// later local reading of 1300 returns 1240. Changing the device clock after sign-in shifts
        /// the result by the same amount.
        /// </summary>
        public static int GetCurrentSeverTime()
        {
            Player player = playerSignInResponseData.player;

            int currentSeverTime = BEPlayerInfo.GetCurrentLocalTimeStamp() - player.hp_info.timeDifference;
            return currentSeverTime;
        }

        /// <summary>
        /// Returns every owned copy of the master NPC character in the Hashtable's enumeration
        /// order, or an empty list. A value that is not a PlayerNpcCharacter gives null from the
        /// as-cast, and the field access then throws.
        /// </summary>
        public static List<PlayerNpcCharacter> ObtainPlayerNpcCharacterByMasterId(int mNpcCharacterId)
        {
            List<PlayerNpcCharacter> playerNpcCharacterList = new List<PlayerNpcCharacter>();
            Hashtable temphb = playerSignInResponseData.player_npc_character_hb;
            foreach (DictionaryEntry de in temphb)
            {
                PlayerNpcCharacter playerNpcCharacter = de.Value as PlayerNpcCharacter;
                if (mNpcCharacterId == playerNpcCharacter.m_npc_character_id)
                {
                    playerNpcCharacterList.Add(playerNpcCharacter);
                }
            }
            return playerNpcCharacterList;
        }

        /// <summary>
        /// Adds the id to the awake list only if it is not already there, so a linear scan keeps
        /// the list free of duplicates.
        /// </summary>
        public static void updateAwakeNpcChatercterIds(int npcCharacterId)
        {
            List<int> mAwakeNpcCharacterList = playerSignInResponseData.m_awake_already_npc_character_id;
            bool mNpcCharacterIdFalg = false;
            foreach (int temp in mAwakeNpcCharacterList)
            {
                if (temp == npcCharacterId)
                {
                    mNpcCharacterIdFalg = true;
                    break;
                }
            }
            if (!mNpcCharacterIdFalg)
            {
                playerSignInResponseData.m_awake_already_npc_character_id.Add(npcCharacterId);
            }
        }

        #endregion Original Method
    }
}
