using System;
 
namespace Game.MasterEntities
{
	// マスタ名		エフェクトトランジションステート
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEffectTransitionState
	{
		#region properties
		/// <summary>
		/// Trigger names are stored together in one string.
		/// </summary>
		public Int32 ID;	// ID
		public string effect_resource_name;	// エフェクト名
		public string trigger_names;	// トリガー名
		public string sound_resource_name;	// 音名
		#endregion
	}
}
