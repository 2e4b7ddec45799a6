/*
 * Provides the base turn logic for a battle actor. Init casts the sender to BattlePlayer and lets
 * subclasses set flags. Execute subscribes to Spine animation events and then either runs to the
 * target (isMoveable) or starts the behavior in place. When an attack completes, the sender's
 * actionCount is decremented. A moving actor first comes back and then finishes, while a
 * stationary one finishes at once. ActorBehaviorComplete resets animations, sends a complete or
 * "again" event depending on the remaining count, and unsubscribes from animation events. Helpers
 * compute and apply damage, spawn hit effects and slide or fade the battle HUD panels.
 */
#region import

using UnityEngine;
using Holoville.HOTween;

using Spine;

#endregion

/// <summary>
/// 戦闘時のPlayerキャラクターの行動
/// </summary>
public class BattlePlayerActorBehavior : ActorBehavior {

	/// <summary>
	/// BattlePlayerのインスタンス
	/// </summary>
	protected BattlePlayer actorSender;

	/// <summary>
	/// Looked up and cached by SetPanel(false), so a later SetPanel(true) can restore the same
	/// objects.
	/// </summary>
	GameObject battleOrderBallPanel;
	GameObject battleDamageRate;
	GameObject battleComboValue;

	/// <summary>
	/// Kept so each SetPanel call can kill a running tween before starting a new one on the same
	/// panel.
	/// </summary>
	Tweener positionTweener;
	Tweener alphaTweener;

	/// <summary>
	/// Filled by tag when the panel hides, and reactivated when it shows again.
	/// </summary>
	GameObject[] comboValueList;


	public override void Init () {

		base.Init ();

		//BattlePlayerにキャスト
		actorSender = sender as BattlePlayer;

		// Runs after the cast because subclass overrides read actorSender, for example its
		// BattlePlayerAnimation component.
		SetActorBehaviorProperty ();
	}

	public override void Execute () {

		base.Execute ();

		// An ignored actor neither subscribes to animation events nor starts moving.
		if (!isIgnore) {
			//アニメーションのイベント
			AddStateEvent ();

			//Actorの行動をはじめる
			CheckIsMoveable ();
		}
	}

	/// <summary>
	/// Resets the actor behavior.
	/// アクターの行動の初期化
	/// </summary>
	protected virtual void ResetActorBehavior(){

	}

	/// <summary>
	/// サブクラスで実装する
	/// アクターの行動に関するプロパティ初期化
	/// </summary>
	protected virtual void SetActorBehaviorProperty(){
	
	}

	/// <summary>
	/// Gets the battle attacking player.
	/// </summary>
	protected virtual void GetBattleAttackingPlayer(){

	}

	/// <summary>
	/// Adds the state event.
	/// </summary>
	protected virtual void AddStateEvent(){

		// Each Execute adds one subscription. ActorBehaviorComplete removes it, otherwise later
		// events would run the handler once per extra subscription.
		actorSender.skeletonAnimation.state.Event += StateEventHandler;

	}

	/// <summary>
	/// Removes the state event.
	/// </summary>
	public virtual void RemoveStateEvent(){

		actorSender.skeletonAnimation.state.Event -= StateEventHandler;

	}

	/// <summary>
	/// Empty here; subclasses dispatch on the Spine event name.
	/// </summary>
	protected virtual void StateEventHandler (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{

	}

	/// <summary>
	/// Gets the battle panel player.
	/// </summary>
	protected virtual void GetBattlePanelAttackPlayer(){

		//Playerが敵に突進する場合は、敵に到着したイベント追加
		actorSender.sendArrivedComplete += ArrivedCompleteHandler;


		//Playerの行動
		if (isMultiple) {
			// With several receivers the sender runs to the center, otherwise only toward the
			// first receiver.
			actorSender.RunToCenter();
		} else {
			actorSender.RunTo (receiver[0]);

			// If the running actor is an enemy that the gunsight is currently targeting and
			// showing, the sight is hidden and returnShow is set so ComeBackCompleteHandler shows
			// it again.
			if (actorSender is BattleEnemy && (BattleGunsightManager.target != null) && (BattleGunsightManager.target == actorSender) ) {
				BattleGunsightManager gs = GameObject.Find ("Battle").GetComponent<BattleGunsightManager>();
				if ((gs != null) && (gs.targetVisible ())) {
					gs.returnShow = true;
					BattleGunsightManager.HideTarget ();
				}
			}
		}

	}

	/// <summary>
	/// Arrives the complete handler.
	/// 突進して、敵に到着したら
	/// </summary>
	protected virtual void ArrivedCompleteHandler(BattlePlayer battlePlayer){
		// Unsubscribes so the handler runs once per run.
		actorSender.sendArrivedComplete -= ArrivedCompleteHandler;

		// Keeps x and y and sets z to the first receiver's z minus 999.5; a receiver at z 10 puts
		// the sender at z -989.5.
		actorSender.transform.localPosition = new Vector3 (actorSender.transform.localPosition.x, actorSender.transform.localPosition.y, this.receiver[0].transform.localPosition.z - 999.5F);

	}

	/// <summary>
	/// Gets the battle player attack complete.
	/// プレーヤーの行動終了	
	/// </summary>
	protected virtual void GetBattlePlayerAttackComplete(){
		Game.Scene.Tutorial.TutorialController.isTutorialerBattle(Game.Scene.Tutorial.TutorialPageType.SwordSkillComplete);
		// Counts down the sender's remaining actions. With actionCount 2 the first completion
		// leaves 1 and sends the "again" event, and the next leaves 0 and sends the complete
		// events.
		actorSender.actionCount--;

		if(actorSender!=null){
			// A moving actor returns to its place first, and completion is reported from
			// ComeBackCompleteHandler.
			if(isMoveable){
				actorSender.ComeBack ();
				actorSender.sendComeBackComplete += ComeBackCompleteHandler;

			}else{
				//完了
				ActorBehaviorComplete(this.actorSender.actionCount == 0);
			}

			// The attack-complete event is sent as soon as the count reaches zero, without waiting
			// for the come-back run to end.
			if (this.actorSender.actionCount == 0) {
				this.actorSender.SendAttackCompleteEvent ();
			}
		}
	}

	/// <summary>
	/// Comes the back complete handler.
	/// </summary>
	protected virtual void ComeBackCompleteHandler(BattlePlayer battlePlayer){
		Game.Scene.Tutorial.TutorialController.isTutorialerBattle(Game.Scene.Tutorial.TutorialPageType.BattleActionEnd);
		this.actorSender.sendComeBackComplete -= ComeBackCompleteHandler;

		// ガンサイトにキャラクター重なり処理を行う
		if(this.actorSender is BattleEnemy) {
			BattleGunsightManager gs = GameObject.Find ("Battle").GetComponent<BattleGunsightManager>();
			if ((gs != null) && (gs.returnShow)) {
				gs.returnShow = false;
				gs.showTarget ();
			}
		}
		ActorBehaviorComplete(this.actorSender.actionCount == 0);
	}

	/// <summary>
	/// Players the attack complete.
	/// プレーヤーから送られた行動終了イベント
	/// </summary>
	public void ActorBehaviorComplete(bool isComplete = true){

		// The sender and each living receiver get SetReadyAnimation(false); dead receivers are
		// left untouched.
		actorSender.SetReadyAnimation(false);

		for(int i = 0; i < receiver.Count; i++) {
			if (receiver [i].isDead == false) {
				receiver [i].SetReadyAnimation (false);
			}
		}

		// True sends the complete event; false sends the "again" event so the sender acts once
		// more.
		if (isComplete) {
			actorSender.SendActorBehaviorCompleteEvent ();
			MyDebug.Log ("ActorBehaviorComplete complete");
		} else {
			actorSender.SendActorBehaviorAgainEvent ();
		}

		actorSender.SetUnlimitedAuraMode(UnlimitedAuraMode.IDLE);

		//イベント削除
		RemoveStateEvent();

	}

	/// <summary>
	/// Sends only the attack-complete event, without resetting animations or removing the animation
	/// subscription.
	/// </summary>
	protected void AttackBehaviorComplete(){
		actorSender.SendAttackCompleteEvent ();
	}

	/// <summary>
	/// Checks the is moveable.
	/// </summary>
	protected virtual void CheckIsMoveable(){
		//Playerが動くか
		if (isMoveable) {
			GetBattlePanelAttackPlayer ();
		} else {
			StartActorBehavior ();
		}
	}



	/// <summary>
	/// Gets the battle object.
	/// </summary>
	/// <param name="attackerPlayer">Attacker player.</param>
	/// <param name="defenderPlayer">Defender player.</param>
	/// <param name="attackType">Attack type.</param>
	protected virtual void GetBattleObject (BattlePlayer attackerPlayer, 
	                                        BattlePlayer defenderPlayer,
	                                        AttackType attackType,
	                                        int unitSkillType = 0,
	                                        int index = 0
	                                        ) {

		// After quitting, no damage is computed or applied.
		if (BattleDataManager.hasQuit) {
			return;
		}

	var battleObject = BattlePlayerGetBattleObjectCalculator.GetBattleObject(attackerPlayer, 
	                                                                         defenderPlayer, 
	                                                                         true,
	                                                                         attackType,
	                                                                         index);

		// Skill points and gem or gold creation use the BattleObject before the defender's life
		// changes.
		CreateSwordSkillPoint (attackerPlayer, defenderPlayer, battleObject);

		//受けたダメージを相手の残りHPから差し引く
		defenderPlayer.ChangeLife (battleObject.damage);

		//Show and Hide ScoreValue
		defenderPlayer.gameObject.AddComponent<BattleScoreValue>().ShowScoreValue((int)battleObject.damage, defenderPlayer.gameObject, Color.white);

	}

	/// <summary>
	/// Creates the sword skill point.
	/// </summary>
	/// <param name="attacker">Attacker.</param>
	/// <param name="defender">Defender.</param>
	protected void CreateSwordSkillPoint(BattlePlayer attacker, BattlePlayer defender, BattleObject battleObject){

		// 味方の時のみ加算する
		if (attacker.playerType == PlayerType.Friend) {
			// Sword skill points are added only for Friend attackers.
			Game.Manager.SkillPointManager.getInstance ().addSwordSkillPoint (attacker, battleObject, false);
		}

		// Gem or gold creation runs only for an Enemy defender hit by an attacker whose behavior
		// has isAttack set, and only if that defender has a BattleGemGoldCreator.
		if(attacker.actorBehavior != null){
			// 戦闘開始前に戦闘ゴールド回転、魔晶石を創成する
			if (defender.playerType == PlayerType.Enemy && attacker.actorBehavior.isAttack) {
				var creator = defender.GetComponent<BattleGemGoldCreator>();
				if (creator != null) {
					creator.Create(defender);
				}
			}
		} else {
			//デバッグ情報の出力。内容はデバッグ用なので意味はない。
			MyDebug.Log ("CreateSwordSkillPoint  warring : attacker.actorBehavior is null");
			UnityLogWriter.GetInstance().Log("CreateSwordSkillPoint  warring : attacker.actorBehavior is null\n");
		}
	}

	/// <summary>
	/// Sets the hurt effect.
	/// 仲間はかすり
	/// 敵はかすり
	/// </summary>
	protected virtual void SetHurtEffect(){
		// The combo level defaults to 1 when the Battle object has no BattleComboManager.
		var battleComboManager = GameObject.Find("Battle").GetComponent<BattleComboManager>();
		int comboLevel = 1;
		if (battleComboManager != null){
			comboLevel = battleComboManager.GetEffectComboLevel();
		}

		// The suffix is "3" whenever the crit value is positive, otherwise the combo level. For
		// example, combo level 2 with no crit gives attackEffectResourceName + "2", and with a
		// crit gives + "3".
		string effectComboNum = actorSender.GetCritValue(false) > 0 ? "3" : comboLevel.ToString();

		string effName = actorSender.battlePlayerEffectObject.attackEffectResourceName + effectComboNum;
		string se_name = actorSender.battlePlayerEffectObject.attackSoundResourceName + effectComboNum;

		for(int i = 0; i < receiver.Count; i++) {
			// Captured per receiver so the spawned effect is put on that receiver's layer.
			int layerNum = receiver [i].gameObject.layer;
			float effAngleY = 0;
			// Effects from enemy attackers are turned 180 degrees around Y.
			if(actorSender.playerType == PlayerType.Enemy){
				effAngleY = 180;
			}

			// Spawns the effect 80 units above the receiver and 1999 lower on z; a receiver at
			// (50, 0, 0) gets the effect at (50, 80, -1999).
			EffectManager.Instance.InstantiateEffect (effName
				, new Vector3 (receiver [i].gameObject.transform.localPosition.x
					, receiver [i].gameObject.transform.localPosition.y + 80.0F
					, receiver [i].gameObject.transform.localPosition.z - 1999.0F)
				, new Vector3(0, effAngleY, 0)
				, Vector3.one
				, GameObject.Find ("Battle/Effect").transform
				, (GameObject ef) => {
					ef.layer = layerNum;
				});
		}

		// One sound effect plays per call, whatever the number of receivers.
		new Game.Scene.Common.CriAtomSourceCreator ().CreateSE (se_name);

	}

	/// <summary>
	/// Sets the attack effect.
	/// 敵やられ、仲間かすり
	/// </summary>
	protected virtual void SetAttackEffect(){
	}

	/// <summary>
	/// Sets the panel.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	protected void SetPanel(bool isActive){
		// Objects are looked up only when hiding. Calling SetPanel(true) before any
		// SetPanel(false) finds null fields, so nothing changes.
		if (!isActive) {
			battleOrderBallPanel = GameObject.Find ("battleOrderBallPanel");
			battleDamageRate = GameObject.Find ("battleDamageRate");

			comboValueList = GameObject.FindGameObjectsWithTag("ComboValue");
			foreach(GameObject comboValue in comboValueList)
			{
				comboValue.SetActive(false);
			}
		}
		else if (comboValueList != null) {
			foreach(GameObject comboValue in comboValueList)
			{
				if (comboValue != null) {
					comboValue.SetActive(true);

				}
			}
		}


		if (battleOrderBallPanel != null) {
			// The order panel stays active in both cases; it is hidden by tweening alpha to 0 and
			// sliding it to y -50, and shown by tweening to y -6.47 and alpha 1 over 0.25 seconds.
			battleOrderBallPanel.SetActive (true);

			if (positionTweener != null) {
				// Running tweens are killed first so the two calls never animate the same
				// properties at once.
				positionTweener.Kill();
			}
			if (alphaTweener != null) {
				alphaTweener.Kill();
			}

			positionTweener = HOTween.To(battleOrderBallPanel.transform, 0.25f, new TweenParms()
			                             .Prop("localPosition", isActive ? new Vector3 (0f, -6.47f, 0f) : new Vector3 (0, -50, 0))
			                             );
			alphaTweener = HOTween.To(battleOrderBallPanel.GetComponent<UISprite>(), 0.25f, new TweenParms()
			                          .Prop("alpha", isActive ? 1 : 0)
			                          );

			// Gunsight sprites under the panel switch alpha instantly instead of fading with the
			// panel.
			BattleGunsight[] battleGunsightList = battleOrderBallPanel.GetComponentsInChildren<BattleGunsight> ();

			if (battleGunsightList != null) {
				for (int i = 0; i < battleGunsightList.Length; i++) {
					battleGunsightList [i].gameObject.GetComponent<UISprite> ().alpha = isActive ? 1 : 0;
				}
			}
		}
		if (battleDamageRate != null) {
			// The damage-rate object is simply activated or deactivated, with no tween.
			battleDamageRate.SetActive (isActive);
		}
	}
}
