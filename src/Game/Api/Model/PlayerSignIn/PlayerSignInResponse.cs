/*
 * The deserialized sign-in payload: the player, hero, constants, campaign and UI data, and one
 * list per kind of owned thing (characters, equipment, items, parties, quests, mail). The Get...Hb
 * methods turn those lists into new Hashtables keyed by each element's id, so lookups by id need
 * no list scan. Each call builds a fresh table, so callers should keep the result instead of
 * calling again for every lookup. BELimitedEquipment converts itself into a master receipt, and
 * PlayerQuestClearObj indexes cleared chapters and quest groups by their master IDs.
 */
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scene;
using System.Collections;
using System.Collections.Generic;
using Game.Util;
using Game.MasterEntities;

namespace Game.Api.Model.PlayerSignIn
{
	///<summary>
	/// The player sign-in response.
	/// </summary>
	public class PlayerSignInResponse : Response
	{
		public Player player;
		public HeroCharacter hero_character;
		public ConstantData constant_data;

		public List<LoginDisplayData> login_disp_direction;
		public List<BELimitedEquipment> limited_m_equipment_receipt;
		public List<PlayerNewInfo> player_new_info;
		public int friend_request_count;
		public int mail_unread_count;
		
		public List<PlayerNpcCharacter> player_npc_character;
		
		public List<PlayeArmor> player_armor;
		
		public List<PlayerAccessory> player_accessory;
		
		public List<PlayerSuccessRateUpItem> player_success_rate_up_item;
		
		public List<PlayerWeapon> player_weapon;
		
		public List<PlayerCharacterProficiency> player_character_proficiency;
		
		public List<PlayerNpcCharacterProficiency> player_npc_character_proficiency;
		
		public List<PlayerParty> player_party;
		
		public List<PlayerPartyDetail> player_party_detail;
		public List<PlayerDish> player_dish;
		public List<PlayerIngredient> player_ingredient;
		public List<PlayerMaterial> player_material;
		/// <summary>
		/// This is a single object rather than a list, and it has its own builders for cleared
		/// chapters and quest groups.
		/// </summary>
		public PlayerQuestClearObj player_quest_clear;
		public List<PlayerQuestkeyItem> player_quest_key_item;
		public List<PlayerQuestGuest> player_quest_guest;
		public List<PlayerBattleItem> player_battle_item;
		public List<PlayerQualityUpItem> player_quality_up_item;
		public List<PlayerInventory> player_inventory;
		public List<GuestPlayerList> guest_player_list;
		public List<string> header_message_list;
		public List<LoginBonusEntity> login_campaign_list;
		public QuestGuestBonusEntity quest_guest_bonus;
		public List<MyPageUiEntity> my_page_ui_list;
		
		public List<PlayerMail> player_mail;
		public PlayTutorials play_tutorials;
		public CampaignInfo m_character_training_campaign_info;
		public CampaignInfo m_equipment_level_up_success_campaign_info;
		public bool is_disp_official_information;
		/// <summary>
		/// Master NPC character IDs kept as a plain list; nothing here indexes them.
		/// </summary>
		public List<int> m_awake_already_npc_character_ids;
		
		
		
		/// <summary>
		/// Keys each character by its player-side id, so the result indexed by c.id returns c.
		/// player_npc_character must be non-null, and Hashtable.Add throws ArgumentException on a
		/// repeated id.
		/// </summary>
		public Hashtable GetPlayerNpcCharacterHb()
		{
			
			Hashtable hb = new Hashtable();
			
			foreach(PlayerNpcCharacter element in player_npc_character){
				hb.Add(element.id,element);
			}
			return hb;
		}
		
		/// <summary>
		/// A null player_armor yields an empty table instead of throwing. Every builder from here
		/// on has the same guard, except the proficiency, party and party-detail ones.
		/// </summary>
		public Hashtable GetPlayeArmorHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_armor){
				foreach(PlayeArmor element in player_armor){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		public Hashtable GetPlayerAccessoryHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_accessory){
				foreach(PlayerAccessory element in player_accessory){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		public Hashtable GetPlayerWeaponHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_weapon){
				foreach(PlayerWeapon element in player_weapon){
					hb.Add(element.id,element);
					
				}
			}
			return hb;
		}
		
		/// <summary>
		/// Like the character builder, this has no null guard, so player_character_proficiency must
		/// be present. The same holds for the next three methods.
		/// </summary>
		public Hashtable GetPlayerCharacterProficiencyHb()
		{
			Hashtable hb = new Hashtable();
			foreach(PlayerCharacterProficiency element in player_character_proficiency){
				hb.Add(element.id,element);
			}
			return hb;
		}
		
		/// <summary>
		/// Keyed by the proficiency row's own id, not by player_npc_character_id, so finding a
		/// character's rows needs a scan of the values.
		/// </summary>
		public Hashtable GetPlayerNpcCharacterProficiencyHb(){
			Hashtable hb = new Hashtable();
			foreach(PlayerNpcCharacterProficiency element in player_npc_character_proficiency){
				hb.Add(element.id,element);
			}
			return hb;
		}
		
		/// <summary>
		/// Keyed by id, not serial_number. Sort player_party itself, which compares by
		/// serial_number, when order matters.
		/// </summary>
		public Hashtable GetPlayerPartyHb(){
			Hashtable hb = new Hashtable();
			foreach(PlayerParty element in player_party){
				hb.Add(element.id,element);
			}
			return hb;
		}
		
		/// <summary>
		/// Rows are keyed by their own id. PlayerNpcCharacter.getPartyPosition scans a Hashtable of
		/// these rows by value to find a character's slot.
		/// </summary>
		public Hashtable GetPlayerPartyDetailHb(){
			Hashtable hb = new Hashtable();
			foreach(PlayerPartyDetail element in player_party_detail){
				hb.Add(element.id,element);
			}
			return hb;
		}
		
		public Hashtable GetPlayerDishHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_dish){
				foreach(PlayerDish element in player_dish){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		/// <summary>
		/// Keyed by the player row id, not m_ingredient_id. PlayerIngredient.GetMastIngredient
		/// resolves the master entry.
		/// </summary>
		public Hashtable GetPlayerIngredientHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_ingredient){
				foreach(PlayerIngredient element in player_ingredient){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		/// <summary>
		/// Keyed the same way; PlayerMaterial.GetMastMaterial resolves the master entry.
		/// </summary>
		public Hashtable GetPlayerMaterialHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_material){
				foreach(PlayerMaterial element in player_material){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		public Hashtable GetPlayerQuestKeyItemHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_quest_key_item){
				foreach(PlayerQuestkeyItem element in player_quest_key_item){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		public Hashtable GetPlayerQuestGuestHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_quest_guest){
				foreach(PlayerQuestGuest element in player_quest_guest){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		public Hashtable GetPlayerBattleItemHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_battle_item){
				foreach(PlayerBattleItem element in player_battle_item){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		/// <summary>
		/// Each stored PlayerQualityUpItem caches its master row after the first GetMasterData
		/// call, so reusing one table keeps those caches.
		/// </summary>
		public Hashtable GetPlayerQualityUpItemHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_quality_up_item){
				foreach(PlayerQualityUpItem element in player_quality_up_item){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		/// <summary>
		/// Rows are keyed by id, and each row's limits come from PlayerInventory.GetMast.
		/// </summary>
		public Hashtable GetPlayerInventoryHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_inventory){
				foreach(PlayerInventory element in player_inventory){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		
		/// <summary>
		/// Despite the Hb name, this returns a List: a new shallow copy of guest_player_list in the
		/// same order, or an empty list when it is null.
		/// </summary>
		public List<GuestPlayerList> GetGuestPlayerListHb()
		{
			List<GuestPlayerList> hb = new List<GuestPlayerList>();
			if(null != guest_player_list){
				foreach(GuestPlayerList element in guest_player_list){
					hb.Add(element);
				}
			}
			return hb;
		}
		
		public Hashtable GetPlayerSuccessRateUpItemHb()
		{
			Hashtable hb = new Hashtable();
			if(null != player_success_rate_up_item){
				foreach(PlayerSuccessRateUpItem element in player_success_rate_up_item){
					hb.Add(element.id,element);
				}
			}
			return hb;
		}
		

		
	}

	/// <summary>
	/// A limited-time equipment offer from the payload. Its times arrive as untyped objects and are
	/// converted by ToMEquipmentReceipt.
	/// </summary>
	public class BELimitedEquipment
	{
		public int id;                  //ID             ID
		public int equipment_type;        //装備タイプ     equipment type
		public int m_equipment_id;        //装備ID         equipment ID
        public int price;                 //価格           Price
		public int required_player_rank;  //必要な騎士ランク    Required Rank
		public int m_elemental_id;        //属性ID        Element ID
        public object start_at;           //開始時刻          Start time
		public object end_at;             //終了時刻          End time
		public int disp_order;            //表示順      Display order

		/// <summary>
		/// 制造物表から装備品にデータモデルを変更する
		/// </summary>
		/// <returns>The M equipment receipt.</returns>
		/// <param name="limitEuip">Limit euip.</param>
		public static MEquipmentReceipt ToMEquipmentReceipt(BELimitedEquipment limitEuip)
		{

			// Builds a fresh master receipt field by field, so limitEuip must be non-null. Each
			// time goes through TimeStampController.GetTime on its string form and is stored back
			// as a string. A null start_at or end_at leaves that receipt field at its default.
			MEquipmentReceipt equipment = new MEquipmentReceipt();
			
			equipment.ID = limitEuip.id;
			equipment.equipment_type = limitEuip.equipment_type;
			equipment.m_equipment_id = limitEuip.m_equipment_id;
			equipment.required_player_rank = limitEuip.required_player_rank;
			if(limitEuip.start_at != null)
			{
				equipment.start_at = TimeStampController.GetTime(limitEuip.start_at.ToString()).ToString();
			}
			if(limitEuip.end_at != null)
			{
				equipment.end_at = TimeStampController.GetTime(limitEuip.end_at.ToString()).ToString();
			}
			equipment.price = limitEuip.price;
			 
			equipment.disp_order = limitEuip.disp_order;
			return equipment;
		}

	}
	
	/// <summary>
	/// Quest progress summary: the last group, chapter and chapter-group IDs, and lists of the
	/// cleared chapters and quest groups.
	/// </summary>
	public class PlayerQuestClearObj
	{
		public int last_m_quest_group_id;
		public List<PlayerCurrentClearedQuestGroup> current_cleared_quest_groups;
		public int last_m_chapter_id;
		public int last_m_quest_chapter_group_id;
		
		public List<PlayerCurrentClearedChapter> current_cleared_chapters;
		
		/// <summary>
		/// Keyed by m_quest_chapter_id rather than a row id. A null list gives an empty table, and
		/// a repeated chapter ID makes Hashtable.Add throw.
		/// </summary>
		public Hashtable GetCurrentClearedChaptersHb(){
			Hashtable hb = new Hashtable();
			if(this.current_cleared_chapters != null) {
				foreach(PlayerCurrentClearedChapter element in this.current_cleared_chapters) {
					hb.Add(element.m_quest_chapter_id, element);
				}
			}

			return hb;
		}

		/// <summary>
		/// Same pattern, keyed by m_quest_group_id.
		/// </summary>
		public Hashtable GetCurrentClearedQueestGroupsHb() {
			Hashtable hb = new Hashtable();
			if(this.current_cleared_quest_groups != null) {
				foreach(PlayerCurrentClearedQuestGroup element in this.current_cleared_quest_groups) {
					hb.Add(element.m_quest_group_id, element);
				}
			}
			
			return hb;
		}

	}
	
	/// <summary>
	/// The last quest reached in one group, and whether it is new or cleared.
	/// </summary>
	public class PlayerCurrentClearedQuestGroup
	{
		public int m_quest_group_id;
		public bool last_quest_is_new;
		public bool last_quest_is_clear;
		public int last_m_quest_id;
		
		
	}
	
	/// <summary>
	/// Per-chapter state: the last quest group reached, a new flag and a lock flag.
	/// </summary>
	public class PlayerCurrentClearedChapter
	{
		public int m_quest_chapter_id;
		public bool last_quest_group_is_new;
		public int last_m_quest_group_id;
		public bool is_lock;
		
		
		
		
	}
}
