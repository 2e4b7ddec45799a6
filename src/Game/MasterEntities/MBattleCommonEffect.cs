using System;
 
namespace Game.MasterEntities
{
	// マスタ名		バトル汎用エフェクト
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MBattleCommonEffect
	{
		#region properties
		/// <summary>
		/// Names a generic battle effect resource.
		/// </summary>
		public Int32 ID;	// ID
		public string effect_resource_name;	// エフェクト名
		#endregion
	}
}
