using Game.GlobalData;
using Game.MasterEntities;

namespace Game.Api.Model.PlayerSignIn
{
	/// <summary>
	/// An ingredient owned by the player.
	/// </summary>
	public class PlayerIngredient
	{
		public int id;
		public int m_ingredient_id;
		public int amount;
		public object created_at;
		
		public PlayerIngredient ()
		{
		}
		
		/// <summary>
		/// Gets the master ingredient.
		/// </summary>	
		/// <returns>
		/// A <see cref="MIngredient"/>
		/// </returns>
		public MIngredient GetMastIngredient ()
		{
			if (MasterData.ingredientHb != null) 
			{
				// Hashtable indexers return null for a missing key, so an unknown m_ingredient_id
				// yields null, the same as when the table is not loaded.
				return MasterData.ingredientHb [m_ingredient_id] as MIngredient;
			}
			return null;
		}

	}
}
