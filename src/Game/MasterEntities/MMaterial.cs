using System;
 
namespace Game.MasterEntities
{
	// マスタ名		マテリアルマスター
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MMaterial
	{
		#region properties
		/// <summary>
		/// Key item flag is a real bool here.
		/// </summary>
		public Int32 ID;   // ID
		public string name;   // 素材名
		public string description;   // 説明
		public Int32 m_material_rarity_id;   // マテリアルレアリティID
		public bool is_key;   // キーアイテムフラグ
		public string image_resource_name;   // アイコン画像
		#endregion
	}
}
