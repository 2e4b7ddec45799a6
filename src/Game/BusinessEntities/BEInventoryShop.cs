/*
 * Copies inventory shop master data into entities holding ID, inventory type and price. One method
 * looks up a single entry and the other copies the whole table.
 */
using Game.MasterEntities;
using System.Collections.Generic;
using System.Collections;
using Game.Scene;

namespace Game.BusinessEntities
{
	public class BEInventoryShop
	{
		public int ID;
		public int inventory_type;
		public int price;
		public BEInventoryShop (){
		}
		public static BEInventoryShop GetPlayerInventoryShopById(int inventory_type){
            // The argument is used as the key into inventoryShopHb, and the result's
            // inventory_type is copied from the record found, not from the argument.
            MInventoryShop  MInventoryShop = (MInventoryShop)GlobalData.MasterData.inventoryShopHb[inventory_type];
		    return new BEInventoryShop(){
                ID=MInventoryShop.ID,
                price=MInventoryShop.price,
                inventory_type=MInventoryShop.inventory_type};
		}

		public static List<BEInventoryShop> GetPlayerInventoryShop(){

			 // Creates one entity per master record, in the table's enumeration order, with no
			 // filtering.
			 List<BEInventoryShop> BEShops= new List<BEInventoryShop>();
			  foreach (DictionaryEntry dic in GlobalData.MasterData.inventoryShopHb)
	         {
	               MInventoryShop  MInventoryShop = dic.Value as MInventoryShop;
			       BEInventoryShop BEShop= new BEInventoryShop();
			       BEShop.ID=MInventoryShop.ID;
			       BEShop.price=MInventoryShop.price;
			       BEShop.inventory_type=MInventoryShop.inventory_type;
			       BEShops.Add(BEShop);
	         }
			 return BEShops;
			               
		}
	}
}
