/*
 * Drives a player-side fighter on top of BattlePlayer: it plays randomly chosen win and sword
 * skill animations, moves it with HOTween tweens to the left of targets and of the camera, and
 * keeps the battle panel's HP, unit skill point and sword skill bars in step. Life changes turn
 * healing into unit skill points and refresh the HP bar. Adding to, removing from and reviving in
 * the battle lists are matched with battlePanelController events. GetReadyAnimation swaps to a
 * kneel pose when HP is low.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Game.Api.Model.BattleResponse.Battle;

public class BattleFriend : BattlePlayer
{
	public override void Init()
	{
		base.Init();
	}

	public override void SetWinAnimation()
	{
		base.SetWinAnimation();
		int index = UnityEngine.Random.Range(0, battlePlayerAnimation.animationObject.winAnimation.Count);
		battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.winAnimation[index], true);
	}

	/// <summary>
	/// The same random index picks both the body animation on track 0 and the effect animation on
	/// track 1, so they always match.
	/// </summary>
	public override void SetSwordSkillAnimation()
	{
		base.SetSwordSkillAnimation();

		int index = UnityEngine.Random.Range(0, battlePlayerAnimation.animationObject.swordSkillAnimation.Count);
		battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.swordSkillAnimation[index], false);
		battlePlayerEffectAnimation.SetAnimationName(1, battlePlayerAnimation.animationObject.swordSkillAnimation[index], false);
	}

	public override void SetComboAttackAnimation()
	{
		battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.comboAttackAnimation, false);
		battlePlayerEffectAnimation.SetAnimationName(1, battlePlayerAnimation.animationObject.comboAttackAnimation, false);
	}

	public override void SetNormalAttackAnimation()
	{
		base.SetNormalAttackAnimation();
		battlePlayerEffectAnimation.SetAnimationName(1, battlePlayerAnimation.animationObject.normalAttackAnimation, false);
	}

	/// <summary>
	/// Switches the unlimited aura to attack mode before the move. The friend stops 100 units left
	/// of the target. In quick battle RunToComplete is never called.
	/// </summary>
	public override void RunTo(BattlePlayer battlePlayer)
	{
		DustEffect();
		SetRunAnimation();
		SetUnlimitedAuraMode(UnlimitedAuraMode.ATTACK);
		if (BattleDataManager.isQuickBattle)
		{
			HOTween.To(gameObject.transform, BattleState.SPEED, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(battlePlayer.originalPosition.x - 100, battlePlayer.originalPosition.y, battlePlayer.originalPosition.z)));
		}
		else
		{
			HOTween.To(gameObject.transform, BattleState.SPEED, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(battlePlayer.originalPosition.x - 100, battlePlayer.originalPosition.y, battlePlayer.originalPosition.z)).OnComplete(new TweenDelegate.TweenCallback(RunToComplete)));
		}
	}

	public override void RunToCenter()
	{
		DustEffect();
		SetRunAnimation();
		HOTween.To(gameObject.transform, BattleState.SPEED, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(UnityEngine.Camera.main.transform.localPosition.x - 150f, UnityEngine.Camera.main.transform.localPosition.y + 250, originalPosition.z)).OnComplete(new TweenDelegate.TweenCallback(RunToComplete)));
	}

	public override void SetToCenter()
	{
		transform.localPosition = new UnityEngine.Vector3(UnityEngine.Camera.main.transform.localPosition.x - 150f, UnityEngine.Camera.main.transform.localPosition.y + 250, originalPosition.z);
	}

	/// <summary>
	/// Passes -70, the opposite of the enemy's 70.
	/// </summary>
	public override void CriticalDamagedAction()
	{
		if (gameObject.GetComponent<CriticalKnockbackMovement>() == null)
		{
			UnityEngine.Component comp = gameObject.AddComponent<CriticalKnockbackMovement>();
			(comp as CriticalKnockbackMovement).StartAction(-70);
		}
		else
		{
			gameObject.GetComponent<CriticalKnockbackMovement>().RestartAction(-70);
		}
	}

	/// <summary>
	/// The friend slides 400 units left of its original spot.
	/// </summary>
	public override void AvoidOut()
	{
		HOTween.To(gameObject.transform, BattleState.SPEED, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(originalPosition.x - 400, originalPosition.y, originalPosition.z)).OnComplete(new TweenDelegate.TweenCallback(SendAvoidOutHandler)));
	}

	public override void DustEffect()
	{
		UnityEngine.Vector3 temVector = gameObject.transform.localPosition;
		EffectManager.Instance.InstantiateEffect("efyui_0076", new UnityEngine.Vector3(temVector.x, temVector.y, temVector.z - 1999), UnityEngine.Vector3.one, UnityEngine.GameObject.Find("Battle/Effect").transform);
	}	

	public override void ChangeLife(double value)
	{
		base.ChangeLife(value);
		// Only healing gives unit skill points, and the value is cut to an int, so a heal of 12.7
		// adds 12 points.
		if (value > 0)
		{
			Game.Manager.SkillPointManager.getInstance().addUnitSkillPointToBattlePlayer(this, (int)value);
		}

		battlePanelController.UpdateHPBar(this, HPValue);
	}

	
	public override void CreateActorBehaviorAction(Actor attacker, BattleCheckUseSkillObject battleCheckUseSkillObject)
	{
		base.CreateActorBehaviorAction(attacker, battleCheckUseSkillObject);
		actorBehavior = new FriendActorBehaviorFactory().Create(attacker, battleCheckUseSkillObject);
	}

	public void UpdateSwordSkillBar()
	{
		battlePanelController.UpdateSwordSkillBar();
	}

	public void UpdateSingleSwordSkillBar(BattlePlayer battlePlayer)
	{
		battlePanelController.UpdateSingleSwordSkillBar(battlePlayer);
	}

	public override void UpdateHPBar()
	{
		if (battlePanelController != null)
		{
			// The float cast keeps the ratio from being truncated by integer division. For
			// example, 300 of 1200 HP gives 0.25.
			float hpValue = battlePropertyObject.currentOfHp / (float)battlePropertyObject.totalOfHp;
			battlePanelController.UpdateHPBar(this, hpValue);
		}
	}

	public void UpdataUnitSkillBar()
	{
		battlePanelController.UpdateUnitSkillPointBar(this, battlePropertyObject.unitSkillPointPercentList);
	}

	public override void RemoveFromList()
	{
		MyDebug.Log("玩家死亡从列表里移除...");
		base.RemoveFromList();
		battlePanelController.RemoveSingleEvent(this, true);	// 玩家挂了不需要把BOX去掉，需要留着得到装备和是否有待遇
		BattleDataManager.GetInstance().FriendsList.Remove(this);
		// The IndexOf check keeps a friend from entering FriendsDeadList twice.
		if (battleDataManager.FriendsDeadList.IndexOf(this) == -1)
		{
			battleDataManager.FriendsDeadList.Add(this);
		}

		// 处理角色死亡时的技能
		MonsterChangeUnitSkill.getInstance().UnitSkillCharacterDie();
	}

	public override void AddToList(bool isReborn)
	{
		base.AddToList(isReborn);
		BattleDataManager.GetInstance().FriendsList.Add(this);
		this.playerType = PlayerType.Friend;

		// On rebirth the friend is removed from the combined list and a null entry is appended
		// instead of the friend. The HP bar and equipment effects are then refreshed.
		if (isReborn)
		{
			battleDataManager.BattleFriendsAndEnemiesList.Remove(this);
			battleDataManager.BattleFriendsAndEnemiesList.Add(null);

			ShowGodTheMoney();
			UpdateHPBar();
			PlayEquipEffect();
		}
	}

	private void PlayEquipEffect()
	{
		for (int i = 0; i < additionalHelpfulEffectList.Count; ++i)
		{
			AdditionalHelpfulEffect addtionalEffect = additionalHelpfulEffectList[i];
			// Only effects with attached_effect_turn equal to 99 are shown again.
			if (addtionalEffect.battleMAttachedEffectDetail.attached_effect_turn == 99)
			{
				addtionalEffect.ShowEffect();
			}
		}
	}

	public override void RemoveFromBattle()
	{
		base.RemoveFromBattle();
		battlePanelController.RemoveSingleEvent(this, false);
	}

	public override void AddToBattle()
	{
		base.AddToBattle();
		battlePanelController.AddSingleEvent(this, false); 
	}

	public void DisableBattlePanel()
	{
		battlePanelController.DisableBattlePanel(this);
	}

	protected override void ReBorn()
	{
		base.ReBorn();
		battlePanelController.AddSingleEvent(this, true);
	}

    protected override void CheckReceiverDead()
    {
        if (battleDataManager.EnemiesList.Count <= 0)
        {
            return;
        }

        base.CheckReceiverDead();
    }

    public void RemoveSingleEvent(bool hasDead)
    {
        battlePanelController.RemoveSingleEvent(this, hasDead);
    }

    public void AddSingleEvent()
    {
        battlePanelController.AddSingleEvent(this, false);
    }

	public override void StartActorBehavior(bool isAgain)
	{
		base.StartActorBehavior(isAgain);
	}

	protected override void DropOrHideMark(bool isRemoveFromList)
	{
		base.DropOrHideMark(isRemoveFromList);
	}


	/// <summary>
	/// 创建消失特效，以及播放音效
	/// </summary>
	protected override void CreateDestroyEffectAndSE()
	{

		// Friends always get the same effect and sound, and there is no per-size choice as for
		// enemies. Only one effect is made, and its removal calls RemoveTimeEffectHandler.
		string effectFileName = "efyui_0003";
		string seName = "SE_020003";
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


	public override float ForwardRotation
	{
		get { return 0; }
	}

	/// <summary>
	/// 获取玩家的ready或者kneel动画名称
	/// </summary>
	public override string GetReadyAnimation(bool forceReady = false)
	{
		// Returns the kneel pose at 25% HP or less unless forceReady is true. For example, 250 of
		// 1000 HP gives 0.25, which kneels.
		if (forceReady == false && (battlePropertyObject.currentOfHp / (float)battlePropertyObject.totalOfHp) <= 0.25f)
		{
			return battlePlayerAnimation.animationObject.kneelAnimation;
		}
		return battlePlayerAnimation.animationObject.readyAnimation;
	}
}
