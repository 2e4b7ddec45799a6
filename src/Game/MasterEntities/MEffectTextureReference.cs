using System;
 
namespace Game.MasterEntities
{
	// マスタ名		エフェクトテクスチャ参照
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MEffectTextureReference
	{
		#region properties
		/// <summary>
		/// Maps an effect to the texture it uses.
		/// </summary>
		public Int32 ID;   // ID
		public string effect_resource_name;   // エフェクトリソース名
		public string texture_resource_name;   // テクスチャリソース名
		#endregion
	}
}
