using System;
 
namespace Game.MasterEntities
{
	// マスタ名		属性
	//   用途	攻撃優劣判定で使用する
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// 攻撃優劣判定で使用する
    /// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MElemental
	{
		#region properties
		public Int32 ID;   // ID
		public string name;   // 属性名
		/// <summary>
		/// Each element names a single element it is strong against.
		/// </summary>
		public Int32 strong_elemental_id;   // 属性相性が強い属性ID
		public float strong_effect_change_rate;   // 相性が強い時の効果増減率
		#endregion
	}
}
