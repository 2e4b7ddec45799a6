/*
 * One owned NPC character as sent at sign-in, with helpers that resolve what its IDs point to.
 * Master rows (character, kind, rarity, sword skill, exp table) come from MasterData. The equipped
 * weapon, armor and accessory come from tables on PlayerData.playerSignInResponseData, so both
 * sources must be loaded before these helpers are called. Level and experience are derived by
 * comparing exp with the exp rows of the character's pattern. GetMNpcCharacterRequiredExp gives
 * the row at or below exp, GetNextMNpcExp gives the next row above, and GetLevel, GetExperience
 * and GetNextLevelExperience are built on those two.
 */
using Game.MasterEntities;
using Game.GlobalData;
using System.Collections;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerNpcCharacter
	{
		public int _cost;
		public bool is_new;
		public int _str;
		public int _now_lv_exp;
		public int player_armor_id;
		public int _lv;
		public int _vit;
		public int character_intimacy_point;
		public object created_at;
		public int m_sword_skill_id;
		public int _hp;
		public int m_npc_character_id;
		public bool is_pickup;
		public int player_accessory_id;
		public int limit_break_lv;
		public int _max_lv;
		public bool is_favorite;
		public int _men;
		public int exp;
		public int limit_break_time;
		public int player_weapon_id;
		public int _int;
		public int id;
		public int _to_next_lv_exp;
		public int _weapon_category_level;
		public int _max_weapon_category_level;
		public int like_point;
		public int m_unit_skill_1_id;
		public int m_unit_skill_2_id;
		public int m_unit_skill_3_id;
		public int unlimited_num;
		public int unlimited_plus_int;
		public int unlimited_plus_str;
		public int unlimited_plus_hp;
		public int unlimited_plus_men;
		public int unlimited_plus_vit;
		public int base_rarity_num;
		public int m_leader_skill_id;

		public int awaked_num;
		
		public int max_awaked_num;
		
		/// <summary>
		/// Looks up the master character on every access, then its kind. Returns null when the
		/// master character is missing or its kind ID is absent from characterKindHb.
		/// </summary>
		public MCharacterKind Kind {
			get {
				MNpcCharacter mCharacter = this.GetMNpcCharacter ();
				if(mCharacter != null) {
					return (MCharacterKind)MasterData.characterKindHb[mCharacter.m_character_kind_id];
				}
				
				return null;
			}
		}	


		/// <summary>
		/// Returns the position of a party detail row for this character whose type is nonzero, or
		/// -1 when no row matches. Hashtable enumeration has no fixed order, so if several rows
		/// match, which position comes back is not fixed. Each entry must be a non-null
		/// PlayerPartyDetail.
		/// </summary>
		public int getPartyPosition(){
			foreach (DictionaryEntry dictionaryEntry in GlobalData.PlayerData.playerSignInResponseData.player_party_detail_hb )
			{
				PlayerPartyDetail detail = dictionaryEntry.Value as PlayerPartyDetail;
				if(detail.character_id == id && detail.type != 0){
					return detail.position;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Returns null when the sign-in response or its weapon table is absent, or when no entry
		/// has player_weapon_id. The armor and accessory getters below work the same way.
		/// </summary>
		public PlayerWeapon GetPlayerWeapon()
		{
			PlayerWeapon mCharacter=null;
			
			if( GlobalData.PlayerData.playerSignInResponseData!=null)
			{	

				if(GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb!=null)
				{
					
					
					mCharacter = GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb[this.player_weapon_id] as PlayerWeapon;
				}
			}
			
			return mCharacter; 
		}
		
		public PlayeArmor GetPlayeArmor()
		{
			
			PlayeArmor mCharacter=null;
			
			if( GlobalData.PlayerData.playerSignInResponseData!=null)
			{	
				
				if(GlobalData.PlayerData.playerSignInResponseData.player_armor_hb!=null)
				{
					
					
					mCharacter = GlobalData.PlayerData.playerSignInResponseData.player_armor_hb[this.player_armor_id] as PlayeArmor;
				}
			}
			return mCharacter; 
		}
		
		public PlayerAccessory GetPlayerAccessory()
		{
			PlayerAccessory mCharacter=null;
			
			if( GlobalData.PlayerData.playerSignInResponseData!=null)
			{	
				
				if(GlobalData.PlayerData.playerSignInResponseData.player_accessory_hb!=null)
				{
					
					
					mCharacter = GlobalData.PlayerData.playerSignInResponseData.player_accessory_hb[this.player_accessory_id] as PlayerAccessory;
				}
			}
			return mCharacter; 
		}

		/// <summary>
		/// User to get mNpcCharacter
		/// </summary>
		/// <returns>The mNpcCharacter.</returns>
		public MNpcCharacter GetMNpcCharacter() 
		{
			return MasterData.GetMNpcCharacter(this.m_npc_character_id);
		}
		
		
		/// <summary>
		/// Returns null when the sword skill table is not loaded or has no entry for
		/// m_sword_skill_id.
		/// </summary>
		public MSwordSkill GetMSwordskill()
		{
			if (MasterData.swordSkillHb != null)
			{
				return MasterData.swordSkillHb[this.m_sword_skill_id] as MSwordSkill;
			}
			return null;
		}
		
		/// <summary>
		/// User to get NpcCharacterName.
		/// </summary>
		/// <returns>The MNpcCharacter name.</returns>
		public string GetNpcCharacterName()
		{
			// Each read of Kind repeats both master lookups.
			if(this.Kind != null) {
				return this.Kind.name;
			}
			return null;
		}
		
		/// <summary>
		/// User to get NpcCharacterEnglishName.
		/// </summary>
		/// <returns>The MNpcCharacter english name.</returns>
		public string GetNpcCharacterEnglishName()
		{
			if(this.Kind != null) {
				return this.Kind.name_english;
			}
			return null;
		}
		
		/// <summary>
		/// User to get NpcCharacterRequiredExp
		/// </summary>
		/// <returns>The MNpcCharacter required exp.</returns>
		public MNpcCharacterRequiredExp GetMNpcCharacterRequiredExp()
		{
			
			MNpcCharacterRequiredExp result = null;
			// Finds the row for the current level: among rows with this character's exp pattern,
			// the one with the highest required_exp not above exp. For example, thresholds 0, 100
			// and 250 with exp 180 give the 100 row. Returns null when no threshold is at or below
			// exp. The master character must exist, because it is fetched on every pass of the
			// loop.
			foreach (DictionaryEntry element in MasterData.npcCharacterRequiredExpHb) {
				
				MNpcCharacterRequiredExp current = (MNpcCharacterRequiredExp)element.Value;

				if (current.m_exp_pattern_id != this.GetMNpcCharacter ().m_exp_pattern_id) {
						continue;
				}


				if (current.required_exp <= this.exp) {

					if (result == null) {

						result = (MNpcCharacterRequiredExp)element.Value;
					} else {

						if (current.required_exp > result.required_exp) {

							result = (MNpcCharacterRequiredExp)element.Value;
						}
					}
				}
			}
			return result;
		}
		
		public int GetSellPrice ()
		{
			// Returns the rarity's sell price times the _lv field, not GetLevel: sell_price 100 at
			// _lv 5 gives 500. Kind and its rarity row must both exist.
			return ((MNpcCharacterRarity)MasterData.npcCharacterRarityHb [Kind.m_rarity_id]).sell_price * this._lv;
		}
		
		/// <summary>
		/// User to get NpcCharacterRequiredExp
		/// </summary>
		/// <returns>The next M npc character exp.</returns>
		public MNpcCharacterRequiredExp GetNextMNpcExp()
		{
			
			MNpcCharacterRequiredExp result = null;
			// Mirrors the lookup above: returns the lowest required_exp strictly above exp in the
			// same pattern. Thresholds 0, 100 and 250 with exp 180 give the 250 row. Returns null
			// once exp reaches the top threshold.
			foreach (DictionaryEntry element in MasterData.npcCharacterRequiredExpHb) {
				
				MNpcCharacterRequiredExp current = (MNpcCharacterRequiredExp)element.Value;
				
				if (current.m_exp_pattern_id != this.GetMNpcCharacter ().m_exp_pattern_id) {
						continue;
				}

				if (current.required_exp > this.exp) {

					if (result == null) {

						result = (MNpcCharacterRequiredExp)element.Value;
					} else {

						if (current.required_exp < result.required_exp) {

							result = (MNpcCharacterRequiredExp)element.Value;
						}
					}
				}
			}
			return result;
		}
		
		
		/// <summary>
		/// User to get NpcCharacterLevel
		/// </summary>
		/// <returns>The level.</returns>
		public int GetLevel ()
		{
			// Returns level 1 when exp is below every threshold of the pattern. The second call
			// repeats the same scan.
			MNpcCharacterRequiredExp asfas = GetMNpcCharacterRequiredExp();

			if (asfas == null) {
				return 1;
			}


			return GetMNpcCharacterRequiredExp().character_level;

		}
		
		/// <summary>
		/// User to get NpcCharacterExperience
		/// </summary>
		/// <returns>The experience.</returns>
		public int GetExperience()
		{
			// Returns the exp earned within the current level: 180 minus the 100 threshold gives
			// 80. Without a matching row, the whole exp is returned.
			MNpcCharacterRequiredExp asfas = GetMNpcCharacterRequiredExp();

			if (asfas == null) {
				return exp;
			}


			return this.exp - this.GetMNpcCharacterRequiredExp().required_exp;
		}
		
		/// <summary>
		/// User to get NpcCharacterNextLevelExperience
		/// </summary>
		/// <returns>The next level experience.</returns>
		public int GetNextLevelExperience()
		{
			// Returns the exp span of the current level, 250 minus 100 giving 150. Both lookups
			// must find a row.
			return this.GetNextMNpcExp().required_exp-this.GetMNpcCharacterRequiredExp().required_exp;
		}
		
		/// <summary>
		/// User to get NpcCharacterMaxLevel
		/// </summary>
		/// <returns>The max level.</returns>
		public int GetMaxLevel()
		{
			// Returns -1 when the kind or its rarity row is missing, otherwise the rarity's
			// max_level.
			int _maxLv = -1;
			
			if (Kind != null)
			{
				MNpcCharacterRarity mNpcCharacterRarity = MasterData.npcCharacterRarityHb[Kind.m_rarity_id] as MNpcCharacterRarity;
				if(mNpcCharacterRarity != null)
				{
					_maxLv =mNpcCharacterRarity.max_level;
				}
			}
			
			return _maxLv;
		}
		
		public int GetStrength()
		{
			return  1*id;
		}
		
		public int GetIntelligence()
		{
			
			return 2*id;
		}
		
		public int GetMental()
		{
		
		    return 3*id;
		}
		
		
		public int GetVital()
		{
			return 4*id;
		}
	}
}
