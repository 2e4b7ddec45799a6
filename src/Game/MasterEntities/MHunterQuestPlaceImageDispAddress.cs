 
namespace Game.MasterEntities
{
	// マスタ名		mhunter_questplace_image_disp_address
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MHunterQuestPlaceImageDispAddress
	{
		#region properties
		/// <summary>
		/// Position is stored as fractions of the image size.
		/// </summary>
		public int ID;						// ID
		public float x_rate;				// x_座標割合
		public float y_rate;				// y_座標割合
		#endregion
	}
}
