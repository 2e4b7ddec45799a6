/*
 * Represents one player weapon, armor or accessory for display, built by
 * EquipmentFromPlayerEquipmentAndType from a sign-in inventory record after BEEquipmentDataManager
 * binds the master fields. It merges bonus and attached-effect descriptions into newline-joined
 * text and resolves the holding character lazily. It also previews quality-up (evolve) results and
 * next-level stats by interpolating linearly between master minimum and maximum stats.
 * LoadForgeData and LoadProduceData locate an equipment receipt and pass this object to
 * BEEquipmentDataManager for its materials, which checkIngredientsEnough then reads. Records are
 * read from player_weapon_hb, player_armor_hb and player_accessory_hb keyed by the player-side id.
 */
namespace Game.BusinessEntities
{
using Api.Model.BattleResponse.Player;
using Api.Model.PlayerSignIn;
using GlobalData;
using LitJson;
using MasterEntities;
using System.Collections;
using System.Collections.Generic;
using Game.Scene;

public class BEEquipment : BEBusinessEntity
{
    /// <summary>
    /// -1 means no holder; GetHolder returns null for it even after a lookup.
    /// </summary>
    public int holderId = -1;
    public string weaponCategoryName;
    /// <summary>
    /// Cache of newline-joined bonus and effect text, rebuilt from scratch by
    /// GetAdditionalDescription and by the factory.
    /// </summary>
    private string additionallyEffectAndBonus;
    public MUnitSkill accessoryUnitSkill1;
    public MUnitSkill accessoryUnitSkill2;
    public MUnitSkill accessoryUnitSkill3;
    public bool isNew;
    public bool isEvent;
    public string start_at;
    public string end_at;
    public bool is_favorite;
    public bool is_during_limited;

    public EquipmentType equipmentType;
    public string image = "no_img";
    public string leftHandImg;
    public string rightHandImg;
    public int selfOrNPCOrCommon;
    public int sexType;
    /// <summary>
    /// Cache for GetQualityUpEvolveId: 0 means not yet searched, -1 means no evolve row starts from
    /// this weapon, and any other value is that row's ID.
    /// </summary>
    private int qualityUpEvolveId = 0;

    public bool isNPC;
    /// <summary>
    /// Filled lazily by GetHolder and kept for later calls.
    /// </summary>
    public BEPlayerCharacterInfo holder;
    /// <summary>
    /// Set when the record's status is 0; when true, GetHolder skips the character lookup.
    /// </summary>
    public bool noHolder = false;
    public List<PlayerWeaponBonus> bonus;
    public List<BattleAttachedEffect> attachedEffect;

    public int weaponCategoryId;
    public MWeaponQuality quality;
    public int lv;
    public int maxLv;
    public int str;
    public int intl;
    public int vit;
    public int men;
    public int requiredLevel;
    public int price;

    /// <summary>
    /// Every type-dependent branch in this class reads this field rather than equipmentType.
    /// </summary>
    public EquipmentType type;

    /// <summary>
    /// checkIngredientsEnough iterates this list, so it must be non-null before that call;
    /// LoadProduceData and LoadForgeData hand this object to the material fetch.
    /// </summary>
    public List<BEEquipmentMaterial> materials;
    public int productionOrForgePrice;
    /// <summary>
    /// LoadForgeData sets this to -1 when no receipt matches.
    /// </summary>
    public int receiptId;
    public int receiptEquipId;

    

    /// <summary>
    /// Rebuilds the description from the bonus list, then from the attached-effect descriptions of
    /// the player record with this id in the table for type. Parts are joined by newlines with no
    /// trailing one: bonus "A" and effects "B","C" give "A\nB\nC". For any other type only bonus
    /// text is returned, and an empty result is the empty string.
    /// </summary>
    public string GetAdditionalDescription()
    {
        additionallyEffectAndBonus = string.Empty;
        if (bonus != null)
        {
            foreach (var i in bonus)
            {
                if (additionallyEffectAndBonus.Length == 0)
                    additionallyEffectAndBonus = i.description;
                else
                    additionallyEffectAndBonus += "\n" + i.description;
            }
        }
        switch (type)
        {
		case EquipmentType.EquipmentWeapon:
                // The player record is read again here, so id must be a key of the table for this
                // type.
                var playerWeapon = GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb[this.id] as PlayerWeapon;
                if (playerWeapon.attached_effect_detail_description_list != null)
                {
                    foreach (var i in playerWeapon.attached_effect_detail_description_list)
                    {
                        if (additionallyEffectAndBonus.Length == 0)
                            additionallyEffectAndBonus = i;
                        else
                            additionallyEffectAndBonus += "\n" + i;
                    }
                }
                break;
		case EquipmentType.EquipmentArmor:
                var playerArmor = GlobalData.PlayerData.playerSignInResponseData.player_armor_hb[this.id] as PlayeArmor;
                if (playerArmor.attached_effect_detail_description_list != null)
                {
                    foreach (var i in playerArmor.attached_effect_detail_description_list)
                    {
                        if (additionallyEffectAndBonus.Length == 0)
                            additionallyEffectAndBonus = i;
                        else
                            additionallyEffectAndBonus += "\n" + i;
                    }
                }
                break;
		case EquipmentType.EquipmentAccessory:
                 var playerAccessory = GlobalData.PlayerData.playerSignInResponseData.player_accessory_hb[this.id] as PlayerAccessory;
                if (playerAccessory.attached_effect_detail_description_list != null)
                {
                    foreach (var i in playerAccessory.attached_effect_detail_description_list)
                    {
                        if (additionallyEffectAndBonus.Length == 0)
                            additionallyEffectAndBonus = i;
                        else
                            additionallyEffectAndBonus += "\n" + i;
                    }
                }
                break;
            default:
                break;
        }
        return additionallyEffectAndBonus;

    }
    /// <summary>
    /// Previews the weapon this one evolves into, or returns null when weaponEvolveHb has no row
    /// keyed by masterId. The new weapon keeps the level, and its stats sit at the same fraction of
    /// its own range. For example, lv 5 with maxLv 9 gives (5-1)/(9-1) = 0.5, so str_min 100 and
    /// str_max 200 yield 150. Minimums come from the generate group and maximums from the evolved
    /// weapon.
    /// </summary>
    public BEEquipment GetQualityUpWeapon()
    {
        var weaponEvolve = GlobalData.MasterData.weaponEvolveHb[masterId] as MWeaponEvolve;
        if (weaponEvolve != null)
        {
            BEEquipment output = new BEEquipment();
            BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(output, weaponEvolve.m_after_weapon_id, EquipmentType.EquipmentWeapon);

            output.lv = this.lv;
            // The fraction uses this weapon's maxLv; the result's maxLv is replaced by the new
            // quality's level_max at the end.
            double level = (double)(this.lv - 1) / (double)(this.maxLv - 1);
            var mWeapon = GlobalData.MasterData.GetMWeapon(output.masterId);
            var generateGroup = GlobalData.MasterData.weaponGenerateGroupHb[mWeapon.m_weapon_generate_group_id] as MWeaponGenerateGroup;
            output.str = generateGroup.str_min + (int)((mWeapon.str_max - generateGroup.str_min) * level);
            output.intl = generateGroup.int_min + (int)((mWeapon.int_max - generateGroup.int_min) * level);
            output.men = generateGroup.men_min + (int)((mWeapon.men_max - generateGroup.men_min) * level);
            output.vit = generateGroup.vit_min + (int)((mWeapon.vit_max - generateGroup.vit_min) * level);
            output.is_favorite = this.is_favorite;
            // output.quality is read here, so the bind call above must have set it.
            var quality = GlobalData.MasterData.weaponQualityHb[output.quality.ID] as MWeaponQuality;
            output.maxLv = quality.level_max;
            return output;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Applies GetQualityUpWeapon repeatedly, each step starting from the previous result, until no
    /// further evolve exists. It returns the last one, or null when none exists at all. Each step
    /// re-interpolates stats with the previous step's lv and level_max, so the final stats depend
    /// on the whole chain.
    /// </summary>
    public BEEquipment GetQualityUpMaxWeapon()
    {
        var result = GetQualityUpWeapon();
        if (result == null)
        {
            return null;
        }
        while (result.GetQualityUpWeapon() != null)
        {
            result = result.GetQualityUpWeapon();
        }
        return result;
    }
    /// <summary>
    /// Builds a display entity from a raw player record whose runtime type must match type, because
    /// the explicit cast throws otherwise; null input returns null. Master fields are bound first,
    /// and record fields then overwrite them. Weapons and armor take stats, level and cap from the
    /// record, and only weapons assign bonus here. Accessories take stats from their master
    /// accessory and get no level or cap here. For weapons and armor, createtime is applied first
    /// and replaced by created_at when that is present.
    /// </summary>
    public static BEEquipment EquipmentFromPlayerEquipmentAndType(object playerEquipment, EquipmentType type)
    {
        if (playerEquipment == null)
            return null;
        BEEquipment result = new BEEquipment();
        switch (type)
        {
		case EquipmentType.EquipmentWeapon:
                var weapon = (PlayerWeapon)playerEquipment;
                BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(result, weapon.m_weapon_id, EquipmentType.EquipmentWeapon);
                result.bonus = weapon.bonus;
                result.attachedEffect = weapon.attached_effect;
                result.id = weapon.id;
                result.str = weapon._str;
                result.intl = weapon._int;
                result.vit = weapon._vit;
                result.men = weapon._men;
                result.createdTime = weapon.createtime;
                result.maxLv = weapon._max_lv;
                result.additionallyEffectAndBonus = string.Empty;
                if (result.bonus != null)
                {
                    foreach (var i in result.bonus)
                    {
                        if (result.additionallyEffectAndBonus.Length == 0)
                            result.additionallyEffectAndBonus = i.description;
                        else
                            result.additionallyEffectAndBonus += "\n" + i.description;
                    }
                }
                if (weapon.attached_effect_detail_description_list != null)
                {
                    foreach (var i in weapon.attached_effect_detail_description_list)
                    {
                        if (result.additionallyEffectAndBonus.Length == 0)
                            result.additionallyEffectAndBonus = i;
                        else
                            result.additionallyEffectAndBonus += "\n" + i;
                    }
                }
                // Status 0 marks the item unequipped; character type 2 marks the holder as an NPC,
                // which GetHolder passes on to the lookup.
                result.noHolder = (weapon.status == 0);
                result.isNPC = (weapon._character_type == 2);
                result.holderId = weapon._character_id;
                result.is_favorite = weapon.is_favorite;
                result.lv = weapon.level;
                if (weapon.created_at != null)
                    result.createdTime = (int)weapon.created_at;
                break;
		case EquipmentType.EquipmentArmor:
                var armor = (PlayeArmor)playerEquipment;
                BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(result, armor.m_armor_id, EquipmentType.EquipmentArmor);
                result.noHolder = (armor.status == 0);
                result.isNPC = (armor._character_type == 2);
                result.holderId = armor._character_id;
                result.attachedEffect = armor.attached_effect;
                result.id = armor.id;
                result.str = armor._str;
                result.intl = armor._int;
                result.vit = armor._vit;
                result.men = armor._men;
                result.maxLv = armor._max_lv;
                result.lv = armor.level;
                result.createdTime = armor.createtime;
                result.additionallyEffectAndBonus = string.Empty;
                // bonus is not assigned in the armor branch, so this block only adds text if the
                // bind call filled it.
                if (result.bonus != null)
                {
                    foreach (var i in result.bonus)
                    {
                        if (result.additionallyEffectAndBonus.Length == 0)
                            result.additionallyEffectAndBonus = i.description;
                        else
                            result.additionallyEffectAndBonus += "\n" + i.description;
                    }
                }
                if (armor.attached_effect_detail_description_list != null)
                {
                    foreach (var i in armor.attached_effect_detail_description_list)
                    {
                        if (result.additionallyEffectAndBonus.Length == 0)
                            result.additionallyEffectAndBonus = i;
                        else
                            result.additionallyEffectAndBonus += "\n" + i;
                    }
                }
                if (armor.created_at != null)
                    result.createdTime = (int)armor.created_at;
                break;
		case EquipmentType.EquipmentAccessory:
                var accessory = (PlayerAccessory)playerEquipment;
                BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(result, accessory.m_accessory_id, EquipmentType.EquipmentAccessory);
                result.id = accessory.id;
                result.noHolder = (accessory.status == 0);
                result.isNPC = (accessory._character_type == 2);
                result.holderId = accessory._character_id;
                result.attachedEffect = accessory.attached_effect;
                // Accessory stats come from the master accessory, not from the player record.
                result.str = accessory.GetMAccessory().str;
                result.intl = accessory.GetMAccessory().intl;
                result.vit = accessory.GetMAccessory().vit;
                result.men = accessory.GetMAccessory().men;
                result.additionallyEffectAndBonus = string.Empty;
                if (result.bonus != null)
                {
                    foreach (var i in result.bonus)
                    {
                        if (result.additionallyEffectAndBonus.Length == 0)
                            result.additionallyEffectAndBonus = i.description;
                        else
                            result.additionallyEffectAndBonus += "\n" + i.description;
                    }
                }
                if (accessory.attached_effect_detail_description_list != null)
                {
                    foreach (var i in accessory.attached_effect_detail_description_list)
                    {
                        if (result.additionallyEffectAndBonus.Length == 0)
                            result.additionallyEffectAndBonus = i;
                        else
                            result.additionallyEffectAndBonus += "\n" + i;
                    }
                }
                result.createdTime = accessory.createtime;
                break;
            default:
                break;
        }
		// Price is computed last, from the fully filled entity.
		result.price = BLLEquipmentPredicate.SellPriceForEquipment(result);
        return result;
    }
    /// <summary>
    /// Picks the inventory table for type and reads the record keyed by id. A null record returns
    /// null through the factory's check, and an unknown type returns null.
    /// </summary>
    public static BEEquipment EquipmentFromIdAndType(int id, EquipmentType type)
    {
        BEEquipment result = null;
        switch (type)
        {
		case EquipmentType.EquipmentWeapon:
                result = EquipmentFromPlayerEquipmentAndType(GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb[id], type);
                break;
		case EquipmentType.EquipmentArmor:
                result = EquipmentFromPlayerEquipmentAndType(GlobalData.PlayerData.playerSignInResponseData.player_armor_hb[id], type);
                break;
		case EquipmentType.EquipmentAccessory:
                result = EquipmentFromPlayerEquipmentAndType(GlobalData.PlayerData.playerSignInResponseData.player_accessory_hb[id], type);
                break;
            default:
                result = null;
                break;
        }
        return result;
    }
    /// <summary>
    /// Looks the holder up once through CharacterInfoFromID and caches it, unless noHolder is set.
    /// A holderId of -1 forces a null result even when a lookup ran, and clears the cache.
    /// </summary>
    public BEPlayerCharacterInfo GetHolder()
    {
        if (holder == null && noHolder == false)
        {
            holder = BEPlayerCharacterInfo.CharacterInfoFromID(holderId, isNPC);
        }
        //make zero holder info
        if (holderId == -1) 
        {
            holder = null;
        }
        return holder;
    }
    /// <summary>
    /// Linear scan for the first row whose equip_type equals the enum's integer value and whose
    /// level equals level. It returns null when the table is null or nothing matches.
    /// </summary>
    public static MEquipmentLevelUpSuccessCampaignRate getEquipmentLevelUpSuccessCampaignRate(EquipmentType equipType, int level)
    {
        if (GlobalData.MasterData.equipmentLevelUpSuccessCampaignRateHb != null)
        {
            foreach (var ite in GlobalData.MasterData.equipmentLevelUpSuccessCampaignRateHb)
            {
                MEquipmentLevelUpSuccessCampaignRate rate = ((DictionaryEntry)ite).Value as MEquipmentLevelUpSuccessCampaignRate;
                if (rate.equip_type == (int)equipType && rate.level == level)
                {
                    return rate;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Searches weaponEvolveHb for the row whose m_before_weapon_id is this masterId and caches its
    /// ID. Rows that do not match set -1 until a match overwrites it and ends the scan. Once the
    /// cache is non-zero, later calls return it without searching.
    /// </summary>
    public int GetQualityUpEvolveId()
    {
        if (qualityUpEvolveId == 0)
        {
            foreach (var ite in GlobalData.MasterData.weaponEvolveHb)
            {
                var wpEvolve = ((DictionaryEntry)ite).Value as MWeaponEvolve;

                if (wpEvolve.m_before_weapon_id == this.masterId)
                {
                    qualityUpEvolveId = wpEvolve.ID;
                    break;
                }
                else
                {
                    qualityUpEvolveId = -1;
                }
            }
        }

        return qualityUpEvolveId;

    }

    /// <summary>
    /// True for any cached evolve ID other than -1.
    /// </summary>
    public bool CanQualityUp()
    {
        return !(GetQualityUpEvolveId() == -1);
    }

    /// <summary>
    /// Stat codes for GetNextLevelProperties: 1 is STR, 2 INT, 3 VIT, and any other value MEN.
    /// </summary>
    public int GetNextLevelSTR()
    {
        return GetNextLevelProperties(1);
    }

    public int GetNextLevelINT()
    {
        return GetNextLevelProperties(2);
    }

    public int GetNextLevelVIT()
    {
        return GetNextLevelProperties(3);
    }

    public int GetNextLevelMEN()
    {
        return GetNextLevelProperties(4);
    }

    /// <summary>
    /// Returns the value of one stat at the next level. The fraction lv/(maxLv-1) is the next
    /// level's position in the range, one step ahead of the (lv-1)/(maxLv-1) used by
    /// GetQualityUpWeapon. For example, lv 4 of 9 gives 0.5, lv 8 gives 1.0 (the maximum), and lv 9
    /// gives 1.125, which is above 1, so 0 is returned. Fractional stat gains are truncated by the
    /// int cast.
    /// </summary>
    private int GetNextLevelProperties(int type)
    {
        double level = 0.0;
        // Accessories use a fraction of 1 and fall into the default branch below, which returns
        // their current stats unchanged.
        if (this.type == EquipmentType.EquipmentAccessory)
        {
            level = 1;
        }
        else
        {
            level = (double)(this.lv) / (double)(this.maxLv - 1);
        }
        if (level > 1)
        {
            return 0;
        }

        switch(this.type)
        {
            case EquipmentType.EquipmentWeapon:
            {
                // Weapon minimums come from the weapon generate group and maximums from the weapon
                // itself; armor keeps both bounds on its own master row.
                var mWeapon = GlobalData.MasterData.GetMWeapon(this.masterId);
                var generateGroup = GlobalData.MasterData.weaponGenerateGroupHb[mWeapon.m_weapon_generate_group_id] as MWeaponGenerateGroup;

                switch (type)
                {
                case 1:
                        return generateGroup.str_min + (int)((mWeapon.str_max - generateGroup.str_min) * level);
                case 2:
                    return generateGroup.int_min + (int)((mWeapon.int_max - generateGroup.int_min) * level);
                case 3:
                    return generateGroup.vit_min + (int)((mWeapon.vit_max - generateGroup.vit_min) * level);
                default:
                    return generateGroup.men_min + (int)((mWeapon.men_max - generateGroup.men_min) * level);
                }
            }
            case EquipmentType.EquipmentArmor:
            {
                var mArmor = GlobalData.MasterData.GetMArmor(this.masterId);
                switch (type)
                {
                    case 1:
                        return mArmor.str_min + (int)((mArmor.str_max - mArmor.str_min) * level);
                    case 2:
                        return mArmor.int_min + (int)((mArmor.int_max - mArmor.int_min) * level);
                    case 3:
                        return mArmor.vit_min + (int)((mArmor.vit_max - mArmor.vit_min) * level);
                    default:
                        return mArmor.men_min + (int)((mArmor.men_max - mArmor.men_min) * level);
                }
            }
            default:
            {
                    switch (type)
                    {
                        case 1:
                            return this.str;
                        case 2:
                            return this.intl;
                        case 3:
                            return this.vit;
                        default:
                            return this.men;
                    }
            }
        }
        
    }

    /// <summary>
    /// Fetches materials for the receiptId already on this object, without searching for one as
    /// LoadForgeData does.
    /// </summary>
    public void LoadProduceData()
    {
        BEEquipmentDataManager.FetchMaterialRequiredForEquipmentProducing(this, receiptId);
    }

    /// <summary>
    /// True only when every material's owned count meets its requirement; an empty list gives true.
    /// </summary>
    public bool checkIngredientsEnough()
    {
        bool result = true;
        foreach (var ingredient in materials)
        {
            if (ingredient.requiredNumber > ingredient.gainedNumber)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Finds the equipment receipt for this item, prices the forge and loads its materials. Weapons
    /// match by their generate group id with equipment_type 1, so every weapon of a group shares
    /// one receipt. Other types match masterId with equipment_type equal to the enum's integer
    /// value. Without a match, receiptId stays -1 and the material fetch still runs with it.
    /// </summary>
    public void LoadForgeData()
    {
        receiptId = -1;
        foreach (var ite in GlobalData.MasterData.equipmentReceiptHb)
        {
            var receiptRaw = ((DictionaryEntry)ite).Value as MEquipmentReceipt;
            if (this.type == EquipmentType.EquipmentWeapon)
            {
                MWeapon raw = GlobalData.MasterData.GetMWeapon(this.masterId);
                var weaponGenerateGroupId = raw.m_weapon_generate_group_id;
                if (receiptRaw.m_equipment_id == weaponGenerateGroupId && receiptRaw.equipment_type == 1)
                {
                    receiptId = receiptRaw.ID;
                    receiptEquipId = receiptRaw.m_equipment_id;
                    break;
                }
            }
            else
            {
                if (receiptRaw.m_equipment_id == this.masterId && receiptRaw.equipment_type == (int)this.type)
                {
                    receiptId = receiptRaw.ID;
                    receiptEquipId = receiptRaw.m_equipment_id;
                    break;
                }
            }
        }

        // Runs after the search, so any receiptId the price calculation reads is already set.
        productionOrForgePrice = BLLEquipmentPredicate.ForgePriceForEquipment(this);
        BEEquipmentDataManager.FetchMaterialRequiredForEquipmentProducing(this, receiptId);
    }
} // BEEquipment
}
