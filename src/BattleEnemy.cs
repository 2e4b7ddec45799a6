/*
 * Drives an enemy fighter on top of BattlePlayer: it sets its animation names, moves it with
 * HOTween tweens that mirror the friendly side to the right of the field, lets BattleEnemyAI pick
 * its actions, and handles its entry, escape, death and removal. Action choice runs from
 * StartActorBehavior through CreateAction and CheckIfMultiActionSkill into CreateActorBehavior. On
 * death, RemoveFromList moves the enemy to the dead list and records the kill and drops unless
 * Escape set hasRunAway. CreateDestroyEffectAndSE spawns a single vanish effect, and its removal
 * event later destroys the enemy's parent object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Game.Api.Model.BattleResponse.Battle;

public class BattleEnemy : BattlePlayer
{
	public override void Init()
	{
		base.Init();

		// Non-human spine assets get every animation name from this one prefix. For a prefix "X",
		// run becomes "X_run" and dead reuses "X_damage"; stand reuses "X_ready" and unit skill
		// reuses "X_attack". Human assets keep the names set up by the base Init.
		string resourceName = gameObject.GetComponent<SpineAsset>().motionResourceName;
		SpineAsset spineAsset = gameObject.GetComponent<SpineAsset>();
		if (!spineAsset.isHuman)
		{
			battlePlayerAnimation.motionResourceName = resourceName;
			battlePlayerAnimation.animationObject.runAnimation = resourceName + "_run";
			battlePlayerAnimation.animationObject.normalAttackAnimation = resourceName + "_attack";
			battlePlayerAnimation.animationObject.readyAnimation = resourceName + "_ready";
			battlePlayerAnimation.animationObject.hurtAnimation = resourceName + "_damage";
			battlePlayerAnimation.animationObject.deadAnimation = resourceName + "_damage";
			battlePlayerAnimation.animationObject.conjureAnimation = resourceName + "_function";
			battlePlayerAnimation.animationObject.standAnimation = resourceName + "_ready";
			battlePlayerAnimation.animationObject.unitSkillAnimation = resourceName + "_attack";
			battlePlayerAnimation.animationObject.backstepAnimation = resourceName + "_back";
		}
		// This runs for both kinds of asset, so every enemy starts on track 0 with its ready
		// animation and the flag set to true.
		battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.readyAnimation, true);
	}

	/// <summary>
	/// The enemy stops 100 units to the right of the target's original position, which mirrors the
	/// friend's offset of -100. In quick battle the tween has no completion callback, so
	/// RunToComplete is never reached from here.
	/// </summary>
	public override void RunTo(BattlePlayer battlePlayer)
	{
		DustEffect();
		SetRunAnimation();
		if (BattleDataManager.isQuickBattle)
		{
			HOTween.To(gameObject.transform, BattleState.SPEED, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(battlePlayer.originalPosition.x + 100, battlePlayer.originalPosition.y, battlePlayer.originalPosition.z)));
		}
		else
		{
			HOTween.To(gameObject.transform, BattleState.SPEED, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(battlePlayer.originalPosition.x + 100, battlePlayer.originalPosition.y, battlePlayer.originalPosition.z)).OnComplete(new TweenDelegate.TweenCallback(RunToComplete)));
		}
	}

	/// <summary>
	/// Picks the behavior type name for the enemy's next skill. A special skill with
	/// unit_skill_action_num 3 is used on the first three calls, with unit_skill_used_num counting
	/// up to 3, and then falls back to the normal skill. An action count of 0 or less means the
	/// special skill is used on every call and the count is never touched.
	/// </summary>
	public string GetUnitSkillName()
	{
		string unitSkillAttackName = string.Empty;
		if (battlePropertyObject.specialBattleMonsterUnitSkill != null)
		{
			if (battlePropertyObject.specialBattleMonsterUnitSkill.unit_skill_action_num > 0)
			{
				if (battlePropertyObject.specialBattleMonsterUnitSkill.unit_skill_used_num < battlePropertyObject.specialBattleMonsterUnitSkill.unit_skill_action_num)
				{
					// The counter goes up before the skill type is checked, so a use still counts
					// when neither a unit skill nor a sword skill is set and the method returns an
					// empty string.
					battlePropertyObject.specialBattleMonsterUnitSkill.unit_skill_used_num++;
					if (battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill != null)
					{
						unitSkillAttackName = UnitSkillController.GetInstance().getStr(battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill.unit_skill_type, battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill.m_attached_effect_detail_id);
					}
					else if (battlePropertyObject.specialBattleMonsterUnitSkill.monster_sword_skill != null)
					{
						unitSkillAttackName = "SwordSkillBattlePlayerActorBehavior";
					}
				}
				else
				{
					unitSkillAttackName = getNormalUnitSkillOrAttackString();
				}
			}
			else if (battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill != null)
			{
				unitSkillAttackName = UnitSkillController.GetInstance().getStr(battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill.unit_skill_type, battlePropertyObject.specialBattleMonsterUnitSkill.monster_unit_skill.m_attached_effect_detail_id);
			}
			else if (battlePropertyObject.specialBattleMonsterUnitSkill.monster_sword_skill != null)
			{
				unitSkillAttackName = "SwordSkillBattlePlayerActorBehavior";
			}
		}
		else
		{
			unitSkillAttackName = getNormalUnitSkillOrAttackString();
		}
		return unitSkillAttackName;
	}

	/// <summary>
	/// Chooses the monster's own unit skill first, then its sword skill. It returns the normal
	/// attack behavior name only when the enemy has neither.
	/// </summary>
	private string getNormalUnitSkillOrAttackString()
	{
		string unitSkillAttackName = string.Empty;
		if (battlePropertyObject.monsterBattleUnitSkill != null)
		{
			unitSkillAttackName = UnitSkillController.GetInstance().getStr(battlePropertyObject.monsterBattleUnitSkill.unit_skill_type, battlePropertyObject.monsterBattleUnitSkill.m_attached_effect_detail_id);
		}
		else if (battlePropertyObject.monsterBattleSwordSkill != null)
		{
			unitSkillAttackName = "SwordSkillBattlePlayerActorBehavior";
		}
		else
		{
			unitSkillAttackName = "NormalAttackBattlePlayerActorBehavior";
		}
		return unitSkillAttackName;
	}

	/// <summary>
	/// The tween lasts four times BattleState.SPEED and carries the enemy 600 units right of its
	/// original spot. Status turns Dead at once, before the tween ends, and RunAwayComplete then
	/// hides the enemy.
	/// </summary>
	private void RunAway()
	{
		DestroyBloodBar();
		SetBoxCollider();
		SetBackAnimation();
		HOTween.To(gameObject.transform, BattleState.SPEED * 4, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(originalPosition.x + 600, originalPosition.y, originalPosition.z)).OnComplete(new TweenDelegate.TweenCallback(RunAwayComplete)));
		playerStatus = PlayerStatus.Dead;
	}

	private void RunAwayComplete()
	{
		// Hides the skeleton and the shadow sprite by setting their alpha to zero rather than
		// destroying the object.
		skeletonAnimation.skeleton.A = 0;

		UnityEngine.Transform trans = gameObject.transform.FindChild("Shadow");
		if (trans != null)
		{
			UnityEngine.SpriteRenderer spriteRenderer = trans.GetComponent<UnityEngine.SpriteRenderer>();
			spriteRenderer.color = new UnityEngine.Color(255, 255, 255, 0);
		}
		DestroyORA();
	}

	public override void Escape()
	{
		// The flag is set before the run starts so that RemoveFromList can later skip the kill
		// record and the drops for an enemy that fled.
		hasRunAway = true;
		PrepareRun();
		RunAway();
	}

	/// <summary>
	/// The stopping point is 150 right of and 250 above the camera, at the enemy's own original
	/// depth. The friend uses -150, so the two sides meet on either side of the camera.
	/// </summary>
	public override void RunToCenter()
	{
		DustEffect();
		SetRunAnimation();
		HOTween.To(gameObject.transform, BattleState.SPEED, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(UnityEngine.Camera.main.transform.localPosition.x + 150f, UnityEngine.Camera.main.transform.localPosition.y + 250, originalPosition.z)).OnComplete(new TweenDelegate.TweenCallback(RunToComplete)));
	}

	public override void SetToCenter()
	{
		transform.localPosition = new UnityEngine.Vector3(UnityEngine.Camera.main.transform.localPosition.x + 150f, UnityEngine.Camera.main.transform.localPosition.y + 250, originalPosition.z);
	}

	/// <summary>
	/// Adds the knockback component only once and restarts it on later hits. The value 70 is the
	/// enemy's, and the friend passes -70.
	/// </summary>
	public override void CriticalDamagedAction()
	{
		if (gameObject.GetComponent<CriticalKnockbackMovement>() == null)
		{
			UnityEngine.Component comp = gameObject.AddComponent<CriticalKnockbackMovement>();
			(comp as CriticalKnockbackMovement).StartAction(70);
		}
		else
		{
			gameObject.GetComponent<CriticalKnockbackMovement>().RestartAction(70);
		}
	}

	public override void DustEffect()
	{
		UnityEngine.Vector3 temVector = gameObject.transform.localPosition;
		// The dust effect sits 1999 units nearer in z than the enemy and is turned 180 degrees
		// about y. The friend's version passes no rotation.
		EffectManager.Instance.InstantiateEffect("efyui_0076", new UnityEngine.Vector3(temVector.x, temVector.y, temVector.z - 1999), new UnityEngine.Vector3(0, 180, 0), UnityEngine.Vector3.one, UnityEngine.GameObject.Find("Battle/Effect").transform);
	}

	public override void AvoidOut()
	{
		// The enemy slides 400 units right of its original spot, and SendAvoidOutHandler runs once
		// the tween ends.
		HOTween.To(gameObject.transform, BattleState.SPEED, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(originalPosition.x + 400, originalPosition.y, originalPosition.z)).OnComplete(new TweenDelegate.TweenCallback(SendAvoidOutHandler)));
	}

	public override void ChangeLife(double value)
	{
		base.ChangeLife(value);
		// MonsterChangeUnitSkill gets every life change after the base class applies it, so any
		// skill it triggers by damage sees the updated life.
		MonsterChangeUnitSkill.getInstance().UnitSkillDamage(battlePropertyObject, value);
	}

	public override void CreateActorBehaviorAction(Actor attacker, BattleCheckUseSkillObject battleCheckUseSkillObject)
	{
		base.CreateActorBehaviorAction(attacker, battleCheckUseSkillObject);
		actorBehavior = new EnemyActorBehaviorFactory().Create(attacker, battleCheckUseSkillObject);
	}

	/// <summary>
	/// The enemy leaves EnemiesList and joins EnemiesDeadList. Its id goes into the kill record
	/// only if it did not run away.
	/// </summary>
	public override void RemoveFromList()
	{
		base.RemoveFromList();
		BattleDataManager.GetInstance().EnemiesList.Remove(this);
		battleDataManager.EnemiesDeadList.Add(this);
		if (!hasRunAway)
		{
			BattleDataManager.battleDetailData.AddToKillMonsters(battlePropertyObject.id.ToString());
		}

		// 先处理怪物被杀死触发的技能
		MonsterChangeUnitSkill.getInstance().UnitSkillMonsterDie();

		if (battlePropertyObject != null && battlePropertyObject.battleQuestBattleMonsterDropList != null && !hasRunAway)
		{
			BattleEnemyDropManager.AddDrops(battlePropertyObject.battleQuestBattleMonsterDropList);

			BattleGemGoldCreator bggc = gameObject.GetComponent<BattleGemGoldCreator>();
			foreach (var info in battlePropertyObject.battleQuestBattleMonsterDropList)
			{
				// Every drop goes to BattleEnemyDropManager, but no visible drop object is created
				// for item types 0 and 12.
				if (info.quest_drop_item_type != 0 && info.quest_drop_item_type != 12)
				{
					bggc.CreateDrops(this, info);
				}
			}
		}
	}

	/// <summary>
	/// With no current behavior, the AI picks an action, and on a repeat turn it keeps picking
	/// until the action is not a multi-action skill. With a running multi-action behavior and
	/// hasMultiAction set, the inherited check object is replaced, the old behavior cleared and a
	/// new one created. The base call always gets false, since the repeat has been handled here.
	/// </summary>
	public override void StartActorBehavior(bool isAgain)
	{
		if (actorBehavior == null)
		{
			BattleCheckUseSkillObject battleCheckUseSkillObject = CreateAction();

			if (isAgain)
			{
				battleCheckUseSkillObject = CheckIfMultiActionSkill(battleCheckUseSkillObject);
			}

			CreateActorBehavior(battleCheckUseSkillObject);
		}
		else if (actorBehavior is MultiActionUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior)
		{
			if (hasMultiAction)
			{
				battleCheckUseSkillObject = CheckIfMultiActionSkill((actorBehavior as ActorBehavior).battleCheckUseSkillObject);
				actorBehavior = null;
				CreateActorBehavior(battleCheckUseSkillObject);
			}
		}

		base.StartActorBehavior(false);
	}

	private BattleCheckUseSkillObject CheckIfMultiActionSkill(BattleCheckUseSkillObject battleCheckUseSkillObject)
	{
		// Keeps asking the AI for a new action until it returns one whose type is not the
		// multi-action skill.
		while (battleCheckUseSkillObject.typeName == "MultiActionUnitSkillConjureAdditionalEffectBattlePlayerActorBehavior")
		{
			battleCheckUseSkillObject = CreateAction();
		}

		return battleCheckUseSkillObject;
	}

	private BattleCheckUseSkillObject CreateAction()
	{
		BattleCheckUseSkillObject battleCheckUseSkillObject = new BattleEnemyAI().CreateAction(this);
		return battleCheckUseSkillObject;
	}

	protected override void CheckReceiverDead()
	{
		// Does not run the base check while FriendsList is empty.
		if (battleDataManager.FriendsList.Count <= 0)
		{
			return;
		}

		base.CheckReceiverDead();
	}

	protected override void ReBorn()
	{
		base.ReBorn();
		// The base ReBorn does not put the enemy back into EnemiesList. AddToList also skips that
		// list on rebirth, so this is where a reborn enemy returns to it.
		BattleDataManager.GetInstance().EnemiesList.Add(this);
	}

	public override void AddToBattle()
	{
		base.AddToBattle();
	}

	protected override void RemoveTimeEffectHandler(UnityEngine.GameObject go)
	{
		RemoveTimeEffect removeTimeEffect = go.GetComponent<RemoveTimeEffect>();
		if (removeTimeEffect != null)
		{
			// Unsubscribes first so that this handler does not run again for the same effect.
			removeTimeEffect.sendRemoveTimeEffect -= RemoveTimeEffectHandler;
		}

		if (gameObject != null)
		{
			// Destroying the parent also removes this enemy's object, which is its child.
			UnityEngine.Object.Destroy(this.gameObject.transform.parent.gameObject);
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			MyDebug.Log("RemoveTimeEffectHandler  >>  gameobject is null");
		}
	}


	/// <summary>
	/// 把敌人添加到战斗列表中
	/// </summary>
	/// <param name="isReborn">是否是重生，用于分辨进入战斗列表是开始加入 还是已经打了很久亮了才加入的</param>
	public override void AddToList(bool isReborn)
	{
		base.AddToList(isReborn);
		this.playerType = PlayerType.Enemy;	// 玩家种类

		// A reborn enemy moves to the end of the turn order.
		if (isReborn)
		{
			battleDataManager.BattleFriendsAndEnemiesList.Remove(this);
			battleDataManager.BattleFriendsAndEnemiesList.Add(this);

			ShowGodTheMoney();
		}
		else
		{
			// For a fresh enemy, Random.Range with an int maximum excludes that maximum. With 5
			// order balls, the range is 0 to 4 and the index is 0 to 3. The matching order ball
			// goes in at the same index.
			int orderBallListCount = UnityEngine.GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().getBallListCount() - 1;
			int index = UnityEngine.Random.Range(0, orderBallListCount);
			battleDataManager.EnemiesList.Add(this);
			if (index == -1)
			{
				index = 0;
			}
			battleDataManager.BattleFriendsAndEnemiesList.Remove(this);
			battleDataManager.BattleFriendsAndEnemiesList.Insert(index, this);
			UnityEngine.GameObject.Find("Battle").GetComponent<BattleOrderBallManager>().InSertEmenyBall( this, index );

		}
	}

	/// <summary>
	/// 创建消失特效，以及播放音效
	/// </summary>
	protected override void CreateDestroyEffectAndSE()
	{
		// With no master monster entry, neither the effect nor the sound is made.
		Game.MasterEntities.MMonster monster = Game.GlobalData.MasterData.monsterHb[battlePropertyObject.masterID] as Game.MasterEntities.MMonster;
		if (monster == null)
		{
			return;
		}

		string effectFileName = "efyui_0003";
		string seName = "SE_020004";
		// Size 0 gives efyui_0003 with SE_020003, and sizes 1 and 2 give efyui_0004 with
		// SE_020004. Any other size keeps the defaults, efyui_0003 with SE_020004.
		if (monster.size == 0)
		{
			effectFileName = "efyui_0003";
			seName = "SE_020003";
		}
		else if (monster.size == 1)
		{
			effectFileName = "efyui_0004";
			seName = "SE_020004";
		}
		else if (monster.size == 2)
		{
			effectFileName = "efyui_0004";
			seName = "SE_020004";
		}

		// Only one vanish effect is made. The callback stores it so that later calls skip this
		// step, and hooks RemoveTimeEffectHandler so the enemy is destroyed when the effect is
		// removed. The sound still plays on every call.
		if (removeEffectGo == null)
		{
			EffectManager.Instance.InstantiateEffect(effectFileName, new UnityEngine.Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + 80, gameObject.transform.localPosition.z - 1999), UnityEngine.Vector3.one, UnityEngine.GameObject.Find("Battle/Effect").transform, delegate(UnityEngine.GameObject ef)
			{
				removeEffectGo = ef;
				removeEffectGo.GetComponent<RemoveTimeEffect>().sendRemoveTimeEffect += RemoveTimeEffectHandler;
				removeEffectGo.layer = 9;
			});
		}

		new Game.Scene.Common.CriAtomSourceCreator().CreateSE(seName);
	}

	/// <summary>
	/// Enemies face 180 degrees, while friends face 0.
	/// </summary>
	public override float ForwardRotation
	{
		get { return 180; }
	}
}
