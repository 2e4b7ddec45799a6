/*
 * Converts the player's owned items, held in the sign-in response tables, into BEEquipmentItem and
 * BEEquipmentMaterial entries. The single-id getters copy one record with its whole amount. The
 * GetAll methods walk an entire table and, when needStack is true and BEDish.STACK_LIMIT is
 * positive, split each record's amount into entries no larger than that limit. Success-rate items,
 * quality items and materials are sorted before return, while quest key items come back in table
 * order. Every method reads PlayerData.playerSignInResponseData, so sign-in data has to be loaded
 * before any call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.PlayerSignIn;
using Game.Language;
using Game.GlobalData;
using Game.MasterEntities;

namespace Game.BusinessEntities
{
    public class BEItemManager
    {
        public BEItemManager()
        {
        }

        /// <summary>
        /// Copies the record for id with its full amount as gainedNumber and a requiredNumber of 1.
        /// The name, image, description and success rate come from the item's master data.
        /// </summary>
        static public BEEquipmentItem GetForgeItemWithId(int id)
        {
            PlayerSuccessRateUpItem item = PlayerData.playerSignInResponseData.player_success_rate_up_item_hb[id] as PlayerSuccessRateUpItem;
            BEEquipmentItem beEquipItem = new BEEquipmentItem();

            beEquipItem.id = item.id;
            beEquipItem.requiredNumber = 1;
            beEquipItem.gainedNumber = item.amount;
            beEquipItem.masterId = item.m_success_rate_up_item_id;
            beEquipItem.name = item.GetMastData().name;
            beEquipItem.image = item.GetMastData().image_resource_name;
            beEquipItem.description = item.GetMastData().description;
            beEquipItem.successRate = item.GetMastData().level_up_success_rate;
            // When created_at is null, createdTime keeps its default value.
            if (item.created_at!=null){
                beEquipItem.createdTime= (int)item.created_at;
            }
            
            return beEquipItem;

        }

        /// <summary>
        /// Splits each amount into stack-sized entries. With STACK_LIMIT 99 and an amount of 250,
        /// it adds entries of 99, 99 and 52. With needStack false or a limit of 0 or less, it adds
        /// one entry of 250. Records with an amount of 0 or less add nothing.
        /// </summary>
        static public List<BEEquipmentItem> GetAllForgeSucceesRateUpItems(bool needStack=true)
        {


            List<BEEquipmentItem> allItems = new List<BEEquipmentItem>();
            foreach (DictionaryEntry item in PlayerData.playerSignInResponseData.player_success_rate_up_item_hb)
            {


                PlayerSuccessRateUpItem playerPskillItem = item.Value as PlayerSuccessRateUpItem;
                int allAmount = playerPskillItem.amount;
                // Each pass subtracts a gainedNumber of at least 1, because allAmount is positive
                // here, so the loop always ends.
                while (allAmount > 0)
                {
                    BEEquipmentItem beEquipItem = new BEEquipmentItem();

                    beEquipItem.id = playerPskillItem.id;
                    beEquipItem.requiredNumber = 1;
                    if (BEDish.STACK_LIMIT > 0 && needStack && allAmount> BEDish.STACK_LIMIT)
                    {
                        beEquipItem.gainedNumber = BEDish.STACK_LIMIT;
                    }
                    else {
                        beEquipItem.gainedNumber = allAmount;  
                    }

                    beEquipItem.masterId = playerPskillItem.m_success_rate_up_item_id;
                    beEquipItem.name = playerPskillItem.GetMastData().name;
                    beEquipItem.image = playerPskillItem.GetMastData().image_resource_name;
                    beEquipItem.description = playerPskillItem.GetMastData().description;
                    beEquipItem.successRate = playerPskillItem.GetMastData().level_up_success_rate;
                    if (playerPskillItem.created_at != null)
                    {
                        beEquipItem.createdTime = (int)playerPskillItem.created_at;
                    }
                    
                    allItems.Add(beEquipItem);
                    allAmount -= beEquipItem.gainedNumber;
                }
                
                
            }
            
            // List.Sort uses BEEquipmentItem's default comparer, so the type must be comparable or
            // Sort throws InvalidOperationException.
            allItems.Sort();
            return allItems;
        }

        /// <summary>
        /// Same copy as the success-rate getter, but it reads the quality-up table and its master
        /// data, and sets qualityUpType in place of the success rate.
        /// </summary>
        static public BEEquipmentItem GetQualityLevelUpItemWithId(int id)
        {
            PlayerQualityUpItem item = PlayerData.playerSignInResponseData.player_quality_up_item_hb[id] as PlayerQualityUpItem;
            BEEquipmentItem beEquipItem = new BEEquipmentItem();
            beEquipItem.id = item.id;
            beEquipItem.requiredNumber = 1;
            beEquipItem.gainedNumber = item.amount;
            beEquipItem.masterId = item.m_quality_up_item_id;
            beEquipItem.name = item.GetMasterData().name;
            beEquipItem.image = item.GetMasterData().image_resource_name;
            beEquipItem.description = item.GetMasterData().description;
            beEquipItem.qualityUpType = item.GetMasterData().quality_up_type;
            if (item.created_at != null)
            {
                beEquipItem.createdTime = (int)item.created_at;
            }

            return beEquipItem;

        }
      
        
        /// <summary>
        /// Entries here take their id, name and description from the master quest key item rather
        /// than the player record. They leave requiredNumber and masterId unset, and the list is
        /// returned unsorted.
        /// </summary>
        static public List<BEEquipmentItem> GetAllPlayerQuestkeyItem(bool needStack=true)
        {


            List<BEEquipmentItem> allItems = new List<BEEquipmentItem>();
            foreach (DictionaryEntry item in GlobalData.PlayerData.playerSignInResponseData.player_quest_key_item_hb)
            {


                Game.Api.Model.PlayerSignIn.PlayerQuestkeyItem playerQuestkeyItem = item.Value as Game.Api.Model.PlayerSignIn.PlayerQuestkeyItem;
                // Looked up once per record outside the loop and shared by all the entries split
                // from it. The as cast leaves it null when the master entry is not an
                // MQuestKeyItem.
                MQuestKeyItem mQuestkeyItem = GlobalData.MasterData.questKeyItemHb[playerQuestkeyItem.m_quest_key_item_id] as MQuestKeyItem;
                int allAmount = playerQuestkeyItem.amount;
                while (allAmount > 0)
                {
                    BEEquipmentItem beEquipItem = new BEEquipmentItem();

                    if (BEDish.STACK_LIMIT > 0 && needStack && allAmount > BEDish.STACK_LIMIT)
                    {
                        beEquipItem.gainedNumber = BEDish.STACK_LIMIT;
                    }
                    else
                    {
                        beEquipItem.gainedNumber = allAmount;
                    }
                    
                    beEquipItem.name = mQuestkeyItem.name;
                    beEquipItem.description = mQuestkeyItem.description;
                    beEquipItem.id = mQuestkeyItem.ID;
                    // Every quest key entry gets the same fixed image resource name.
                    beEquipItem.image = "860001";

                    allAmount -= beEquipItem.gainedNumber;
                    allItems.Add(beEquipItem);

                }
                

            }
            return allItems;

        
        }

        /// <summary>
        /// Splits amounts the same way as GetAllForgeSucceesRateUpItems, and copies qualityUpType
        /// from the master data of each record.
        /// </summary>
        static public List<BEEquipmentItem> GetAllQualityLevelUpItems(bool needStack = true)
        {



            List<BEEquipmentItem> allItems = new List<BEEquipmentItem>();
            foreach (DictionaryEntry item in PlayerData.playerSignInResponseData.player_quality_up_item_hb)
            {
                PlayerQualityUpItem playerPskillItem = item.Value as PlayerQualityUpItem;
                int allAmount = playerPskillItem.amount;
                while (allAmount > 0)
                {

                    BEEquipmentItem beEquipItem = new BEEquipmentItem();

                    beEquipItem.id = playerPskillItem.id;
                    beEquipItem.requiredNumber = 1;
                    if (BEDish.STACK_LIMIT > 0 && needStack && allAmount > BEDish.STACK_LIMIT)
                    {
                        beEquipItem.gainedNumber = BEDish.STACK_LIMIT;
                    }
                    else
                    {
                        beEquipItem.gainedNumber = allAmount;
                    }
                    beEquipItem.masterId = playerPskillItem.m_quality_up_item_id;
                    beEquipItem.name = playerPskillItem.GetMasterData().name;
                    beEquipItem.image = playerPskillItem.GetMasterData().image_resource_name;
                    beEquipItem.description = playerPskillItem.GetMasterData().description;
                    beEquipItem.qualityUpType = playerPskillItem.GetMasterData().quality_up_type;
                    if (playerPskillItem.created_at != null)
                    {
                        beEquipItem.createdTime = (int)playerPskillItem.created_at;
                    }
                    allItems.Add(beEquipItem);
                    allAmount -= beEquipItem.gainedNumber;

                }

            }

            allItems.Sort();
            return allItems;

        
        }

        /// <summary>
        /// Uses a direct cast, so a stored value of another type throws InvalidCastException
        /// instead of becoming null. The conversion itself is left to MaterialFromPlayerMaterial.
        /// </summary>
        static public BEEquipmentMaterial GetMaterialOfId(int id)
        {
            PlayerMaterial item = (PlayerMaterial)PlayerData.playerSignInResponseData.player_material_hb[id];
            return BEEquipmentMaterial.MaterialFromPlayerMaterial(item);

        }

        static public List<BEEquipmentMaterial> GetAllMaterials(bool needStack = true)
        {

            List<BEEquipmentMaterial> allMaterials = new List<BEEquipmentMaterial>();

            foreach (DictionaryEntry item in PlayerData.playerSignInResponseData.player_material_hb)
            {
                PlayerMaterial playerMaterial = item.Value as PlayerMaterial;
               int allAmount = playerMaterial.amount;
                while (allAmount > 0)
                {
                    // Each split entry is a fresh conversion of the same record, and its
                    // gainedNumber is then replaced by the chunk size.
                    BEEquipmentMaterial equipMaterial = BEEquipmentMaterial.MaterialFromPlayerMaterial(playerMaterial);

                    if (needStack && BEDish.STACK_LIMIT > 0 && allAmount > BEDish.STACK_LIMIT)
                    {
                        equipMaterial.gainedNumber = BEDish.STACK_LIMIT;
                    }
                    else
                    {
                        equipMaterial.gainedNumber = allAmount;
                    }
                    

                    allMaterials.Add(equipMaterial);

                    allAmount -= equipMaterial.gainedNumber;
                }
            }
               
            // Sorted with BEEquipmentMaterial's default comparer, like the item lists.
            allMaterials.Sort();
            return allMaterials;
        }


    }
}
