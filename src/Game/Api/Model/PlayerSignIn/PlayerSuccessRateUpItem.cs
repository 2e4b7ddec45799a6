/*
 * Owned count of one success-rate-up item. GetMastData resolves its master row by ID and gives
 * null when the ID is absent.
 */
using Game.MasterEntities;
using Game.GlobalData;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerSuccessRateUpItem
	{
		public object created_at;
		public int amount;
		public int id;
		public int m_success_rate_up_item_id;
		
		
		
		public PlayerSuccessRateUpItem ()
		{
		}
		
		public MSuccessRateUpItem GetMastData() {
			return MasterData.successRateUpItemHb[this.m_success_rate_up_item_id] as MSuccessRateUpItem;
		}
	}
}
