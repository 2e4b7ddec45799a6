using System;
 
namespace Game.MasterEntities
{
	// マスタ名		アイテム効果
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MItemEffect
	{
		#region properties
		/// <summary>
		/// Maps an item effect ID to its effect resource.
		/// </summary>
		public Int32 ID;	// ID
		public string effect_resource_name;	// エフェクトリソース名
		#endregion
	}
}
