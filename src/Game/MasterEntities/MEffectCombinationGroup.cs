using System;
 
namespace Game.MasterEntities
{
	// マスタ名		エフェクト組み合わせグループ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEffectCombinationGroup
	{
		#region properties
		/// <summary>
		/// Offset, scale and colour are strings and must be parsed by the reader.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 effect_combination_group_id;   // エフェクト組み合わせグループID
		public string effect_resource_name;   // エフェクトリソース名
		public Int32 delay_time;   // 遅延時間
		public string offset;   // 位置補正
		public string scale;   // エフェクトサイズ
		public string file_name;   // シェーダーファイル名
		public string color;   // エフェクト色
		public string shader;   // シェーダー
		public Int32 color_mix_rate;   // 混色割合
		public int effect_info_id;                                        // エフェクト情報ID
		#endregion
	}
}
