/*
 * Extends the base factory for enemy senders by copying the sword skill from the skill check
 * object and choosing receivers. An area skill takes a whole side list. Otherwise an attack
 * targets one random friend and anything else targets the sender itself.
 */
using System;
using UnityEngine;
using Game.Scene.Tutorial;

public class EnemyActorBehaviorFactory : ActorBehaviorFactory {
	
	public override ActorBehavior Create(Actor sender, Game.Api.Model.BattleResponse.Battle.BattleCheckUseSkillObject battleCheckUseSkillObject) {
		base.Create(sender, battleCheckUseSkillObject);
		actorBehavior.battleSwordSkill = battleCheckUseSkillObject.battleSwordSkill;
		
		if(actorBehavior.isMultiple) {
			// all
			if(actorBehavior.battleUnitSkill.unit_skill_type == 3) {
				actorBehavior.receiver = battleDataManager.EnemiesList;
			} else if(actorBehavior.battleUnitSkill.unit_skill_type == 5) {
				actorBehavior.receiver = battleDataManager.FriendsList;
			} else if(actorBehavior.isAttack) {
				actorBehavior.receiver = battleDataManager.FriendsList;
			} else {
				actorBehavior.receiver = battleDataManager.EnemiesList;
			}
		} else {
			// single
			if(actorBehavior.isAttack) {
				if(battleDataManager.FriendsList.Count == 0) {
					return null;
				}
				int rnd;
				// In the tutorial player case, index 0 is used instead of a random index.
				if(TutorialController.getInstance().isTutorialPlayer()) {
					rnd = 0;
				} else {
					rnd = UnityEngine.Random.Range(0, battleDataManager.FriendsList.Count);
				}
				actorBehavior.receiver.Add(battleDataManager.FriendsList[rnd]);
			} else {
				actorBehavior.receiver.Add(sender as BattlePlayer);
			}
		}
		
		return actorBehavior;
	}
	
	
}
