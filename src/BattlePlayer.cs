/*
 * Holds the shared state and behaviour of one battle combatant: HP and stats, the lists of helpful
 * and harmful additional effects, animation wrappers, the blood bar, effect icons and auras. A
 * battle controller drives it by calling methods such as StartActorBehavior, ChangeLife, Dead and
 * RunRoundAdditional. The player reports back through the send* events, usually from HOTween
 * OnComplete callbacks, so each step ends after its tween finishes. Death takes two steps: Dead or
 * PrepareRun updates the battle lists and flags, and for friends GoUpToHeaven then plays the
 * fade-out. Awake must run before the effect lists or panel controller are used, and
 * CreateOraController must run before any aura call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Game.Api.Model.BattleResponse.Battle;
using Holoville.HOTween;
using pumpkin.display;

/// <summary>
/// Base class for both sides of a battle. The empty virtual hooks (RunTo, AvoidOut, Escape,
/// CreateDestroyEffectAndSE and others) are filled in by subclasses, and Dead and GoUpToHeaven use
/// "is BattleFriend" checks to run friend-only steps.
/// </summary>
public class BattlePlayer : Actor
{
	//向前奔跑的时间(和游戏节奏, 播放时间有关), 会影响攻击间隔等
	protected const int runToInterval = 100;

	//单个角色距离
	protected const int AVOID_DISTANCE = 400;

	//镜头左右偏移
	protected const int CAMERA_OFFSET_X = 150;

	//镜头上下偏移
	protected const int CAMERA_OFFSET_Y = 250;

	//加持辅助效果
	public List<AdditionalHelpfulEffect> additionalHelpfulEffectList;
	//加持有害效果
	public List<AdditionalHarmfulEffect> additionalHarmfulEffectList;

	public int playerID;//player类型
	
	public int positionID;//位置索引

	public int battleFriendsAndEnemiesListPosition;
	
	public PlayerType playerType;//角色类型(测试PLAYER，NPCPLAYER，==============一般为FRIEND, ENEMY)
	
	/// <summary>
	/// Moves from Alive to Dying in Dead or PrepareRun, then to Dead once GoUpToHeavenStart or
	/// GoUpToHeavenImmediate runs. ShowGodTheMoney sets it back to Alive.
	/// </summary>
	public PlayerStatus playerStatus;//状态(逃跑, 死亡(昏迷), 普通, BOSS)=================================[新增DEAD, HP如果减为0, 会变为Dead状态]
						
	
	/// <summary>
	/// The resting spot that ComeBack and AvoidIn tween back to. It is set by SetOriginalPosition
	/// from the current local position, and rebuilt by ShowGodTheMoney.
	/// </summary>
	public Vector3 originalPosition;
	
	public SkeletonAnimation skeletonAnimation;
	
	public BattlePropertyObject battlePropertyObject;
	
	public ActorBehavior actorBehavior;
	
	public BattlePlayerAnimation battlePlayerAnimation;
	/// <summary>
	/// Optional second animator found on an "Effect" child in Init. When present, it mirrors the
	/// main animation on track 1.
	/// </summary>
	protected BattlePlayerAnimation battlePlayerEffectAnimation;

    /// <summary>
    /// Taken from the singleton when the object is created. RemoveFromList and AddToList change the
    /// lists it holds.
    /// </summary>
    protected BattleDataManager battleDataManager = BattleDataManager.GetInstance();

	/// <summary>
	/// Read when the object is created, so friendsPositionArray must already hold at least two
	/// entries by then.
	/// </summary>
	protected float centerPositionYPos = BattlePosition.friendsPositionArray[1].y;
	
	/// <summary>
	/// Ratio of current to total HP, from 0 to 1. SetBloodBar writes it, so GetHPValue returns the
	/// last bar update rather than a live value.
	/// </summary>
	protected float HPValue;
	
	/// <summary>
	/// Last colour passed to SetNormalColor.
	/// </summary>
	public Color tempColor;
	
	public string[] actorBehaviorNameArray;
	
	public Color normalColor = new Color(1f, 1f, 1f, 1f);
	
	public BattlePanelController battlePanelController;

	public BattlePlayerAdditionalEffectController battlePlayerAdditionalEffectController;

    public List<string> iconNameList = new List<string>();

    /// <summary>
    /// Icon objects in creation order. Entries 0 to 4 form the first row and later entries the
    /// second row, as laid out by createIconSingle.
    /// </summary>
    private List<GameObject> iconList = new List<GameObject>();

    /// <summary>
    /// True while the first row of icons is showing. effectIconScroll flips it, and checkCanScroll
    /// resets it to true when five or fewer icons remain.
    /// </summary>
    private bool showOneLine = true;

	/// <summary>
	/// A single current status, so only one of Paralysis, Silence or Chaos can be reported at a
	/// time by the CheckIf* methods.
	/// </summary>
	public AdditionalEffectType additionalEffectType;
	
	/// <summary>
	/// Set to true by CreateActorBehavior and cleared again by Dead and PrepareRun.
	/// </summary>
	public bool hasCreateAction;

    public bool isAbsoluteDefense;
	
	public delegate void VoidDelegate(BattlePlayer battlePlayer);
	
	public event VoidDelegate sendArrivedComplete;
	
	public event VoidDelegate sendComeBackComplete;
	
	public event VoidDelegate sendAdvance;
	
	public event VoidDelegate sendRebornComplete;
	
	public event VoidDelegate sendActorBehaviorComplete;
	
	public event VoidDelegate sendAttackComplete;
	
	public event VoidDelegate sendActionAgain;
	
	public delegate void BoolDelegate(BattlePlayer battlePlayer, bool state);
	
	public event VoidDelegate sendFadeInComplete;
	
	public event VoidDelegate sendHideComboTime;
	
	public event VoidDelegate sendHideDamageRate;
	
	public event VoidDelegate sendCreateActorBehaviroActionComplete;
	
	public event VoidDelegate sendDead;
	
	public event BoolDelegate sendInBattlePlayer;
	
	public delegate void IntDelegate(BattlePlayer battlePlayer, int value);
	
	public event IntDelegate sendShowComboTime;
	
	public event IntDelegate sendShowDamageRate;
	
	public event VoidDelegate sendAvoidOut;
	
	public event VoidDelegate sendAvoidIn;
	
	public event BoolDelegate sendFadeComplete;
	
	public bool skipThisRound;//此回合是否略过(冲锋, 蓄力)
	
	public int advanceID = 0;//冲锋ID
	
	public int boss_type = 0;

	private Tweener tweener;

	/// <summary>
	/// Base x for the respawn spot computed in ShowGodTheMoney.
	/// </summary>
	public Vector3 position;

	/// <summary>
	/// Sorted queue of effects for the current round. additionalAction removes one entry per call.
	/// </summary>
	private List<AdditionalEffect> tempAdditionalList;

	public int attackCount;

	public bool attacked;

	public int listOrder;

	/// <summary>
	/// Callback handed in by RunRoundAdditional. It is invoked once with (true, null) when the
	/// round's effects are done, then cleared.
	/// </summary>
	private Game.BusinessEntities.BELGeneralAPILogic.FunctionDel runActionReturn;

	public BattleCheckUseSkillObject battleCheckUseSkillObject;

	public BattleOrderBall battleOrderBall;

	public GameObject battlePanelButton;

	public GameObject targetButton;

	/// <summary>
	/// Read by CheckReceiverDead: a chosen target that is no longer Alive keeps the behaviour
	/// unless it is fully Dead.
	/// </summary>
	public bool hasTarget;

	public List<GameObject> gemList;

	protected GameObject removeEffectGo;

	public BattlePlayerEffectObject battlePlayerEffectObject;

	/// <summary>
	/// hasMultiAction and actionCount are both written by InitActionCount from the first
	/// multi-action effect found.
	/// </summary>
	public bool hasMultiAction;

	public bool hasRunAway;

	public int actionCount = 1;

	/// <summary>
	/// Builds the two effect lists and the controllers. Any code that adds effects or icons before
	/// Awake would find null lists.
	/// </summary>
	protected virtual void Awake()
	{
		additionalHelpfulEffectList = new List<AdditionalHelpfulEffect>();
		additionalHarmfulEffectList = new List<AdditionalHarmfulEffect>();
		CreateBattlePanelController();
		CreateBattlePlayerAdditionalEffectController();
	}

    private void CreateBattlePlayerAdditionalEffectController()
    {
        battlePlayerAdditionalEffectController = new BattlePlayerAdditionalEffectController();
    }
	
	private void CreateBattlePanelController()
	{
		battlePanelController = new BattlePanelController();
		battlePanelController.Init();
	}

	/// <summary>
	/// Needs battlePropertyObject to be set already. The aura controller created here is used later
	/// by DestroyORA, SetAllAuraMode, CreateBossAura and ReBorn.
	/// </summary>
	public void CreateOraController()
	{
		battleAuraController = new BattleAuraController();
		battleAuraController.CreateUnlimitedAura(gameObject, battlePropertyObject.awakedNum, LayerMask.NameToLayer("ngui"));
	}
	
	//最后检查主动技能, actorBehaivor不为NULL，Relocate后再动作
	protected virtual void CheckReceiverDead()
	{
		// Only the first receiver is checked. A Dead receiver always causes a relocation; a
		// receiver in any other non-Alive state (such as Dying) causes one only if the player has
		// no chosen target.
		if(actorBehavior != null)
		{
			if(actorBehavior.receiver != null && actorBehavior.receiver.Count > 0)
			{
				if(actorBehavior.receiver[0].playerStatus != PlayerStatus.Alive)
				{
					if(actorBehavior.receiver[0].playerStatus == PlayerStatus.Dead)
					{
						new ActorBehaviorFactory().Relocate(actorBehavior, this);
					}
					else
					{
						if(!hasTarget)
						{
							new ActorBehaviorFactory().Relocate(actorBehavior, this);
						}
					}
				}
			}
		}
		else
		{
			MyDebug.Log("has actorBehavior");
		}
	}
	
	/// <summary>
	/// Looks up the Spine components on this object. The effect animator is kept only when the
	/// "Effect" child exists and carries a BattlePlayerAnimation.
	/// </summary>
	public virtual void Init()
	{
		skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
		//spine
		battlePlayerAnimation = gameObject.GetComponent<BattlePlayerAnimation>();
		Transform effect = gameObject.transform.FindChild("Effect");
		if (effect != null && effect.GetComponent<BattlePlayerAnimation>() != null)
		{
			battlePlayerEffectAnimation = effect.GetComponent<BattlePlayerAnimation>();
		}
	}
	
	public virtual void RunTo (BattlePlayer battlePlayer)
	{
	    
	}
	
	//判断是否绕圈
	public virtual void RunToCenter()
	{
		
	}

	public virtual void SetToCenter()
	{

	}
	
	//跑动后产生粒子效果
	public virtual void DustEffect()
	{
		
	}
	
	public virtual void Escape()
	{
		
	}
	
	public virtual void CriticalDamagedAction()
	{
		
	}
	
	/// <summary>
	/// Helper that subclasses call when their RunTo movement finishes, to raise
	/// sendArrivedComplete.
	/// </summary>
	protected void RunToComplete()
	{
		if (sendArrivedComplete != null) {
			sendArrivedComplete(this);
		}
	}
	
	/// <summary>
	/// Plays once on track 0. The effect animator plays the same name on track 1, taken from the
	/// main animator's animation set.
	/// </summary>
	public virtual void SetNormalAttackAnimation ()
	{
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.normalAttackAnimation, false);

	    if (battlePlayerEffectAnimation != null)
	    {
            battlePlayerEffectAnimation.SetAnimationName(1, battlePlayerAnimation.animationObject.normalAttackAnimation, false);
		}
	}
	
	public virtual void SetComboAttackAnimation ()
	{
	    
	}
	
	public virtual void SetSwordSkillAnimation ()
	{

	}

    public void SetUnitSkillAnimation()
    {
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.unitSkillAnimation, false);
    }
	
	public virtual void SetSwordSkillAnimationByAnimationName (string animationName)
	{
        battlePlayerAnimation.SetAnimationName(0, animationName, false);

        if (battlePlayerEffectAnimation != null)
        {
            battlePlayerEffectAnimation.SetAnimationName(1, animationName, false);
        }
	}

    /// <summary>
    /// Builds a per-character clip name from the main animator's motionResourceName plus "_" plus
    /// the argument, e.g. "hero" and "skill1" give "hero_skill1". If no such clip exists, the
    /// current animation is left unchanged.
    /// </summary>
    public void SetUniqueUnitSkillAnimationByAnimationName(string motionResourceName)
    {
        string animation = battlePlayerAnimation.motionResourceName + "_" + motionResourceName;

        if (battlePlayerAnimation.hasAnimation(animation))
        {
            battlePlayerAnimation.SetAnimationName(0, animation, false);
        }
    }
	
	public void SetBackAnimation ()
	{
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.backstepAnimation, true);
	}
	
	public void SetRunAnimation ()
	{
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.runAnimation, true);
	}
	
	/// <summary>
	/// Loops the backstep animation while tweening back to originalPosition over BattleState.SPEED
	/// seconds after a 0.1s delay. sendComeBackComplete fires when the tween ends.
	/// </summary>
	public virtual void ComeBack ()
    {
	    SetBackAnimation();
		HOTween.To ((transform), BattleState.SPEED, new TweenParms().Prop ("localPosition", originalPosition).OnComplete(ComeBackComplete).Delay(0.1f));
	}
	
	protected void ComeBackComplete()
	{
		if (sendComeBackComplete != null) {
            sendComeBackComplete(this);
		}
	}
	
	public virtual void AvoidOut ()
	{
	    
	}
	
	/// <summary>
	/// Returns to originalPosition and raises sendAvoidIn on arrival. The outward move is left to
	/// subclasses, which use SendAvoidOutHandler.
	/// </summary>
	public virtual void AvoidIn()
	{
		HOTween.To(transform, BattleState.SPEED, new TweenParms().Prop("localPosition", originalPosition).OnComplete(SendAvoidInHandler));
	}

	protected void SendAvoidOutHandler()
	{
	    if (sendAvoidOut != null) {
            sendAvoidOut(this);
	    }
	}

	protected void SendAvoidInHandler()
	{
	    if (sendAvoidIn != null) {
            sendAvoidIn(this);
	    }
	}
	
	public virtual void SetWinAnimation ()
	{
	    
	}
	
	//PREPARE ANIMATION
	public void SetConjureAnimation ()
	{
        // Plays once, not looped.
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.conjureAnimation, false);
	}
	
	/// <summary>
	/// Loops the clip chosen by the virtual GetReadyAnimation, so subclasses decide which idle clip
	/// to use.
	/// </summary>
	public void SetReadyAnimation (bool forceReady = false)
	{
        battlePlayerAnimation.SetAnimationName(0, GetReadyAnimation(forceReady), true);
	}
	
	/// <summary>
	/// Plaies the shake animation.  清除无敌/卡片中的Absolute之后播放
	/// </summary>
	public void SetShakeAnimation()
	{
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.standAnimation, true);
	}

	/// <summary>
	/// A positive value is damage and a negative value is healing; the value is truncated to int,
	/// so 12.7 removes 12. With a total of 100 and a current of 30, -90 gives 120, clamped to 100,
	/// while 45 gives -15, clamped to 0.
	/// </summary>
	public virtual void ChangeLife (double value)
	{
        battlePropertyObject.currentOfHp -= (int)value;

        // The unclamped amount is recorded, so overkill damage is counted in full.
        if (value > 0)
        {
            BattleDataManager.battleDetailData.AddToDamage((int)value);
        }
		
		//hp < totalOfPHP[hp过高]
		if(battlePropertyObject.currentOfHp >= battlePropertyObject.totalOfHp)
		{
            battlePropertyObject.currentOfHp = battlePropertyObject.totalOfHp;
		}
		//hp <= 0[死亡]	
		else if(battlePropertyObject.currentOfHp <= 0)
		{
			battlePropertyObject.currentOfHp = 0;
		}
		
		if(bloodBar!=null)
		{
			if(bloodBarTweener != null)
			{
				bloodBarTweener.Kill();
			}
            // With no gunsight target, the bar fades in over 0.5s and HideBloodBar then fades it
            // out after a 2s delay. The running tween is killed first so the two fades don't
            // fight.
            if (BattleGunsightManager.target == null)
			{
				bloodBarTweener = HOTween.To(bloodBar.GetComponent<BattleBloodBar>().BloodBar,0.5f, new TweenParms().Prop("alpha", 1).OnComplete(HideBloodBar));
			}
			SetBloodBar();
		}
        // The ready animation is set only while HP is above zero, so a killing blow doesn't
        // override the death animations played later.
        if (battlePropertyObject.currentOfHp > 0)
		{
			SetReadyAnimation();
		}
	}
	
	/// <summary>
	/// Fades the bar back to alpha 0 after a 2s delay, replacing any running bar tween.
	/// </summary>
	private void HideBloodBar()
	{
		if(bloodBar != null)
		{
			if(bloodBarTweener != null)
			{
				bloodBarTweener.Kill();
			}
			bloodBarTweener = HOTween.To(bloodBar.GetComponent<BattleBloodBar>().BloodBar,0.5f, new TweenParms().Prop("alpha", 0).Delay(2f));
		}
	}
	
	/// <summary>
	/// Float division, so a totalOfHp of 0 gives NaN or infinity rather than an exception.
	/// </summary>
	private void SetBloodBar()
	{
        HPValue = (float)battlePropertyObject.currentOfHp / (float)battlePropertyObject.totalOfHp;
        BattleBloodBar battleBloodBar = bloodBar.GetComponent<BattleBloodBar>();
		battleBloodBar.SetBloodValue(HPValue);
	}

    private GameObject bloodBar;

    public Tweener bloodBarTweener;
	
	/// <summary>
	/// Builds the bar under this object at local offset (-35,145,-1) and scale 1.15, on the same
	/// layer. It starts at alpha 0, so it stays hidden until ChangeLife fades it in.
	/// </summary>
	public void CreateBloodBar()
	{
        bloodBar = Game.Scene.Common.InstantiateUtil.InstantiateObject("BloodBar", "prefab/uniswf", new Vector3(-35,145,-1), new Vector3(1.15f, 1.15f, 1), gameObject.transform,false);
        bloodBar.layer = gameObject.layer;

		UniswfMovieClip uniswfMovieClip = bloodBar.AddComponent<UniswfMovieClip>();
		MovieClip bloodBarMovieClip = uniswfMovieClip.Create ("BattleUI.swf:bloodBar", false, false, false, true);
				
		BattleBloodBar battleBloodBar = bloodBar.AddComponent<BattleBloodBar> ();
		battleBloodBar.BloodBar = bloodBarMovieClip;
		bloodBarMovieClip.alpha = 0;
		SetBloodBar();
	}
	
	/// <summary>
	/// Finds the bar by the child name "BloodBar" and does nothing if that child is missing.
	/// </summary>
	public void DestroyBloodBar ()
	{
		if (gameObject.transform.FindChild ("BloodBar") != null) {
			gameObject.transform.FindChild("BloodBar").gameObject.GetComponent<BattleBloodBar>().DestroyBloodBar();
		}
	}
	
	public void SetDeadAnimation()
	{
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.deadAnimation, false);
	}
	
	//死亡
	public bool isDead;

	/// <summary>
	/// isDead makes repeated calls do nothing, and PrepareRun sets the same flag. RemoveFromList
	/// runs before the status check, so the player leaves the battle lists even when already Dying.
	/// </summary>
	public void Dead()
	{
		if (isDead) {
			return;
		}
		isDead = true;
		RemoveFromList();
		// Everything below runs once. It logs the death, clears the pending action, marks the
		// order ball, raises sendDead, destroys all effects, and for friends starts the death
		// animation.
		if(playerStatus != PlayerStatus.Dying)
		{
			BattleLogUtil.AddLog(3, true, new string[] {battlePropertyObject.name});
			playerStatus = PlayerStatus.Dying;
			hasCreateAction = false;
			actorBehavior = null;
			battleCheckUseSkillObject = null;
			// Requires a scene object named "Battle". A friend without a ball borrows an empty one
			// from the manager, unless paralysed, and every ball found is marked FullAndDead.
			if(this is BattleFriend)
			{
				BattleOrderBall tempBall = null;
				BattleOrderBallManager battleOrderBallManager = GameObject.Find("Battle").GetComponent<BattleOrderBallManager>();
				if(battleOrderBallManager != null)
				{
					if(battleOrderBall != null)
					{
						tempBall = battleOrderBall;
					}
					else
					{
						if(additionalEffectType != AdditionalEffectType.Paralysis)
						{
							tempBall = battleOrderBallManager.GetEmptyBattleOrderBall();
							if(tempBall != null)
							{
								tempBall.battlePlayer = this;
								battleOrderBall = tempBall;
							}
							else
							{
								MyDebug.Log("tempBall   ==  null");
							}
						}
					}
					if(tempBall != null)
					{
						tempBall.battleOrderBallStatus = BattleOrderBallStatus.FullAndDead;
					}
				}
			}
			else
			{
				MyDebug.Log("Dead >>  this is battleEnemy");
				if(battleOrderBall != null)
				{
					battleOrderBall.battleOrderBallStatus = BattleOrderBallStatus.FullAndDead;
				}
			}
			
			// sendDead fires before the effects are destroyed, so listeners still see the player's
			// effect lists.
			if (sendDead != null) {
			    sendDead(this);
			}
			RemoveAdditionalEffect();
			// Only friends animate here. Enemies get no death animation from Dead itself.
			if(this is BattleFriend)
			{
				GoUpToHeaven ();
			}
		}
	}
	
	//如果是Enemy我的话，预备执行死亡，但是ActiveID还不对。只做数据处理，不处理表现(和Dead()的处理部分相同)
	public void PrepareRun()
	{
		// Does the bookkeeping half of Dead without the log, effect removal or death animation.
		// Because it sets isDead, a later Dead() call returns at once.
		if (isDead) {
			return;
		}
		isDead = true;
		RemoveFromList();
		hasCreateAction = false;
		actorBehavior = null;
		battleCheckUseSkillObject = null;
		if(battleOrderBall != null)
		{
			battleOrderBall.battleOrderBallStatus = BattleOrderBallStatus.FullAndDead;
		}
		playerStatus = PlayerStatus.Dying;
		if (sendDead != null) {
			sendDead(this);
		}
	}
	
	
	//属性ATTACK UP
	public double GetAttributeAttackUp ()
	{
		// elementalID 1, 2 and 3 select the fire, wind and water checks. 4 and any other value
		// give 0. Only the first matching effect's value is returned, even if more are stacked.
		double addValue = 0;
		AdditionalEffect temp = null;
		switch (battlePropertyObject.elementalID) {
		case 1:
			temp = CheckIfFireAttackUp ();
			break;
		case 2:
			temp = CheckIfWindAttackUp ();
			break;
		case 3:
			temp = CheckIfWaterAttackUp ();
			break;
		case 4:
			break;
		}

		if (temp != null) {
			addValue = temp.battleMAttachedEffectDetail.attached_effect_value;
		}
		
		return addValue;
	}
	
	//属性ATTACK DOWN
	public double GetAttributeAttackDown ()
	{
		// Same element mapping as GetAttributeAttackUp, but searches the harmful list.
		double subValue = 0;
		AdditionalEffect temp = null;
		switch (battlePropertyObject.elementalID) {
		case 1:
			temp = CheckIfFireAttackDown ();
			break;
		case 2:
			temp = CheckIfWindAttackDown ();
			break;
		case 3:
			temp = CheckIfWaterAttackDown ();
			break;
		case 4:
			break;
		}

		if (temp != null) {
			MyDebug.Log("  down  ====   " + temp.battleMAttachedEffectDetail.attached_effect_value);
			subValue = temp.battleMAttachedEffectDetail.attached_effect_value;
		}
		
		return subValue;
	}
	
	//属性DEFENSE DOWN
	public double GetAttributeDefenseDown ()
	{
		// Same element mapping, searching the harmful list for defence-down effects.
		double subValue = 0;
		AdditionalEffect temp = null;
		switch (battlePropertyObject.elementalID) {
		case 1:
			temp = CheckIfFireDefenseDown ();
			break;
		case 2:
			temp = CheckIfWindDefenseDown ();
			break;
		case 3:
			temp = CheckIfWaterDefenseDown ();
			break;
		case 4:
			break;
		}

		if (temp != null) {
			subValue = temp.battleMAttachedEffectDetail.attached_effect_value;
		}
		
		return subValue;
	}
	
	/// <summary>
	/// Uses one charge per call. With attached_effect_num at 1, the first call returns the value
	/// and leaves 0, and the next call removes the effect and returns 0.
	/// </summary>
	public double getDamageReduction()
	{
		double resultValue = 0;
		
		AdditionalEffect temp = CheckIfDamageReduction ();
		if(temp != null)
		{
			if(temp.battleMAttachedEffectDetail.attached_effect_num > 0)
			{
				temp.battleMAttachedEffectDetail.attached_effect_num--;
				resultValue = temp.battleMAttachedEffectDetail.attached_effect_value;
			}
			else
			{
				temp.RemoveAdditionalEffect(true);
			}
		}
		return resultValue;
	}
	
	/// <summary>
	/// Cleans up a reduction effect whose charges have run out, calling its OverTimeAction before
	/// removal. Effects that still have charges are left alone.
	/// </summary>
	public void RemoveNoneNumEffect ()
	{
		AdditionalEffect temp = CheckIfDamageReduction ();
		if (temp != null && temp.battleMAttachedEffectDetail.attached_effect_num<=0) {
			(temp as AttackDamageReductionAdditionalEffect).OverTimeAction();
			temp.RemoveAdditionalEffect(true);
		}
	}
	
	//属性DEFENSE UP
	public double GetAttributeDefenseUp()
	{
		// Same element mapping, searching the helpful list for defence-up effects.
		double addValue = 0;
		AdditionalEffect temp = null;
		switch (battlePropertyObject.elementalID) {
		case 1:
			temp = CheckIfFireDefenseUp ();
			break;
		case 2:
			temp = CheckIfWindDefenseUp ();
			break;
		case 3:
			temp = CheckIfWaterDefenseUp ();
			break;
		case 4:
			break;
		}

		if (temp != null) {
			addValue = temp.battleMAttachedEffectDetail.attached_effect_value;
		}
		
		return addValue;
	}

	/// <summary>
	/// Returns 0 until the storage effect's isSend flag is true. Passing isRemove consumes the
	/// effect after its value is read.
	/// </summary>
	public double GetCritValue (bool isRemove = false)
	{
		double result = 0;
		StorageCapacityCritUnitSkillConjureAdditionalEffect effect = CheckHasStorageCapacity();
		if(effect != null && effect.isSend == true)
		{
			result = effect.battleMAttachedEffectDetail.attached_effect_value;
			if(isRemove)
			{
				effect.RemoveAdditionalEffect(true);
			}
		}
		return result;
	}
    		
	/// <summary>
	/// Destroys every effect on this player through the shared manager.
	/// </summary>
	private void RemoveAdditionalEffect()
	{
		AdditionalEffectManager.GetInstance().DestroyAllAdditionalEffect(this, true);
	}
	
	
	//死亡
	public virtual void RemoveFromList()
	{
		// DropOrHideMark runs while the player may still be in BattleFriendsAndEnemiesList; it
		// only acts if the player is already absent. The gunsight is hidden if it was pointing at
		// this player.
		actorBehavior = null;
		DropOrHideMark(true);
		battleDataManager.AliveList.Remove(this);
		if(BattleGunsightManager.target == this)
		{
		    BattleGunsightManager.HideTarget();
		}
		
		battleDataManager.BattleFriendsAndEnemiesList.Remove(this);
		
		// The death voice line plays only when HP is at or below 0, so removals for other reasons
		// stay silent. Its clip and bank names are built from the voice resource name.
		BattleVoiceAsset bva = this.gameObject.GetComponent<BattleVoiceAsset>();
		if(bva != null && !string.IsNullOrEmpty(bva.characterVoiceResourceName) && battlePropertyObject.currentOfHp <= 0) {
			bva.Play(bva.characterVoiceResourceName.ToLower() + "_bat_0008", "VO_" + bva.characterVoiceResourceName + "_bat");
		}
	}
	
	//及时移开mark, 避免点击生成问题
	public virtual void RemoveFromBattle()
	{
		// Passes false, so a subclass's InsertEmptyIconAndDrop is told not to remove.
		DropOrHideMark(false);
	}
	
	//及时添加mark, 避免点击生成问题
	public virtual void AddToBattle()
	{

	}
	
	/// <summary>
	/// Adds only to AliveList, not to BattleFriendsAndEnemiesList. List.Add does not check for
	/// duplicates, so a second call adds the player twice.
	/// </summary>
	public virtual void AddToList(bool isReborn)
	{
		battleDataManager.AliveList.Add(this);
	}
	
	//SKILL类别SKILL选择BUTTON===============》下部改动==============
	//菜单
	#region 未改动
	
	protected virtual void DropOrHideMark(bool isRemoveFromList)
	{
		// Acts only when this player is not in BattleFriendsAndEnemiesList (IndexOf returns -1).
		// The flag is passed through as needToRemove.
		int tempCurrentIndex = battleDataManager.BattleFriendsAndEnemiesList.IndexOf(this);
		
		if(isRemoveFromList == true)
		{
			if(tempCurrentIndex == -1)// 临时变量，赋值为-1
			{
				InsertEmptyIconAndDrop();                            
			}
			else
			{
			}
		}
		else
		{
			if(tempCurrentIndex == -1)
			{
				InsertEmptyIconAndDrop(false);
			}
			else
			{
			}
		}
	}
	
	/// <summary>
	/// Empty in the base class; subclasses decide what the empty icon does.
	/// </summary>
	protected virtual void InsertEmptyIconAndDrop(bool needToRemove = true)
	{
	    
	}
	#endregion
	
	//攻击者========================================》上部改动皆是受击者==============
	public void SetHurtAnimation()
	{
		// Plays hurt once and queues the ready loop on the same track with 0.1f as the timing
		// argument. SetHurtAnimationByTime lets the caller choose that value.
		SetHurtColor();
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.hurtAnimation, false);
        battlePlayerAnimation.AddAnimationName(0, GetReadyAnimation(), true, 0.1f);
	}
	
	public void SetHurtAnimationByTime(float time)
	{
		SetHurtColor();
		battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.hurtAnimation, false);
		battlePlayerAnimation.AddAnimationName(0, GetReadyAnimation(), true, time);
	}
	
	/// <summary>
	/// Unlike SetHurtAnimation, nothing is queued after the hurt clip.
	/// </summary>
	public void KeepHurtAnimation()
	{
		battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.hurtAnimation, false);
	}
	
	//defense被Guard改左，飘一下动画，重新添加上去
	public void SetHurtColor()
	{
	}

    /// <summary>
    /// Stores the colour and writes all four channels straight to the skeleton.
    /// </summary>
    public void SetNormalColor(Color color)
	{
	    tempColor = color;
        SetSkeletonColor(tempColor);
	}

    private void SetSkeletonColor(Color color)
	{
		skeletonAnimation.skeleton.R = color.r;
		skeletonAnimation.skeleton.G = color.g;
		skeletonAnimation.skeleton.B = color.b;
		skeletonAnimation.skeleton.A = color.a;
	}
	
	/// <summary>
	/// Acts only when no behaviour is pending. The argument, not the battleCheckUseSkillObject
	/// field, is what subclasses receive.
	/// </summary>
	public void CreateActorBehavior(BattleCheckUseSkillObject battleCheckUseSkillObject)
	{
	    if (actorBehavior == null)
	    {
	        hasCreateAction = true;
            CreateActorBehaviorAction(this, battleCheckUseSkillObject);
            sendCreateActorBehaviroActionComplete(this);
	    }
	}

    public virtual void CreateActorBehaviorAction(Actor attacker, BattleCheckUseSkillObject battleCheckUseSkillObject)
    {
        
    }
	
	public void SendHideComboTimeEvent()
	{
		if(sendHideComboTime != null)
		{
			sendHideComboTime(this);
		}
	}
	
	public void SendHideDamageRateEvent()
	{
		if(sendHideDamageRate != null)
		{
			sendHideDamageRate(this);
		}
	}

    /// <summary>
    /// checkIsInList runs first, so the name is recorded for every player type. A duplicate name
    /// returns false and creates no second icon, and only friends get an icon object.
    /// </summary>
    public void addAdditionalEffectIcon(string iconName)
    {
        if (checkIsInList(iconName,true)&&playerType==PlayerType.Friend)
        {
            createIconSingle(battlePanelController.getGameObjectByPlayer(this),iconName);
        }
    }

    /// <summary>
    /// Add mode: a present name returns false, and an absent one is appended and returns true.
    /// Remove mode: a present name is removed and returns true, and an absent one returns false.
    /// Both changes re-check scrolling.
    /// </summary>
    private bool checkIsInList(string iconName,bool addOrSub)
    {
        for (int i = 0; i < iconNameList.Count; i++)
        {
            if (iconNameList[i] == iconName)
            {
                if (!addOrSub)
                {
                    iconNameList.RemoveAt(i);
                    checkCanScroll();
                    return true;
                }
                return false;
            }
        }
        if (addOrSub)
        {
            iconNameList.Add(iconName);
            checkCanScroll();
            return true;
        }
        return false;
    }

    /// <summary>
    /// More than five names turns on row scrolling. Five or fewer stops it and returns to showing
    /// the first row.
    /// </summary>
    private void checkCanScroll()
    {
        if (iconNameList.Count > 5)
        {
            startScroll = true;
        }
        else
        {
            startScroll = false;
            showOneLine = true;
        }
    }

    /// <summary>
    /// A removal rebuilds every icon from iconNameList, because positions depend on list order.
    /// </summary>
    public void removeAdditionalEffectIcon(string iconName)
    {
        if (checkIsInList(iconName,false))
        {
            createIcon(battlePanelController.getGameObjectByPlayer(this));
        }
    }

    /// <summary>
    /// Destroys all icon objects first. Only friends rebuild, but iconNameList keeps its names
    /// either way.
    /// </summary>
    private void createIcon(GameObject go)
    {
        showOneLine = true;
        cleanAllIcon();
        if (playerType == PlayerType.Friend)
        {
            for (int i = 0; i < iconNameList.Count; i++)
            {
                createIconSingle(go, iconNameList[i]);
            }
        }
    }
	
	/// <summary>
	/// Adds frame time while scrolling is on, and once more than 3 seconds have built up, swaps the
	/// two icon rows and starts counting again.
	/// </summary>
	void Update () {
        if (startScroll)
        {
            scrollTimeNum += Time.deltaTime;
            if (scrollTimeNum > 3)
            {
                scrollTimeNum = 0;
                effectIconScroll();
            }
        }
	}

    private bool startScroll;

    private float scrollTimeNum;

    /// <summary>
    /// Each icon is a 40x27 sprite from the "images/battleImage" atlas, parented to the panel
    /// object go.
    /// </summary>
    private void createIconSingle(GameObject go, string effectName)
    {
        GameObject effectIcon = new GameObject();
        effectIcon.name = "effectIcon";
        UISprite sprite = effectIcon.AddComponent<UISprite>();
        sprite.atlas = Resources.Load("images/battleImage", typeof(UIAtlas)) as UIAtlas;
        sprite.spriteName = effectName;
        sprite.width = 40;
        sprite.height = 27;
        sprite.depth = 40;
        effectIcon.transform.parent = go.transform;
        effectIcon.transform.localScale = Vector3.one;
        // The first five icons sit in the visible row: index 2 goes to x 60, y -53. Icon index 6
        // goes to x 30, in the hidden row at y -80 when the first row is showing, or in the
        // visible row otherwise.
        if (iconList.Count < 5)
        {
            
            effectIcon.transform.localPosition = new Vector3(iconList.Count * 30, -53, 0);
        }
        else
        {
            if (showOneLine)
            {
                effectIcon.transform.localPosition = new Vector3((iconList.Count - 5) * 30, -80, 0);
                sprite.color = new Color(255, 255, 255, 0);
            }
            else
            {
                effectIcon.transform.localPosition = new Vector3((iconList.Count - 5) * 30, -53, 0);
            }
        }
        iconList.Add(effectIcon);
    }

    /// <summary>
    /// With more than five icons, the showing row slides up to y -26 and fades out while the other
    /// row slides into y -53 and fades in, each over 0.5s. With five or fewer icons, scrolling is
    /// switched off.
    /// </summary>
    private void effectIconScroll()
    {
        if (iconList.Count > 0 && iconList.Count > 5)
        {
            // The first row leaves and the second row (index 5 and up) arrives. The else branch
            // does the reverse.
            if (showOneLine)
            {
                for (int i = 0; i < iconList.Count; i++)
                {
                    UISprite sprite = iconList[i].GetComponent<UISprite>();
                    if (i < 5)
                    {
                        iconList[i].transform.localPosition = new Vector3(iconList[i].transform.localPosition.x, -53, 0);
                        HOTween.To(iconList[i].transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(iconList[i].transform.localPosition.x,-26,0)));
                        HOTween.To(sprite, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)));
                    }
                    else
                    {
                        iconList[i].transform.localPosition = new Vector3(iconList[i].transform.localPosition.x, -80, 0);
                        HOTween.To(iconList[i].transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(iconList[i].transform.localPosition.x, -53, 0)));
                        HOTween.To(sprite, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
                    }
                }
                showOneLine = false;
            }
            else
            {
                for (int i = 0; i < iconList.Count; i++)
                {
                    UISprite sprite = iconList[i].GetComponent<UISprite>();
                    if (i < 5)
                    {
                        iconList[i].transform.localPosition = new Vector3(iconList[i].transform.localPosition.x, -80, 0);
                        HOTween.To(iconList[i].transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(iconList[i].transform.localPosition.x, -53, 0)));
                        HOTween.To(sprite, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
                    }
                    else
                    {
                        iconList[i].transform.localPosition = new Vector3(iconList[i].transform.localPosition.x, -53, 0);
                        HOTween.To(iconList[i].transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(iconList[i].transform.localPosition.x, -26, 0)));
                        HOTween.To(sprite, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)));
                    }
                }
                showOneLine = true;
            }
        }
        else
        {
            startScroll = false;
        }
    }

    /// <summary>
    /// Destroys only the icon objects; iconNameList is left unchanged.
    /// </summary>
    public void cleanAllIcon()
    {
        while (iconList.Count > 0)
        {
            GameObject temp = iconList[0];
            iconList.RemoveAt(0);
            Destroy(temp);
        }
    }

    
    /// <summary>
    /// Sends the show combo time event.  通知外面（玩家的UI）开始数字变化
    /// </summary>
    /// <param name='comboTime'>
    /// Combo time.  需要变化的数字
    /// </param>
	public void SendShowComboTimeEvent(int comboTime)
	{
        // The chain is recorded in battle statistics whether or not anyone listens.
        BattleDataManager.battleDetailData.AddToChain(comboTime);

		if(sendShowComboTime != null)
		{
			sendShowComboTime(this, comboTime);
		}
	}
	
	public void SendShowDamageRateEvent(double damageRate)
	{
		if(sendShowDamageRate != null)
		{
			// Converts the rate to a rounded percentage: 1.254 becomes 125.4 and then 125.
			sendShowDamageRate(this, (int)(Mathf.Round((float)(damageRate * 100))));
		}
	}
	
	public void SendAdvanceEvent()
	{
		sendAdvance(this);
	}
	
	public void SendActorBehaviorCompleteEvent()
	{
		if (sendActorBehaviorComplete != null) {
			sendActorBehaviorComplete(this);
		}
	}
	
	public void SendActorBehaviorAgainEvent()
	{
		if (sendActionAgain != null) {
			sendActionAgain(this);
		}
	}

	public void SendAttackCompleteEvent()
	{
		sendAttackComplete(this);
	}
	
	//========================
	public virtual void UpdateHPBar()
	{

	}

	//=====================
	public virtual void StartActorBehavior(bool isAgain = false)
	{
        // A paralysed player skips its action, but its timed effects still advance.
        // CheckReceiverDead runs first, so a dead target is replaced before Execute.
        if (additionalEffectType != AdditionalEffectType.Paralysis)
        {
            CheckReceiverDead();
            if (actorBehavior != null)
            {
                // Reads battleCheckUseSkillObject, so that field must be set whenever
                // actorBehavior is.
                if (battleCheckUseSkillObject.battleUnitSkill != null && battleCheckUseSkillObject.battlePlayer != null)
                {
                    BattleLogUtil.AddLog(10, true, new string[] { battlePropertyObject.name, battleCheckUseSkillObject.battleUnitSkill.name, });
                }
                actorBehavior.Execute();
            }
            else
            {
                MyDebug.Log("battleplayer    " + this);
            }
            battlePlayerAdditionalEffectController.ExecuteForTime();
        }
        else
        {
            battlePlayerAdditionalEffectController.ExecuteForTime();
        }
	}
    /// <summary>
    /// 初始化行动顺序
    /// </summary>
    public void InitActionCount()
    {
        // The first MultiActionAdditionalEffect in the helpful list wins, and its value is
        // truncated to int (2.0 gives 2). With no such effect, the player gets a single action.
        AdditionalEffect additional;
        foreach (AdditionalHelpfulEffect item in additionalHelpfulEffectList)
        {
            additional = item;
            if (additional is MultiActionAdditionalEffect)
            {
                hasMultiAction= true;
                actionCount = (int)additional.battleMAttachedEffectDetail.attached_effect_value;
                return;
            }
        }
        hasMultiAction = false;
        actionCount = 1;
    }

	/// <summary>
	/// The alpha tween and the grow-from-zero scale tween both take 0.25s. sendFadeInComplete is
	/// raised from the scale tween.
	/// </summary>
	public void FadeIn ()
	{
		HOTween.To(skeletonAnimation.skeleton, 0.25f, new TweenParms().Prop("A", 1));
		HOTween.From(gameObject.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(0, 0, 1)).OnComplete (FadeInCompleteHandler));
	}

    /// <summary>
    /// isFadeIn is handed to the tween as an OnComplete parameter so FadeCompleteHandler can report
    /// direction. Aura mode changes at once rather than at the end of the fade.
    /// </summary>
    public void SetFade(bool isFadeIn, float time = 0.25f)
    {
        HOTween.To(skeletonAnimation.skeleton, time, new TweenParms().Prop("A", isFadeIn ? 1 : 0).OnComplete(FadeCompleteHandler, isFadeIn));
        Transform temp = gameObject.transform.FindChild("Shadow");
        if (temp != null)
        {
            SpriteRenderer shadow = temp.GetComponent<SpriteRenderer>();
            Color color = shadow.color;
            color.a = isFadeIn ? 1 : 0;
            HOTween.To(shadow, time, new TweenParms().Prop("color", color));
        }
        if (isFadeIn)
        {
            SetAllAuraMode(UnlimitedAuraMode.IDLE);
        }
        else
        {
            SetAllAuraMode(UnlimitedAuraMode.HIDE);
        }
    }

    //更新技能转变的icon
    public void UpdateNextComboElement(Hashtable hashtable)
    {
        battlePanelController.UpdateNextComboElement(hashtable);
    }

    private void FadeCompleteHandler(TweenEvent e)
    {
        if (sendFadeComplete != null)
        {
            // The first parameter is the isFadeIn flag given in SetFade.
            sendFadeComplete(this, Convert.ToBoolean(((object[])(e.parms))[0]));
        }
    }

    private void FadeInCompleteHandler()
    {
        if (sendFadeInComplete != null)
        {
            sendFadeInComplete(this);
        }
    }
	
	/// <summary>
	/// Compares only the first receiver, so actorBehavior must be set and have at least one
	/// receiver.
	/// </summary>
	public bool CompareActorBehaviorTarget (BattlePlayer battlePlayer)
	{
		return battlePlayer == actorBehavior.receiver [0];
	}
	
	/// <summary>
	/// True only for normal attacks and sword skills.
	/// </summary>
	public bool CompareActorBehavior ()
	{
		if (actorBehavior is NormalAttackBattlePlayerActorBehavior || actorBehavior is SwordSkillBattlePlayerActorBehavior) {
			//actor会变，有变化的地方暂时没有取rec，将就用着攻击rec
			return true;
		}
		
		return false;
	}

	//攻击者 ===================

	//受击者
	public virtual void GoUpToHeaven ()
	{
		// Requires a SpineAsset component. Non-human characters fade out at once, while humans get
		// the knockback sequence.
		SpineAsset spineAsset = gameObject.GetComponent<SpineAsset>();
		if(spineAsset.isHuman == false)
		{
			GoUpToHeavenImmediate();
		}
		else
		{
        GoUpToHeavenStart();
		}
	}
	
	protected void SetBoxCollider()
	{
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Status becomes Dead right away, before the tweens. The 1s brightness tween switches to the
	/// death clip, and the separate 1.4s knockback tween then hides the body and spawns the destroy
	/// effect.
	/// </summary>
	public virtual void GoUpToHeavenStart()
	{
		playerStatus = PlayerStatus.Dead;
		DestroyBloodBar();
		SetBoxCollider ();
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.hurtAnimation, false);
		SpineColorEditor colorEditor;
		if (gameObject.GetComponent<SpineColorEditor>() == null) {
			colorEditor = gameObject.AddComponent<SpineColorEditor>();
		} else {
			colorEditor = gameObject.GetComponent<SpineColorEditor>();
		}
		colorEditor.shader = Shader.Find("Custom/SkeletonCustom");
		HOTween.To(colorEditor, 1f, new TweenParms().Prop("brightness", 1f).OnComplete(SwitchToDeadAnimation));
		// Friends are pushed 40 units left and enemies 40 right; a friend at x 300 ends at 260.
		float tempValue = (playerType==PlayerType.Friend) ? -40 : 40;
		Vector3 temp = gameObject.transform.localPosition + new Vector3(tempValue,0,0);
		HOTween.To(gameObject.transform, 1.4f, new TweenParms().Prop("localPosition", temp).OnComplete(AfterKnockbackGoUpToHeaven));

		DestroyORA ();
	}
	
	protected void SwitchToDeadAnimation()
	{
        battlePlayerAnimation.SetAnimationName(0, battlePlayerAnimation.animationObject.deadAnimation, false);
	}
	
	//击飞后（HOTween冲击）
	protected void AfterKnockbackGoUpToHeaven()
	{
		// Hides the skeleton at once and removes the colour editor added in GoUpToHeavenStart,
		// then lets the subclass spawn its effect.
		skeletonAnimation.skeleton.A = 0;
		Destroy(gameObject.GetComponent<SpineColorEditor>());
		CreateDestroyEffectAndSE ();
	}

	/// <summary>
	/// The skeleton fades over 1s after a 0.5s delay, but the shadow is hidden and the destroy
	/// effect created at once, without waiting for the fade.
	/// </summary>
	protected virtual void GoUpToHeavenImmediate()
	{
		DestroyBloodBar();
		SetBoxCollider ();
		SetDeadAnimation();
		HOTween.To(skeletonAnimation.skeleton, 1f, new TweenParms().Prop("A", 0).Delay(0.5f));
		Transform temp = gameObject.transform.FindChild("Shadow");
		if (temp != null)
		{
			SpriteRenderer shadow = temp.GetComponent<SpriteRenderer>();
			shadow.color = new Color(255, 255, 255, 0);
		}
		DestroyORA();
		playerStatus = PlayerStatus.Dead;
		CreateDestroyEffectAndSE ();
	}
	
	/// <summary>
	/// DestroyORA and the aura mode setters all go through battleAuraController, so
	/// CreateOraController must have run.
	/// </summary>
	public void DestroyORA ()
	{
		battleAuraController.DestoryAllAura(gameObject);
	}

    public void CreateBossAura()
    {
        battleAuraController.CreateBossAura(gameObject, battlePropertyObject);
	}

    public BattleAuraController battleAuraController;

    /// <summary>
    /// Applies the mode to both the unlimited aura and the boss aura.
    /// </summary>
    public void SetAllAuraMode(UnlimitedAuraMode mode)
    {
        battleAuraController.SetUnlimitedAuraMode(gameObject, mode);
        battleAuraController.SetBossAuraMode(gameObject, mode);
    }

	public void SetUnlimitedAuraMode(UnlimitedAuraMode mode)
	{
		battleAuraController.SetUnlimitedAuraMode(gameObject, mode);
	}
	
	public void SetBossAuraMode(UnlimitedAuraMode mode)
	{
		battleAuraController.SetBossAuraMode(gameObject, mode);
	}

	//卡片类 ！====交给受击动作
	protected virtual void CreateDestroyEffectAndSE ()
	{


	}
	
    /// <summary>
    /// Unsubscribes itself from the given object's RemoveTimeEffect, so each subscription fires
    /// once.
    /// </summary>
    protected virtual void RemoveTimeEffectHandler(GameObject go)
    {
        go.GetComponent<RemoveTimeEffect>().sendRemoveTimeEffect -= new RemoveTimeEffect.SendRemoveTimeEffect(RemoveTimeEffectHandler);
    }

	//============以上为动作复合! 0.5f表示受击参数测试时间, 具体以动画数值为准============
	
	//==============以下仍为动作复合============
	
	public void ShowGodTheMoney ()
	{
        // Revives the player: it snaps to a spot TOTAL_MOVE_DISTANCE past position.x, keeps the
        // old y and z, fades in over 1s and then runs ReBorn. HP is refilled only when it is
        // exactly 0, and a fresh blood bar is built.
        battlePlayerAnimation.SetAnimationSpeed(BattleDataManager.isQuickBattle);
		originalPosition = new Vector3(position.x + BattlePosition.TOTAL_MOVE_DISTANCE, originalPosition.y, originalPosition.z);
		gameObject.transform.localPosition = originalPosition;
		HOTween.To(skeletonAnimation.skeleton, 1f, new TweenParms().Prop("A", 1).OnComplete(ReBorn));
		playerStatus = PlayerStatus.Alive;
		if(battlePropertyObject.currentOfHp == 0)
		{
			battlePropertyObject.currentOfHp = battlePropertyObject.totalOfHp;
		}
		
		CreateBloodBar();

	}

	/// <summary>
	/// Turns the collider back on after SetBoxCollider disabled it at death, and restores the ready
	/// loop and unlimited aura before raising sendRebornComplete.
	/// </summary>
	protected virtual void ReBorn ()
	{
		gameObject.GetComponent<BoxCollider>().enabled = true;
		SetReadyAnimation();
		battleAuraController.CreateUnlimitedAura(gameObject, battlePropertyObject.awakedNum, LayerMask.NameToLayer("ngui"));
	    if (sendRebornComplete != null) {
            sendRebornComplete(this);
		}
	}

	public void SetOriginalPosition ()
	{
		originalPosition = gameObject.transform.localPosition;
	}
	
	/// <summary>
	/// The base version ignores forceReady; overrides can use it.
	/// </summary>
	public virtual string GetReadyAnimation(bool forceReady = false)
	{
		return battlePlayerAnimation.animationObject.readyAnimation;
	}
    
	public virtual float ForwardRotation{get; private set;}
	
	/// <summary>
	/// Stays at 0 until SetBloodBar first runs.
	/// </summary>
	public float GetHPValue()
	{
		return HPValue;
	}

	//是麻痹了么?
	public bool CheckIfParalysis()
	{
		// These checks compare only the single additionalEffectType field, not the effect lists.
		return additionalEffectType==AdditionalEffectType.Paralysis;
	}

	//是沉默了么×× 没用 因为检查类放在FriendSkillManager==》FriendSkill进行检查, 防止打死之后还有UNIT SKILL可用导致攻击对象为null的情况
	//只检查对象是沉默, 不检表示是否有Skill可用, 交给选择后的逻辑判断
	public bool CheckIfSilence()
	{
		return additionalEffectType==AdditionalEffectType.Silence;
	}

	//是混乱了么?
	public bool CheckIfChaos()
	{
		return additionalEffectType==AdditionalEffectType.Chaos;
	}
	
	/// <summary>
	/// True if any helpful effect is an absolute-defence effect.
	/// </summary>
	public bool CheckHasAbsoluteDefense ()
	{
        foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is AbsoluteDefenseAdditionalEffect)
			{
                return true;
			}
		}
		return false;
	}
    /// <summary>
    /// This and the CheckIf* helpers below scan one list in order and return the first effect of
    /// the wanted type, or null. Up effects are searched in the helpful list and Down effects in
    /// the harmful list.
    /// </summary>
    public SkillPointUpAdditionalEffect CheckIfSwordSkillUp()
    {
        
        foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is SkillPointUpAdditionalEffect)
			{
                return additionalEffect as SkillPointUpAdditionalEffect ;
			}
		}
		return null;
    }

	private AdditionalEffect CheckIfFireAttackDown ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHarmfulEffectList)
		{
			if(additionalEffect is FireAttributeAttackDownAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	private AdditionalEffect CheckIfFireAttackUp ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is FireAttributeAttackUpAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	//fire DEFENSE比率DOWN
	private AdditionalEffect CheckIfFireDefenseDown ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHarmfulEffectList)
		{
			if(additionalEffect is FireAttributeDefenseDownAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	//FIRE DEFENSE 比率UP
	private AdditionalEffect CheckIfFireDefenseUp()
	{
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is FireAttributeDefenseUpAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	//wind DEFENSE比率DOWN
	private AdditionalEffect CheckIfWindDefenseDown ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHarmfulEffectList)
		{
			if(additionalEffect is WindAttributeDefenseDownAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	//wind DEFENSE 比率UP
	private AdditionalEffect CheckIfWindDefenseUp()
	{
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is WindAttributeDefenseUpAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	private AdditionalEffect CheckIfWindAttackDown ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHarmfulEffectList)
		{
			if(additionalEffect is WindAttributeAttackDownAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}

	private AdditionalEffect CheckIfWindAttackUp ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is WindAttributeAttackUpAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}

	private AdditionalEffect CheckIfWaterAttackUp ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is WaterAttributeAttackUpAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}

	
	private AdditionalEffect CheckIfWaterAttackDown ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHarmfulEffectList)
		{
			if(additionalEffect is WaterAttributeAttackDownAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	//water DEFENSE 比率UP
	private AdditionalEffect CheckIfWaterDefenseUp()
	{
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is WaterAttributeDefenseUpAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	//water DEFENSE比率DOWN
	private AdditionalEffect CheckIfWaterDefenseDown ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHarmfulEffectList)
		{
			if(additionalEffect is WaterAttributeDefenseDownAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}
	
	//all DEFENSE 比率DOWN
	private AdditionalEffect CheckIfAllDefenseDown ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHarmfulEffectList)
		{
			if(additionalEffect is AllAttributeDownAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Public so callers can inspect the effect's isSend state before GetCritValue consumes it.
	/// </summary>
	public StorageCapacityCritUnitSkillConjureAdditionalEffect CheckHasStorageCapacity ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is StorageCapacityCritUnitSkillConjureAdditionalEffect)
			{
				return additionalEffect as StorageCapacityCritUnitSkillConjureAdditionalEffect;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Searched by getDamageReduction and RemoveNoneNumEffect. Only the first reduction effect is
	/// ever used.
	/// </summary>
	private AdditionalEffect CheckIfDamageReduction ()
	{
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList)
		{
			if(additionalEffect is AttackDamageReductionAdditionalEffect)
			{
				return additionalEffect;
			}
		}
		
		return null;
	}

    /// <summary>
    /// Returns the rate of the first reduce-effect that covers this harmful category, or 1 when
    /// none does.
    /// </summary>
    public double GetHarmEffectReduceRate(int harmEffectCategoryId)
    {
		foreach (AdditionalEffect additionalEffect in additionalHelpfulEffectList){
			if(additionalEffect is EffectReduceAdditionalEffect){
                EffectReduceAdditionalEffect effectReduceAdditionalEffect = (additionalEffect as EffectReduceAdditionalEffect);
                if (effectReduceAdditionalEffect.IsReduceEffect(harmEffectCategoryId))
                {
                    return effectReduceAdditionalEffect.GetEffectReduceRate();
                }
			}
		}
		return 1;
    }

	/// <summary>
	/// Runs this round's effects one at a time. The first runs now, and the rest are paced by a
	/// MyTimer on "Main Camera", which is added if missing. With no effects or a dead player, the
	/// callback fires at once.
	/// </summary>
	public void RunRoundAdditional (Game.BusinessEntities.BELGeneralAPILogic.FunctionDel _runActionReturn)
	{
		runActionReturn = _runActionReturn;
		tempAdditionalList = getAllAdditionalList ();
		if (tempAdditionalList.Count > 0&&!isDead) {
			additionalAction ();
			MyTimer temp = GameObject.Find("Main Camera").GetComponent<MyTimer>();
		    if (temp == null)
		    {
		        temp = GameObject.Find("Main Camera").AddComponent<MyTimer>();
		    }
		    temp.timeUp += additionalTimeUp;
		} else {
			runActionReturn(true,null);
			runActionReturn = null;
		}
	}

    /// <summary>
    /// Works on a copy, so effects that change the live lists during their check don't disturb the
    /// loop.
    /// </summary>
    public void checkRemoveAdditionalEffect()
    {
        List<AdditionalEffect> tempAdditionalList = getAllAdditionalList();
        while (tempAdditionalList.Count > 0)
        {
            AdditionalEffect additionalEffect = tempAdditionalList[0];
            tempAdditionalList.RemoveAt(0);
            additionalEffect.checkRemoveAdditionalEffect();
        }
    }
    /// <summary>
    /// 额外状态奖励的方法
    /// </summary>
	private void additionalAction ()
	{
		// Three effects run as follows: the first during RunRoundAdditional, the next two on later
		// ticks once more than 0.05s has built up, and a final tick finds the queue empty,
		// unsubscribes and calls back. Death mid-round also ends the round this way.
		if (tempAdditionalList.Count>0&&!isDead) {
			AdditionalEffect temp = tempAdditionalList[0];

			tempAdditionalList.RemoveAt(0);
			if (temp != null) {
				temp.ExecuteForTurn();
			}
		} else {

            MyTimer temp = GameObject.Find("Main Camera").GetComponent<MyTimer>();
            if (temp != null)
            {
                temp.timeUp -= additionalTimeUp;
            }

			// Cleared after the call so a stray tick cannot report the round twice.
			runActionReturn(true,null);
			runActionReturn = null;
		}

	}

    /// <summary>
    /// 时间流逝
    /// </summary>
    private float timeNum = 0;

	/// <summary>
	/// Each tick adds the timer's elapsed value; crossing 0.05s resets the count and runs the next
	/// effect.
	/// </summary>
	private void additionalTimeUp (float num)
	{
		timeNum += num;
		if(timeNum>0.05f)
		{
			timeNum = 0;
			additionalAction();
		}
	}

	/// <summary>
	/// Harmful effects are added before helpful ones. Sorting is by ascending Priority: priorities
	/// 3,1,2 become 1,2,3.
	/// </summary>
	private List<AdditionalEffect> getAllAdditionalList ()
	{
		List<AdditionalEffect> temp = new List<AdditionalEffect>();
        foreach (AdditionalEffect item in additionalHarmfulEffectList)
        {
            temp.Add(item);
        }
		
        foreach (AdditionalEffect item in additionalHelpfulEffectList)
        {
            temp.Add(item);
        }
		if(temp.Count > 1)
		{
			sortPriority(temp);
		}
		return temp;
	}
	
	/// <summary>
	/// Bubble sort that swaps only when strictly greater, so effects with equal Priority keep their
	/// harmful-then-helpful order.
	/// </summary>
	private void sortPriority(List<AdditionalEffect> itemList)
	{
		for (int i = 0; i < itemList.Count; i++) {
			for (int j = 0; j < itemList.Count-1; j++) {
				if(itemList[j].Priority > itemList[j+1].Priority)
				{
					AdditionalEffect temp = itemList[j];
					itemList[j] = itemList[j+1];
					itemList[j+1] = temp;
				}
			}
		}
	}

    /// <summary>
    /// Visits every shield effect, not just the first. Each one for which func returns false runs
    /// ExecuteForHit, and the result is true if any did.
    /// </summary>
    public bool CheckAndCreateGuardEffect(Func<AdditionalHelpfulUniqueShieldEffect, bool> func)
    {
        bool result = false;
        foreach (AdditionalEffect item in additionalHelpfulEffectList)
        {
            if (item is AdditionalHelpfulUniqueShieldEffect)
            {
                if (!func(item as AdditionalHelpfulUniqueShieldEffect))
                {
                    (item as AdditionalHelpfulUniqueShieldEffect).ExecuteForHit();
                    result = true;
                }
            }
        }
        return result;
    }
}
