/*
 * Builds the player's battle-item inventory as a list of dishes. Each player battle item is bound
 * to its master dish data through BEDishDataManager and given its owned amount and slot position,
 * and the finished list is sorted with SortPackageDish. Every call builds a new BEInventory from
 * the current sign-in data.
 */
using System;
using Game.MasterEntities;
using System.Collections.Generic;
using System.Collections;
using Game.Scene;
using Game.Scene.Equipment;
using Game.Api.Model.PlayerSignIn;

namespace Game.BusinessEntities
{
    public class BEInventory
    {

        public List<BEDish> dishes;
        public BEInventory()
        {
          
        }
        public static BEInventory GetPlayerInventory() {

            BEInventory beventory=new BEInventory();
            beventory.dishes = new List<BEDish>();
            foreach(DictionaryEntry de in GlobalData.PlayerData.playerSignInResponseData.player_battle_item_hb) {
                PlayerBattleItem pitem = de.Value as PlayerBattleItem;
                BEDish dish = new BEDish();
                BEDishDataManager.BindDataIntoDish(dish, pitem.m_item_id);
                dish.gainedNumber = pitem.amount;
                // The player record's position is stored on the dish as an int.
                dish.position = (int) pitem.position;
                    
                beventory.dishes.Add(dish);
            }

            beventory.dishes.Sort(new SortPackageDish());
            return beventory;
        }
    }

}
