/*
 * Lazily created singleton that prepares each friendly BattlePlayer's unit skills. For every
 * skill, sorted with untiSikllCamparer, it maps the skill type to a behavior class name and adds
 * the maximum points for the skill's level. The names go into unitSkillType and the sum into
 * totalUnitSkillPoint. Types 3 and 5 resolve one step further through the attached effect's
 * category, and an unknown type or category yields an empty string.
 */
using Game.Api.Model.BattleResponse.Param;
using Game.GlobalData;
using Game.Manager;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitSkillController
{
	/// <summary>
	/// Created on the first GetInstance call; nothing in this class clears it.
	/// </summary>
	private static UnitSkillController _instance;

	public static UnitSkillController GetInstance()
	{
		if (UnitSkillController._instance == null)
		{
			UnitSkillController._instance = new UnitSkillController();
		}
		return UnitSkillController._instance;
	}

	/// <summary>
	/// Covers only BattleDataManager's FriendsList, so enemies are not prepared here.
	/// </summary>
	public void Init()
	{
		List<BattlePlayer> friendsList = BattleDataManager.GetInstance().FriendsList;
		foreach (BattlePlayer current in friendsList)
		{
			this.updateUnitSkill(current);
		}
	}

	public void updateUnitSkill(BattlePlayer battlePlayer)
	{
		// The list is replaced and the total reset to 0 before summing, so repeat calls do not
		// double anything. A null skill list leaves an empty list and a total of 0.
		battlePlayer.battlePropertyObject.unitSkillType = new List<string>();
		battlePlayer.battlePropertyObject.totalUnitSkillPoint = 0;
		if (battlePlayer.battlePropertyObject.playerBattleUnitSkillList != null)
		{
			// Sorting reorders the player's own list in place, so entry i of unitSkillType names
			// the behavior for skill i of the sorted list.
			battlePlayer.battlePropertyObject.playerBattleUnitSkillList.Sort(new Game.Manager.untiSikllCamparer());
			for (int i = 0; i < battlePlayer.battlePropertyObject.playerBattleUnitSkillList.Count; i++)
			{
				string item = this.getStr(battlePlayer.battlePropertyObject.playerBattleUnitSkillList[i].unit_skill_type, battlePlayer.battlePropertyObject.playerBattleUnitSkillList[i].m_attached_effect_detail_id);
				battlePlayer.battlePropertyObject.unitSkillType.Add(item);
				// The table is keyed by skill level. For example, two skills whose levels map to
				// maxima of 30 and 50 give a total of 80. A level missing from the table gives
				// null, and the next line throws.
				MBattleUnitSkillPointLevelMax mBattleUnitSkillPointLevelMax = Game.GlobalData.BattleData.battleResponsData.param.m_battleunitskillpointlevelmax_hb[battlePlayer.battlePropertyObject.playerBattleUnitSkillList[i].unit_skill_level] as MBattleUnitSkillPointLevelMax;
				battlePlayer.battlePropertyObject.totalUnitSkillPoint += mBattleUnitSkillPointLevelMax.unit_skill_point_max;
			}
		}
	}

	/// <summary>
	/// Maps unit skill types 1 to 10 to behavior names, and any other type gives an empty string,
	/// which is still added to the list. Types 3 and 5 give the same name for the same
	/// additionalType.
	/// </summary>
	public string getStr(int type, int additionalType)
	{
		string result = string.Empty;
		switch (type)
		{
		case 1:
			result = "HealingUnitSkillConjureBattlePlayerActorBehavior";
			break;
		case 2:
			result = "StateRecoverForFriendUnitSkillConjureBattlePlayerActorBehavior";
			break;
		case 3:
			result = this.getAdditionalStr(additionalType);
			break;
		case 4:
			result = "UnitSkillAttackBattlePlayerActorBehavior";
			break;
		case 5:
			result = this.getAdditionalStr(additionalType);
			break;
		case 6:
			result = "StateRecoverForEnemyUnitSkillConjureBattlePlayerActorBehavior";
			break;
		case 7:
			result = "AdvanceUnitSkillConjureBattlePlayerActorBehavior";
			break;
		case 8:
			result = "StateRecoverForFriendHelpUnitSkillConjureBattlePlayerActorBehavior";
			break;
		case 9:
			result = "UnitSkillAttackAndSingleRecoveryBattlePlayerActorBehavior";
			break;
		case 10:
			result = "UnitSkillAttackAndAllRecoveryBattlePlayerActorBehavior";
			break;
		}
		return result;
	}

	private string getAdditionalStr(int type)
	{
		// Looks up the detail by ID in the global battle param data. An ID missing there gives
		// null, and the switch then throws.
		BattleMAttachedEffectDetail battleMAttachedEffectDetail = Game.GlobalData.BattleParamData.GlobalBattleParamData().m_attachedeffectdetail_hb[type] as BattleMAttachedEffectDetail;
		string result = string.Empty;
		// Categories 21 to 23, 31 to 33, 121 to 123 and 131 to 133 each run fire, wind, water in
		// order. For example, 122 gives the wind attack-up name and 32 the wind defense-down name.
		// Unlisted values such as 13, 109 or 143 return an empty string.
		switch (battleMAttachedEffectDetail.m_attached_effect_category_id)
		{
		case 1:
			result = "PoisonUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 2:
			result = "VITDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 3:
			result = "STRDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 4:
			result = "INTDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 5:
			result = "MENDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 6:
			result = "ParalysisUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 7:
			result = "SilenceUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 8:
			result = "ChaosUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 9:
			result = "ElementalDownUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 10:
			result = "DieUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 11:
			result = "DieImmediatelyUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 12:
			result = "StopBreathingUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 21:
			result = "FireAttributeAttackDownConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 22:
			result = "WindAttributeAttackDownConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 23:
			result = "WaterAttributeAttackDownConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 31:
			result = "FireAttributeDefenseDownConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 32:
			result = "WindAttributeDefenseDownConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 33:
			result = "WaterAttributeDefenseDownConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 41:
			result = "SwordSkillPointDownConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 42:
			result = "UnitSkillPointDownConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 101:
			result = "HealingUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 102:
			result = "STRUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 103:
			result = "VITUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 104:
			result = "INTUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 105:
			result = "MENUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 106:
			result = "DamageUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 107:
			result = "ImmediatelyGetSwordSkillPointConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 108:
			result = "ImmediatelyGetUnitSkillPointConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 110:
			result = "SkillPointUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 111:
			result = "CriticalUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 112:
			result = "AbsoluteDefenseUnitSkillConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 113:
			result = "SwordSkillUpUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 114:
			result = "SwordSkillPointUpConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 121:
			result = "FireAttributeAttackUpConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 122:
			result = "WindAttributeAttackUpConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 123:
			result = "WaterAttributeAttackUpConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 131:
			result = "FireAttributeDefenseUpConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 132:
			result = "WindAttributeDefenseUpConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 133:
			result = "WaterAttributeDefenseUpConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 134:
			result = "EffectReduceConjureAdditionalBattlePlayerActorBehavior";
			break;
		case 144:
			// This name ends in BattlePlayerBehavior, without Actor, unlike the others.
			result = "OnlySwordSkillAttackConjureAdditionalEffectBattlePlayerBehavior";
			break;
		case 145:
			result = "EscapeUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		case 146:
			result = "MultiActionUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		// 141 and 142 are listed after 146; case order does not affect a switch.
		case 141:
			result = "AttackDamageReductionAdditionalBattlePlayerActorBehavior";
			break;
		case 142:
			result = "StorageCapacityCritUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior";
			break;
		}
		return result;
	}
}
