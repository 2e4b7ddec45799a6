using System;
 
namespace Game.MasterEntities
{
	// マスタ名		エフェクト情報
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEffectInfo
	{
		#region properties
		/// <summary>
		/// Holds three single trigger slots plus a combined string; is_combination is an int flag.
		/// </summary>
		public Int32 ID;   // ID
		public string effect_resource_name;   // エフェクトリソース名
		public string trigger_name_1;   // トリガー名1 
		public string trigger_name_2;   // トリガー名2
		public string trigger_name_3;   // トリガー名3
		public string sound_resource_name;   // 音名
		public string trigger_names;   // トリガー名
		public string offset;   // プレハブのオフセット
		public Int32 is_combination;   // 	is_combination
		#endregion
	}
}
