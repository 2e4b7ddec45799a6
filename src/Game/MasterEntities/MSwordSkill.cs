using System;
 
namespace Game.MasterEntities
{
	// マスタ名		ソードスキル
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
    /// ゲーム起動時にマスタテーブルからロードするように
    /// </summary>

	public class MSwordSkill
	{
		#region properties
		/// <summary>
		/// Resources for one sword skill: motion, effects, background, sound and voice.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // ソードスキル名
		public string description;   // 説明
		public Int32 power;   // 威力
		public string motion_resource_name;   // モーション
		public string effect_resource_name;   // メインエフェクト
		public string animation_resoure_name;   // PrefabName
		public string background_resource_name;   // BGI用背景表示情報と画像
		public string sound_resource_name;   // ソードスキルSE
		public string character_voice_resource_name;   // キャラクター詠唱音
		public string specal_effect_name;
		#endregion
	}
}
