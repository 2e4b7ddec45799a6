/*
 * Turns attached-effect detail ids or rows into AdditionalEffect subclass instances. The category
 * id is mapped to a class name, which is instantiated by reflection from the running assembly.
 * Each instance gets its item and stage-effect flags before CreateEffect runs, because
 * CreateEffect immediately rolls, registers and may show the effect. Instances that fail their
 * roll or are refused by the manager are not kept here.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Game.Api.Model.BattleResponse.Param;
using Game.Api.Model.BattleResponse.Player;

/// <summary>
/// 追加効果クリエーター
/// </summary>
public class AdditionalEffectFactory
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AdditionalEffectFactory ()
	{
	}

	/// <summary>
	/// 各BattleResが追加効果を加える作りの入り口。
	/// </summary>
	public static void createEffect (BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, BattleUnitSkill _battleUnitSkill, List<int> additionalList, bool isItem = false, bool isShowStageEffect = true)
	{

		if (_battleUnitSkill != null) {

			// Only this primary detail carries the skill's ID, which ShowAddToEffect uses to look
			// up the skill's visual. The other details get 0.
			EffectAction (attackerPlayer, defenderPlayer, _battleUnitSkill.m_attached_effect_detail_id, _battleUnitSkill.ID, isItem, isShowStageEffect);
			if (_battleUnitSkill.m_attached_effect_detail_ids != null && _battleUnitSkill.m_attached_effect_detail_ids.Count > 1) {
				// Starts at index 1, so the list's first entry is not created in this loop.
				for (int i=1; i<_battleUnitSkill.m_attached_effect_detail_ids.Count; i++) {
					EffectAction (attackerPlayer, defenderPlayer, _battleUnitSkill.m_attached_effect_detail_ids [i], 0, isItem, isShowStageEffect);
				}
			}
		}

		if (additionalList != null && additionalList.Count > 0) {

			for (int i=0; i<additionalList.Count; i++) {
				// Extra detail ids from the caller are always created with a skill ID of 0.
				EffectAction (attackerPlayer, defenderPlayer, additionalList [i], 0, isItem, isShowStageEffect);
				
			}
		}
	}

	public static void CreateAdditionalEffect(BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, BattleMAttachedEffectDetail battleMAttachedEffectDetail,bool isItem = false, bool isShowStageEffect = true)
	{
		if (battleMAttachedEffectDetail == null) {
			return;
		}
		
		string name = getAdditionalEffectStr (battleMAttachedEffectDetail.m_attached_effect_category_id);
		
		// Reflection builds the class from its name. An unknown category gives an empty name, so
		// nothing is created.
		if (string.IsNullOrEmpty (name)) {
			return;
		}
		AdditionalEffect effectt = Assembly.GetExecutingAssembly ().CreateInstance (name) as AdditionalEffect;
		if (effectt != null) {
			effectt.isItem = isItem;
			effectt.isShowStageEffect = isShowStageEffect;
			// Unlike EffectAction, this takes the detail row directly and passes a skill ID of 0.
			effectt.CreateEffect (attackerPlayer, defenderPlayer, battleMAttachedEffectDetail,0);
		}
	}

	/// <summary>
	/// 検査して結果と見ると追加効果クリエートします。
	/// </summary>
	static void EffectAction (BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, int detailId, int unitSkillId, bool isItem, bool isShowStageEffect)
	{
		// An id of 0 means no attached effect.
		if (detailId == 0) {
			return;
		}
		// The detail is fetched from the global battle parameter table and cloned before use.
		BattleMAttachedEffectDetail battleMAttachedEffectDetail = (Game.GlobalData.BattleParamData.GlobalBattleParamData ().m_attachedeffectdetail_hb [detailId] as BattleMAttachedEffectDetail).Clone () as BattleMAttachedEffectDetail;
		string str = getAdditionalEffectStr (battleMAttachedEffectDetail.m_attached_effect_category_id);

		MyDebug.Log ("effect type name:" + str);
		if (string.IsNullOrEmpty (str)) {
			return;
		}
		// The lookup is case-sensitive and by simple type name, so the class must exist in this
		// assembly under exactly the mapped name. Otherwise the result is null and nothing
		// happens.
		AdditionalEffect effect = Assembly.GetExecutingAssembly ().CreateInstance (str, false) as AdditionalEffect;
		
		MyDebug.Log ("effect class type name:" + (effect != null ? effect.GetType ().ToString () : "null"));
		if (effect != null) {
			// These flags are set before CreateEffect because init, which CreateEffect calls, may
			// call ShowEffect straight away.
			effect.isItem = isItem;
			effect.isShowStageEffect = isShowStageEffect;
			effect.CreateEffect (attackerPlayer, defenderPlayer, battleMAttachedEffectDetail, unitSkillId);
		}
		
	}

	/// <summary>
	/// 単。ユニットスキルの間に挿入確率することが発動しない場合。
	/// この効果をターンの終わりに追加される。
	/// </summary>
	static bool CheckOnlySwordSkillAdditionalEffect (BattlePlayer attackerPlayer,BattlePlayer defenderPlayer)
	{


		// Returns true when the defender has this effect and the attacker is on the other side. A
		// same-side attacker removes the effect, with a log, and returns false.
		OnlySwordSkillAttackAdditionalEffect effect = AdditionalEffectManager.CheckOnlySwordSkillAdditionalEffect<OnlySwordSkillAttackAdditionalEffect> (defenderPlayer);

		if (effect != null) {
			if (attackerPlayer.playerType==defenderPlayer.playerType) {
				effect.RemoveAdditionalEffect (true);
				return false;
			}
			return true;
		}
		return false;
	}

	public static string getAdditionalEffectStr(int type)
	{
		// Unknown categories return an empty string, which callers treat as "create nothing".
		// Categories 41, 42, 142, 145 and 146 have a class here but no icon in getIconName.
		string str = string.Empty;
		switch (type) {
		case 1:
			str = "PoisonAdditionalEffect";
			break;
		case 2:
			str = "VITDownAdditionalEffect";
			break;
		case 3:
			str = "STRDownAdditionalEffect";
			break;
		case 4:
			str = "INTDownAdditionalEffect";
			break;
		case 5:
			str = "MENDownAdditionalEffect";
			break;
		case 6:
			str = "ParalysisAdditionalEffect";
			break;
		case 7:
			str = "SilenceAdditionalEffect";
			break;
		case 8:
			str = "ChaosAdditionalEffect";
			break;
		case 9:
			str = "ElementalDownAdditionalEffect";
			break;
		case 10:
			str = "DieAdditionalEffect";
			break;
		case 11:
			str = "DieImmediatelyAdditionalEffect";
			break;
		case 12:
			str = "StopBreathingAdditionalEffect";
			break;
		case 21:
			str = "FireAttributeAttackDownAdditionalEffect";
			break;
		case 22:
			str = "WindAttributeAttackDownAdditionalEffect";
			break;
		case 23:
			str = "WaterAttributeAttackDownAdditionalEffect";
			break;
		case 31:
			str = "FireAttributeDefenseDownAdditionalEffect";
			break;
		case 32:
			str = "WindAttributeDefenseDownAdditionalEffect";
			break;
		case 33:
			str = "WaterAttributeDefenseDownAdditionalEffect";
			break;
		case 41:
			str = "SwordSkillPointDownAdditionalEffect";
			break;
		case 42:
			str = "UnitSkillPointDownAdditionalEffect";
			break;
		case 101:
			//HP再生効果
			str = "HealingAdditionalEffect";
			break;
		case 102:
			str = "STRUpAdditionalEffect";
			break;
		case 103:
			str = "VITUpAdditionalEffect";
			break;
		case 104:
			str = "INTUpAdditionalEffect";
			break;
		case 105:
			str = "MENUpAdditionalEffect";
			break;
		case 106:
			str = "DamageUpAdditionalEffect";
			break;
		case 107:
			str = "ImmediatelyGetSwordSkillPointAdditionalEffect";
			break;
		case 108:
			str = "ImmediatelyGetUnitSkillPointAdditionalEffect";
			break;
		case 110:
			str = "SkillPointUpAdditionalEffect";
			break;
		case 111:
			str = "CriticalUpAdditionalEffect";
			break;
		case 112:
			str = "AbsoluteDefenseAdditionalEffect";
			break;
		case 113:
			str = "SwordSkillUpAdditionalEffect";
			break;
		case 114:
			str = "SwordSkillPointUpAdditionalEffect";
			break;
		case 121:
			str = "FireAttributeAttackUpAdditionalEffect";
			break;
		case 122:
			str = "WindAttributeAttackUpAdditionalEffect";
			break;
		case 123:
			str = "WaterAttributeAttackUpAdditionalEffect";
			break;
		case 131:
			str = "FireAttributeDefenseUpAdditionalEffect";
			break;
		case 132:
			str = "WindAttributeDefenseUpAdditionalEffect";
			break;
		case 133:
			str = "WaterAttributeDefenseUpAdditionalEffect";
			break;
		case 134:
			str = "EffectReduceAdditionalEffect";
			break;
		case 141:
			str = "AttackDamageReductionAdditionalEffect";
			break;
		case 142:
			str="StorageCapacityCritUnitSkillConjureAdditionalEffect";
			break;
		case 144:
			str = "OnlySwordSkillAttackAdditionalEffect";
			break;
		case 145:
			//逃げる
			str = "EscapeAdditionalEffect";
			break;
		case 146:
			str = "MultiActionAdditionalEffect";
			break;
		}
		return str;
	}
}
