using System;
 
namespace Game.MasterEntities
{
	// マスタ名		武器キャラアバター
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// 主にヒーローの構え姿勢を決められる仕組み。
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHeroWeaponAvatar
	{
		#region properties
		/// <summary>
		/// Pairs a weapon avatar with its motion, effects and sounds, chosen per weapon through the
		/// avatar pattern ID.
		/// </summary>
		public Int32 ID;   // ID
		public string description;   // 説明
		public string weapon_avatar_resource_name;   // 武器Avatar
		public string motion_resource_name;   // モーション
		public string attack_effect_resource_name;   // 攻撃エフェクト
		public string attackside_effect_resource_name;   // 攻撃構えエフェクト
		public string attack_sound_resource_name;   // 攻撃SE
		public string sword_skill_effect_resource_name;	// ソードスキルエフェクト
		public string sword_skill_sound_resource_name;	// ソードスキルSE
		/// <summary>
		/// Attack distance is stored as a type code, not a distance value.
		/// </summary>
		public Int32 attack_distance_type;   // 攻撃距離種別
	
		#endregion
	}
}
