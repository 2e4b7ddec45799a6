/*
 * Holds the player data returned at sign-in, most of it in Hashtables keyed by id, and keeps
 * equipment links between characters and items consistent when entries are deleted. Links run both
 * ways: an item records an owner id and owner type, and a character records one weapon, armor and
 * accessory id. Each Remove method looks an entry up by id, clears the matching id on the other
 * side of each link, and only then drops the entry from its table. The smaller classes further
 * down are plain field containers for nested parts of the same response.
 */
using System.Collections.Generic;
using System.Collections;
using Game.Api.Model.PlayerSignIn;

namespace Game.GlobalData
{
    //-----------------------------------------------------------------
    // <summary>
    // PlayerSignInResponseDataクラス
    // * ユーザ用データまとめクラス
    // </summary>
    //-----------------------------------------------------------------
    public class PlayerSignInResponseData
    {
        /// <summary>
        /// Sets no fields, so every table and list stays null until filled from the response; the
        /// Remove methods need their Hashtables assigned before they are called.
        /// </summary>
        public PlayerSignInResponseData ()
        {
        }
        /// <summary>
        /// Deletes an NPC character and unequips what it wore; for example, removing unit 7 that
        /// holds weapon 12 sets weapon 12's owner id and status to 0, removes key 7, and leaves
        /// weapon 12 in player_weapon_hb.
        /// </summary>
        public void RemoveUnitOfId(int id)
        {
            // A Hashtable indexer yields null for a missing key and the as cast yields null for
            // another type, so either case returns without changing anything.
            var data = this.player_npc_character_hb [id] as PlayerNpcCharacter;
            if (data == null) {
                return;
            }

            // 外す
            if (data.player_weapon_id != 0) {
                // A slot id of 0 means empty, so only set slots are looked up; the item is
                // released by zeroing its owner and status, not deleted.
                var oldWeapon = this.player_weapon_hb [data.player_weapon_id] as PlayerWeapon;
                oldWeapon._character_id = 0;
                oldWeapon.status = 0;
            }
            if (data.player_armor_id != 0) {
                var oldArmor = this.player_armor_hb [data.player_armor_id] as PlayeArmor;
                oldArmor._character_id = 0;
                oldArmor.status = 0;
            }
            if (data.player_accessory_id != 0) {
                var oldAccessory = this.player_accessory_hb [data.player_accessory_id] as PlayerAccessory;
                oldAccessory._character_id = 0;
                oldAccessory.status = 0;
            }

            // Runs after the items are released so that no item is left holding the id of a
            // character that no longer exists.
            this.player_npc_character_hb.Remove (id);
        }

        /// <summary>
        /// Deletes a weapon after clearing any character slot that points at it, checking both the
        /// NPC owner and the hero.
        /// </summary>
        public void RemoveWeaponOfId(int id)
        {
            var weapon = this.player_weapon_hb [id] as PlayerWeapon;
            if (weapon == null) {
                return;
            }

            // Only a positive owner id is treated as an NPC character, and that id is the key into
            // player_npc_character_hb.
            if (weapon._character_id > 0) {
                var character = this.player_npc_character_hb [weapon._character_id] as PlayerNpcCharacter;
                // The slot is cleared only if it still holds this weapon, so a character that has
                // already switched to another weapon keeps it.
                if (character.player_weapon_id == id) {
			        character.player_weapon_id	= 0;
		        }
            }

            // 主人公
            if (weapon._character_type	== 1  )
            {
                // Owner type 1 marks the hero, stored apart from the NPC table; this check does
                // not depend on the one above, so both can clear a slot.
                var character = this.hero_character;
                if   (character.player_weapon_id == id)
                {
                    character.player_weapon_id		= 0;
                }
            }
            // Removal comes last because the lookups above need the weapon's owner fields.
            this.player_weapon_hb.Remove (id);
        }

        /// <summary>
        /// Builds a new list on each call by pairing the two name lists below by index, giving five
        /// entries; index 0, for example, gives MYPAGE_QUEST_BTN with image Mypage_questBtn.
        /// </summary>
        public List<Game.Api.Model.PlayerSignIn.MyPageUiEntity> getDefault_MyPageUiEntityList()
        {
            var aList	= new List<Game.Api.Model.PlayerSignIn.MyPageUiEntity>();
            // The loop runs over this list's count, so every code name added here needs an image
            // name at the same position in the next list.
            var code_names = new List<string>()
                            {
                                "MYPAGE_QUEST_BTN",
                                "MYPAGE_EX_QUEST_BTN",
                                "MYPAGE_TRAINING_BTN",
                                "MYPAGE_INVENTORY_BTN",
                                "MYPAGE_SS_BTN",
                            };
            // Read at the same index as code_names; if this list is shorter, the loop indexes past
            // its end.
            var image_resource_names = new List<string>()
                            {
                                "Mypage_questBtn",
                                "Mypage_ExQuestBtn",
                                "Mypage_trainingBtn",
                                "Mypage_InventoryBtn",
								"Mypage_ssBtn",
                            };
            for( int i=0; i < code_names.Count; i++)
            {
                 var MyPageUiEntity	= new Game.Api.Model.PlayerSignIn.MyPageUiEntity();
                 MyPageUiEntity.code_name           = code_names[i];
                 MyPageUiEntity.image_resource_name	= image_resource_names[i];
                 aList.Add( MyPageUiEntity);
            }
            return aList;
        }

        /// <summary>
        /// Same steps as RemoveWeaponOfId, applied to armor slots and player_armor_hb.
        /// </summary>
        public void RemoveArmorOfId(int id)
        {
            var armor = this.player_armor_hb [id] as PlayeArmor;
            if (armor == null) {
                return;
            }

            if (armor._character_id > 0) {
                var character = this.player_npc_character_hb [armor._character_id] as PlayerNpcCharacter;
                if (character.player_armor_id == id) {
			        character.player_armor_id	= 0;
		        }
            }

            // 主人公
            if (armor._character_type	== 1 ) {
                var character = this.hero_character;
                if (character.player_armor_id == id) {
                    character.player_armor_id		= 0;
                }
            }
            this.player_armor_hb.Remove (id);
        }

        /// <summary>
        /// Same steps as RemoveWeaponOfId, applied to accessory slots and player_accessory_hb.
        /// </summary>
        public void RemoveAccessoryOfId(int id)
        {
            var accessory = this.player_accessory_hb [id] as PlayerAccessory;
            if (accessory == null) {
                return;
            }

            // Unlike the weapon and armor versions, any nonzero owner id triggers the NPC lookup
            // here, negative ones included.
            if (accessory._character_id != 0) {
                var character = this.player_npc_character_hb [accessory._character_id] as PlayerNpcCharacter;
                if(character.player_accessory_id == id) {
			        character.player_accessory_id	= 0;
		        }
            }

		    // 主人公
            if (accessory._character_type	== 1 ) {
                var character = this.hero_character;
                if (character.player_accessory_id == id) {
                    character.player_accessory_id		= 0;
                }
            }
            this.player_accessory_hb.Remove (id);
        }
        
        //ユーザーデータ
		public Player player;
        /// <summary>
        /// The hero the Remove methods check when an item's owner type is 1; its slot ids refer to
        /// the same keys as the item tables.
        /// </summary>
        public HeroCharacter hero_character;
        public ConstantData constant_data;
        public List<LoginDisplayData> login_disp_direction;
        public List<PlayerNewInfo> player_new_info;

        //--------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------
        public PlayerQuestClearObjData playerQuestClear;			// クリアしているクエスト

        //--------------------------------------------------------------------------------------------

        public int friend_request_count;						// フレンドからの申請数
        public int mail_unread_count;

        public PlayTutorials play_tutorials;

        public CampaignInfo m_character_training_campaign_info;
        public CampaignInfo m_equipment_level_up_success_campaign_info;

        public List<string> header_message_list; 

        public List<LoginBonusEntity>   login_campaign_list;
        public QuestGuestBonusEntity    quest_guest_bonus;
        
        // マイページボタン集
        public List<Game.Api.Model.PlayerSignIn.MyPageUiEntity> my_page_ui_list;
        // クリアしているクエストグループリスト
        public List<PlayerCurrentClearedQuestGroup> current_cleared_quest_groups;

        /// <summary>
        /// Keyed by character id; the owner ids on weapons, armor and accessories point into this
        /// table.
        /// </summary>
        public Hashtable player_npc_character_hb;
        /// <summary>
        /// Keyed by armor id, the same value that characters store in player_armor_id.
        /// </summary>
        public Hashtable player_armor_hb;
        /// <summary>
        /// Keyed by accessory id, the same value that characters store in player_accessory_id.
        /// </summary>
        public Hashtable player_accessory_hb;
        public Hashtable player_success_rate_up_item_hb;
        /// <summary>
        /// Keyed by weapon id, the same value that characters store in player_weapon_id.
        /// </summary>
        public Hashtable player_weapon_hb;
        public Hashtable player_character_proficiency_hb;
        public Hashtable player_npc_character_proficiency_hb;
        public Hashtable player_party_hb;
        public Hashtable player_party_detail_hb;
        public Hashtable player_item_hb;
        public Hashtable player_dish_hb;
        public Hashtable player_ingredient_hb;
        public Hashtable player_material_hb;
        public Hashtable player_quest_key_item_hb;
        public Hashtable player_quest_guest_hb;
        public Hashtable player_battle_item_hb;
        public Hashtable player_quality_up_item_hb;
        public Hashtable player_inventory_hb;
        /// <summary>
        /// A List rather than a Hashtable despite the _hb suffix, so its entries are reached by
        /// position, not by id.
        /// </summary>
        public List<Game.Api.Model.PlayerSignIn.GuestPlayerList> guest_player_hb;

        public List<PlayerMail> player_mail;
        public bool is_disp_official_information;

        public List<int> m_awake_already_npc_character_id;
    }



//-----------------------------------------------------------------
// <summary>
// サーバークエストクリアーデータ
// </summary>
//-----------------------------------------------------------------
public class PlayerQuestClearObjData
{
	/// <summary>
	/// Cleared quest groups and chapters held as Hashtables, next to the ids of the last chapter
	/// and the last chapter group.
	/// </summary>
	public Hashtable current_cleared_quest_groups_hb;
	public int last_m_chapter_id;
    public int last_m_quest_chapter_group_id;
	public Hashtable current_cleared_chapters_hb;
}

//-----------------------------------------------------------------
// <summary>
// QuestGuestBonusEntityクラス
// * クエストゲスト報酬エンティティ
// </summary>
//-----------------------------------------------------------------
public class QuestGuestBonusEntity
{
    /// <summary>
    /// Fields of the quest guest bonus block: friend points, guest count, a display message and the
    /// rewards it grants.
    /// </summary>
    public int                      friend_point;
    public int                      guest_count;
    public string                   count_message;
    public List<RewardListEntity>   reward_list;
}

//-----------------------------------------------------------------
// <summary>
// RewardListEntityクラス
// * 報酬リスト記事
// </summary>
//-----------------------------------------------------------------
public class RewardListEntity
{
    /// <summary>
    /// One reward as shown to the player: image, texts, level, type and quantity, with optional
    /// detail entries below.
    /// </summary>
    public string   image_resource_name;
    public string   reward_message;
    public string   view_text;
    public int      reward_level;
    public int      reward_type;
    public int      id;
    public int      reward_id;
    public int      reward_quantity;
    public string   name;
    public string   reward_type_name;
    public int      rarity_num;

    /// <summary>
    /// Extra detail entries for this reward, each one able to carry its own list of material
    /// rarities.
    /// </summary>
    public List<DetailEntity> detail;
}

//-----------------------------------------------------------------
// <summary>
// DetailEntityクラス
// * 詳細記事
// </summary>
//-----------------------------------------------------------------
public class DetailEntity
{
    public bool is_key;
    public string   name;
    public string   image_resource_name;
    public int      m_material_rarity_id;
    public string   description;

    /// <summary>
    /// Rarity entries for a material, each with a name, rarity number and sell price.
    /// </summary>
    public List<MaterialRarityEntity> material_rarity;
}

//-----------------------------------------------------------------
// <summary>
// MaterialRarityEntityクラス
// * 素材レア度記事
// </summary>
//-----------------------------------------------------------------
public class MaterialRarityEntity
{
    public int      sell_price;
    public string   name;
    public int      rarity_num;
}

//-----------------------------------------------------------------
// <summary>
// LoginBonusEntityクラス
// * ログインボーナス記事
// </summary>
//-----------------------------------------------------------------
public class LoginBonusEntity
{
    public string   title;
    public string   count_message;
    /// <summary>
    /// The rewards listed for one login bonus; the pickup fields beside it describe a single
    /// highlighted reward.
    /// </summary>
    public List<LoginRewardListEntity>  reward_list;
    public string   pickup_reward_message;
    public string   pickup_image_resource_name;
    public int      pickup_reward_type;
}

//-----------------------------------------------------------------
// <summary>
// LoginRewardListEntityクラス
// * ログイン報酬リスト記事
// </summary>
//-----------------------------------------------------------------
public class LoginRewardListEntity
{
    public string   reward_message;
    public string   image_resource_name;
    public string   view_text;
    public int      reward_type;
    public int      elemental_id;
    /// <summary>
    /// Marks a reward whose level is at its maximum, shown next to the level value in lv.
    /// </summary>
    public bool     is_lv_max;
    public int      rarity_num;
    public int      lv;
}

//-----------------------------------------------------------------
// <summary>
// PlayerAccessTokenクラス
// * APIアクセストークンオブジェクト
// </summary>
//-----------------------------------------------------------------
public class PlayerAccessToken
{
    public string   access_token;
    /// <summary>
    /// Lifetime value sent along with the access token; its unit is not set here.
    /// </summary>
    public int      expires_in;
}
}
