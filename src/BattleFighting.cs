/*
 * Runs the turn-by-turn flow of a battle. Awake gathers the players from BattleDataManager,
 * subscribes to their events and adds the helper managers as components on this GameObject.
 * StartBattleRound inserts enemy icons into the order-ball bar, and StartFighting then picks the
 * first actor. A finished behavior goes CheckIfStartActorBehavior, reSetBall,
 * StartBattlePlayerActorBehavior; a finished attack goes StartNextActorBehavior, a delay tween,
 * waiteComplete, ContinueFighting and CheckCurrentOrderID, which starts the next actor, waits for
 * friend input or restarts the round. The isAction and deadWriting flags keep a second actor from
 * starting while one is active or the bar is being reset. A restarted round runs each player's
 * round effects one at a time through callbacks, then tries reinforcement, and otherwise ends the
 * fight once through overFightAndDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse.Battle;
using Game.GlobalData;
using Game.Manager;
using Game.Scene;
using Game.Scene.Tutorial;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// battle fighting （每回合 战斗流程）
/// </summary>
public class BattleFighting : MonoBehaviour
{
		/// <summary>
		/// Static, so it is shared by every instance and outlives this component. ContinueFighting
		/// increments it once per handed-on turn, and RestartBattleRound and CloseBattleFighting
		/// reset it to 0.
		/// </summary>
		public static int currentRound;//数数战斗中几轮的回合数

		#region variable
		/// <summary>
		/// Public and never assigned here, so it must be set before StartBattleRound runs, which
		/// subscribes to its end event. The continue checks throughout also call it.
		/// </summary>
		public BattleFightingReferee battleFightingReferee;
		public List<BattlePlayer> battleFriendsAndEnemiesList;//战斗当前双方名单
		/// <summary>
		/// Set true in CheckIfStartActorBehavior. It is cleared when an attack completes, when the
		/// chosen actor cannot act, or when the round restarts. While it is true, behavior-created
		/// events are ignored.
		/// </summary>
		private bool isAction = false;//用于检测这次回合是否已经开始，如果开始就完成所有对象的战斗行为后才能开始下一个格子的战斗
		/// <summary>
		/// reSortList emits friends in this partyPosition order: 3 first, then 1, 5, 0, 4, 2. A
		/// friend whose position is not listed is left out of the sorted list.
		/// </summary>
		private int[] roleRositionList=new int[]{3, 1, 5, 0, 4, 2};
		/// <summary>
		/// reSortEnemyList emits enemies in this positionID order: 2, 0, 3, 1.
		/// </summary>
		private int[] enemyRositionList = new int[]{2, 0, 3, 1};
		private BattleDamageRateManager battleDamageRateManager;
		private BattleComboManager battleComboManager;
		private TargetButtonManager targetButtonManager;
		public BattleGunsightManager battleGunsightManager;
		private BattleOverkillManager battleOverkillManager;
		private BattleDataManager battleDataManager;
		private BattleFightingBehaviorManager battleFightingBehaviorManager;
		private BattlePanel battlePanel;
		private ReinforceController reinforceController;
		private BattleEnemyAddToListController battleEnemyAddToListController;
		/// <summary>
		/// Set by AdvanceHandler. CheckIfNeedAdvanceBattleFighting consumes it at the next
		/// RestartBattleRound and always clears it.
		/// </summary>
		public	bool                          isAdvance  = false;  //是否发必杀
		/// <summary>
		/// Taken once in Awake from friends, enemies and dead friends. RemoveEventHandler
		/// unsubscribes exactly the players in this list.
		/// </summary>
		private List<BattlePlayer> battlePlayerList;
		#region BattleRoundOver
		/// <summary>
		/// Set by BattleRoundOverHandler and cleared again in both reinforcement callbacks.
		/// </summary>
		private bool isBattleRoundOver;//是否玩家的一个回合结束，包含怪物的全部战斗结束（玩家和怪物都有战斗数据的时候）
		private BattlePlayer advanceBattlePlayer;
		/// <summary>
		/// FriendList and EnemyList are work queues for RunRoundAdditionForAll. runActionFriend and
		/// runActionEnemy take from the front until both are empty.
		/// </summary>
		private List<BattlePlayer> FriendList;
		private List<BattlePlayer> EnemyList;
		#endregion

		/// <summary>
		/// Makes StartBattleRound insert the enemy icons and subscribe the first-insert handler
		/// only on its first call.
		/// </summary>
		private bool           hasInsertForEnemy = false;

		private BattleOrderBallManager battleOrderBallManager;
		/// <summary>
		/// The player whose turn is pending. Null means no actor is lined up, so
		/// CheckCurrentOrderID either waits for friend input or restarts the round.
		/// </summary>
		private BattlePlayer currentBattlePlayer;
		/// <summary>
		/// The ball chosen by getBattleOrderBall or StartRoundCheck. This is separate from
		/// battleOrderBallManager.currentBattleOrderBall, which CheckIfStartActorBehavior tests.
		/// </summary>
		private BattleOrderBall currentBattleOrderBall;
		/// <summary>
		/// The last player to finish an attack, recorded in StartNextActorBehavior.
		/// </summary>
		public BattlePlayer lastBattlePlayer;
		public bool _isEndFightDone = false;

		/// <summary>
		/// True from the end of an attack until waiteComplete. While set,
		/// CreateActorBehaviroActionCompleteHandler returns early, so no actor starts during the
		/// bar reset.
		/// </summary>
		private bool deadWriting = false;
		/// <summary>
		/// Set when a round begins. The first time CheckCurrentOrderID waits for a friend, it
		/// clears this flag and enables the item buttons.
		/// </summary>
		public bool witeForUseItem = false;
		#endregion

		/// <summary>
		/// Builds a diagnostic dump: the manager's current ball, the pending player, then one line
		/// per ball with its index, status, player, size and target x, followed by the panel's own
		/// log text. It needs the managers created in Awake.
		/// </summary>
		public string getLogString()
		{
			int i;
			string logStr = string.Empty;
			logStr += " currentBattleOrderBall = " + battleOrderBallManager.currentBattleOrderBall + "\n";
			logStr += " currentBattlePlayer = " + currentBattlePlayer + "\n";
			List<BattleOrderBall> ballList = battleOrderBallManager.GetBattleOrderBallList();
			for (i = 0; i < ballList.Count; i++)
			{
				logStr += "ballList[" + i + "] :: index = " + ballList[i].index + ", battleOrderBallStatus = " + ballList[i].battleOrderBallStatus + ", battlePlayer = " + ballList[i].battlePlayer
					+ ", battleOrderBallSize = " + ballList[i].battleOrderBallSize + ", moveToPosition.x = " + ballList[i].moveToPosition.x + "\n";
			}
			logStr += battlePanel.getLogString();
			return logStr;
		}
		/// <summary>
		/// Only one AddComponent call here has no Create helper: reinforceController. Order matters
		/// only in that battleFriendsAndEnemiesList must be assigned before
		/// CreateBattleOrderBallManager passes it to Init.
		/// </summary>
		private void Awake()
		{
			battleDataManager = BattleDataManager.GetInstance();
			// Emptied so dead enemies from an earlier battle are not carried into this one.
			battleDataManager.EnemiesDeadList.Clear();
			battlePlayerList = new List<BattlePlayer>();
			battlePlayerList.AddRange(battleDataManager.FriendsList);
			battlePlayerList.AddRange(battleDataManager.EnemiesList);
			battlePlayerList.AddRange(battleDataManager.FriendsDeadList);
			// This is the same List instance that BattleDataManager holds, so reordering done
			// elsewhere is seen here.
			battleFriendsAndEnemiesList = battleDataManager.BattleFriendsAndEnemiesList;
			reinforceController = this.gameObject.AddComponent<ReinforceController>();
			// GameObject.Find only returns active objects, so an inactive or missing battlePanel
			// makes GetComponent throw here.
			battlePanel = GameObject.Find("battlePanel").GetComponent<BattlePanel>();
			AddEventHandler();
			CreateBattleOrderBallManager();
			CreateBattleGunsightManager();
			CreateTargetButtonManager();
			CreateBattleComboManager();
			CreateBattleDamageRateManager();
			CreateBattleOverkillManager();
			CreateBattleEnemyAddToListController();
            // In the tutorial, the header menu's collider is disabled and the TargetButton object
            // is hidden for the whole battle.
            if (Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer()) {
                GameObject.Find("battleHeader").transform.FindChild("menu").GetComponent<BoxCollider>().enabled = false;
                GameObject.Find("TargetButton").SetActive(false);                
            }
        }


		private void CreateTargetButtonManager()
		{
			targetButtonManager = this.gameObject.AddComponent<TargetButtonManager>();
			targetButtonManager.Init();
		}

		private void CreateBattleEnemyAddToListController()
		{
			battleEnemyAddToListController = this.gameObject.AddComponent<BattleEnemyAddToListController>();
			battleEnemyAddToListController.Init();
			// The controller raises reinForce for each added enemy. The handler gives that enemy
			// the same event wiring and blood bar as the players set up in Awake.
			battleEnemyAddToListController.reinForce += ReinForceHandler;
		}

		void ReinForceHandler(BattlePlayer battlePlayer)
		{
			AddEvent(battlePlayer);
			battlePlayer.CreateBloodBar();
		}

		private void RemoveEventHandler()
		{
			foreach(BattlePlayer battlePlayer in battlePlayerList)
			{
				RemoveEvent(battlePlayer);
			}
		}

		/// <summary>
		/// Besides unsubscribing all five events, it resets skipThisRound so the player starts
		/// clean.
		/// </summary>
		private void RemoveEvent(BattlePlayer battlePlayer)
		{
			battlePlayer.skipThisRound = false;
			battlePlayer.sendCreateActorBehaviroActionComplete -= CreateActorBehaviroActionCompleteHandler;
			battlePlayer.sendActorBehaviorComplete -= ActorBehaviorCompleteHandler;
			battlePlayer.sendAttackComplete -= AttackCompleteHandler;
			battlePlayer.sendActionAgain -= ActorBehaviorAgainHandler;
			battlePlayer.sendAdvance -= AdvanceHandler;
		}

		/// <summary>
		/// Alive players get events and a blood bar. Dead friends get only the events, with no
		/// blood bar created.
		/// </summary>
		private void AddEventHandler()
		{
			foreach(BattlePlayer battlePlayer in battleDataManager.AliveList)
			{
				AddEvent(battlePlayer);
				battlePlayer.CreateBloodBar();
			}

			foreach(BattlePlayer battlePlayer in battleDataManager.FriendsDeadList)
			{
				AddEvent(battlePlayer);
			}
		}

		private void AddEvent(BattlePlayer battlePlayer)
		{
			battlePlayer.sendAttackComplete += AttackCompleteHandler;
			battlePlayer.sendCreateActorBehaviroActionComplete += CreateActorBehaviroActionCompleteHandler;
			battlePlayer.sendActorBehaviorComplete += ActorBehaviorCompleteHandler;
			battlePlayer.sendActionAgain += ActorBehaviorAgainHandler;
			battlePlayer.sendAdvance += AdvanceHandler;
		}

		/// <summary>
		/// Creates the actor behaviro action complete handler.
		/// CreateActorBehavior   complete and  check if  should be start   BattlePlayerActionBehavior
		/// </summary>
		/// <param name="battlePlayer">Battle player.</param>
		private void CreateActorBehaviroActionCompleteHandler(BattlePlayer battlePlayer)
		{
			// Behaviors that finish during the post-attack delay are dropped.
			if(deadWriting)
				return;
			// Only the first completion while no one is acting becomes the pending player. Later
			// ones arrive while isAction is already true and are ignored.
			if(isAction == false)
			{
				currentBattlePlayer = battlePlayer;
				UnityLogWriter.GetInstance().Log ("CreateActorBehaviroActionCompleteHandler>>" + "\n");
				CheckIfStartActorBehavior(battlePlayer);
			}
		}

		/// <summary>
		/// Checks if start actor behavior.
		/// </summary>
		/// <param name="battlePlayer">Battle player.</param>
		private void CheckIfStartActorBehavior(BattlePlayer battlePlayer)
		{
			MyDebug.Log("isAction  = " + isAction);
			UnityLogWriter.GetInstance().Log ("isAction  = " + isAction + "\n");

			if(isAction == false)
			{
				
				// Raised before the null check so a re-entrant call during reSetBall cannot start
				// a second actor. The empty-ball branch rolls it back.
				isAction = true;
				if(battleOrderBallManager.currentBattleOrderBall == null)
				{
					UnityLogWriter.GetInstance().Log ("battleOrderBallManager.currentBattleOrderBall is NUll>>" + "\n");
					isAction = false;
					return;
				}

				MyDebug.Log("reSetBall   beforce");
				UnityLogWriter.GetInstance().Log ("reSetBall   beforce" + "\n");
				// Moving the ball ends with the manager's sendMoveBattleOrderBallComplete event.
				// CreateBattleOrderBallManager subscribed StartBattlePlayerActorBehavior to it, so
				// that is where the actor actually starts.
				battleOrderBallManager.reSetBall(true);

			}
		}

		/// <summary>
		/// Starts the battle player actor behavior.
		/// </summary>
		/// <param name="battlePlayer">Battle player.</param>
		private void StartBattlePlayerActorBehavior(BattleOrderBallManager battleOrderBallManager,BattlePlayer battlePlayer)
		{
			// Reached through sendMoveBattleOrderBallComplete. A dead player, or one with no
			// behavior, goes to the else branch, which clears isAction so a later behavior-created
			// event can try again.
			if(battlePlayer.actorBehavior != null && battlePlayer.playerStatus == PlayerStatus.Alive)
			{
				StorageCapacityCritUnitSkillConjureAdditionalEffect _storageCapacityCritUnitSkillConjureAdditionalEffect = battlePlayer.CheckHasStorageCapacity();
				if(_storageCapacityCritUnitSkillConjureAdditionalEffect!=null)
				{					
					// A charging skill with more than one count left only plays its charge effect,
					// and one second later the turn ends as if the attack were done. Example:
					// remainCount 3 means charge only; remainCount 1 means the real attack runs.
					if(_storageCapacityCritUnitSkillConjureAdditionalEffect.remainCount()>1)
					{
						//声明打击之前蓄力 
						battlePlayer.CheckHasStorageCapacity().playeEffect();
						curWaitPlayer = battlePlayer;
						// Invoke calls by method name and cannot pass arguments, so the player is
						// kept in curWaitPlayer. Renaming playEffectCompleteAndNextPlayer breaks
						// this call without a compile error.
						Invoke("playEffectCompleteAndNextPlayer",1.0f);
					}
					else //最后一次
					{
						//初始化
						battlePlayer.InitActionCount();
						battlePlayer.StartActorBehavior (false);
						//用来推迟删除属性BUFF
						BattleOverkillManager.LastBattlePlayerActorBehavior = battlePlayer.actorBehavior;
					}
				}
				else
				{
					//check player and join    player  is not yet do other skill or not do conjure skill and not do  useItem   player is not activly choose normal attack
					//如果 在玩家开战前 无法进行技能攻击 要修改成 普通技能  NormalAttackBattlePlayerActorBehavior
					if (battlePlayer.battleCheckUseSkillObject.typeName != "NormalAttackBattlePlayerActorBehavior")
					{
						bool checkSkillAttackResult = false;

						if(battlePlayer.CheckIfSilence())
						{
							checkSkillAttackResult = true;
						}
						else
						{
							if((battlePlayer is BattleEnemy) == false)
							{
								//剑之技能
								if(battlePlayer.battleCheckUseSkillObject.typeName == "SwordSkillBattlePlayerActorBehavior")
								{
									// The ternary just negates isCanUseSwordSkill.
									checkSkillAttackResult = !SkillPointManager.getInstance().isCanUseSwordSkill(battlePlayer)?true:false;
								}
								else
									//玩家技能： 技能池已空 或者 技能点数不足
									if(battlePlayer.battlePropertyObject.playerBattleUnitSkillList==null||battlePlayer.battlePropertyObject.unitSkillPoint < battlePlayer.battleCheckUseSkillObject.usePoint)
								{
									checkSkillAttackResult = true;
								}
							}
						}
						
						if(checkSkillAttackResult)
						{
							if(battlePlayer.battleCheckUseSkillObject.typeName == "SwordSkillBattlePlayerActorBehavior")
							{
								// The battle log gets entry 9 for a refused sword skill and entry
								// 10 for any other refused skill, each with the player's name.
								BattleLogUtil.AddLog(9, false, new string[]{battlePlayer.battlePropertyObject.name});
							}
							else
							{
								BattleLogUtil.AddLog(10, false, new string[]{battlePlayer.battlePropertyObject.name});
							}
							// The refused behavior is replaced with a freshly created normal
							// attack, so the StartActorBehavior call below runs the fallback.
							battlePlayer.actorBehavior = null;
							battlePlayer.battleCheckUseSkillObject = null;
							BattleCheckUseSkillObject battleCheckUseSkillObject = new BattleCheckUseSkillObject();
							battleCheckUseSkillObject.typeName = "NormalAttackBattlePlayerActorBehavior";
							battlePlayer.battleCheckUseSkillObject = battleCheckUseSkillObject;
							battlePlayer.CreateActorBehavior(battleCheckUseSkillObject);
						}
					}
					//初始化
					battlePlayer.InitActionCount();
					battlePlayer.StartActorBehavior (false);
					//用来推迟删除属性BUFF
					BattleOverkillManager.LastBattlePlayerActorBehavior = battlePlayer.actorBehavior;
				}
				// CheckIfAllBattleOrderBallHasAction reads this flag when CheckCurrentOrderID
				// decides whether the round is over.
				battlePlayer.battleOrderBall.hasAction = true;

				//记录动画行走前的值
				BattleDataManager.oldAttribute = battlePlayer.battlePropertyObject.elementalID;
			}
			else
			{
				MyDebug.Log("StartBattlePlayerActorBehavior battlePlayer.actorBehavior == null");
				UnityLogWriter.GetInstance().logImmediately("StartBattlePlayerActorBehavior battlePlayer.actorBehavior == null" + "\n");
				isAction = false;
			}
		}

		/// <summary>
		/// Holds the charging player across the one-second Invoke, which cannot carry arguments.
		/// </summary>
		BattlePlayer curWaitPlayer = null;
		private void playEffectCompleteAndNextPlayer()
		{
			AttackCompleteHandler(curWaitPlayer);
		}

		/// <summary>
		/// Advances the handler.
		/// </summary>
		/// <param name="battlePlayer">Battle player.</param>
		private void AdvanceHandler(BattlePlayer battlePlayer)
		{
			// The advance is only applied at the next RestartBattleRound, and only if this player
			// is still alive then.
			advanceBattlePlayer = battlePlayer;
			isAdvance = true;
		}

		/// <summary>
		/// Creates the battle fighting behavior manager.
		/// </summary>
		private void CreateBattleFightingBehaviorManager()
		{
			// Created by StartFighting rather than Awake, so this manager is null until the fight
			// starts; CloseBattleFighting checks for that.
			battleFightingBehaviorManager = this.gameObject.AddComponent<BattleFightingBehaviorManager>();
			// Subscribed before Init and StartCreateActorBehavior so the handler is already
			// attached when those calls run.
			battleFightingBehaviorManager.sendBattleRoundOver += BattleRoundOverHandler;
			battleFightingBehaviorManager.Init();
			battleFightingBehaviorManager.StartCreateActorBehavior();
		}

		private void BattleRoundOverHandler()
		{
			isBattleRoundOver = true;
		}

		/// <summary>
		/// Creates the battle damage rate manager.
		/// </summary>
		private void CreateBattleDamageRateManager()
		{
			battleDamageRateManager = this.gameObject.AddComponent<BattleDamageRateManager>();
			battleDamageRateManager.Init();
		}

		/// <summary>
		/// Creates the battle combo manager.
		/// </summary>
		private void CreateBattleComboManager()
		{
			battleComboManager = this.gameObject.AddComponent<BattleComboManager>();
		}

		/// <summary>
		/// Creates the battle gunsight manager.
		/// </summary>
		private void CreateBattleGunsightManager()
		{
			battleGunsightManager = this.gameObject.AddComponent<BattleGunsightManager>();
			battleGunsightManager.Init();
		}

		/// <summary>
		/// Creates the battle overkill manager.
		/// </summary>
		private void CreateBattleOverkillManager()
		{
			battleOverkillManager = this.gameObject.AddComponent<BattleOverkillManager>();
		}

		/// <summary>
		/// Creates the battle order ball manager.
		/// </summary>
		private void CreateBattleOrderBallManager()
		{
			battleOrderBallManager = this.gameObject.AddComponent<BattleOrderBallManager>();
			battleOrderBallManager.Init(battleFriendsAndEnemiesList);
			battleOrderBallManager.sendMoveBattleOrderBallComplete += StartBattlePlayerActorBehavior;
		}

		#region InsertIconForEnemy
		/// <summary>
		/// Checks the current order I.
		/// </summary>
		private void CheckCurrentOrderID()
		{
			// This is the branch point after each turn and at round start.
			UnityLogWriter.GetInstance().Log ("into CheckCurrentOrderID  >>  currentBattlePlayer =  " + currentBattlePlayer + "\n");

			if(currentBattlePlayer == null)
			{
				// No pending player and every ball has acted means the round is over.
				if(battleOrderBallManager.CheckIfAllBattleOrderBallHasAction() == true)
				{
					MyDebug.Log("reStartRound    currentBattlePlayer == null");
					UnityLogWriter.GetInstance().Log ("reStartRound    currentBattlePlayer == null " + "\n");
					RestartBattleRound();
					return;
				}
				// Otherwise the game waits for friend input: targeting is re-enabled, the items
				// are turned on once if a round just began, and auto-battle issues the command
				// itself.
				battleGunsightManager.isEnabled = true;
				MyDebug.Log("wait for friend");
				UnityLogWriter.GetInstance().Log ("wait for friend" + "\n");
				if(witeForUseItem)
				{
					witeForUseItem = false;
					this.battlePanel.SetItemsEnabled(true);	
				}
				//玩家自动战斗 auto command
				
				if (BattleDataManager.BattleAutoType != Game.Scene.BattleAutoType.None) {                    
					battlePanel.AutoAction();
				}    
				return;
			}
			// With a pending player, start it while some ball still has not acted; if all have
			// acted, restart the round instead.
			if(battleOrderBallManager.CheckIfAllBattleOrderBallHasAction() == false)
			{
				MyDebug.Log("check should be start behavior");
				UnityLogWriter.GetInstance().Log ("check should be start behavior" + "\n");
				CheckIfStartActorBehavior(currentBattlePlayer);
			}
			else
			{
				MyDebug.Log("reStartRound Time");
				UnityLogWriter.GetInstance().Log ("reStartRound Time" + "\n");
				RestartBattleRound();
			}
		}
		#endregion

		/// <summary>
		/// Actors the behavior again handler.
		/// </summary>
		/// <param name="battlePlayer">Battle player.</param>
		private void ActorBehaviorAgainHandler(BattlePlayer battlePlayer)
		{
			// The player asked to act again. If the referee allows the fight to continue it
			// restarts after a delay; otherwise its behavior is completed with true and the fight
			// ends.
			if(battleFightingReferee.CheckResultForContinueFighting() == true)
			{
				StartCoroutine(StartActorBehaviorAgain(battlePlayer));
			}
			else
			{
				((battlePlayer.actorBehavior as BattlePlayerActorBehavior)).ActorBehaviorComplete(true);
				
				overFightAndDestroy();
			}
			
		}
		
		IEnumerator StartActorBehaviorAgain(BattlePlayer battlePlayer)
		{
			yield return new WaitForSeconds(0.5f);
			
			// An enemy loses its chosen skill and behavior before restarting, while a friend keeps
			// them.
			if(battlePlayer is BattleEnemy)
			{
				battlePlayer.battleCheckUseSkillObject = null;
				battlePlayer.actorBehavior = null;
			}
			battlePlayer.StartActorBehavior(true);
			yield break;
		}

		/// <summary>
		/// Actors the behavior complete handler.
		/// </summary>
		/// <param name="battlePlayer">Battle player.</param> check enviroment  is over and  case others player can strat to fighting
		private void ActorBehaviorCompleteHandler(BattlePlayer battlePlayer)
		{
			// Only logs. The turn hand-off is driven by AttackCompleteHandler, not by this event.
			MyDebug.Log("ActorBehaviorCompleteHandler   ----------");
			UnityLogWriter.GetInstance().Log ("ActorBehaviorCompleteHandler   ----------" + "\n");
		}

		/// <summary>
		/// ActorBehavior complete
		/// </summary>
		/// <param name="battlePlayer">Battle player.</param>
		private void AttackCompleteHandler(BattlePlayer battlePlayer)
		{
			MyDebug.Log("AttackCompleteHandler   battlePlayer   ====  " + battlePlayer.battlePropertyObject.id);
			UnityLogWriter.GetInstance().Log ("AttackCompleteHandler   battlePlayer   ====  " + battlePlayer.battlePropertyObject.id + "\n");
			// Clearing the choice and behavior means the player needs a new one before its next
			// turn. attacked marks that it has acted this round.
			battlePlayer.battleCheckUseSkillObject = null;
			battlePlayer.actorBehavior = null;
			isAction = false;
			battlePlayer.attacked = true;
			
			StartNextActorBehavior(battlePlayer);
		}

		/// <summary>
		/// Starts the next actor behavior(攻击结束调整battleball).
		/// </summary>
		private void StartNextActorBehavior(BattlePlayer battlePlayer)
		{
			lastBattlePlayer = battlePlayer;
			MyDebug.Log(battlePlayer + "attack over");
			UnityLogWriter.GetInstance().Log (battlePlayer + "attack over" + "\n");
			isAction = false;
			// From here until waiteComplete, new behaviors cannot start an actor.
			deadWriting = true;
			//1.0 重置战斗格子
			if(battleOrderBallManager == null)
			{
				UnityLogWriter.GetInstance().Log ("battleOrderBallManager is null" + "\n");
			}
			if(battleOrderBallManager.gameObject == null)
			{
				UnityLogWriter.GetInstance().Log ("gameObject is null" + "\n");
			}

			if(battleOrderBallManager.HasDeadBall() == true)
			{
			battleOrderBallManager.reSetBall (false);
			// The tween moves localPosition to its current value, so nothing moves; it only serves
			// as a timer before waiteComplete. It waits 1.2 s when a dead ball exists and 0.3 s
			// otherwise, and it passes battlePlayer through its parameters.
			HOTween.To (battleOrderBallManager.gameObject.transform, 1.2f, new TweenParms ()
				.Prop ("localPosition", new Vector3 (battleOrderBallManager.gameObject.transform.localPosition.x, battleOrderBallManager.gameObject.transform.localPosition.y, battleOrderBallManager.gameObject.transform.localPosition.z))
				.OnComplete (new TweenDelegate.TweenCallbackWParms (waiteComplete), battlePlayer));
			}else{
			battleOrderBallManager.reSetBall (false);
			HOTween.To (battleOrderBallManager.gameObject.transform, 0.3f, new TweenParms ()
				.Prop ("localPosition", new Vector3 (battleOrderBallManager.gameObject.transform.localPosition.x, battleOrderBallManager.gameObject.transform.localPosition.y, battleOrderBallManager.gameObject.transform.localPosition.z))
				.OnComplete (new TweenDelegate.TweenCallbackWParms (waiteComplete), battlePlayer));
			}
		}
			
		private void waiteComplete(TweenEvent e)
		{
			// Kills the finished tween, then lifts the deadWriting block.
			e.tween.Kill ();
			deadWriting = false;
			// The combo display shows the manager's previous lastElementId. It is read before
			// lastElementId is overwritten with this player's element below.
			battlePanel.UpdateNextComboElement(BattleParamData.getComboElemental(this.battleOrderBallManager.GetLastElementId()));
			// OnComplete hands back its extra arguments as an object array, with the player at
			// index 0.
			BattlePlayer battlePlayer = ((object [])e.parms)[0] as BattlePlayer;
			//2.0 更新battleOrderBallManager的 elementalID
			if(battleOrderBallManager != null)
			{
				battleOrderBallManager.lastElementId = battlePlayer.battlePropertyObject.elementalID;
				//2.1
				battleOrderBallManager.lastTurnBattleOrderBall = battlePlayer.battleOrderBall;
				//3.0获取下一个battleOrderBall
				getBattleOrderBall(battlePlayer);
				//4.0继续战斗
				ContinueFighting(battlePlayer);
			}
		}

		/// <summary>
		/// 继续战斗
		/// </summary>
		private void ContinueFighting(BattlePlayer lastBattlePlayer)
		{
			// Relies on getBattleOrderBall having just set currentBattleOrderBall for the player
			// that finished.
			currentRound ++;
			UnityLogWriter.GetInstance().Log ("current attack ball  " + currentBattleOrderBall+"\n");
			if(currentBattleOrderBall != null)
			{
				MyDebug.Log("current attack ball  " + currentBattleOrderBall);
				
				//2.0 下一个攻击目标
				currentBattlePlayer = currentBattleOrderBall.battlePlayer;
				MyDebug.Log("current attack target " + currentBattlePlayer);
				UnityLogWriter.GetInstance().Log ("current attack target " + currentBattlePlayer + "\n");
				// Enemy behavior is built here, when its turn comes up, and only if not built
				// already. The combo display then shows that enemy's element.
				if(currentBattlePlayer != null && currentBattlePlayer.playerType == PlayerType.Enemy)
				{
					//因为怪物的行为依赖前面角色的行为，所以只能一个一个生成 不再一次性生成所有怪物的行为
					if(currentBattlePlayer.hasCreateAction == false)
					{
						battleFightingBehaviorManager.CreateEnemyBehavior(currentBattlePlayer);
					}
					battlePanel.UpdateNextComboElement(BattleParamData.getComboElemental(currentBattlePlayer.battlePropertyObject.elementalID));
				}
				//3.0 判断overkill
				CheckOverkill(lastBattlePlayer,currentBattlePlayer);
			}
			else
			{
				MyDebug.Log(" ContinueFighting  >>   current attack ball  is null");
				UnityLogWriter.GetInstance().Log (" ContinueFighting  >>   current attack ball  is null " + "\n");
				// No next ball means the turn order has run out, so the pending player is cleared
				// before the continue check.
				currentBattlePlayer =  null;
				CheckResultForContinueFighting();
			}
		}

		/// <summary>
		/// Gets the next battle order ball.
		/// </summary>
		private void getBattleOrderBall(BattlePlayer battlePlayer)
		{
			// Asks the manager for the ball after the given player's ball. Only a Fill or Full
			// ball is taken.
			BattleOrderBall battleOrderBall = battleOrderBallManager.GetCurrentBattleOrderBall(battlePlayer.battleOrderBall);
			if(battleOrderBall != null)
			{

				if(battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.Fill || battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.Full)
				{
					MyDebug.Log("get current ball   " + currentBattleOrderBall);
					UnityLogWriter.GetInstance().Log ("get current ball   " + currentBattleOrderBall + " \n");
					currentBattleOrderBall = battleOrderBall;
				}
				else
				{
					// Any other status is skipped by searching again from that ball's player.
					// Example: next ball in another status, the one after it Full, so the Full one
					// becomes current. The search ends with null when the manager returns none.
					getBattleOrderBall(battleOrderBall.battlePlayer);
				}
			}
			else
			{
				MyDebug.Log("getBattleOrderBall  >>  currentBattleOrderBall is null");
				UnityLogWriter.GetInstance().Log("getBattleOrderBall  >>  currentBattleOrderBall is null  \n");
				currentBattleOrderBall = null;
			}
		}

		private void CheckOverkill(BattlePlayer lastBattlePlayer, BattlePlayer currentBattlePlayer)
		{
			MyDebug.Log("============================" + BattleOverkillManager.DeadTarget + "============================="); 
			if(battleOverkillManager == null)
			{
				MyDebug.Log("battleOverkillManager == null");
			}
			// A true result sends control straight to CheckCurrentOrderID without asking the
			// referee. A false result goes through CheckResultForContinueFighting.
			bool hadOverkill = battleOverkillManager.CheckIfCanBeOverkillResult(currentBattlePlayer);
			if(hadOverkill == true)
			{
				MyDebug.Log("can  over kill    currentId");
				UnityLogWriter.GetInstance().Log ("can  over kill    currentId" + "\n");
				CheckCurrentOrderID();
			}
			else
			{
				MyDebug.Log("check is continueFighting");
				UnityLogWriter.GetInstance().Log ("in CheckOverkill Function check is continueFighting" + "\n");

					CheckResultForContinueFighting();
			}
		}

		private void CheckResultForContinueFighting()
		{
			battleOverkillManager.CheckIfCanBeOverkillResult(currentBattlePlayer);
			
			// If the referee lets the fight go on, the next step is decided by
			// CheckCurrentOrderID.
			if(battleFightingReferee.CheckResultForContinueFighting() == true)
			{
				MyDebug.Log("should be continue battle   currentId");
				UnityLogWriter.GetInstance().Log ("should be continue battle   currentId" + "\n");
				CheckCurrentOrderID();
				return;
			}
			MyDebug.Log("check is reinforce");
			UnityLogWriter.GetInstance().Log ("check is reinforce" + "\n");
			// The fight would end, but reinforcement is checked first.
			bool result = reinforceController.checkCanBeReinforce(battleDataManager.ReinforceList);
			//check reinforce
			if(result == true)
			{
				// Every living friend's per-round state is reset so each picks a new action in the
				// restarted round.
				for(int i = 0 ; i < battleDataManager.FriendsList.Count ; i++)
				{
					battleDataManager.FriendsList[i].hasCreateAction = false;
					battleDataManager.FriendsList[i].actorBehavior = null;
					battleDataManager.FriendsList[i].attacked = false;
					battleDataManager.FriendsList[i].battleCheckUseSkillObject = null;
				}
				RestartBattleRound();
				return;
			}
			
			// No continue and no reinforcement means the fight ends.
			overFightAndDestroy();
		}

		/// <summary>
		/// Closes the battle fighting.
		/// </summary>
		public void CloseBattleFighting()
		{
			// Tears the battle down. It resets the statics that would otherwise carry into the
			// next battle: currentRound, BattleFightingReferee.currentOfRound set back to 1, and
			// BattleOrderBallManager.hasComboed. It also needs an active object named LogPanel in
			// the scene.
			currentRound = 0;

			GameObject.Find("LogPanel").layer = 8;
			if(BattleOverkillManager.DeadTarget != null)
			{
				battleOverkillManager.DropDeadTarget();
			}
			battlePanel.SetItemsEnabled(false);

			// Blood bars, behaviors, effects and colors are cleared for friends and dead friends
			// only.
			ClearList(battleDataManager.FriendsList);
			ClearList(battleDataManager.FriendsDeadList);
			RemoveEventHandler();
			battleEnemyAddToListController.reinForce -= ReinForceHandler;
			battlePanel.RemoveAllEventHandler();
			BattleFightingReferee.currentOfRound = 1;

			BattleOrderBallManager.hasComboed = false;

			battleFightingReferee.sendBattleFightingEnd -= BattleFightingEndHandler;
			// Unsubscribes before destroying the helpers so no late event reaches this component.
			// The behavior manager is destroyed only if StartFighting created it.
			battleOrderBallManager.sendMoveBattleOrderBallComplete -= StartBattlePlayerActorBehavior;
			if(battleFightingBehaviorManager != null)
			{
			battleFightingBehaviorManager.sendBattleRoundOver -= BattleRoundOverHandler;
			battleFightingBehaviorManager.Destroy();
			}
			reinforceController.Destroy();
			battleEnemyAddToListController.Destroy();
			battleComboManager.Destroy();
			battleDamageRateManager.Destroy();
			targetButtonManager.Destroy();
			battleGunsightManager.Destroy();
			battleOverkillManager.Destroy();
			battleFightingReferee.Destroy();
			battleOrderBallManager.Destroy();
		}

		public void BattleFightingEndHandler(int result)
		{
			// Any result other than 1 clears combo time and hides the combo and damage-rate
			// displays. RestartBattleRound calls this with 0 to force that cleanup.
			if(result != 1)
			{
				BattlePlayerAttributeCalculator.ClearComboTime();
				battleComboManager.HideComboTimeHandler(null);
				BattleOrderBallManager.hasComboed = false;
				
				battleDamageRateManager.HideDamageRateHandler(null);
			}
		}

		/// <summary>
		/// The parameter hides the field of the same name, so only the list passed in is processed.
		/// </summary>
		private void ClearList(List<BattlePlayer> battlePlayerList)
		{
			for(int i = 0 ; i < battlePlayerList.Count ; i ++)
			{
				battlePlayerList[i].DestroyBloodBar();
				battlePlayerList[i].actorBehavior = null;

				AdditionalEffectManager.GetInstance().DestroyAllAdditionalEffect(battlePlayerList[i], false);
				battlePlayerList[i].SetNormalColor(battlePlayerList[i].normalColor);
			}
		}
		
		public void ResetBattleRound()
		{
			MyDebug.Log("reSet Battle Panel");
			UnityLogWriter.GetInstance().Log ("reSet Battle Panel" + "\n");
			battlePanel.Reset();
			// Shows the combo element that comes from the manager's last element id.
			battlePanel.UpdateNextComboElement(BattleParamData.getComboElemental(battleOrderBallManager.GetLastElementId()));
		}
		
		public void RestartBattleRound(bool isReborn = false)
		{

			// The monster unit-skill step runs for the current referee round before anything else.
			// If the referee refuses the round, the method returns with nothing reset.
			MonsterChangeUnitSkill.getInstance().UnitSkillTurnRun(BattleFightingReferee.currentOfRound);
			if(!battleFightingReferee.CheckCurrentOfRoundForContinueFighting()){
				return;
			}

			battlePanel.RemoveAllEventHandler();
			isAction = false;
			currentRound = 0;
			BattlePlayerAttributeCalculator.RemoveCachedTime();
			
			
			// A pending advance is applied before the friends-and-enemies list is reset.
			CheckIfNeedAdvanceBattleFighting();
			
			BattleFriendsListManager.GetInstance().ResetBattleFriendsAndEnemiesList();
			
			battleOrderBallManager.ClearBattleIcon();
			battleOrderBallManager.SetBattleOrderBallOriginalPosition();
			currentBattlePlayer = null;
			
			battleOrderBallManager.currentBattleOrderBall = null;
			battlePanel.curGo = null;
			
			
			battlePanel.setHasCreateAction();
			// The calls in this class use the default, so a normal restart goes through the
			// round-effect chain. That chain later reaches reinforcement and StartRoundCheck
			// through callbacks.
			if(isReborn == false)
			{
				RunRoundAdditionForAll();
				return;
			}
			if(battleFightingReferee.CheckResultForContinueFighting() == true){
				// The reborn path resets the last element to 0, forces combo cleanup, then
				// restarts immediately if the referee allows it, and ends the fight otherwise.
				battleOrderBallManager.lastElementId = 0;
				BattleFightingEndHandler(0);
				ResetBattleRound();
				
				StartRoundCheck();
				return;
			}
			
			overFightAndDestroy();
			
		}
		

		

		#region  additional

		private void CheckIfNeedAdvanceBattleFighting()
		{
			// isAdvance is checked first, so advanceBattlePlayer is only dereferenced when an
			// advance was recorded.
			if(isAdvance == true && advanceBattlePlayer.playerStatus == PlayerStatus.Alive)
			{
				// Each entry's advanceID, listOrder and list position are set to its current
				// index. Example: a list of 5 gets 0 through 4.
				for(int i = 0 ; i < battleFriendsAndEnemiesList.Count ; i ++)
				{
					battleFriendsAndEnemiesList[i].advanceID = i;
				}
				
				
				for(int i = 0 ; i < battleFriendsAndEnemiesList.Count ; i ++)
				{
					battleFriendsAndEnemiesList[i].listOrder = i;
					battleFriendsAndEnemiesList[i].battleFriendsAndEnemiesListPosition = i;
				}
				
				BattlePlayerAttributeCalculator.ClearComboTime();
				BattleLogUtil.AddLog(8, true, null);
			}
			// Cleared either way, so an advance from a player who has since died is dropped.
			isAdvance = false;
			advanceBattlePlayer = null;
		}
		#endregion

		#region start round for battle fighting
		/// <summary>
		/// Starts the fighting.
		/// </summary>
		private void StartFighting()
		{
			// Runs once, from the first enemy-icon insertion, either directly or after the
			// tutorial page. It builds the behavior manager, starts the reinforcement coroutine,
			// initialises effects and resets the panel before choosing the first actor.
			Game.Manager.SkillPointManager.getInstance().upDateSkillMaxPoint();
			CreateBattleFightingBehaviorManager();
			BattleFriendsListManager.GetInstance().SetOriginalPosition();
			
			StartCoroutine(battleDataManager.CreateBattleReinforce());
			reinforceController.SetReinforceCount(battleDataManager.Get_reinforce_last_count());
			
			
			battleDataManager.initPlayerAdditional();
			
			
			ResetBattleRound();
			battlePanel.curGo = null;
			
			// Assumes the bar has a first ball. If that ball's player is an enemy, its behavior is
			// built now and the items wait until control returns to a friend; otherwise the items
			// are enabled at once.
			BattlePlayer battlePlayer = battleOrderBallManager.GetFirstBattleOrderBall().battlePlayer;
			if(battlePlayer != null && battlePlayer.playerType == PlayerType.Enemy)
			{
				witeForUseItem = true;
				battleFightingBehaviorManager.CreateEnemyBehavior(battlePlayer);
				currentBattlePlayer = battlePlayer;
				battlePanel.UpdateNextComboElement(BattleParamData.getComboElemental(currentBattlePlayer.battlePropertyObject.elementalID));
			}
			else
			{
				battlePanel.SetItemsEnabled(true);
			}
			CheckCurrentOrderID();
		}

		/// <summary>
		/// Setting this also mirrors the value into the order-ball manager's isFightOver when that
		/// manager exists.
		/// </summary>
		public bool isEndFightDone
		{
			set
			{
				_isEndFightDone = value;
				if (battleOrderBallManager != null)
				{
					battleOrderBallManager.isFightOver = _isEndFightDone;
				}
			}
			get
			{
				return _isEndFightDone;
			}
		}

		/// <summary>
		/// Starts the battle round.
		/// </summary>
		public void StartBattleRound()
		{
			// Public entry point. The enemy icons are inserted only on the first call, while the
			// referee end subscription is added on every call.
			isAction = false;
			if(hasInsertForEnemy == false)
			{
				battleOrderBallManager.sendInsertBattleIconForEnemyComplete += InsertBattleIconForEnemyCompleteHandler;
				battleOrderBallManager.InsertBattleIconForEnemy();
			    hasInsertForEnemy = true;
			}
			battleFightingReferee.sendBattleFightingEnd += BattleFightingEndHandler;

		}

		/// <summary>
		/// Used when reinforcement came while no friends were alive. Once icons are inserted it
		/// unsubscribes itself, clears the reinforce flag and ends the fight.
		/// </summary>
		private void reinforceInsertIconForEnemyAndOverBattleCompleteHandler(BattleOrderBallManager battleOrderBallManager)
		{
			battleOrderBallManager.sendInsertBattleIconForEnemyComplete -= reinforceInsertIconForEnemyAndOverBattleCompleteHandler;	
			BattleEnemyDropManager.isReinforce = false;

			overFightAndDestroy();


		}


		/// <summary>
		/// After a normal reinforcement's icons are inserted, it unsubscribes itself, clears the
		/// flag, resets the panel and starts the round.
		/// </summary>
		private void reinforceInsertIconForEnemyCompleteHandler(BattleOrderBallManager battleOrderBallManager)
		{
			battleOrderBallManager.sendInsertBattleIconForEnemyComplete -= reinforceInsertIconForEnemyCompleteHandler;	
			BattleEnemyDropManager.isReinforce = false;

			ResetBattleRound();

			StartRoundCheck();
		}

		private void InsertBattleIconForEnemyCompleteHandler(BattleOrderBallManager battleOrderBallManager)
		{
			// Unsubscribing here means later InsertBattleIconForEnemy calls from reinforcement
			// reach only their own handlers.
			battleOrderBallManager.sendInsertBattleIconForEnemyComplete -= InsertBattleIconForEnemyCompleteHandler;	
			UnityEngine.GameObject battleTutorial =TutorialController.isTutorialerBattle(TutorialPageType.BattleFirstRound);
			if(battleTutorial!=null)
            {
				// In the first-round tutorial, StartFighting is deferred until the tutorial page
				// completes.
				battleTutorial.GetComponent<TutorialBattle>().OnPageComplete=StartFighting;
            }else{
				StartFighting();
			}
		}
        #endregion

		/// <summary>
		/// Callback from checkIsReinforce when no friend is alive. A success re-inserts enemy icons
		/// and ends the fight once they are in; a failure ends it directly.
		/// </summary>
		void reinforceReturnAndRetire(bool success, object obj)
		{
			MyDebug.Log("All Player Dead reinforce over   result ==  " + success);

			UnityLogWriter.GetInstance().Log ("All Player Dead reinforce over    result ==  " + success + "\n");

			isBattleRoundOver = false;
			if(success == true)
			{
				battleOrderBallManager.SetBattleOrderBallOriginalPosition();
				battleOrderBallManager.sendInsertBattleIconForEnemyComplete += reinforceInsertIconForEnemyAndOverBattleCompleteHandler;	
				battleOrderBallManager.InsertBattleIconForEnemy();
			}
			else
			{
				BattleEnemyDropManager.isReinforce = false;
				overFightAndDestroy();
			}


		}

		/// <summary>
		/// Callback from checkIsReinforce while friends are alive. On failure the round goes on if
		/// any enemy remains, and the fight ends otherwise.
		/// </summary>
		void reinforceReturn(bool success, object obj)
		{
			MyDebug.Log("reinforce over   result ==  " + success);

			UnityLogWriter.GetInstance().Log ("reinforce over    result ==  " + success + "\n");

			isBattleRoundOver = false;
			if(success == true)
			{
				battleOrderBallManager.SetBattleOrderBallOriginalPosition();
				battleOrderBallManager.sendInsertBattleIconForEnemyComplete += reinforceInsertIconForEnemyCompleteHandler;	
				battleOrderBallManager.InsertBattleIconForEnemy();
			}
			else
			{
				BattleEnemyDropManager.isReinforce = false;
				if(battleDataManager.EnemiesList.Count > 0 )
				{
				ResetBattleRound();

				StartRoundCheck();
				}else overFightAndDestroy();
			}

		}

		private void StartRoundCheck()
		{
			// Dead balls are removed before the first ball is read, so the round opens on a ball
			// that is still present.
			battleOrderBallManager.checkDeadBallDestroy();
			currentBattleOrderBall = battleOrderBallManager.GetFirstBattleOrderBall();
			targetButtonManager.updateTargetButton();
			
			BattlePlayer battlePlayer = currentBattleOrderBall.battlePlayer;
			witeForUseItem = true;
			if(battlePlayer != null && battlePlayer.playerType == PlayerType.Friend)
			{
				currentBattlePlayer = battlePlayer;
			}
			//1.2怪物先战斗
			if(battlePlayer != null && battlePlayer.playerType == PlayerType.Enemy)
			{
				battleFightingBehaviorManager.CreateEnemyBehavior(battlePlayer);
				currentBattlePlayer = battlePlayer;
			}
			else
			{
				CheckCurrentOrderID();
			}
		}

		private void CloneList(List<BattlePlayer> sourceList, List<BattlePlayer> resultList)
		{
			resultList = new List<BattlePlayer>();
			for(int i = 0 ; i < sourceList.Count ; i ++)
			{
				resultList.Add(sourceList[i]);
			}
		}

		/// <summary>
		/// Sorts the battle friends and enemies list.
		/// </summary>
		/// <returns>The battle friends and enemies list.</returns>
		private List<BattlePlayer> reSortList(List<BattlePlayer> value) 
		{
			List<BattlePlayer> friendsList1 = new List<BattlePlayer> ();
			for (int i=0; i<roleRositionList.Length; i++) {
				for (int j =0; j<value.Count; j++) {
					if (value [j].battlePropertyObject.partyPosition == roleRositionList[i]) {
						friendsList1.Add (value [j]);
					}
				}
			}
			return friendsList1;
		}

		/// <summary>
		/// Same as reSortList but keyed on positionID with order 2, 0, 3, 1. Example: positionIDs 1
		/// and 2 come out as 2, 1.
		/// </summary>
		private List<BattlePlayer> reSortEnemyList(List<BattlePlayer> value) 
		{
			List<BattlePlayer> friendsList1 = new List<BattlePlayer> ();
			for (int i=0; i<enemyRositionList.Length; i++) {
				for (int j =0; j<value.Count; j++) {
					if (value [j].positionID == enemyRositionList[i]) {
						friendsList1.Add (value [j]);
					}
				}
			}
			return friendsList1;
		}
		/// <summary>
		/// skillPoint Additional running for all
		/// </summary>
		private void RunRoundAdditionForAll()
		{
			// Copies the living friends and enemies into the queues and runs
			// checkRemoveAdditionalEffect on each one. The queues are sorted only when they hold
			// more than one player.
			FriendList = new List<BattlePlayer>();
			for (int i = 0; i < battleDataManager.FriendsList.Count; i++)
			{
				FriendList.Add(battleDataManager.FriendsList[i]);
				
				battleDataManager.FriendsList[i].checkRemoveAdditionalEffect();
			}
			EnemyList = new List<BattlePlayer>();
			for (int i = 0; i < battleDataManager.EnemiesList.Count; i++)
			{
				EnemyList.Add(battleDataManager.EnemiesList[i]);
				
				battleDataManager.EnemiesList[i].checkRemoveAdditionalEffect();
			}
			if(FriendList.Count > 1)
			{
				FriendList = reSortList(FriendList);
			}
			if(EnemyList.Count > 1)
			{
				EnemyList = reSortEnemyList(EnemyList);
			}
			// Friends go first; the enemy chain starts directly only when there are no friends.
			if(FriendList.Count > 0)
			{
				

			runActionFriend();
			}else if(EnemyList.Count > 0)
			{
				runActionEnemy();
			}
		}

		/// <summary>
		/// Both callbacks ignore the success flag and the object, so the next queued player runs
		/// whatever the outcome.
		/// </summary>
		void friendActionReturn(bool sccuess, object obj)
		{
			runActionFriend();
		}
		void enemyActionReturn(bool sccuess, object obj)
		{
			runActionEnemy();
		}
		/// <summary>
		/// skillPoint Run Addition  friends
		/// </summary>
		private void runActionFriend()
		{
			// Pops one friend and waits for its RunRoundAdditional callback before taking the
			// next. When the friends are done, the enemies follow; when both queues are empty,
			// checkReStartRound runs.
			if (FriendList.Count > 0)
			{
				BattlePlayer _temp = FriendList[0];
				FriendList.RemoveAt(0);
				_temp.RunRoundAdditional(friendActionReturn);
			}
			else if (EnemyList.Count > 0)
			{
				runActionEnemy();
			}
			else
			{
				checkReStartRound();
			}
		}
		
		/// <summary>
		/// skillPoint Run Addition  enemies
		/// </summary>
		private void runActionEnemy()
		{
			if (EnemyList.Count > 0)
			{
				BattlePlayer _temp = EnemyList[0];
				EnemyList.RemoveAt(0);
				_temp.RunRoundAdditional(enemyActionReturn);
			}
			else
			{
				checkReStartRound();
			}
		}
		/// <summary>
		/// check and  Round  run add skill over calling
		/// </summary>
		private void checkReStartRound()
		{
			// Acts only once both queues are drained. isReinforce stays true until a reinforce
			// callback clears it.
			if (FriendList.Count == 0 && EnemyList.Count == 0)
			{
				// With friends alive, reinforcement continues through reinforceReturn. With none
				// alive, it goes through reinforceReturnAndRetire, but only if reinforcement is
				// possible. Otherwise the fight ends.
				if(battleDataManager.FriendsList.Count > 0)
				{
					MyDebug.Log("start  reinforce...");

					UnityLogWriter.GetInstance().Log ("start  reinforce..." + "\n");
					BattleEnemyDropManager.isReinforce = true;
					reinforceController.checkIsReinforce(battleDataManager.ReinforceList, reinforceReturn);
				}else
					//	check reinforce
					if(reinforceController.checkCanBeReinforce(battleDataManager.ReinforceList) == true)
				{
					MyDebug.Log("start  reinforce  but all player dead");
					UnityLogWriter.GetInstance().Log ("start  reinforce  but all player dead" + "\n");
					BattleEnemyDropManager.isReinforce = true;
					reinforceController.checkIsReinforce(battleDataManager.ReinforceList, reinforceReturnAndRetire);
				}else
					overFightAndDestroy();
			}
			
		}
		
		
		/// <summary>
		/// over fight and destroy
		/// </summary>
		private void overFightAndDestroy()
		{
			// Runs its body once. Setting the flag also sets the manager's isFightOver, so a
			// second call does nothing.
			if(isEndFightDone == false)
			{
				isEndFightDone = true;
				battlePanel.RemoveAllEventHandler();
				battleOrderBallManager.ClearBattleIcon();
				battleOrderBallManager.SetBattleOrderBallOriginalPosition();
				battleFightingReferee.EndFighting();
			}
		}
	}
