/*
 * Runs a unit skill that hits every receiver and then, when heal_rate is positive, heals only the
 * caster. StartActor plays the conjure sequence and subscribes StartEffect to the conjure effect's
 * finish event. ActorBehaviorCompleteHandler resets the time scale, plays hit reactions, applies
 * each hit and any deaths, heals the caster and then calls SendEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitSkillAttackAndSingleRecoveryBattlePlayerActorBehavior : UnitSkillBattlePlayerActorBehavior
{
	protected override void StartActor ()
	{
		if (!isAvoid) {
			// Quick battles play the skill at double speed until ActorBehaviorCompleteHandler sets
			// the scale back to 1.
			if(BattleDataManager.isQuickBattle)
			{
				Time.timeScale = 2;
			}
			SetConjureLayer ();
			actorSender.SetConjureAnimation ();
			if (unitSkillMode == UnitSkillMode.Special) {
				CreateDualEffect ();
			}
			if (unitSkillMode != UnitSkillMode.Normal) {
				SetPanel (false);
				ShowUnitSkillLabel ();
			}
			CreateUnitSKillVoice ();
			ScreenEffector.Instance.BlackFadeOut ("fade_BA");
			EffectManager.Instance.InstantiateEffect (GetConjureEffectResourceName (actorSender), new Vector3 (actorSender.gameObject.transform.localPosition.x, actorSender.gameObject.transform.localPosition.y, actorSender.gameObject.transform.localPosition.z - 1999), Vector3.one, GameObject.Find ("Battle/Effect").transform, (ef) => {
				// StartEffect is reached only when this effect raises its finish event.
				ef.GetComponent<RemoveTimeEffect> ().sendFinishTimeEffect += StartEffect;

			});
			new Game.Scene.Common.CriAtomSourceCreator ().CreateSE ("SE_040012");	
		} else {
			Avoid ();
		}
	}
	
	protected override void SetActorBehaviorProperty ()
	{
		base.SetActorBehaviorProperty ();
		isMoveable = false;
		isAttack = true;
	}
	
	protected override void GetBattleObject (BattlePlayer attackerPlayer, BattlePlayer defenderPlayer, AttackType attackType, int unitSkillType = 0, int index = 0)
	{
		
		// The skill's own type and level replace the incoming unitSkillType and index. A defender
		// left at 0 HP or below then dies.
		base.GetBattleObject (attackerPlayer, defenderPlayer, attackType, battleUnitSkill.unit_skill_type, battleUnitSkill.unit_skill_level);
		if (defenderPlayer.battlePropertyObject.currentOfHp <= 0) {
			defenderPlayer.SetDeadAnimation ();
			defenderPlayer.SetNormalColor (defenderPlayer.normalColor);
			defenderPlayer.Dead ();
			defenderPlayer.GoUpToHeaven ();
		} else {
		}
	}
	


	protected override void ActorBehaviorCompleteHandler(UnityEngine.GameObject go)
	{
		Time.timeScale = 1;
		// Hit reactions and quakes play before the damage is applied below.
		GetBattleAttackingPlayer ();
		if (!battleLayerControl.isPopped) {
			battleLayerControl.Pop();
		}
		int i = 0;
		// The loop runs over a snapshot of receiver, so changes to that list during hits cannot
		// break the foreach.
		foreach (var receiverPlayer in copyArrayList(receiver)) {
			GetBattleObject (actorSender, receiverPlayer, AttackType.UnitSkill, battleUnitSkill.unit_skill_type, battleUnitSkill.unit_skill_level);
			i++;
		}
		if(battleUnitSkill.heal_rate > 0)
		{
			int recoverValue = 0;
			// Example: with totalOfHp 500, heal_rate 0.25 and currentOfHp 450, magnitude is 125,
			// but 450 + 125 passes 500, so only 50 is healed. A caster at full HP heals 0 and
			// shows no number or log entry.
			double magnitude = actorSender.battlePropertyObject.totalOfHp * battleUnitSkill.heal_rate;
			if (actorSender.battlePropertyObject.currentOfHp < actorSender.battlePropertyObject.totalOfHp)
			{
				if(actorSender.battlePropertyObject.currentOfHp + (int)magnitude <= actorSender.battlePropertyObject.totalOfHp)
				{
					recoverValue = (int)magnitude;
				}
				else
				{
					recoverValue = actorSender.battlePropertyObject.totalOfHp - actorSender.battlePropertyObject.currentOfHp;
				}				
			}
			if(recoverValue > 0)
			{
				actorSender.gameObject.AddComponent<BattleScoreValue>().ShowScoreValue(recoverValue, actorSender.gameObject, new Color(0.23f, 0.89f, 0.22f, 1f));
				BattleLogUtil.AddLog(6, true, new string[]{actorSender.battlePropertyObject.name,recoverValue +""});
				// The amount is negated before it goes to ChangeLife.
				actorSender.ChangeLife(-recoverValue);
			}
		}
		SendEvent ();
	}
	
	
	private List<BattlePlayer> copyArrayList(List<BattlePlayer> value)
	{
		List<BattlePlayer> tempList = new List<BattlePlayer>();
		for (int i = 0; i < value.Count; i++)
		{
			tempList.Add(value[i]);
		}
		return tempList;
	}
	
	protected override void GetBattleAttackingPlayer ()
	{
		base.GetBattleAttackingPlayer ();
		for (int i = 0; i < receiver.Count; i ++) {
			BattlePlayer bp = receiver[i] as BattlePlayer;
				// Only receivers for which this check returns false get the hurt animation and the
				// panel quake.
				if(!bp.CheckAndCreateGuardEffect(e=>false))
				{
						receiver[i].SetHurtAnimationByTime (0.5f);
					if(receiver[i].battlePanelButton != null)
					{
						QuakeFactory.CreateQuake (receiver[i].battlePanelButton, EasyQuakeType.UP);
					}
				}
		}
		QuakeFactory.CreateCustomQuake (Camera.main.gameObject, 0.3f, 60, 0, 7, 7);
	}
}
