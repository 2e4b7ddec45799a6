/*
 * Derives AI facts about a battle player. The base constructor calls Init, which calls the virtual
 * SetUniqueParameters, so each subclass fills its fixed traits during construction. The enemy
 * variant reads boss status from monster master data, and the friend variant flags which
 * unit-skill categories the player owns. Update then refreshes changing state: heal need and death
 * in the base, plus the current unit skill and sword-skill use in the friend variant.
 * GetPlayerAIUnitSkillCategory maps behavior type names to categories for both.
 */
using Game.Manager;
using Game.MasterEntities;
using UnityEngine;

public class PlayerAIEnemyEntityParameters : PlayerAIEntityParameters
{
    public bool isBoss;

    public PlayerAIEnemyEntityParameters(BattlePlayer battleplayer) : base(battleplayer)
    {
        
    }

    /// <summary>
    /// Runs from the base constructor, before this class's constructor body.
    /// </summary>
    public override void SetUniqueParameters()
    {
        base.SetUniqueParameters();
        // Reads the master monster record by the player's masterID. The as-cast gives null if the
        // entry is not an MMonster.
        MMonster battleMonsterParameter = Game.GlobalData.MasterData.monsterHb[battlePlayer.battlePropertyObject.masterID] as MMonster;
        // True only when boss_type equals 1, and set once at construction.
        isBoss = battleMonsterParameter.boss_type == 1;
    }
}

public class PlayerAIEntityParameters
{
    public BattlePlayer battlePlayer;
    public bool needHeal;
    public bool isStatusAilmented;
    public bool isDead;
    /// <summary>
    /// Nothing in this class changes it, while PlayerAIFriendEntityParameters.Update sets it on
    /// every refresh.
    /// </summary>
    public PlayerAIUnitSkillCategory playerAIUnitSkillCategory = PlayerAIUnitSkillCategory.NONE;
    public int playerAIUnitSkillAdditionalEffectCategory;

    public PlayerAIEntityParameters(BattlePlayer battleplayer)
    {
        battlePlayer = battleplayer;
        Init();
    }

    public virtual void Init()
    {
        SetUniqueParameters();
    }

    public virtual void SetUniqueParameters()
    {

    }

    public virtual void Update()
    {
        // The threshold is picked by a static level, so changing that level moves the threshold of
        // every entity on its next Update. With a threshold of 30, HP 30 sets needHeal, while HP
        // 31 or a dead player clears it.
        float healMinimum = PlayerAIConstants.HEAL_HP_MINIMUM[(int)PlayerTacticsAI.tempPlayerAIHealMinimumLevel];

        if (battlePlayer.GetHPValue() <= healMinimum && !battlePlayer.isDead)
        {
            needHeal = true;
        }
        else
        {
            needHeal = false;
        }

        // Reset to false on each Update, since no ailment check happens here.
        isStatusAilmented = false;
        isDead = battlePlayer.isDead;
    }

    /// <summary>
    /// Matches exact, case-sensitive behavior type names. An unknown non-empty name gives
    /// UNCATEGORIZED, and null or empty gives NONE, because a null switch value falls to default.
    /// </summary>
    protected PlayerAIUnitSkillCategory GetPlayerAIUnitSkillCategory(string str)
    {
        switch(str)
        {
            case "HealingUnitSkillConjureBattlePlayerActorBehavior":
            case "HealingUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
                return PlayerAIUnitSkillCategory.HEAL;
            case "STRUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "VITUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "INTUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "MENUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "DamageUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "ImmediatelyGetSwordSkillPointConjureAdditionalBattlePlayerActorBehavior":
            case "ImmediatelyGetUnitSkillPointConjureAdditionalBattlePlayerActorBehavior":
            case "SkillPointUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "StorageCapacityCritUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "CriticalUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "AbsoluteDefenseUnitSkillConjureAdditionalBattlePlayerActorBehavior":
            case "SwordSkillUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "SwordSkillPointUpConjureAdditionalBattlePlayerActorBehavior":
            case "FireAttributeAttackUpConjureAdditionalBattlePlayerActorBehavior":
            case "WindAttributeAttackUpConjureAdditionalBattlePlayerActorBehavior":
            case "WaterAttributeAttackUpConjureAdditionalBattlePlayerActorBehavior":
            case "FireAttributeDefenseUpConjureAdditionalBattlePlayerActorBehavior":
            case "WindAttributeDefenseUpConjureAdditionalBattlePlayerActorBehavior":
            case "WaterAttributeDefenseUpConjureAdditionalBattlePlayerActorBehavior":
            case "OnlySwordSkillAttackConjureAdditionalEffectBattlePlayerBehavior":
            case "MultiActionUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "AttackDamageReductionAdditionalBattlePlayerActorBehavior":
            case "EffectReduceConjureAdditionalBattlePlayerActorBehavior":
                return PlayerAIUnitSkillCategory.BUFF;
            case "PoisonUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "VITDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "STRDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "INTDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "MENDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "ParalysisUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "SilenceUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "ChaosUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "ElementalDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "DieUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "DieImmediatelyUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "StopBreathingUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior":
            case "FireAttributeAttackDownConjureAdditionalBattlePlayerActorBehavior":
            case "WindAttributeAttackDownConjureAdditionalBattlePlayerActorBehavior":
            case "WaterAttributeAttackDownConjureAdditionalBattlePlayerActorBehavior":
            case "FireAttributeDefenseDownConjureAdditionalBattlePlayerActorBehavior":
            case "WindAttributeDefenseDownConjureAdditionalBattlePlayerActorBehavior":
            case "WaterAttributeDefenseDownConjureAdditionalBattlePlayerActorBehavior":
            case "SwordSkillPointDownConjureAdditionalBattlePlayerActorBehavior":
            case "UnitSkillPointDownConjureAdditionalBattlePlayerActorBehavior":
                return PlayerAIUnitSkillCategory.DEBUFF;
            case "UnitSkillAttackBattlePlayerActorBehavior":
            case "UnitSkillAttackAndSingleRecoveryBattlePlayerActorBehavior":
            case "UnitSkillAttackAndAllRecoveryBattlePlayerActorBehavior":
                return PlayerAIUnitSkillCategory.ATTACK;
            default:
                if (!string.IsNullOrEmpty(str))
                {
                    return PlayerAIUnitSkillCategory.UNCATEGORIZED;
                }
                else
                {
                    return PlayerAIUnitSkillCategory.NONE;
                }
        }
    }
}

public class PlayerAIFriendEntityParameters : PlayerAIEntityParameters
{
    public bool canUseSwordSKill;
    public bool canUseUnitSkill;
    /// <summary>
    /// These flags are set only to true, from the owned skill names, during construction.
    /// UNCATEGORIZED and NONE names set none of them.
    /// </summary>
    public bool hasHealUnitSkill;
    public bool hasBuffUnitSKill;
    public bool hasDebuffUnitSkill;
    public bool hasAttackUnitSkill;

    public PlayerAIFriendEntityParameters(BattlePlayer battleplayer) : base(battleplayer)
    {
        
    }

    public override void SetUniqueParameters()
    {
        base.SetUniqueParameters();

        foreach(string str in battlePlayer.battlePropertyObject.unitSkillType)
        {
            switch(GetPlayerAIUnitSkillCategory(str))
            {
                case PlayerAIUnitSkillCategory.HEAL:
                    hasHealUnitSkill = true;
                    break;
                case PlayerAIUnitSkillCategory.BUFF:
                    hasBuffUnitSKill = true;
                    break;
                case PlayerAIUnitSkillCategory.DEBUFF:
                    hasDebuffUnitSkill = true;
                    break;
                case PlayerAIUnitSkillCategory.ATTACK:
                    hasAttackUnitSkill = true;
                    break;
                default:
                    break;
            }
        }
    }

    public override void Update()
    {
        base.Update();

        UnitSkillController unitSkillController = UnitSkillController.GetInstance();

        // A null current unit skill means none is usable now, so the category returns to NONE.
        Game.Api.Model.BattleResponse.Player.BattleUnitSkill battleUnitSkill = SkillPointManager.getInstance().GetCurrentUnitSkill(battlePlayer);
        if (battleUnitSkill != null)
        {
            // The category comes from the type name the controller builds from the skill type and
            // attached effect detail id.
            playerAIUnitSkillCategory = GetPlayerAIUnitSkillCategory(unitSkillController.getStr(battleUnitSkill.unit_skill_type, battleUnitSkill.m_attached_effect_detail_id));
            // Detail id 0 skips the lookup, so the additional effect category keeps whatever value
            // it held from an earlier Update.
            if(battleUnitSkill.m_attached_effect_detail_id != 0)
            {
                Game.Api.Model.BattleResponse.Param.BattleMAttachedEffectDetail battleMAttachedEffectDetail = Game.GlobalData.BattleParamData.GlobalBattleParamData().m_attachedeffectdetail_hb[battleUnitSkill.m_attached_effect_detail_id] as Game.Api.Model.BattleResponse.Param.BattleMAttachedEffectDetail;
                playerAIUnitSkillAdditionalEffectCategory = battleMAttachedEffectDetail.m_attached_effect_category_id;
            }

            canUseUnitSkill = true;
        }
        else
        {
            playerAIUnitSkillCategory = PlayerAIUnitSkillCategory.NONE;
            canUseUnitSkill = false;
        }
        
        // Sword-skill use is copied from SkillPointManager on every Update.
        if (SkillPointManager.getInstance().isCanUseSwordSkill(battlePlayer))
        {
            canUseSwordSKill = true;
        }
        else
        {
            canUseSwordSKill = false;
        }
    }

}
