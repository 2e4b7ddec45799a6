/*
 * Builds an ActorBehavior for a skill use by creating an instance of the type named in the skill
 * check object through reflection, then copies in the sender, skill and effect ids before calling
 * Init. Subclasses call Create and then choose receivers. Relocate swaps the receiver list for one
 * random member of the side opposite the given player.
 */
using System;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Param;
using UnityEngine;
using Game.Api.Model.BattleResponse.Battle;

public class ActorBehaviorFactory {
	
	protected ActorBehavior actorBehavior;
	protected BattleDataManager battleDataManager = BattleDataManager.GetInstance();
	
	public virtual ActorBehavior Create(Actor sender, BattleCheckUseSkillObject battleCheckUseSkillObject) {
		if(battleCheckUseSkillObject.typeName == string.Empty) {
			battleCheckUseSkillObject.typeName = "NormalAttackBattlePlayerActorBehavior";
		}
		// CreateInstance searches only the running assembly with case-sensitive matching, and the
		// as cast yields null for a name it cannot resolve to an ActorBehavior.
		actorBehavior = System.Reflection.Assembly.GetExecutingAssembly().CreateInstance(battleCheckUseSkillObject.typeName, false ) as ActorBehavior;
		actorBehavior.receiver = new List<BattlePlayer>();
		actorBehavior.battleCheckUseSkillObject = battleCheckUseSkillObject;
		actorBehavior.battleUnitSkill = battleCheckUseSkillObject.battleUnitSkill;
		actorBehavior.sender = sender;
		actorBehavior.additionalEffectIdList = battleCheckUseSkillObject.additionalEfectIdList;
		actorBehavior.Init();
		return actorBehavior;
	}

	public void Relocate(ActorBehavior actorBehavior ,  BattlePlayer battlePlayer) {
		actorBehavior.receiver.Clear ();

		if (battlePlayer is BattleEnemy) {
			RelocateList (BattleDataManager.GetInstance ().FriendsList, actorBehavior);
		} else {
			RelocateList (BattleDataManager.GetInstance ().EnemiesList, actorBehavior);
		}
	}

	private void RelocateList(List<BattlePlayer> list, ActorBehavior actorBehavior ) {
		// Range with int arguments excludes the upper bound, so rnd is always a valid index into a
		// non-empty list.
		int rnd = UnityEngine.Random.Range (0, list.Count);
		actorBehavior.receiver.Add (list [rnd]);
	}
}
