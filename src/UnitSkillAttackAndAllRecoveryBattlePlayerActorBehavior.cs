/*
 * Runs a unit skill that hits every receiver and then, when the skill's heal_rate is positive,
 * heals each living member of the caster's side. StartActor plays the conjure sequence and
 * subscribes StartEffect to the conjure effect's finish event. ActorBehaviorCompleteHandler later
 * applies hits, deaths and healing before SendEvent. In a quick battle the time scale set to 2 in
 * StartActor stays in force until the complete handler sets it back to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitSkillAttackAndAllRecoveryBattlePlayerActorBehavior : UnitSkillBattlePlayerActorBehavior
{
	protected override void StartActor ()
	{
		// An avoided skill skips the whole conjure sequence and calls Avoid instead.
		if (!isAvoid) {
			if(BattleDataManager.isQuickBattle)
			{
				Time.timeScale = 2;
			}
			SetConjureLayer ();
			actorSender.SetConjureAnimation ();
			// Special mode adds the dual effect, and every mode other than Normal, Special
			// included, hides the panel and shows the skill label.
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
				// This subscription moves the skill to its next stage, because StartEffect runs
				// only when the conjure effect raises its finish event.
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
		
		// The incoming unitSkillType and index are ignored, and the skill's own type and level
		// always go to the base. A defender at 0 HP or below afterwards goes through the full
		// death sequence.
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
		// Undoes the double speed that StartActor sets for quick battles.
		Time.timeScale = 1;
		GetBattleAttackingPlayer ();
		if (!battleLayerControl.isPopped) {
			battleLayerControl.Pop();
		}
		int i = 0;
		// The loop runs over a copy, so the enumerator stays valid if receiver changes while hits
		// are applied.
		foreach (var receiverPlayer in copyArrayList(receiver)) {
			GetBattleObject (actorSender, receiverPlayer, AttackType.UnitSkill, battleUnitSkill.unit_skill_type, battleUnitSkill.unit_skill_level);
			i++;
		}
		if(battleUnitSkill.heal_rate > 0)
		{
			BattleDataManager battleData = BattleDataManager.GetInstance();
			// Friends heal the friends list and enemies heal the enemies list. A sender that is
			// neither type heals nobody.
			if(actorSender is BattleFriend)
			{
				changeLife(battleData.FriendsList);
			}
			else if(actorSender is BattleEnemy)
			{
				changeLife(battleData.EnemiesList);
			}
		}
		SendEvent ();
	}
	
	private void changeLife(List<BattlePlayer> playerList)
	{
		for(int i = 0; i < playerList.Count; i++)
		{
			if(!playerList[i].isDead)
			{
				int recoverValue = 0;
				// The heal is a share of max HP, truncated to int and capped at the missing HP.
				// Example: with totalOfHp 1000, heal_rate 0.3 and currentOfHp 800, magnitude is
				// 300, but 800 + 300 exceeds 1000, so 200 is healed. At full HP nothing is healed.
				double magnitude = playerList[i].battlePropertyObject.totalOfHp * battleUnitSkill.heal_rate;
				if (playerList[i].battlePropertyObject.currentOfHp < playerList[i].battlePropertyObject.totalOfHp)
				{
					if(playerList[i].battlePropertyObject.currentOfHp + (int)magnitude <= playerList[i].battlePropertyObject.totalOfHp)
					{
						recoverValue = (int)magnitude;
					}
					else
					{
						recoverValue = playerList[i].battlePropertyObject.totalOfHp - playerList[i].battlePropertyObject.currentOfHp;
					}				
				}
				if(recoverValue > 0)
				{
					playerList[i].gameObject.AddComponent<BattleScoreValue>().ShowScoreValue(recoverValue, playerList[i].gameObject, new Color(0.23f, 0.89f, 0.22f, 1f));
					BattleLogUtil.AddLog(6, true, new string[]{playerList[i].battlePropertyObject.name,recoverValue +""});
					// ChangeLife receives the negated amount, so the recovery goes in as a
					// negative change.
					playerList[i].ChangeLife(-recoverValue);
				}
			}
		}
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
				// The predicate always returns false. A receiver for which the check returns false
				// gets a half-second hurt animation and a panel quake when it has a panel button.
				if(!bp.CheckAndCreateGuardEffect(e=>false))
				{
						receiver[i].SetHurtAnimationByTime (0.5f);
					if(receiver[i].battlePanelButton != null)
					{
						QuakeFactory.CreateQuake (receiver[i].battlePanelButton, EasyQuakeType.UP);
					}
				}
		}
		// The camera quakes once per call, whatever the receivers did.
		QuakeFactory.CreateCustomQuake (Camera.main.gameObject, 0.3f, 60, 0, 7, 7);
	}
}
