using System;
 
namespace Game.MasterEntities
{
	// マスタ名		武器強化
	//   ゲーム起動時にマスタテーブルからロードするように
	/// <summary>
	/// ゲーム起動時にマスタテーブルからロードするように
	/// </summary>

	public class MWeaponEvolve
	{
		#region properties
		/// <summary>
		/// Maps one weapon ID to the weapon it becomes after enhancement.
		/// </summary>
		public Int32 ID;   // ID
		public Int32 m_before_weapon_id;   // 強化前武器ID
		public Int32 m_after_weapon_id;   // 強化後武器ID
		#endregion
	}
}
