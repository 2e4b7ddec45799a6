using System;
 
namespace Game.MasterEntities
{
	// マスタ名		エフェクト組み合わせ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEffectCombination
	{
		#region properties
		/// <summary>
		/// A combined effect built from one combination group.
		/// </summary>
		public Int32 ID;	// ID
		public string new_effect_resource_name;	// 結合後エフェクト名
		public Int32 m_effect_combination_group_id;	// エフェクト組み合わせグループID
		#endregion
	}
}
