/*
 * Handles an attacking actor's reaction to Spine animation events. After the run to the target
 * ends, it starts the attack at once or hands the start to a tutorial page. On the "Attacking"
 * event it plays hurt reactions on every receiver whose guard did not absorb the hit. On
 * "AttackComplete" it finishes through the base class. It also flags the behavior as an attack.
 */
#region import

using UnityEngine;
using Holoville.HOTween;

using Spine;

#endregion

/// <summary>
/// 攻撃側のアクター
/// </summary>
public class AttackBattlePlayerActorBehavior : BattlePlayerActorBehavior {

	protected override void ArrivedCompleteHandler (BattlePlayer battlePlayer)
	{
		// In quick battle the base handler is skipped, so the sender's z position is not adjusted.
		if (!BattleDataManager.isQuickBattle) {
			base.ArrivedCompleteHandler (battlePlayer);
		}

		GameObject tutorialer = Game.Scene.Tutorial.TutorialController.isTutorialerBattle(Game.Scene.Tutorial.TutorialPageType.BattleActionStart);
		if (tutorialer != null) {
			// When a tutorial page is active, StartActorBehavior is deferred until that page
			// completes.
			tutorialer.GetComponent<Game.Scene.Tutorial.TutorialBattle>().OnPageComplete = StartActorBehavior;
		}else{
			StartActorBehavior();
		}
	}

	protected override void StateEventHandler (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		base.StateEventHandler (state, trackIndex, e);

		if(BattleDataManager.hasQuit){
			return;
		}

		// Event names are matched by string, so they must match the Spine animation event names
		// exactly.
		if(e.ToString() == "Attacking"){
			GetBattleAttackingPlayer();
		}

		if(e.ToString() == "AttackComplete"){
			GetBattlePlayerAttackComplete();
		}
	}

	//被ダメージ表示
	protected override void GetBattleAttackingPlayer()
	{
		base.GetBattleAttackingPlayer();

		bool isDamage = false;
		for (int i = 0; i < receiver.Count; i++) {
			//吸収シールドチェック
			if (!receiver [i].CheckAndCreateGuardEffect (e => false)) {
				//被膜アニメーションを再生
				receiver [i].SetHurtAnimation ();
				SetHurtEffect ();
				//攻撃を受けた時の振動処理
				if (receiver [i].battlePanelButton != null) {
					QuakeFactory.CreateQuake (receiver [i].battlePanelButton, EasyQuakeType.UP, null);
				}

				isDamage = true;
			}
		}

		if (isDamage) {
			// The camera shakes once per attack, even when several receivers took damage.
			QuakeFactory.CreateCustomQuake (Camera.main.gameObject, 0.3F, 60.0F, 0.0F, 7.0f, 7.0f, null);
			SetAttackEffect ();
		}
	}

	//議事初期化
	protected override void SetActorBehaviorProperty()
	{
		base.SetActorBehaviorProperty();

		isAttack = true;
	}
}
