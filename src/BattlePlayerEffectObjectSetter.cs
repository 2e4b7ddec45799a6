/*
 * Assembles a BattlePlayerEffectObject from master data for a hero, an NPC or a monster.
 * GetBattlePlayerEffectObject first runs one avatar lookup (GetWeaponHeroAvatar,
 * GetWeaponNPCAvatar or GetEnemy), which copies resource names into this instance's private
 * fields. The sword skill step then reads those fields, so the lookup has to come first. Monster
 * skills take their effect and sound names from the skill master as they are. Non-unique hero and
 * NPC skills rebuild those names from the avatar's base names and a proficiency level. Cutin
 * sprites for each skill are loaded through a temporary SwordSkillCutinResourceGetter object.
 */
using Game;
using Game.MasterEntities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GlobalData = Game.GlobalData;

/// <summary>
/// 根据不同的角色配置 不同的特效
/// </summary>
public class BattlePlayerEffectObjectSetter
{
    /// <summary>
    /// The master rows from the last lookup. mMonster is also read later by
    /// GetMonsterSwordSkillEffectObject to build the voice name.
    /// </summary>
    private MHeroWeaponAvatar mWeaponAvatar;
    private MCharacterKind mCharacterKind;
    private MMonster mMonster;

    /// <summary>
    /// Resource names filled by the avatar lookups and read when sword skill names are built. They
    /// persist between calls on the same instance, and each lookup only overwrites the fields it
    /// sets.
    /// </summary>
    private string motion_resource_name;
    private string attack_effect_resource_name;
    private string attackside_effect_resource_name;
    private string attack_sound_resource_name;
    private string sword_skill_effect_resource_name;
    private string sword_skill_sound_resource_name;
    private string sword_skill_animation_resource_name;
    private string sword_skill_voice_resource_name;
    private string sword_skill_background_effect_resource_name;
    private string character_voice_resource_name;

    public BattlePlayerEffectObjectSetter() { }

    /// <summary>
    /// isEnemy selects the monster path; for non-enemies, isHero selects hero or NPC.
    /// battlePropertyObject supplies masterID, weaponCategoryID and the skill data.
    /// </summary>
    public BattlePlayerEffectObject GetBattlePlayerEffectObject(bool isEnemy, bool isHero, BattlePropertyObject battlePropertyObject)
    {
        BattlePlayerEffectObject battlePlayerEffectObject = new BattlePlayerEffectObject();

        if (!isEnemy)
        {
            BattleWeaponAvatarSetter battleWeaponAvatarSetter = new BattleWeaponAvatarSetter();
            //英雄的player的绘制
            #region 英雄配置处理
            if (isHero)
            {
                GetWeaponHeroAvatar(isHero, battlePropertyObject.weaponCategoryID);
            }
            else
            {
                GetWeaponNPCAvatar(isHero, battlePropertyObject.masterID, battlePropertyObject.weaponCategoryID);
            }
            #endregion
        }
        //怪物的player绘制
        else
        {
            GetEnemy(isHero, battlePropertyObject.masterID, battlePropertyObject.weaponCategoryID);
        }

        // These three fields were just set by whichever lookup ran above, so they belong to this
        // player.
        battlePlayerEffectObject.attackEffectResourceName = attack_effect_resource_name;
        battlePlayerEffectObject.attackSoundResourceName = attack_sound_resource_name;
        battlePlayerEffectObject.attackSideEffectResourceName = attackside_effect_resource_name;

        //敌人的剑技组装
        #region 敌人的剑技组装
        if (isEnemy)
        {
            // A monster can have a base sword skill plus more from its unit skill change list.
            // AddSwordSkillEffectObject stores only the first object per id, so a skill repeated
            // in the list is built again but not stored twice.
            if (battlePropertyObject.monsterBattleSwordSkill != null)
            {
                SwordSkillEffectObject swordSkillEffectObject = GetMonsterSwordSkillEffectObject(battlePropertyObject.monsterBattleSwordSkill.id);
                battlePlayerEffectObject.AddSwordSkillEffectObject(battlePropertyObject.monsterBattleSwordSkill.id, swordSkillEffectObject);
            }

            if (battlePropertyObject.battleMonsterUnitSkillChangeList != null)
            {
                foreach (Game.Api.Model.BattleResponse.Battle.BattleMonsterUnitSkillChange b in battlePropertyObject.battleMonsterUnitSkillChangeList)
                {
                    if (b.monster_sword_skill != null)
                    {
                        SwordSkillEffectObject swordSkillEffectObject = GetMonsterSwordSkillEffectObject(b.monster_sword_skill.id);
                        battlePlayerEffectObject.AddSwordSkillEffectObject(b.monster_sword_skill.id, swordSkillEffectObject);
                    }
                }
            }

        }
        //NPC和英雄的剑技处理
        else
        {
            if (battlePropertyObject.battleSwordSkill != null)
            {
                // Level 1 is kept when friendType is none of Hero, Friend or NPC.
                int swordskilllevel = 1;
                MNpcUniqueSwordSkillProficiency mNpcUniqueSwordSkillProficiency = GlobalData.MasterData.GetMNpcUniqueSwordSkillProficiencyBySwordSkillId(battlePropertyObject.battleSwordSkill.id);
                // A row in the NPC unique proficiency table marks an NPC's own skill. Its effect
                // name comes straight from the skill master and its sound is built at level 1.
                // Only the voice uses the unique row's weapon_category_level.
                if(mNpcUniqueSwordSkillProficiency!= null)
                //NPC 匹配选择NPC的剑技Level
                {
                    MSwordSkill mswordskill = GlobalData.MasterData.swordSkillHb[battlePropertyObject.battleSwordSkill.id] as MSwordSkill;
                    SwordSkillEffectObject swordSkillEffectObject = new SwordSkillEffectObject();
                    swordSkillEffectObject.swordSkillEffectResourceName = mswordskill.effect_resource_name;
                    swordSkillEffectObject.swordSkillSoundResourceName = CreateAllSwordSkillSoundResourceName(mswordskill.sound_resource_name, 1);
                    swordSkillEffectObject.swordSkillVoiceResourceName = CreateAllSwordSkillVoiceResourceName(sword_skill_voice_resource_name, mNpcUniqueSwordSkillProficiency.weapon_category_level);
                    swordSkillEffectObject.swordSkillMotionResourceName = motion_resource_name + "_" + mswordskill.motion_resource_name;
                    swordSkillEffectObject.swordSkillAnimationResourceName = motion_resource_name + "_" + mswordskill.animation_resoure_name;
                    swordSkillEffectObject.swordSkillBaseAnimationResourceName = motion_resource_name + "_" + mswordskill.animation_resoure_name;
                    swordSkillEffectObject.swordSkillBackgoundResourceName = mswordskill.background_resource_name;
                    swordSkillEffectObject.swordSkillSpecialEffectName = mswordskill.specal_effect_name;
                    swordSkillEffectObject.swordSkillCutinObject = GetSwordSkillCutinObject(mswordskill.ID);
                    battlePlayerEffectObject.swordSkillEffectObjects.Add(mswordskill.ID, swordSkillEffectObject);
                }
                else 
                //英雄和Unique匹配
                {
                    // Hero and Friend read the level from the hero proficiency table; NPC reads it
                    // from the NPC table.
                    if (battlePropertyObject.friendType == FriendType.Hero || battlePropertyObject.friendType == FriendType.Friend)
                    {
                       swordskilllevel = GlobalData.MasterData.GetMHeroSwordSkillProficiencyBySwordSkillId(battlePropertyObject.battleSwordSkill.id).weapon_category_level;
                    }
                    else if(battlePropertyObject.friendType == FriendType.NPC)
                    {
                       swordskilllevel = GlobalData.MasterData.GetMNpcSwordSkillProficiencyBySwordSkillId(battlePropertyObject.battleSwordSkill.id).weapon_category_level;
                    }
                    MSwordSkill mswordskill = GlobalData.MasterData.swordSkillHb[battlePropertyObject.battleSwordSkill.id] as MSwordSkill;
                    SwordSkillEffectObject swordSkillEffectObject = new SwordSkillEffectObject();
                    // Unlike the unique branch, the effect and sound names here are rebuilt from
                    // the avatar's base names shifted by the level. For example, a base effect
                    // name ending in 0103 at level 3 gives efyui_105.
                    swordSkillEffectObject.swordSkillEffectResourceName = CreateAllSwordSkillEffectResourceName(sword_skill_effect_resource_name, swordskilllevel);
                    swordSkillEffectObject.swordSkillSoundResourceName = CreateAllSwordSkillSoundResourceName(sword_skill_sound_resource_name, swordskilllevel);
                    // GetWeaponHeroAvatar never sets the voice fields, so for a hero on a fresh
                    // setter sword_skill_voice_resource_name is null and this returns null. NPCs
                    // get both voice fields from their character kind.
                    swordSkillEffectObject.swordSkillVoiceResourceName = CreateAllSwordSkillVoiceResourceName(sword_skill_voice_resource_name, swordskilllevel);
                    // Motion and animation names are the character's motion prefix joined to the
                    // skill's own name by an underscore. The plain and base animation names are
                    // identical here.
                    swordSkillEffectObject.swordSkillMotionResourceName = motion_resource_name + "_" + mswordskill.motion_resource_name;
                    swordSkillEffectObject.swordSkillAnimationResourceName = motion_resource_name + "_" + mswordskill.animation_resoure_name;
                    swordSkillEffectObject.swordSkillBaseAnimationResourceName = motion_resource_name + "_" + mswordskill.animation_resoure_name;
                    swordSkillEffectObject.swordSkillBackgoundResourceName = mswordskill.background_resource_name;
                    swordSkillEffectObject.swordSkillSpecialEffectName = mswordskill.specal_effect_name;
                    swordSkillEffectObject.swordSkillCutinObject = GetSwordSkillCutinObject(mswordskill.ID);

                    // Plain Add is used here, unlike the monster path. Each call builds a new
                    // result object that holds at most this one skill, so a duplicate id cannot
                    // arise.
                    battlePlayerEffectObject.swordSkillEffectObjects.Add(mswordskill.ID, swordSkillEffectObject);
                }
                
            }
        }
        #endregion

        return battlePlayerEffectObject;
    }

    #region 抓取人物

    /// <summary>
    /// 获取英雄武器表现
    /// </summary>
    /// <param name="type"></param>
    /// <param name="weaponCategoryID"></param>
    /// <returns></returns>
    private MHeroWeaponAvatar GetHeroWeaponAvatar(int type, int weaponCategoryID)
    {
        // Returns null when the avatar type table is not loaded or when weaponCategoryID is 0.
        if (GlobalData.MasterData.heroAvatarTypeHb == null)
        { return null; }
        MHeroAvatarType mHeroAvatarType = GlobalData.MasterData.heroAvatarTypeHb[type] as MHeroAvatarType;

        if (weaponCategoryID != 0)
        {
            // Reflection reads the field named weapon_category_ plus the id from the avatar type
            // row, for example weapon_category_3 for category 3. Its int value is the key into
            // heroWeaponAvatarHb.
            int wid = (int)mHeroAvatarType.GetType().GetField("weapon_category_" + weaponCategoryID).GetValue(mHeroAvatarType);
            MHeroWeaponAvatar mHeroWeaponAvatar = GlobalData.MasterData.heroWeaponAvatarHb[wid] as MHeroWeaponAvatar;
            return mHeroWeaponAvatar;
        }

        return null;
    }

    /// <summary>
    /// 获取npc外观
    /// </summary>
    /// <param name="masterID"></param>
    /// <returns></returns>
    private MCharacterKind GetNPCWeaponAvatar(int masterID)
    {
        if (GlobalData.MasterData.npcCharcterArrayHb == null)
        {
            return null;
        }
        // Goes from the NPC character row to its character kind; the result is also cached in
        // mCharacterKind.
        MNpcCharacter mNpcCharacter = GlobalData.MasterData.GetMNpcCharacter(masterID);

        if (mNpcCharacter == null)
        { return null; }

        int charactorKindID = mNpcCharacter.m_character_kind_id;
        mCharacterKind = GlobalData.MasterData.characterKindHb[charactorKindID] as MCharacterKind;
        return mCharacterKind;
    }

    public MMonster GetMonster(int masterID)
    {
        if (GlobalData.MasterData.monsterHb == null)
        {
            return null;
        }
        return GlobalData.MasterData.monsterHb[masterID] as MMonster;
    }
    #endregion

    #region 回调函数
    private MCharacterKind GetWeaponNPCAvatar(bool isHero, int masterID, int weaponCategoryID = 1)
    {
        // Fills every name field, including both voice fields. The character voice name is
        // lowercased before CreateAllSwordSkillVoiceResourceName uses it as the prefix of voice
        // names.
        mCharacterKind = GetNPCWeaponAvatar(masterID);

        motion_resource_name = mCharacterKind.motion_resource_name;
        attack_effect_resource_name = mCharacterKind.attack_effect_resource_name;
        attackside_effect_resource_name = GetEffectName(mCharacterKind.attackside_effect_resource_name);
        attack_sound_resource_name = mCharacterKind.attack_sound_resource_name;
        sword_skill_effect_resource_name = mCharacterKind.sword_skill_effect_resource_name;
        sword_skill_sound_resource_name = mCharacterKind.sword_skill_sound_resource_name;
        character_voice_resource_name = mCharacterKind.character_voice_resource_name.ToLower();
        sword_skill_voice_resource_name = mCharacterKind.sword_skill_voice_resource_name;
        return mCharacterKind;
    }

    private MHeroWeaponAvatar GetWeaponHeroAvatar(bool isHero, int weaponCategoryID = 1)
    {
        // Always looks up avatar type 1 and fills every name field except the two voice fields.
        mWeaponAvatar = GetHeroWeaponAvatar(1, weaponCategoryID);
        motion_resource_name = mWeaponAvatar.motion_resource_name;
        attack_effect_resource_name = mWeaponAvatar.attack_effect_resource_name;
        attackside_effect_resource_name = GetEffectName(mWeaponAvatar.attackside_effect_resource_name);
        attack_sound_resource_name = mWeaponAvatar.attack_sound_resource_name;
        sword_skill_effect_resource_name = mWeaponAvatar.sword_skill_effect_resource_name;
        sword_skill_sound_resource_name = mWeaponAvatar.sword_skill_sound_resource_name;
        return mWeaponAvatar;
    }

    private MMonster GetEnemy(bool isHero, int masterID, int weaponCategoryID = 1)
    {
        // Sets only the motion and basic attack names. The sword skill name fields keep their
        // earlier values, and monster skills read their names from the skill master instead.
        mMonster = GetMonster(masterID);
        motion_resource_name = mMonster.motion_resource_name;
        attack_effect_resource_name = mMonster.attack_effect_resource_name;
        attackside_effect_resource_name = GetEffectName(mMonster.attackside_effect_resource_name);
        attack_sound_resource_name = mMonster.attack_sound_resource_name;
        return mMonster;
    }
    #endregion

    #region 资源拼接
    /// <summary>
    /// 拼接成几级的剑技的资源
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private string CreateAllSwordSkillEffectResourceName(string name, int level)
    {
        string str = string.Empty;
        // A null or empty base name gives an empty string.
        if (string.IsNullOrEmpty(name))
        { return str; }
        // Keeps the last four characters, strips leading zeros and then adds level - 1. A name
        // ending in 0103 gives efyui_103 at level 1 and efyui_105 at level 3.
        name = name.Substring(name.Length - 4);
        while (name[0] == '0')
        {
            name = name.TrimStart('0');
        }
        str = "efyui_" + (int.Parse(name) + (level - 1)).ToString();
        return str;
    }

    private string CreateAllSwordSkillSoundResourceName(string name, int level)
    {
        string str = string.Empty;
        if (string.IsNullOrEmpty(name))
        { return str; }
        // Uses the same scheme over the last six characters and pads the sum back to six digits. A
        // name ending in 000120 at level 2 gives 120 + 1 = 121, so the result is
        // SwordSKill_000121.
        name = name.Substring(name.Length - 6);
        while (name[0] == '0')
        {
            name = name.TrimStart('0');
        }
        string tempStr = (int.Parse(name) + (level - 1)).ToString();
        str = "SwordSKill_" + tempStr.PadLeft(6, '0');
        return str;
    }

    private string CreateAllSwordSkillVoiceResourceName(string name, int level)
    {
        if (string.IsNullOrEmpty(name))
        { return null; }
        if (!name.Contains("-"))
        { return null; }
        // The base name must be three parts joined by '-', such as a-b-c; any other shape gives
        // null.
        string[] arr = name.Split('-');
        if (arr.Length != 3)
        { return null; }
        // Levels below 5 take the first part, levels 5 to 8 the second and level 9 the third;
        // levels above 9 give null. With a-b-c at level 6, the result is the character voice
        // prefix plus _bat_b.
        if (level < 5)
        {
            return character_voice_resource_name + "_bat_" + arr[0];
        }
        else if (level >= 5 && level < 9)
        {
            return character_voice_resource_name + "_bat_" + arr[1];
        }
        else if (level == 9)
        {
            return character_voice_resource_name + "_bat_" + arr[2];
        }
        return null;
    }


    private string GetEffectName(string effectname)
    {
        // Only the part before the first '+' is kept, so x+y gives x; names without '+' pass
        // through unchanged.
        if (!effectname.Contains("+")) { return effectname; }
        string[] temp = effectname.Split('+');
        return temp[0];
    }
    #endregion

    #region 怪物剑技配置

    /// <summary>
    /// Monster skills use the master effect and sound names unchanged, with no level shift.
    /// </summary>
    private SwordSkillEffectObject GetMonsterSwordSkillEffectObject(int ssid)
    {
        MSwordSkill mswordskill = GlobalData.MasterData.swordSkillHb[ssid] as MSwordSkill;
        SwordSkillEffectObject swordSkillEffectObject = new SwordSkillEffectObject();
        swordSkillEffectObject.swordSkillEffectResourceName = mswordskill.effect_resource_name;
        swordSkillEffectObject.swordSkillSoundResourceName = mswordskill.sound_resource_name;
        // The voice name is set only when a monster was looked up on this instance. It is the
        // monster's lowercased voice prefix, then _bat_, then its sword skill voice name.
        if (mMonster != null) swordSkillEffectObject.swordSkillVoiceResourceName = mMonster.character_voice_resource_name.ToLower() + "_bat_" + mMonster.sword_skill_voice_resource_name;
        swordSkillEffectObject.swordSkillMotionResourceName = motion_resource_name + "_" + mswordskill.motion_resource_name;
        swordSkillEffectObject.swordSkillAnimationResourceName = motion_resource_name + "_" + mswordskill.animation_resoure_name;
        swordSkillEffectObject.swordSkillAnimationResourceName = motion_resource_name + "_" + mswordskill.animation_resoure_name + "_rev";
        swordSkillEffectObject.swordSkillBaseAnimationResourceName = motion_resource_name + "_" + mswordskill.animation_resoure_name;
        swordSkillEffectObject.swordSkillBackgoundResourceName = mswordskill.background_resource_name;
        swordSkillEffectObject.swordSkillSpecialEffectName = mswordskill.specal_effect_name;

        return swordSkillEffectObject;
    }
     #endregion

    //剑技Cutin配置表
    private Dictionary<int, SwordSkillCutinObject> GetSwordSkillCutinObject(int swordskillid)
    {
        // Builds one SwordSkillCutinObject per cutin row of this skill, keyed by action_number.
        Dictionary<int, SwordSkillCutinObject> swordSkillCutinObject = new Dictionary<int, SwordSkillCutinObject>();

        // Scans the whole cutin table for rows with this skill id. ToDictionary throws if two such
        // rows share an action_number.
        Dictionary<int, MSwordSkillCutin> mSwordSkillCutin =
            GlobalData.MasterData.swordSkillCutinHb.Cast<System.Collections.DictionaryEntry>().Where(delegate(System.Collections.DictionaryEntry kvp)
            {
                return ((MSwordSkillCutin)kvp.Value).m_sword_skill_id == swordskillid;
            }).ToDictionary(delegate(System.Collections.DictionaryEntry kvp)
            {
                return ((MSwordSkillCutin)kvp.Value).action_number;
            }, delegate(System.Collections.DictionaryEntry kvp)
            {

                return (MSwordSkillCutin)kvp.Value;
            });


       // One temporary loader object serves all rows. Destroy is called on it by its callbacks and
       // by the check below.
       GameObject temp= new GameObject("SwordSkillCutinResourceGetter");
       SwordSkillCutinResourceGetter swordSkillCutinResourceGetter=temp.AddComponent<SwordSkillCutinResourceGetter>();

        foreach (MSwordSkillCutin single in mSwordSkillCutin.Values)
        {
            SwordSkillCutinObject cutinObject = new SwordSkillCutinObject();

            if (single.character1_id != 0)
            {
                MCharacterKind model1 = (GlobalData.MasterData.characterKindHb[single.character1_id] as MCharacterKind);

                if (model1 != null)
                {       //Character1不会出现null的情况                                                      
                    // The sprite is written inside the callback, so cutin1 stays null until
                    // CreateCutin calls back. Each callback also calls Destroy on the shared
                    // getter.
                    swordSkillCutinResourceGetter.CreateCutin(model1.avatar_resource_name, cutin =>
                    {
                        cutinObject.cutin1 = cutin;
                        swordSkillCutinResourceGetter.Destroy();
                    });
                }
            }

            if (single.character2_id != 0)
            {  //character2可能为null，需要特殊处理
                MCharacterKind model2 = (GlobalData.MasterData.characterKindHb[single.character2_id] as MCharacterKind);

                if (model2 != null)
                {
                       
                    swordSkillCutinResourceGetter.CreateCutin(model2.avatar_resource_name, cutin =>
                    {
                        cutinObject.cutin2 = cutin;
                        swordSkillCutinResourceGetter.Destroy();
                    });
                }
            }
            // The entry is stored now. Sprites that arrive later still land in it, because the
            // callbacks hold a reference to the same cutinObject.
            cutinObject.combinationEffectResourceName = single.effect_resource_name;
            swordSkillCutinObject.Add(single.action_number, cutinObject);
        }

        // When loadCount is zero or less the getter is destroyed here; otherwise its destruction
        // is left to the callbacks.
        if (swordSkillCutinResourceGetter.loadCount <= 0)
        {
            swordSkillCutinResourceGetter.Destroy();
        }

        return swordSkillCutinObject;
    }
}
