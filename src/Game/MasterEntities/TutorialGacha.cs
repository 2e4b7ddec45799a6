using System;

namespace Game.MasterEntities
{
	// マスタ名		チュートリアルガチャ
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class TutorialGacha
	{
		#region properties
		/// <summary>
		/// A reward the tutorial gacha can give.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 reward_type;   // 報酬種類
		public Int32 reward_id;   // 報酬ID
		public Int32 reward_level;   // レベル
		public Int32 reward_quantity;   // 個数
		public Int32 appearance;   // 出現
		#endregion
	}
}
