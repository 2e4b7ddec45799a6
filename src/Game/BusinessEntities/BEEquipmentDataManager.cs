/*
 * Builds equipment lists for display and crafting by combining two global sources: the player's
 * sign-in data (owned weapons, armor and accessories, materials, new-item flags and level) and the
 * master tables (recipes, weapon generate groups, armor and accessory records, rarities,
 * materials). The recipe listings walk equipmentReceiptHb and drop recipes above the player's
 * level. GetEquipmentToBeProduced and GetEquipmentToBeProducedByType also filter by event window
 * and type, then call BindMasterDataIntoEquipmentToProduce to fill names, rarity, price and stats
 * before setting level 1 and the recipe fields. FetchMaterialRequiredForEquipmentProducing is a
 * separate step that reads equip.type and equip.lv, so those must already be set. The class keeps
 * no state, and every call rereads GlobalData.
 */
using System.Collections.Generic;
using Game.Scene.Equipment;
using Game.MasterEntities;
using Game.Scene;
using Game.Api.Model.PlayerSignIn;
using System.Collections;

namespace Game.BusinessEntities
{
    /// <summary>
    /// A data manager that provide query and sorting for equipment.
    /// </summary>
    public class BEEquipmentDataManager
    {
        public BEEquipmentDataManager()
        {
            
        }



        // detail and manage
        public static List<BEEquipment> GetAllEquipments(EquipmentType type = 0)
        {
            // Type 0 means all kinds: weapons, then armor, then accessories are appended, each
            // group in the enumeration order of its player table. Each entry is rebuilt through
            // EquipmentFromIdAndType from the player record's id and the kind of table it came
            // from.
            List<BEEquipment> list = new List<BEEquipment>();
            if (type == 0 || type == EquipmentType.EquipmentWeapon)
            {
                // Each value in the player weapon table is cast to PlayerWeapon; the armor and
                // accessory loops below do the same with their own record types.
                foreach (DictionaryEntry pwDictionaryEntry in GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb)
                {
                    PlayerWeapon pw = (PlayerWeapon)pwDictionaryEntry.Value;
                    BEEquipment equip = BEEquipment.EquipmentFromIdAndType(pw.id, EquipmentType.EquipmentWeapon);
                    list.Add(equip);
                }
            }

            if (type == 0 || type == EquipmentType.EquipmentArmor)
            {
                foreach (DictionaryEntry pwDictionaryEntry in GlobalData.PlayerData.playerSignInResponseData.player_armor_hb)
                {
                    PlayeArmor pw = (PlayeArmor)pwDictionaryEntry.Value;
                    BEEquipment equip = BEEquipment.EquipmentFromIdAndType(pw.id, EquipmentType.EquipmentArmor);
                    list.Add(equip);
                }
            }

            if (type == 0 || type == EquipmentType.EquipmentAccessory)
            {
                foreach (DictionaryEntry pwDictionaryEntry in GlobalData.PlayerData.playerSignInResponseData.player_accessory_hb)
                {
                    PlayerAccessory pw = (PlayerAccessory)pwDictionaryEntry.Value;
                    BEEquipment equip = BEEquipment.EquipmentFromIdAndType(pw.id, EquipmentType.EquipmentAccessory);
                    list.Add(equip);
                }
            }
            return list;
        }

        public static void BindMasterDataIntoEquipmentToProduce(BEEquipment equip,int mastEquipId,EquipmentType type,int weaponGroupId= -1)
        {
            // These two fields are set for every type value, so a type matching no case below
            // leaves only them filled.
            equip.type = type;
            equip.masterId = mastEquipId;
            // Weapon data comes from a generate group, while armor and accessories read their own
            // master records by mastEquipId.
            switch(type)
            {
            case EquipmentType.EquipmentWeapon:{
                    int groupId = 0;
                    MWeapon mast = GlobalData.MasterData.GetMWeapon(mastEquipId);
                    if(mast == null){
                        MyDebug.Log("could not find mast weapon with id: " + mastEquipId);
                    }
                    // weaponGroupId -1 means the weapon master's own generate group is used. Any
                    // other value picks the group directly, which is how the recipe listings pass
                    // a recipe's m_equipment_id together with mastEquipId 0.
                    if (weaponGroupId == -1) {
                    

                        groupId = mast.m_weapon_generate_group_id;
                    } else {
                        groupId = weaponGroupId;
                    }
                    
                    // For weapons, the name, description, level requirement, category, sex type,
                    // equip type, image and base stats all come from the generate group rather
                    // than the weapon master.
                    MWeaponGenerateGroup mastGroup = (MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[groupId];
                    equip.name = mastGroup.name;
                    equip.description = mastGroup.description;
                    // The group's rarity id is looked up in weaponRarityHb twice, once for
                    // rarity_num here and once for sell_price as the price.
                    equip.rarity = ((MWeaponRarity)GlobalData.MasterData.weaponRarityHb[mastGroup.m_weapon_rarity_id]).rarity_num;
                    equip.selfOrNPCOrCommon = mastGroup.equip_type;
                    equip.price = ((MWeaponRarity)GlobalData.MasterData.weaponRarityHb[mastGroup.m_weapon_rarity_id]).sell_price; // price
                    equip.requiredLevel = mastGroup.can_equip_character_level;
                    equip.weaponCategoryId = mastGroup.m_weapon_category_id;
                    // The category name is resolved through weaponCategoryHb using the same
                    // category id stored on the line above.
                    equip.weaponCategoryName = ((MWeaponCategory)GlobalData.MasterData.weaponCategoryHb[mastGroup.m_weapon_category_id]).name;
                    equip.sexType = mastGroup.sex_type;
                    // Quality is the only field read from the weapon master record, so it stays
                    // unset when GetMWeapon finds nothing for mastEquipId.
                    if(mast != null){
                        equip.quality = GlobalData.MasterData.weaponQualityHb[mast.m_weapon_quality] as MWeaponQuality;
                    }
                 
                    equip.image = mastGroup.image_resource_name;
                  
                    // When the group has no image name, the image falls back to the fixed name
                    // no_img. Armor, accessories and required materials below use the same
                    // fallback.
                    equip.image = mastGroup.image_resource_name != null ? mastGroup.image_resource_name : "no_img";
                    // Weapons and armor take the minimum stat values from their records.
                    equip.intl = mastGroup.int_min;
                    equip.men = mastGroup.men_min;
                    equip.str = mastGroup.str_min;
                    equip.vit = mastGroup.vit_min;
                    equip.equipmentType = EquipmentType.EquipmentWeapon;
            }


                break;
            case EquipmentType.EquipmentArmor:{
                    // Armor fields come straight from the armor master, and its rarity and sell
                    // price come from armorRarityHb keyed by the armor's own rarity id.
                    MArmor mast = GlobalData.MasterData.GetMArmor(mastEquipId);
                    equip.requiredLevel = mast.can_equip_character_level;
                    equip.name = mast.name;
                    equip.sexType = mast.sex_type;
                    equip.description = mast.description;
                    equip.rarity = ((MRarity)GlobalData.MasterData.armorRarityHb[mast.m_armor_rarity_id]).rarity_num;
                    equip.price = ((MRarity)GlobalData.MasterData.armorRarityHb[mast.m_armor_rarity_id]).sell_price;
                    equip.selfOrNPCOrCommon = mast.equip_type;
                    equip.image = mast.image_resource_name != null ? mast.image_resource_name : "no_img";
                    equip.intl = mast.int_min;
                    equip.men = mast.men_min;
                    equip.str = mast.str_min;
                    equip.vit = mast.vit_min;
                    equip.equipmentType = EquipmentType.EquipmentArmor;
            }
                break;
            case EquipmentType.EquipmentAccessory:
                    {
                        // Accessory rarity and price come from accessoryRarityHb, a table separate
                        // from the armor rarity table, although both are read as MRarity.
                        MAccessory mast = GlobalData.MasterData.GetMAccessory(mastEquipId);
                        equip.requiredLevel = mast.can_equip_character_level;
                        equip.name = mast.name;
                        equip.description = mast.description;
                        equip.rarity = ((MRarity)GlobalData.MasterData.accessoryRarityHb[mast.m_accessory_rarity_id]).rarity_num;
                        equip.price = ((MRarity)GlobalData.MasterData.accessoryRarityHb[mast.m_accessory_rarity_id]).sell_price;
                        equip.sexType = mast.sex_type;
                        equip.selfOrNPCOrCommon = GlobalData.MasterData.GetMAccessory(mastEquipId).equip_type;
                        equip.image = mast.image_resource_name != null ? mast.image_resource_name : "no_img";
                        // Up to three unit skills are attached by id. The as casts leave a slot
                        // null when the looked-up value is not an MUnitSkill.
                        equip.accessoryUnitSkill1 = GlobalData.MasterData.unitSkillHb[mast.m_unit_skill_1_id] as MUnitSkill;
                        equip.accessoryUnitSkill2 = GlobalData.MasterData.unitSkillHb[mast.m_unit_skill_2_id] as MUnitSkill;
                        equip.accessoryUnitSkill3 = GlobalData.MasterData.unitSkillHb[mast.m_unit_skill_3_id] as MUnitSkill;
                        // Accessories use their plain stat fields rather than the minimum values
                        // used for weapons and armor.
                        equip.intl = mast.intl;
                        equip.men = mast.men;
                        equip.str = mast.str;
                        equip.vit = mast.vit;
                        equip.equipmentType = EquipmentType.EquipmentAccessory;
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds equip.materials for one recipe, with one BEEquipmentMaterial for each breakdown
        /// row whose m_equipment_receipt_id equals receiptId. A recipe with no matching rows gives
        /// an empty list, and the previous list is replaced in every case.
        /// </summary>
        public static void FetchMaterialRequiredForEquipmentProducing(BEEquipment equip,int receiptId)
        {
            List<BEEquipmentMaterial> materials = new List<BEEquipmentMaterial>();

            foreach (DictionaryEntry dic in GlobalData.MasterData.equipmentReceiptBreakdownHb)
            {
                MEquipmentReceiptBreakdown receiptBreakDown = (MEquipmentReceiptBreakdown)dic.Value;
                if(receiptBreakDown.m_equipment_receipt_id != receiptId)
                {
                    continue;
                } 
                BEEquipmentMaterial m = new BEEquipmentMaterial();

                // This holds the extra material count for the equipment's current type and level.
                // It stays 0 when no level-up rate row matches, and if several rows match, the
                // last one enumerated wins.
                int required_amount_plus_num = 0;
                foreach (DictionaryEntry dic2 in GlobalData.MasterData.equipmentLevelUpSuccessRateHb)
                {
                    MEquipmentLevelUpSuccessRate req = dic2.Value as MEquipmentLevelUpSuccessRate;
                    // The match compares the row's equip_type with equip.type as an int and the
                    // row's level with equip.lv, so both must be set before this call.
                    if (req.equip_type == (int)equip.type && req.level == equip.lv)
                    {
                        required_amount_plus_num = req.material_required_amount_plus_num;
                       
                     }
                    
                }

                
                // Material master data and its rarity give the display fields, while the counts
                // come from the recipe row and the player's stock.
                MMaterial mastMaterial = GlobalData.MasterData.materialHb[receiptBreakDown.m_material_id] as MMaterial;
                if (mastMaterial == null)
                {
                    MyDebug.Log("------"+receiptBreakDown.m_material_id);
                }
                m.name = mastMaterial.name;
                m.description = mastMaterial.description;
                // For example, a required_amount of 5 and a matching level-up row whose plus num
                // is 2 give a requiredNumber of 7.
                m.requiredNumber = receiptBreakDown.required_amount + required_amount_plus_num;
                m.rarity = ((MMaterialRarity)GlobalData.MasterData.materialRarityHb[mastMaterial.m_material_rarity_id]).rarity_num;
                m.image = mastMaterial.image_resource_name != null ? mastMaterial.image_resource_name : "no_img";
                m.IDgetdetail = mastMaterial.ID;
                // The owned amount and player-side ids come from the first player material with
                // this master id. When the player holds none, id, gainedNumber and masterId are
                // not assigned here.
                foreach (DictionaryEntry materialEntry in GlobalData.PlayerData.playerSignInResponseData.player_material_hb)
                {
                    PlayerMaterial playerMaterial = (PlayerMaterial)materialEntry.Value;
                    if (playerMaterial.m_material_id == mastMaterial.ID)
                    {
                        m.id = playerMaterial.id;
                        m.gainedNumber = playerMaterial.amount;
                        m.masterId = playerMaterial.m_material_id;
                        // createdTime is set only when the player record has a created_at value.
                        if (playerMaterial.created_at != null)
                        {
                            m.createdTime = (int)playerMaterial.created_at;
                        }
                        break;
                    }
                }


                materials.Add(m);

            }
            equip.materials = materials;
        }

        /// <summary>
        /// Lists the weapon and armor recipes the player can use now, each as a level 1 BEEquipment
        /// with stats, recipe ids, price and production data loaded, then sorted with
        /// SortForProduce. Accessory recipes and recipes of any other type are dropped.
        /// </summary>
        public static List<BEEquipment> GetEquipmentToBeProduced()
        {
            List<BEEquipment> tobeProduced = new List<BEEquipment>();

            // The player's new-info list is read once and checked for every recipe to set the
            // isNew flag.
            List<PlayerNewInfo> eInfo = GlobalData.PlayerData.playerSignInResponseData.player_new_info;

            // fetch all equipment receipt
            foreach (DictionaryEntry dic in GlobalData.MasterData.equipmentReceiptHb)
            {
                MEquipmentReceipt equipmentReceipt = (MEquipmentReceipt)dic.Value;
                // Recipes whose required_player_rank is above the player's level are skipped
                // before any other work.
                if (equipmentReceipt.required_player_rank > GlobalData.PlayerData.playerSignInResponseData.player._lv)
                {
                    continue;
                }

                BEEquipment equip = new BEEquipment();

                // A recipe is flagged new when the list has a type 1 entry whose master_id equals
                // the recipe ID. A null list flags nothing.
                if (eInfo != null)
                {
                    foreach (PlayerNewInfo eInfo1 in eInfo)
                    {
                        if (equipmentReceipt.ID == eInfo1.master_id && eInfo1.type == 1)
                        {
                            equip.isNew = true;
                            break;
                        }
                    }
                }


                // Only recipes that set both start_at and end_at count as events, and they are
                // kept only while the server time lies inside the window, with both bounds
                // included. For example, if the converted start is 100 and the end is 200, a
                // server time of 200 keeps the recipe and 201 drops it.
                if (!string.IsNullOrEmpty(equipmentReceipt.start_at) && !string.IsNullOrEmpty(equipmentReceipt.end_at)) {
                    int systemTime= Game.GlobalData.PlayerData.GetCurrentSeverTime();
                    if( systemTime < SceneCommon.ConvertDateStringToInt(equipmentReceipt.start_at) ||
                        systemTime > SceneCommon.ConvertDateStringToInt(equipmentReceipt.end_at)){
                        continue;
                    }
                    equip.isEvent = true;
                    if(GlobalData.PlayerData.playerSignInResponseData.player._lv >= equipmentReceipt.required_player_rank){
                        equip.is_during_limited = true;                        
                    }
                }  else {
                    equip.isEvent = false;
                }  

                // Recipes with equipment_type 1 pass the recipe's m_equipment_id as the generate
                // group id and 0 as the master id. All other types pass it as the master id.
                if(equipmentReceipt.equipment_type == 1) { // weapon special process
                    BindMasterDataIntoEquipmentToProduce(equip, 0, 
                        (EquipmentType)equipmentReceipt.equipment_type, 
                        equipmentReceipt.m_equipment_id);
                } else {
                    BindMasterDataIntoEquipmentToProduce(equip, equipmentReceipt.m_equipment_id, 
                        (EquipmentType)equipmentReceipt.equipment_type);
                }

                // Every listed recipe is presented as a level 1 item, whatever level data the
                // master records hold.
                equip.lv = 1;

               
                // Stats are set again from the recipe's m_equipment_id. Inside this switch,
                // continue applies to the enclosing foreach, so accessory recipes leave the loop
                // here before anything is added.
                switch ((EquipmentType)equip.type)
                {
                    case EquipmentType.EquipmentWeapon:
                        // init auto add basic attributes as lv1 equipment
                        equip.str = ((MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[equipmentReceipt.m_equipment_id]).str_min;
                        equip.intl = ((MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[equipmentReceipt.m_equipment_id]).int_min;
                        equip.vit = ((MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[equipmentReceipt.m_equipment_id]).vit_min;
                        equip.men = ((MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[equipmentReceipt.m_equipment_id]).men_min;
                        break;
                    case EquipmentType.EquipmentArmor:
                        equip.str = GlobalData.MasterData.GetMArmor(equipmentReceipt.m_equipment_id).str_min;
                        equip.intl = GlobalData.MasterData.GetMArmor(equipmentReceipt.m_equipment_id).int_min;
                        equip.vit = GlobalData.MasterData.GetMArmor(equipmentReceipt.m_equipment_id).vit_min;
                        equip.men = GlobalData.MasterData.GetMArmor(equipmentReceipt.m_equipment_id).men_min;

                        break;
                    case EquipmentType.EquipmentAccessory:
                        continue;

                }

                // This drops recipes whose type matched none of the cases above.
                if(equip.type != EquipmentType.EquipmentArmor && equip.type != EquipmentType.EquipmentWeapon)
                {
                    continue;
                }

                // The recipe id, the recipe's equipment id and the production price are stored
                // before LoadProduceData runs on the item.
                equip.receiptId = equipmentReceipt.ID;


                equip.receiptEquipId = equipmentReceipt.m_equipment_id;

                equip.productionOrForgePrice = equipmentReceipt.price;

                equip.LoadProduceData();
                tobeProduced.Add(equip);

            }

            // The final order comes from SortForProduce, not from the enumeration order of the
            // recipe table.
            tobeProduced = SortEquipmentList.SortForProduce(tobeProduced);
            return tobeProduced;
        }

        public static List<BEEquipment> GetEquipmentToBeProducedGenre()
        {
            // Returns one recipe for each weaponCategoryId among the recipes within the player's
            // level, with no event-window, type or new-flag handling and no sorting. Which recipe
            // stands for a category depends on the enumeration order of equipmentReceiptHb.
            List<BEEquipment> tobeProduced = new List<BEEquipment>();
            // fetch all equipment receipt
            foreach (DictionaryEntry dic in GlobalData.MasterData.equipmentReceiptHb)
            {
                MEquipmentReceipt equipmentReceipt = (MEquipmentReceipt)dic.Value;
                if (equipmentReceipt.required_player_rank > GlobalData.PlayerData.playerSignInResponseData.player._lv)
                {
                    continue;
                }

                BEEquipment equip = new BEEquipment();

           

                // Binding uses the same type 1 group-id rule as the other listings, so
                // weaponCategoryId is filled from the weapon generate group.
                if(equipmentReceipt.equipment_type == 1) { // weapon special process
                    BindMasterDataIntoEquipmentToProduce(equip, 0, 
                        (EquipmentType)equipmentReceipt.equipment_type, 
                        equipmentReceipt.m_equipment_id);
                } else {
                    BindMasterDataIntoEquipmentToProduce(equip, equipmentReceipt.m_equipment_id, 
                        (EquipmentType)equipmentReceipt.equipment_type);
                }
                    // isNotExist keeps only the first item seen for each weaponCategoryId. Only
                    // the weapon branch of the bind sets that field, so non-weapon recipes all
                    // carry the value the new object starts with and share one slot.
                    if(isNotExist(tobeProduced,equip.weaponCategoryId))
                    {
                        tobeProduced.Add(equip);
                    }
            }
                    
            return tobeProduced;
        }

        public static bool IsExsitDuringEquipment()
        {
             
            // Returns true as soon as one recipe within the player's level has both dates set and
            // the current server time inside its window, with both bounds included. Recipes
            // without both dates are ignored, and an empty table returns false.
            bool isDuring =false;
            foreach (DictionaryEntry dic in GlobalData.MasterData.equipmentReceiptHb)
            {
                MEquipmentReceipt equipmentReceipt = (MEquipmentReceipt)dic.Value;
                if (equipmentReceipt.required_player_rank > GlobalData.PlayerData.playerSignInResponseData.player._lv)
                {
                    continue;
                }

                BEEquipment equip = new BEEquipment();
                
                // The window test matches the one in the listing methods, so a true result here
                // means the event mode of GetEquipmentToBeProducedByType can find a recipe of some
                // type.
                if (!string.IsNullOrEmpty(equipmentReceipt.start_at) && !string.IsNullOrEmpty(equipmentReceipt.end_at)) {
                    int systemTime= Game.GlobalData.PlayerData.GetCurrentSeverTime();
                    if( systemTime < SceneCommon.ConvertDateStringToInt(equipmentReceipt.start_at) ||
                        systemTime > SceneCommon.ConvertDateStringToInt(equipmentReceipt.end_at)){
                        continue;
                    }
                    isDuring=true;
                    break;
                } 
                

            }
            return isDuring;
        }
        /// <summary>
        /// Get all equipment can be produced with type of EquipmentType
        /// </summary>
        /// <returns>
        /// The equipment to be produced by type.
        /// </returns>
        /// <param name='equipmentType'>
        /// Equipment type.
        /// </param>
        public static List<BEEquipment> GetEquipmentToBeProducedByType(EquipmentType equipmentType,int generId,bool IsDuring = false)
        {
            // IsDuring switches between two separate views. When it is true, only event recipes
            // inside their window are listed. When it is false, only recipes with neither date are
            // listed. Recipes with exactly one date are dropped in both modes.
            List<BEEquipment> tobeProduced = new List<BEEquipment>();

            List<PlayerNewInfo> eInfo = GlobalData.PlayerData.playerSignInResponseData.player_new_info;

            // fetch all equipment receipt
            foreach (DictionaryEntry dic in GlobalData.MasterData.equipmentReceiptHb)
            {
                MEquipmentReceipt equipmentReceipt = (MEquipmentReceipt)dic.Value;
                if (equipmentReceipt.required_player_rank > GlobalData.PlayerData.playerSignInResponseData.player._lv)
                {
                    continue;
                }

                BEEquipment equip = new BEEquipment();
                // Recipes of other equipment types are skipped before any new-flag or date checks.
                if (equipmentReceipt.equipment_type != (int)equipmentType)
                {
                    continue;
                }
                // The new flag follows the same rule as in GetEquipmentToBeProduced: a type 1
                // new-info entry whose master_id equals the recipe ID.
                if (eInfo != null)
                {
                    foreach (PlayerNewInfo eInfo1 in eInfo)
                    {
                        if (equipmentReceipt.ID == eInfo1.master_id && eInfo1.type == 1)
                        {
                            equip.isNew = true;
                            break;
                        }
                    }
                }


                // An event recipe is listed only while the server time lies within start_at and
                // end_at, with both bounds included.
                if (!string.IsNullOrEmpty(equipmentReceipt.start_at) && !string.IsNullOrEmpty(equipmentReceipt.end_at)) {
                 
                    // if it is a event equipment check its duration
                    int systemTime= Game.GlobalData.PlayerData.GetCurrentSeverTime();
                    if( systemTime < SceneCommon.ConvertDateStringToInt(equipmentReceipt.start_at) ||
                        systemTime > SceneCommon.ConvertDateStringToInt(equipmentReceipt.end_at)){
                       
                        continue;
                    }
                    equip.isEvent = true;
                    // Each event recipe that reaches this line is inside its window, so it is
                    // marked as limited, and the non-event mode below uses that mark to exclude
                    // it.
                    equip.is_during_limited = true;                        

                }  else if (string.IsNullOrEmpty(equipmentReceipt.start_at) && !string.IsNullOrEmpty(equipmentReceipt.end_at) || string.IsNullOrEmpty(equipmentReceipt.end_at) && !string.IsNullOrEmpty(equipmentReceipt.start_at)) { //only one has value
              
                    // This is reached when exactly one of start_at and end_at is set, and such
                    // recipes are never listed.
                    continue;
                }
                else 
                {
                    equip.isEvent = false;
                    // In event mode, recipes without dates are dropped here.
                    if (IsDuring)
                        continue;
                }

                /*If event equipment exists ,only show event when calling this function */
                if (!IsDuring && equip.is_during_limited)
                    continue;

                if(equipmentReceipt.equipment_type == 1) { // weapon special process
                    BindMasterDataIntoEquipmentToProduce(equip, 0, 
                        (EquipmentType)equipmentReceipt.equipment_type, 
                        equipmentReceipt.m_equipment_id);
                } else {
                    BindMasterDataIntoEquipmentToProduce(equip, equipmentReceipt.m_equipment_id, 
                        (EquipmentType)equipmentReceipt.equipment_type);
                }



                // The generId filter applies only outside event mode, where weapons must have
                // weaponCategoryId equal to generId. In event mode, event weapons of every
                // category are listed.
                if(!IsDuring)
                {
                    if( equipmentType == EquipmentType.EquipmentWeapon && equip.weaponCategoryId != generId){
                        continue;
                    } else if (equipmentType == EquipmentType.EquipmentArmor && equip.equipmentType != EquipmentType.EquipmentArmor) {
                        continue;
                    }
                }
 
                // Listed items start at level 1, the same as in GetEquipmentToBeProduced.
                equip.lv = 1;

                switch ((EquipmentType)equip.type)
                {
                    case EquipmentType.EquipmentWeapon:
                        // init auto add basic attributes as lv1 equipment
                        equip.str = ((MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[equipmentReceipt.m_equipment_id]).str_min;
                        equip.intl = ((MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[equipmentReceipt.m_equipment_id]).int_min;
                        equip.vit = ((MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[equipmentReceipt.m_equipment_id]).vit_min;
                        equip.men = ((MWeaponGenerateGroup)GlobalData.MasterData.weaponGenerateGroupHb[equipmentReceipt.m_equipment_id]).men_min;
                        // The attached effect is looked up with the recipe's m_equipment_id, the
                        // same id used for the stats above. Armor does the same with its own
                        // effect table.
                        equip.attachedEffect = MWeaponAttachedEffect.GetAttachedEffect(equipmentReceipt.m_equipment_id);

                        break;
                    case EquipmentType.EquipmentArmor:
                        equip.str = GlobalData.MasterData.GetMArmor(equipmentReceipt.m_equipment_id).str_min;
                        equip.intl = GlobalData.MasterData.GetMArmor(equipmentReceipt.m_equipment_id).int_min;
                        equip.vit = GlobalData.MasterData.GetMArmor(equipmentReceipt.m_equipment_id).vit_min;
                        equip.men = GlobalData.MasterData.GetMArmor(equipmentReceipt.m_equipment_id).men_min;
                        equip.attachedEffect = MArmorAttachedEffect.GetAttachedEffect(equipmentReceipt.m_equipment_id);
                        break;
                    case EquipmentType.EquipmentAccessory:
                        // Inside the switch, continue applies to the foreach, so accessory recipes
                        // are dropped here.
                        continue;
                         
                }

                // if this weapon is not showed in page, jump over
                if(equip.type != EquipmentType.EquipmentArmor && equip.type != EquipmentType.EquipmentWeapon)
                {
                    continue;
                }

                // The recipe id, the recipe's equipment id and the price are set before
                // LoadProduceData, as in the unfiltered listing.
                equip.receiptId = equipmentReceipt.ID;


                equip.receiptEquipId = equipmentReceipt.m_equipment_id;

                equip.productionOrForgePrice = equipmentReceipt.price;

                equip.LoadProduceData();
                tobeProduced.Add(equip);

            }

            // The result is sorted with SortForProduce, the same ordering GetEquipmentToBeProduced
            // uses.
            tobeProduced = SortEquipmentList.SortForProduce(tobeProduced);
            return tobeProduced;
        }

        /// <summary>
        /// Determines whether no equipment in the list has the specified categoryId.
        /// </summary>
        /// <returns>
        /// <c>true</c> if no equipment in the list has the specified categoryId; otherwise, <c>false</c>.
        /// </returns>
        /// <param name='list'>
        /// The equipment list.
        /// </param>
        /// <param name='categoryId'>
        /// The weapon category identifier.
        /// </param>
        public static bool isNotExist(List<BEEquipment> list,int categoryId)
        {
            if(list.Count == 0)
                return true;
            // This is a linear scan that returns false at the first item with the category.
            // GetEquipmentToBeProducedGenre calls it once per recipe, so the total work grows with
            // recipes times kept items.
            foreach(BEEquipment na in list)
            {
                if(na.weaponCategoryId == categoryId)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
