using System;
 
namespace Game.MasterEntities
{
	// マスタ名		ソードスキルカットイン
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MSwordSkillCutin
	{
		#region properties
		/// <summary>
		/// Cut-in for a pair of characters under one sword skill.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 action_number;   // アクションナンバー
		public Int32 character1_id;   // キャラクター1 ID
		public Int32 character2_id;   // キャラクター2 ID
		public string effect_resource_name;   // エフェクト
		public Int32 m_sword_skill_id;   // ソードスキルID
		#endregion
	}
}
