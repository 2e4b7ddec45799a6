using Game.GlobalData;
using Game.MasterEntities;

namespace Game.Api.Model.PlayerSignIn
{
	/// <summary>
	/// A material owned by the player.
	/// </summary>
	public class PlayerMaterial
	{
		public int id;
		public int m_material_id;
		public int amount;
		public object created_at;
		
		public PlayerMaterial ()
		{
		}
		
		/// <summary>
		/// Gets the master material.
		/// </summary>	
		/// <returns>
		/// A <see cref="MMaterial"/>
		/// </returns>
		public MMaterial GetMastMaterial ()
		{
			if (MasterData.materialHb != null) 
			{
				// An id missing from the table gives null, the same as when the table is not
				// loaded.
				return MasterData.materialHb [m_material_id] as MMaterial;
			}
			return null;
		}

	}
}
