/*
 * Owned count of one quality-up item, with a cached lookup of its master material row.
 */
using Game.MasterEntities;
using Game.GlobalData;

namespace Game.Api.Model.PlayerSignIn
{
	public class PlayerQualityUpItem
	{

		public object created_at;
		public int amount;
		public int m_quality_up_item_id;
		public int id;
		
		private MQualityUpMaterial masterData;

		public PlayerQualityUpItem ()
		{
		}
		
		/// <summary>
		/// Looks the row up once and keeps it. A null result is not kept, so a missing ID is looked
		/// up again on every call.
		/// </summary>
		public MQualityUpMaterial GetMasterData(){
			if(this.masterData == null){
				this.masterData = MasterData.qualityUpMaterialHb[this.m_quality_up_item_id] as MQualityUpMaterial;
			}

			return this.masterData;
		}
	}
}
