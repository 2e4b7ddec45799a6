using System;

namespace Game.MasterEntities
{
	// マスタ名		ユニットスキルカットイン
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MUnitSkillCutin
	{
		#region properties
		/// <summary>
		/// Cut-in shown for a unit skill.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 名前
		public string effect_resource_name;   // エフェクト
		public Int32 m_unit_skill_id;   // ユニットスキルID
		#endregion
	}
}
