/*
 * Picks receivers for a friendly sender after the base factory builds the behavior. Area skills
 * take a whole side list, chosen first by unit skill type 3 or 5 and then by isAttack.
 * Single-target behaviors get either the sender or one enemy. That enemy is the gunsight target if
 * one is set, otherwise a BattleFriendAI target. When no enemies remain, it is the overkill
 * manager's dead target, if there is one.
 */
using UnityEngine;
using Game.GlobalData;
using Game.Api.Model.BattleResponse.Param;

/// <summary>
/// 攻撃対象のスキルの取得処理
/// </summary>
public class FriendActorBehaviorFactory : ActorBehaviorFactory {

    public virtual ActorBehavior Create(Actor sender, Game.Api.Model.BattleResponse.Battle.BattleCheckUseSkillObject battleCheckUseSkillObject) {
		base.Create(sender, battleCheckUseSkillObject);
		// The sword skill is read from the sender's own properties, so sender must be a
		// BattlePlayer.
		actorBehavior.battleSwordSkill = (sender as BattlePlayer).battlePropertyObject.battleSwordSkill;
		
		if(actorBehavior.isMultiple) {
			if((actorBehavior.battleUnitSkill.unit_skill_type == 3)) {
				// Area receivers are the manager's list objects themselves, not copies.
				actorBehavior.receiver = battleDataManager.FriendsList;
			} else if((actorBehavior.battleUnitSkill.unit_skill_type == 5)) {
				actorBehavior.receiver = battleDataManager.EnemiesList;
			} else if(actorBehavior.isAttack){
				actorBehavior.receiver = battleDataManager.EnemiesList;
			} else {
				actorBehavior.receiver = battleDataManager.FriendsList;
			}
		} else {
			if (actorBehavior.battleUnitSkill != null) {
				if (actorBehavior.battleUnitSkill.unit_skill_type == 3) {
					setReceiveAtFriend (sender);
				} else if (actorBehavior.battleUnitSkill.unit_skill_type == 5) {
					setReceiveAtEnemy ();
				} else if (actorBehavior.isAttack) {
					setReceiveAtEnemy ();
				} else {
					setReceiveAtFriend (sender);
				}
			} else if (actorBehavior.isAttack) {
				setReceiveAtEnemy ();
			} else {
				setReceiveAtFriend (sender);
			}
		}
		return actorBehavior;
	}

	private void setReceiveAtFriend(Actor sender){
		actorBehavior.receiver.Add(sender as BattlePlayer);
	}
	private void setReceiveAtEnemy(){
		if (BattleGunsightManager.target != null) {
			actorBehavior.receiver.Add(BattleGunsightManager.target);
		} else if(battleDataManager.EnemiesList.Count == 0) {
			// オーバーキル継承処理

			if(BattleOverkillManager.DeadTarget != null) {
				actorBehavior.receiver.Add(BattleOverkillManager.DeadTarget);
				return;
			}

			return;
		} else  {
			actorBehavior.receiver.Add(new BattleFriendAI().CreateTarget());
		}
	}
}
