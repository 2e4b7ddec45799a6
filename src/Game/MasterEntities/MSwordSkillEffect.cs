using System;

namespace Game.MasterEntities
{
	// マスタ名		ソードスキルエフェクト
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MSwordSkillEffect
	{
		#region properties
		/// <summary>
		/// One action of a sword skill motion: its quake, effect placement, flash and voice.
		/// </summary>
		public Int32 ID;   // ID
		public string m_sword_skill_motion_resource_name;   // モーション
		public Int32 action_number;   // アクションナンバー
		public Int32 quake_id;   // 揺れID
		public bool is_motion_set;   // モーション設定
		public string effect_angle;   // エフェクト角度
		public string effect_position;   // エフェクト位置
		public string flash_color;   // フラッシュ色 ("0": 白)
		public string character_voice_resource_name;   // ボイス
		#endregion
	}
}
