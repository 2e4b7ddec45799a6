/*
 * Supplies the tutorial with canned data. Each method loads a JSON file from
 * Resources/Tutorial/LoginJson and maps it with LitJson's JsonMapper. It then builds business
 * objects from the result or writes into GlobalData.PlayerData.playerSignInResponseData, where
 * weapons, characters, mail, coin and friend points are kept. The gacha draw also rereads a CSV
 * table, picks one entry by weight, loads that entry's response file and stores its ID on
 * TutorialController. The unit enhance and compose methods return null once the unit tutorial is
 * marked clear; otherwise they store a record under the key int.MaxValue.
 */
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Api.Model.PlayerSignIn;
using LitJson;
using UnityEngine;
namespace Game.Scene.Tutorial
{
public class TutorialDataLoader {
    #region Equipment

    /// <summary>
    /// Only equip.type is read from the argument. The equipment_produce file holds weapon, armor
    /// and accessory records, and the one matching the type is copied onto a fresh BEEquipment.
    /// BindMasterDataIntoEquipmentToProduce first fills it from master data by id, and the
    /// assignments that follow take precedence for the fields they set.
    /// </summary>
    public static BEEquipment GetEquipmentProduceResult(BEEquipment equip)
    {
        // A TextAsset's ToString returns its text. If the file is absent, Resources.Load gives
        // null and this call throws; the same holds for every load in this class.
        Object obj = Resources.Load("Tutorial/LoginJson/equipment_produce");
        BELEquipmentEvolutionLogicResponse resObj = JsonMapper.ToObject<BELEquipmentEvolutionLogicResponse>(obj.ToString());
        switch (equip.type)
        {
            case EquipmentType.EquipmentWeapon:
                {
                    PlayerWeapon playerWeapon = resObj.player_weapon;
                    BEEquipment produceResult = new BEEquipment();
                    BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(produceResult, playerWeapon.m_weapon_id, equip.type);
                    // Only the weapon branch copies bonus. In the weapon and armor branches, _int,
                    // _vit and _men are cast to int while _str is assigned as is.
                    produceResult.bonus = playerWeapon.bonus;
                    produceResult.id = playerWeapon.id;
                    produceResult.str = playerWeapon._str;
                    produceResult.intl = (int)playerWeapon._int;
                    produceResult.vit = (int)playerWeapon._vit;
                    produceResult.men = (int)playerWeapon._men;
                    produceResult.maxLv = playerWeapon._max_lv;
                    produceResult.lv = playerWeapon.level;
                    return produceResult;
                }
            case EquipmentType.EquipmentArmor:
                {
                    PlayeArmor playeArmor = resObj.player_armor;
                    BEEquipment produceResult = new BEEquipment();
                    BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(produceResult, playeArmor.m_armor_id, equip.type);
                    produceResult.id = playeArmor.id;
                    produceResult.str = playeArmor._str;
                    produceResult.intl = (int)playeArmor._int;
                    produceResult.vit = (int)playeArmor._vit;
                    produceResult.men = (int)playeArmor._men;
                    produceResult.maxLv = playeArmor._max_lv;
                    produceResult.lv = playeArmor.level;
                    return produceResult;
                }
            case EquipmentType.EquipmentAccessory:
                {
                    PlayerAccessory playerAccessory = resObj.player_accessory;
                    BEEquipment produceResult = new BEEquipment();
                    BEEquipmentDataManager.BindMasterDataIntoEquipmentToProduce(produceResult, playerAccessory.m_accessory_id, equip.type);
                    produceResult.id = playerAccessory.id;
                    // Accessory stats come from the master record that GetMAccessory returns,
                    // fetched once per stat. maxLv and lv are not assigned here, so they keep
                    // whatever binding set.
                    produceResult.str = playerAccessory.GetMAccessory().str;
                    produceResult.intl = playerAccessory.GetMAccessory().intl;
                    produceResult.vit = playerAccessory.GetMAccessory().vit;
                    produceResult.men = playerAccessory.GetMAccessory().men;
                    return produceResult;
                }
        }
        // Any type other than the three handled above ends here with null.
        return null;
    }
    #endregion

    #region Gacha
    public static List<BELGachaEntity> GetGachaListEntity()
    {
        Object obj = Resources.Load("Tutorial/LoginJson/gacha_list");
        BELGachaListResponse resObj = JsonMapper.ToObject<BELGachaListResponse>(obj.ToString());
        return resObj.gacha_list;
    }

    /// <summary>
    /// This is a weighted draw. The first loop sums appearance over every TutorialGacha in the
    /// table, and randint is drawn from 1 to that total. The second loop adds the weights again
    /// until the running sum reaches randint. With weights 3 and 1 the total is 4: randint 1 to 3
    /// picks the first entry and 4 picks the second, giving 3:1 odds. Both loops walk the same
    /// table, so its iteration order changes which range an entry gets, not its odds.
    /// </summary>
    public static BELGachaRequestReturnObject GetGachaResult()
    {
        GlobalData.MasterData.tutorialGachaHb = Game.Util.CSVFileProcessors.TutorialGachaCsvProcessor.GetTutorialGachaHb();
        int totalAppearance = 0;
        foreach (DictionaryEntry obj in GlobalData.MasterData.tutorialGachaHb)
        {
            MasterEntities.TutorialGacha tutorialGacha = obj.Value as MasterEntities.TutorialGacha;
            if (tutorialGacha != null)
            {
                totalAppearance += tutorialGacha.appearance;
            }
        }
        System.Random ra = new System.Random();
        // Next's upper bound is exclusive, hence the +1. With a total of 0, Next(1, 1) returns 1,
        // the second loop picks nothing, and the default below is kept.
        int randint = ra.Next(1, totalAppearance + 1);
        int index = 0;
        // The default pick is the entry under key 1. If no TutorialGacha is found there, obj1 is
        // null and obj1.ID below throws.
        MasterEntities.TutorialGacha obj1 = GlobalData.MasterData.tutorialGachaHb[1] as MasterEntities.TutorialGacha;
        foreach (DictionaryEntry obj in GlobalData.MasterData.tutorialGachaHb)
        {
            MasterEntities.TutorialGacha tutorialGacha = obj.Value as MasterEntities.TutorialGacha;
            if (tutorialGacha != null)
            {
                index += tutorialGacha.appearance;
                if (index >= randint)
                {
                    obj1 = tutorialGacha;
                    break;
                }

            }
        }
        // The picked ID names the response file: ID 3 loads tutorial_gacha_response3.
        Object obj3 = Resources.Load(string.Format("Tutorial/LoginJson/tutorial_gacha_response{0}", obj1.ID));
        BELGaChaFreeRespon resObj1 = JsonMapper.ToObject<BELGaChaFreeRespon>(obj3.ToString());
        if (resObj1.result_npc_proficiency != null)
        {
            // Only the first proficiency entry is stored, keyed by its id plus the table's current
            // count: id 100 with 5 stored entries gives key 105. Add throws if that key is already
            // present.
            GlobalData.PlayerData.playerSignInResponseData.player_npc_character_proficiency_hb.Add(resObj1.result_npc_proficiency[0].id + GlobalData.PlayerData.playerSignInResponseData.player_npc_character_proficiency_hb.Count, resObj1.result_npc_proficiency[0]);
        }
        // The first drawn character is keyed by its own id, so drawing an id already in the table
        // makes Add throw.
        GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Add(resObj1.result_npc[0].id, resObj1.result_npc[0]);
        // coin and friend_point are overwritten with the response values, not added to.
        GlobalData.PlayerData.playerSignInResponseData.player.coin = resObj1.coin;
        GlobalData.PlayerData.playerSignInResponseData.player.friend_point = resObj1.friend_point;
        BELGachaRequestReturnObject result = new BELGachaRequestReturnObject();
        result.character = new List<BEPlayerCharacterInfo>();
        result.character.Add(BEPlayerCharacterInfo.CharacterInfoFromID(resObj1.result_npc[0].id, true));
        result.result_bonus = resObj1.result_bonus;
        if (resObj1.result_bonus != null)
        {
            // Only the first bonus goes into player_mail, although the whole result_bonus list is
            // returned.
            GlobalData.PlayerData.playerSignInResponseData.player_mail.Add(resObj1.result_bonus[0]);
        }
        TutorialController.getInstance()._stepData.gachaId = obj1.ID;
        MyDebug.Log("tutorial:" + obj1.ID);
        return result;
    }
    #endregion

    #region Equipment
    /// <summary>
    /// When the weapon_change file has an equipped hero, it replaces hero_character wholesale. A
    /// _weaponId of 0 skips the weapon edit. Any other id marks that weapon with status 1, the
    /// given character id and character type 1 before the character info is built.
    /// </summary>
    public static BEPlayerCharacterInfo ChangeQuipment(int _weaponId, int _characterId)
    {
        Object obj = Resources.Load("Tutorial/LoginJson/weapon_change");
        BELEquipmentChangingResponse resObj = JsonMapper.ToObject<BELEquipmentChangingResponse>(obj.ToString());
        if (resObj.equipmented_hero_character != null)
        {
            GlobalData.PlayerData.playerSignInResponseData.hero_character = resObj.equipmented_hero_character;
        }
        if (_weaponId != 0)
        {
            // If no PlayerWeapon comes back for _weaponId, weapon is null and the next line
            // throws.
            PlayerWeapon weapon = GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb[_weaponId] as PlayerWeapon;
            weapon.status = 1;
            weapon._character_id = _characterId;
            weapon._character_type = 1;
        }
        BEPlayerCharacterInfo baseCharacterInfo = BEPlayerCharacterInfo.CharacterInfoFromID(_characterId, false);
        return baseCharacterInfo;
    }
    #endregion
    #region Material
    public static int getProduceMaterialsGainedNumber(BEEquipmentMaterial equipmentMaterial)
    {
        return equipmentMaterial.requiredNumber;
    }
    #endregion

    #region Enhance

    /// <summary>
    /// /get new unit
    /// </summary>
    public static BEPlayerCharacterInfo GetEquipmentEhance()
    {
        // Once play_tutorials.unit_clear is set, nothing is added and callers get null.
        if (GlobalData.PlayerData.playerSignInResponseData.play_tutorials.unit_clear)
        {
            return null;
        }
        Object obj = Resources.Load("Tutorial/LoginJson/unitEnhance");
        PlayerNpcCharacter character = JsonMapper.ToObject<PlayerNpcCharacter>(obj.ToString());
        // The JSON id is replaced with int.MaxValue, so the record sits under that one key. On a
        // repeat call, Contains finds it and the newly parsed copy is dropped; the info is then
        // built from the record stored first.
        character.id = int.MaxValue;
        if (!GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Contains(character.id))
        {
            GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb.Add(character.id, character);
        }
        return BEPlayerCharacterInfo.CharacterInfoFromID(character.id, true);
    }

    #endregion

    #region Compose

    public static BEEquipment GetUnitCompose()
    {
        if (GlobalData.PlayerData.playerSignInResponseData.play_tutorials.unit_clear)
        {
            return null;
        }
        Object obj = Resources.Load("Tutorial/LoginJson/unitCompose");
        PlayerWeapon playerWeapon = JsonMapper.ToObject<PlayerWeapon>(obj.ToString());
        // This uses the same fixed-key scheme as GetEquipmentEhance, but in player_weapon_hb. The
        // returned BEEquipment is looked up by that id with the EquipmentWeapon type.
        playerWeapon.id = int.MaxValue;
        if (!GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb.Contains(playerWeapon.id))
        {
            GlobalData.PlayerData.playerSignInResponseData.player_weapon_hb.Add(playerWeapon.id, playerWeapon);
        }
        BEEquipment equipment = BEEquipment.EquipmentFromIdAndType(playerWeapon.id, EquipmentType.EquipmentWeapon);
        return equipment;
    }

    #endregion
}
}
