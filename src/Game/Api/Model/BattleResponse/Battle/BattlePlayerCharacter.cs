/*
 * Player-side unit from the battle response. It adds level, rarity, appearance, awakening, leader
 * skill and unlimited bonus fields to the shared unit. It defines no methods of its own, so
 * preparing it runs only the shared weapon pass.
 */
using System.Collections.Generic;
using Game.GlobalData;

using Game.Api.Model.BattleResponse.Player;
using Game.Api.Model.BattleResponse.Param;

namespace Game.Api.Model.BattleResponse.Battle
{
	public class BattlePlayerCharacter : BattleCharacterOrMonster
	{
		public int lv;

		/**剣スキル強さ補正値*/
		public double sword_skill_power_rate;
		public BattleRarity rarity;

		public int sex;

		public int weapon_category_level;
		
		/**モーション*/
		public string motion_resource_name;
		/**アバター画像*/
		public string avatar_resource_name;
		/**武器アバター画像*/
		public string weapon_avatar_resource_name;
		
		/**武カテゴリーＩＤ*/
		public int m_weapon_category_id;
		
		/**フレンド要素追加*/
		public bool is_friend;
		
		/**主人公かどうか*/
		public bool is_hero;
		
		/**アバター形式（輝技アイコンが表示されるのは３）*/
		public int avatar_type;
		
		/**アンリミ回数*/
		public int unlimited_num;
		/**アンリミ補正INT*/
		public int unlimited_plus_int;
		/**アンリミ補正STR*/
		public int unlimited_plus_str;
		/**アンリミ補正HP*/
		public int unlimited_plus_hp;
		/**アンリミ補正MEN*/
		public int unlimited_plus_men;
		/**アンリミ補正VIT*/
		public int unlimited_plus_vit;
		
		public int m_leader_skill_id;//リーダースキルID
		
		public int rarity_num;//レアリティ
		public int awaked_num;//覚醒数
		
		public List<BattleMAttachedEffectDetail> attached_effect;
		
		public int _max_weapon_category_level;
		public int character_max_level;
		public int character_cost;
		public int base_rarity;
		public int max_rarity;
		
		/// <summary>
		/// Defaults to -1, so a response that omits it can be told apart from type 0.
		/// </summary>
		public int character_type_id = -1;
		
		public int world_id;
	}
}
