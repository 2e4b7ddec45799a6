/*
 * One owned weapon as sent at sign-in: stats, level, bonus rows and attached effects. GetMWeapon
 * resolves the master weapon by m_weapon_id through MasterData. GetMWeaponCategoryId goes one step
 * further, through the weapon generate group table, to reach the category ID.
 */
using System.Collections.Generic;
using Game.GlobalData;
using Game.Util;
using Game.MasterEntities;
using Game.Scene;
using Game.Api.Model.BattleResponse.Player;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerWeapon
	{
		public int status;
		public int _character_type;
		public int _vit;
		public int _str;
		public int _max_lv;
		public int id;
		public int m_weapon_id;
		public int _int;
		public int _men;
		public int level;
		public int _character_id;
		public List<PlayerWeaponBonus> bonus;
		public object created_at;
		public int createtime;
		public List<string> attached_effect_detail_description_list;
		public List<BattleAttachedEffect> attached_effect;
		public bool is_favorite;
		
		public MWeapon GetMWeapon()
		{
			return MasterData.GetMWeapon(this.m_weapon_id);
		}
		
		/// <summary>
		/// Returns the M weapon category
		/// </summary>
		/// <returns>
		/// The M weapon category
		/// </returns>
		public int GetMWeaponCategoryId()
		{
			// Returns -1 when the master weapon is missing. Once the weapon exists, its generate
			// group must be in weaponGenerateGroupHb, because the cast result is read without a
			// check.
			int categoryId = -1;
			
			MWeapon weapon = this.GetMWeapon();
			if(weapon != null)
			{
				MWeaponGenerateGroup group = (MWeaponGenerateGroup)MasterData.weaponGenerateGroupHb[weapon.m_weapon_generate_group_id];
				categoryId = group.m_weapon_category_id;
			}
			
			
			return categoryId;
		}
		
		public double GetMastery()
		{
			
			return 5;
		}
		
		public int GetStrength()
		{
			
			return 1;
		}
		
		public int GetIntelligence()
		{
			
			return 2;
		}
		
		public int GetMental()
		{
			
			return 3;
		}
		
		public int GetVital()
		{
			return 4;
		
		}
		
		
		
		public int GetMaxLevel()
		{
			return 1;
		}
		
		
	}
}
