/*
 * Runs a normal attack against a single target. Short-range actors run to the first receiver, and
 * others attack in place. When the behavior starts, a damage result is computed for each receiver
 * and stored per defender, and Friends pick a combo or normal attack animation from the previous
 * actor's element. On the Spine "Attacking" event the hurt reactions and critical display play. On
 * "AttackComplete" the stored damage is applied and the score shown, and either the defender dies
 * or the attacker's equipment effects are applied. Base completion then runs. Damage is therefore
 * calculated at the start but applied only at the end of the animation.
 */
#region import

using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;

using Spine;

#endregion

/// <summary>
/// Normal attack battle player actor behavior.
/// 通常魔法攻撃の吹き出しシーンを再生する
/// </summary>
public class NormalAttackBattlePlayerActorBehavior : AttackBattlePlayerActorBehavior {

	/// <summary>
	/// Set true when any stored result is critical; at completion every receiver then gets the
	/// Critical prefab.
	/// </summary>
	private bool isCritical;

	protected override void SetActorBehaviorProperty(){
		base.SetActorBehaviorProperty ();

		//長距離か近距離かをもとに突進するか、それに伴うアニメーションを再生するか、を判定する
		if (actorSender.GetComponent<BattlePlayerAnimation> ().attackMode == AttackMode.Short) {
			// Only AttackMode.Short makes the actor run to the target.
			isMoveable = true;
		} else {
			isMoveable = false;
		}

		//敵が複数か
		isMultiple = false;

	}

	protected override void GetBattlePanelAttackPlayer ()
	{
		// In quick battle no arrival event is awaited; ArrivedCompleteHandler is called right
		// after RunTo instead.
		if (!BattleDataManager.isQuickBattle) {
			//Playerが敵に突進する場合は、敵に到着したイベント追加
			actorSender.sendArrivedComplete += ArrivedCompleteHandler;
		}

		//Playerの行動
		if (isMultiple) {
			actorSender.RunToCenter ();
		} else {
			actorSender.RunTo (receiver [0]);

			if (actorSender is BattleEnemy && (BattleGunsightManager.target != null) && (BattleGunsightManager.target == actorSender)) {
				BattleGunsightManager gs = GameObject.Find ("Battle").GetComponent<BattleGunsightManager> ();
				if ((gs != null) && (gs.targetVisible ())) {
					gs.returnShow = true;
					BattleGunsightManager.HideTarget ();
				}
			}

			if (BattleDataManager.isQuickBattle) {
				// The call happens immediately, before the run finishes, which starts the attack
				// at once.
				ArrivedCompleteHandler (actorSender);
			}
		}
	}

	protected override void StartActorBehavior ()
	{
		base.StartActorBehavior ();

		for(int i = 0; i < this.receiver.Count; i++) {
			if(receiver != null && receiver.Count > 0 ){
				// Damage is computed now and applied later in ShowScoreValue.
				var inRecieverDic = receiver[i];

				//ダメージ計算開始
				PreGetBattleObject(actorSender, inRecieverDic, AttackType.NormalAttack ,0 ,0);

			}
		}

		// For Friends, the previous actor's elementalID (or LINK when nobody has acted yet) is
		// checked with the sender's own element by ComboValueOfIds. A match plays the combo
		// animation, otherwise the normal one. Enemies always use the normal animation.
		if (actorSender.playerType == PlayerType.Friend) {
			var fightObj = GameObject.Find ("Battle").GetComponent<BattleFighting> ();
			if (fightObj != null) {
				int comboValue;
				if (fightObj.lastBattlePlayer != null) {
					comboValue = fightObj.lastBattlePlayer.battlePropertyObject.elementalID;
				} else {
					//スタートはリンクさせておく
					comboValue = (int)ElementId.LINK;
				}

				if (Game.GlobalData.BattleParamData.ComboValueOfIds (comboValue, actorSender.battlePropertyObject.elementalID)) {
					//自キャラの魔法属性から繰り出せる強化攻撃アニメーションを取得する
					actorSender.SetComboAttackAnimation ();
				} else {
					actorSender.SetNormalAttackAnimation ();
				}
			}
		} else {
			actorSender.SetNormalAttackAnimation ();
		}

	}

	//動作終了
	protected override void GetBattlePlayerAttackComplete(){

		for(int i = 0; i < this.receiver.Count; i++) {
			if(receiver != null && receiver.Count > 0 ){
				// The stored damage is applied to each receiver before its HP is checked.
				var recv = receiver[i];

				//ダメージを表示させる
				ShowScoreValue (actorSender, recv);

				//クリティカルエフェクト
				if (isCritical) {
					Game.Scene.Common.InstantiateUtil.InstantiateObject ("Critical", "prefab/Critical", new Vector3(recv.transform.localPosition.x, recv.transform.localPosition.y + 60, recv.transform.localPosition.z), Vector3.one, GameObject.Find ("Battle").transform, true);
				}

				//敵が倒されたとき
				if (recv.battlePropertyObject.currentOfHp <= 0) {
					// A receiver at 0 HP or less dies, and dead enemies are recorded as the
					// overkill target.
					recv.Dead ();

					if (recv.playerType == PlayerType.Enemy) {
						BattleOverkillManager.DeadTarget = recv;
					}
				} else {
					//属性から追加効果させる
					if(actorSender.battlePropertyObject.battleAccessory != null){
						// Each non-null effect id, self and enemy, on the accessory, armor and
						// weapon is passed to createEffect, so up to six effects per living
						// receiver.
						if(actorSender.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_self != null){
							AdditionalEffectFactory.createEffect(actorSender, recv, null, actorSender.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_self, false, true);
						}
						if(actorSender.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_enemy != null){
							AdditionalEffectFactory.createEffect(actorSender, recv, null, actorSender.battlePropertyObject.battleAccessory.m_attatched_effect_detail_id_enemy, false, true);
						}	
					}
					
					if(actorSender.battlePropertyObject.battleArmor != null){
						if(actorSender.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_self != null){
							AdditionalEffectFactory.createEffect(actorSender, recv, null, actorSender.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_self, false, true);
						}
						if(actorSender.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_enemy != null){
							AdditionalEffectFactory.createEffect(actorSender, recv, null, actorSender.battlePropertyObject.battleArmor.m_attatched_effect_detail_id_enemy, false, true);
						}	
					}
					
					if(actorSender.battlePropertyObject.battleWeapon != null){
						if(actorSender.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_self != null){
							AdditionalEffectFactory.createEffect(actorSender, recv, null, actorSender.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_self, false, true);
						}
						if(actorSender.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_enemy != null){
							AdditionalEffectFactory.createEffect(actorSender, recv, null, actorSender.battlePropertyObject.battleWeapon.m_attatched_effect_detail_id_enemy, false, true);
						}
					}
				}
			}
		}

		// Runs last, after damage and death are applied, to decrement actionCount and come back or
		// complete.
		base.GetBattlePlayerAttackComplete ();
	}

	/// <summary>
	/// 被ダメージエフェクトの表示
	/// </summary>
	protected override void SetAttackEffect(){
		base.SetAttackEffect ();
		
		string effName = actorSender.battlePlayerEffectObject.attackSideEffectResourceName;

		float effAngleY = 0;
		int layerNum = actorSender.gameObject.layer;

		// Without an attack-side effect name nothing is spawned.
		if (string.IsNullOrEmpty (effName)) {
			return;
		}

		if(actorSender.playerType == PlayerType.Enemy){
			effAngleY = 180;
		}

		// アニメーションイベントではコンポーネントの変更がまだ反映できていない為、位置を明示的に取得
		var playerPos = actorSender.gameObject.transform.localPosition;

		// Placed 80 units above the sender and 1999 lower on z; a sender at (100, 0, 0) gets the
		// effect at (100, 80, -1999).
		EffectManager.Instance.InstantiateEffect (effName
			, new Vector3 (playerPos.x
				, playerPos.y + 80.0F
				, playerPos.z - 1999.0F)
			, new Vector3(0.0F , effAngleY, 0.0F)
			, Vector3.one
			, GameObject.Find ("Battle/Effect").transform
			, (GameObject ef) => {
				ef.layer = layerNum;
			});
	}

	/// <summary>
	/// Damage results from PreGetBattleObject, keyed by defender, and read when hits and scores are
	/// shown.
	/// </summary>
	private Dictionary<BattlePlayer, BattleObject> battleObjects = new Dictionary<BattlePlayer, BattleObject>();

	/// <summary>
	/// Gets the battle object.
	/// スキルダメージ計算begin
	/// </summary>
	/// <param name="attackerPlayer">Attacker player.</param>
	/// <param name="defenderPlayer">Defender player.</param>
	/// <param name="attackType">Attack type.</param>
	private void PreGetBattleObject (BattlePlayer attackerPlayer, 
	                              BattlePlayer defenderPlayer,
	                              AttackType attackType,
	                              int unitSkillType = 0,
	                              int index = 0
	                              ) {

		// After quitting, nothing is stored, so ShowScoreValue later skips the defender too.
		if (BattleDataManager.hasQuit) {
			return;
		}

		var battleObject = BattlePlayerGetBattleObjectCalculator.GetBattleObject(attackerPlayer, 
		                                                                         defenderPlayer, 
		                                                                         true,
		                                                                         attackType,
		                                                                         index);

		// An existing entry for a defender is kept and not overwritten.
		if (!battleObjects.ContainsKey (defenderPlayer)) {
			battleObjects.Add (defenderPlayer, battleObject);
		}
	}

	/// <summary>
	/// スキルダメージ計算begin
	/// </summary>
	private void ShowScoreValue(BattlePlayer attackerPlayer, 
	                           BattlePlayer defenderPlayer) {

		if (BattleDataManager.hasQuit) {
			return;
		}

		// Defenders with no stored result get no damage, points or score display.
		if (!battleObjects.ContainsKey (defenderPlayer)) {
			return;
		}
		var battleObject = battleObjects [defenderPlayer];
		// Uses the stored result, so the damage shown equals the damage calculated at the start.
		CreateSwordSkillPoint (attackerPlayer, defenderPlayer, battleObject);

		//受けたダメージを相手の残りHPから差し引く
		defenderPlayer.ChangeLife (battleObject.damage);

		//Shaow and Hide the ScoreValue
		defenderPlayer.gameObject.AddComponent<BattleScoreValue>().ShowScoreValue((int)battleObject.damage, defenderPlayer.gameObject, Color.white);
	}

	/// <summary>
	/// Gets the battle attacking player.
	/// 被ダメージ表示
	/// </summary>
	protected override void GetBattleAttackingPlayer ()
	{
		// Replaces the parent's version without calling it, repeating its hurt loop with an added
		// critical check.
		bool isDamage = false;
		for(int i = 0; i < receiver.Count; i++) {
			var inRecieverDic = receiver[i];
			//吸収シールドチェック
			if (!receiver [i].CheckAndCreateGuardEffect (e => false))
			{
				//被膜アニメーションを再生
				receiver[i].SetHurtAnimation();
				SetHurtEffect();
				//通常攻撃を受けた時の振動処理
				if (receiver [i].battlePanelButton != null) 
				{
					QuakeFactory.CreateQuake (receiver [i].battlePanelButton, EasyQuakeType.UP, null);
				}

				//クリティカルか判定する
				if (battleObjects[inRecieverDic].critica) {
					isCritical = true;
					ShowCriticalHit (inRecieverDic);
				}

				isDamage = true;
			}
		}

		if (isDamage) {
			// One camera shake and one attack-side effect per attack, however many receivers were
			// hurt.
			QuakeFactory.CreateCustomQuake (Camera.main.gameObject, 0.3F, 60.0F, 0.0F, 7.0f, 7.0f, null);
			SetAttackEffect ();
		}
	}

	// 会心の一撃
	protected virtual void ShowCriticalHit(BattlePlayer defenderPlayer){
		// 全体フラッシュ
		ScreenEffector.Instance.Flash("BA_fl", Color.white, null);
		//行く手アニメ
		defenderPlayer.CriticalDamagedAction ();
		// エフェクト
		var pos = defenderPlayer.transform.localPosition;
		// The effect is spawned 80 above the defender and 1999 lower on z, with no rotation on
		// either side.
		EffectManager.Instance.InstantiateEffect("efyui_2088" 
			, new Vector3(pos.x, pos.y + 80.0F, pos.z - 1999.0F) , Vector3.zero, Vector3.one , GameObject.Find ("Battle/Effect").transform, null);
	}
}
