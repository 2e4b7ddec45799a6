using System;
 
namespace Game.MasterEntities
{
	// マスタ名		武器生成グループ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MWeaponGenerateGroup
	{
		#region properties
		/// <summary>
		/// Shared base for generated weapons: minimum stats, category, rarity, equip rules and the
		/// avatar pattern.
		/// </summary>
		public Int32 ID;						// ID
		public string name;						// 名称
		public Int32 m_weapon_category_id;		// 武器カテゴリーID
		public string description;				// 説明
		public Int32 m_weapon_rarity_id;		// 武器レアリティID
		public Int32 str_min;					// STR最小値
		public Int32 vit_min;					// VIT最小値
		public Int32 int_min;					// INT最小値
		public Int32 men_min;					// MEN最小値
		public Int32 equip_type;				// 装備種別
		public Int32 can_equip_character_level;	// 装備可能キャラレベル
		public string image_resource_name;		// アイテムアイコン		
		public int sex_type;					// 性別
        /// <summary>
        /// Refers to the hero weapon avatar row used for stance and effects.
        /// </summary>
        public int m_hero_weapon_avatar_pattern_id;				// avatarname
		#endregion
	}
}
