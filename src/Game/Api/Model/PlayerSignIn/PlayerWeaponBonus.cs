/*
 * One generated bonus on a player weapon, with its value and a grade image name chosen through the
 * master bonus's category.
 */
using Game.MasterEntities;
using System.Collections;
using Game.GlobalData;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerWeaponBonus
	{
		public int m_weapon_generate_bonus_id;
		public double bonus_value;
		public int player_weapon_id;
		public int id;
		public int m_weapon_id;
		public string description;
		public string weapon_grade_image;
		
		
		
		public PlayerWeaponBonus ()
		{
		}
		
		public MWeaponGenerateBounus GetMastBonus()
		{
			return MasterData.weaponGenerateBonusHb[this.m_weapon_generate_bonus_id] as MWeaponGenerateBounus;
		}
		
		/// <summary>
		/// Sets weapon_grade_image from a rank row in the same category whose inclusive min–max
		/// range holds bonus_value, compared as float; for example, 0.15 fits a 0.1 to 0.2 row.
		/// With several matches, the last one in Hashtable order wins. No match leaves the field
		/// unchanged.
		/// </summary>
		public void SetWeaponBonusGradeImage() {
			MWeaponGenerateBounus mWeaponGenerateBonus = this.GetMastBonus ();
			Hashtable weaponRankMap = GlobalData.MasterData.weaponGenerateBonusRankHb;
			foreach(MWeaponGenerateBounusRank mWeaponGenerateBounusRank in weaponRankMap.Values) {

				if((mWeaponGenerateBonus.bonus_category == mWeaponGenerateBounusRank.bonus_category) && 
				   ((float)this.bonus_value <= mWeaponGenerateBounusRank.bonus_max_rate) && 
				   ((float)this.bonus_value >= mWeaponGenerateBounusRank.bonus_min_rate)) {
					this.weapon_grade_image = Utils.subString(mWeaponGenerateBounusRank.image_resource_name);
				}
			}
			return;
		}
	}
}
