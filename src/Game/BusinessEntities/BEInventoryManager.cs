/*
 * Finds the player's inventory-capacity record for one inventory type by scanning
 * player_inventory_hb. Each public getter passes its own fixed type code, from 1 to 4.
 */
using Game.MasterEntities;
using Game.Api.Model.PlayerSignIn;
using System.Collections;

namespace Game.BusinessEntities
{
    public class BEInventoryManager
    {
        public BEInventoryManager()
        {
        }

        /// <summary>
        /// Returns the first record whose _inventory_type equals type, so callers get null when the
        /// player has no record of that type. If several records share a type, enumeration order
        /// decides which one is returned.
        /// </summary>
        private static PlayerInventory GetInventoryCountForType(int type){
            foreach (DictionaryEntry CharacterCountDictionary in GlobalData.PlayerData.playerSignInResponseData.player_inventory_hb)
            {
                PlayerInventory CharacterCount = CharacterCountDictionary.Value as PlayerInventory;

                if (CharacterCount._inventory_type == type)
                {
                    return CharacterCount;
                }
            }
            return null;
        }

        public static PlayerInventory GetNPCCharacterInventoryCount()
        {
            // Inventory type code 1.
            return GetInventoryCountForType(1);
        }

        public static PlayerInventory GetEquipmentInventoryCount()
        {
            // Inventory type code 2.
            return GetInventoryCountForType(2);
        }

        public static PlayerInventory GetItemInventoryCount()
        {


            // Inventory type code 3.
            return GetInventoryCountForType(3);
        }

        public static PlayerInventory GetMeterialInventoryCount()
        {
            // Inventory type code 4.
            return GetInventoryCountForType(4);
        }


    }

}
