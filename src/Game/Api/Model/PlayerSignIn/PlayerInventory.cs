using System;
using Game.MasterEntities;
using Game.GlobalData;
using Game.BusinessEntities;
using Game.Scene;

namespace Game.Api.Model.PlayerSignIn
{
	/// <summary>
	/// Player inventory.
	/// </summary>
	public class PlayerInventory
	{

		public object created_at;
		public int amount;

		//ID
		public int m_inventory_limit_id;
		public int id;
		public int _total_amount;
		public int _inventory_type;
		
		public PlayerInventory ()
		{
		}

		/// <summary>
		/// GetMast method
		/// </summary>	
		/// <returns>
		/// A <see cref="MInventory"/>
		/// </returns>
		public MInventory GetMast ()
		{
			// There is no null check here, so this throws if inventoryHb is not loaded or the id
			// is missing from it.
			return (MInventory)MasterData.inventoryHb [m_inventory_limit_id];
		}
		
		private int getPriceByInventoryType(int expand_type)
		{
			BEInventoryShop entity = BEInventoryShop.GetPlayerInventoryShopById(expand_type);
			// 500 coins is the price used when no shop entry exists for this expand type.
			int price = 500;
			if(entity != null)
			{
				price = entity.price;
			}
			return price;
		}

		/// <summary>
		/// canExpand method
		/// </summary>	
		/// <param name="expand_type">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <returns>
		/// A <see cref="ExtensionStatus"/>
		/// </returns>
		public ExtensionStatus CanExpand(int expand_type)
		{
			ExtensionStatus result = ExtensionStatus.OK;
			if(PlayerData.playerSignInResponseData.player.coin < getPriceByInventoryType(expand_type))
			{
				result = ExtensionStatus.CoinNotEnough; 
			}
			else if(this.GetMast().purchaseable_count_limit <= this.amount)
			{
				result = ExtensionStatus.AlreadyMAX;
			}
			return result;
		}

		/// <summary>
		/// Returns the added count
		/// </summary>
		/// <returns>
		/// The added count.
		/// </returns>
		public int GetAddedCount()
		{
			return this.GetMast().added_size;
		}
		
	}
}
