/*
 * Keeps the row of turn-order balls for a battle and turns a ball's arrival at the acting slot
 * into that player's action setup. Init builds one ball per entry and must run before anything
 * else, since it creates the panel, both lists and the combo controller. currentBattleOrderBall
 * must be set through GetFirstBattleOrderBall or GetCurrentBattleOrderBall before reSetBall lays
 * out the row and MoveBattleOrderBall moves the balls. When the current ball finishes moving,
 * MoveToCompleteHandler prepares the player's behavior, combo count and damage rate, then
 * sendMoveBattleOrderBallComplete is raised. The static hasComboed flag is shared by all instances
 * and is cleared only in Destroy or on a combo break.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Game.Api.Model.BattleResponse.Battle;
using Game.Scene.Common;

public class BattleOrderBallManager : MonoBehaviour
{
		/// <summary>
		/// GAP is the horizontal step between ball slots and START_POSITION is the x of slot 0, so
		/// slot 3 sits at -208 + 3 * 58 = -34.
		/// </summary>
		public const float GAP = 58;
		public const float START_POSITION = -208;
		/// <summary>
		/// Next sprite depth handed out by SetBattleOrderBallLayer; it only ever grows, three per
		/// ball that has an icon, so each later call draws above earlier ones.
		/// </summary>
		private int depth = 100;

		/// <summary>
		/// Created in Init; every ball built in Init reports icon-insert completion to it, and
		/// setOtherFrontBall passes it ball pairs to position.
		/// </summary>
		private BattleOrderBallComboController battleOrderBallComboController;
		/*战斗上面的顺序*/
		public BattleOrderBallPanel battleOrderBallPanel;

		/*按顺序排列的战斗球队管理器*/
		private List<BattleOrderBall> battleOrderBallList;
		/*按顺序排列的战斗球队管理器 对应的GameObject(object对应的是treoObject)*/
		private List<GameObject> battleOrderBallGameObjectList;
		/*敌方的*/
		public List<BattleOrderBall> battleEnemyOrderBallList;
    /// <summary>
    /// Instantiated in Init; every ball is parented to its transform, and its BattleOrderBallPanel
    /// component becomes battleOrderBallPanel.
    /// </summary>
    private GameObject battleOrderBallPanelGameObject;

		/*最近行动过的球*/
		public BattleOrderBall lastTurnBattleOrderBall;
		/*用来标记之前判定的球*/
		public BattleOrderBall currentBattleOrderBall;
		/*在前一个回合的最后一个角色的属性id*/
		public int lastElementId;
		/*当连续攻击的次数大于3的时候，被打断的时候验证是否要显示chainBreak图片*/
		public static bool hasComboed = false;
		/*表示战斗结束了*/
		public bool isFightOver;

		/// <summary>
		/// Raised with the acting player once its ball has reached the acting slot and its action
		/// is prepared: from Wait in a quick battle, otherwise from the panel's create-and-show
		/// handler.
		/// </summary>
		public delegate void ObjectDelegate(BattleOrderBallManager battleOrderBallManager,BattlePlayer battlePlayer);
		public event ObjectDelegate sendMoveBattleOrderBallComplete;

		/// <summary>
		/// Raised when the enemy icon controller started by InsertBattleIconForEnemy reports
		/// completion.
		/// </summary>
		public delegate void VoidDelegate(BattleOrderBallManager battleOrderBallManager);
		public event VoidDelegate sendInsertBattleIconForEnemyComplete;

		/// <summary>
		/// A null entry becomes an empty slot with no player. Every non-null entry, on whichever
		/// side, is linked both ways to its ball, marked Full and added to
		/// battleEnemyOrderBallList.
		/// </summary>
		public void Init(List<BattlePlayer> battleFriendsAndEnemiesList)
		{
				// Needs a scene object named UIContainer; it must exist before the loop because
				// each ball is parented to this panel's transform.
				battleOrderBallPanelGameObject = InstantiateUtil.InstantiateObject("battleOrderBallPanel" , "prefab/battleOrderBallPanel",new Vector3(0,-6.47f,0), Vector3.one, GameObject.Find("UIContainer").transform, false);
				battleOrderBallList = new List<BattleOrderBall> ();
				battleOrderBallGameObjectList = new List<GameObject> ();
				battleEnemyOrderBallList = new List<BattleOrderBall> ();
				battleOrderBallComboController = new BattleOrderBallComboController();
				battleOrderBallComboController.battleOrderBallManager = this;

				for (int i = 0; i < battleFriendsAndEnemiesList.Count; i++) {
						BattlePlayer battlePlayer = battleFriendsAndEnemiesList [i];
						GameObject battleOrderBallGameObject = new BattleOrderBallGameObjectFactory().Create(BattleOrderBallSize.Normal,battleOrderBallPanelGameObject.transform);
						BattleOrderBall battleOrderBall = battleOrderBallGameObject.GetComponent<BattleOrderBall> ();
						battleOrderBall.Init ();
						// Starts as the list position; SetBattleOrderBallIndex renumbers right
						// after the loop.
						battleOrderBall.index = i;
						battleOrderBallList.Add (battleOrderBall);

						// Unsubscribed again when MoveBattleOrderBall drops the ball and in
						// Destroy.
						battleOrderBall.sendInsertBattleOrderIconComplete += new BattleOrderBall.VoidDelegate (battleOrderBallComboController.InsertBattleOrderIconCompleteHandler);

						battleOrderBallGameObjectList.Add (battleOrderBallGameObject);

						if (battlePlayer != null) {
								battlePlayer.battleOrderBall = battleOrderBall;
								battleOrderBall.battlePlayer = battlePlayer;
								battleOrderBall.battleOrderBallStatus = BattleOrderBallStatus.Full;

								battleEnemyOrderBallList.Add (battleOrderBall);
						}
				}
				// Order matters: indices first, then positions by list order, then the panel is
				// given the finished GameObject list.
				SetBattleOrderBallIndex ();
				SetBattleOrderBallOriginalPosition ();
				CreateBattleOrderBallPanel ();
		}

		/// <summary>
		/// Counts every ball still in the list, including ones that have acted or are dead but not
		/// yet removed.
		/// </summary>
		public int getBallListCount ()
		{
				return battleOrderBallList.Count;
		}

		/// <summary>
		/// Inserts a new ball for the player at setIndex, which must lie within 0..Count for
		/// List.Insert. Its GameObject is appended, not inserted, so only battleOrderBallList
		/// carries the turn order.
		/// </summary>
		public void InSertEmenyBall (BattlePlayer battlePlayer,int setIndex,bool ImmShow=false)
		{
				if (!isFightOver)
				{
						
						GameObject battleOrderBallGameObject = new BattleOrderBallGameObjectFactory().Create(BattleOrderBallSize.Normal,battleOrderBallPanelGameObject.transform);
						BattleOrderBall battleOrderBall = battleOrderBallGameObject.GetComponent<BattleOrderBall>();

						battleOrderBall.Init();
						battleOrderBall.index = setIndex;

						battleOrderBallList.Insert(setIndex, battleOrderBall);

						//在起始点位置
						battleOrderBall.transform.localPosition = new Vector3(START_POSITION + GAP * battleOrderBall.index, 20, 0);
						battleOrderBallGameObjectList.Add(battleOrderBallGameObject);

						if (battlePlayer != null) 
						{
								battlePlayer.battleOrderBall = battleOrderBall;
								battleOrderBall.battlePlayer = battlePlayer;
								battleOrderBall.battleOrderBallStatus = BattleOrderBallStatus.Full;

								battleEnemyOrderBallList.Add(battleOrderBall);
						}

						// ImmShow shows the player's icon at once; otherwise the ball only plays
						// ShowIn.
						if (ImmShow)
						{
								battleOrderBall.InsertBattleIcon(null, battlePlayer);
						}
	                    else
	                    {
	                       battleOrderBall.ShowIn(0,false);
	                    }

						// Renumbers and repositions the row so the inserted ball pushes later
						// balls one GAP to the right.
						reSetListIndex();
				}
		}

		/**
   *  插入新球
	*/
		public void InsertNewBall(bool isReborn=false)
		{
				// Adds a ball with no player at a random slot after the current ball, so the
				// current ball keeps its turn.
				if (!isFightOver)
				{
						GameObject battleOrderBallGameObject = new BattleOrderBallGameObjectFactory().Create(BattleOrderBallSize.Normal,battleOrderBallPanelGameObject.transform);
						BattleOrderBall battleOrderBall = battleOrderBallGameObject.GetComponent<BattleOrderBall>();
						battleOrderBall.Init();

				        int startIndex = 0;
						/*规则修改，新加入球暂时不确定延时，从现在的位置加入（以前是根据获得after来确手延时的）*/
						if (currentBattleOrderBall != null)
						{
								startIndex = currentBattleOrderBall.index + 1;
						}

						// The int Random.Range excludes its maximum, so with current index 2 and
						// Count 6 the result is 3..5, or 3..6 when isReborn lets the ball land at
						// the end.
						int insertIndex = Random.Range(startIndex, battleOrderBallList.Count + (isReborn? 1: 0));

						// Caps the result at Count so List.Insert stays in range.
						if (insertIndex > battleOrderBallList.Count)
						{
								insertIndex = battleOrderBallList.Count;
						}

						battleOrderBallList.Insert(insertIndex, battleOrderBall);
						// Here the GameObject goes to the same position as the ball, unlike
						// InSertEmenyBall.
						battleOrderBallGameObjectList.Insert(insertIndex, battleOrderBallGameObject);

	                    battleOrderBall.ShowIn(0,false);
						reSetListIndex();
				}
		}

		/// <summary>
		/// Balls that have acted keep their index and position and are counted in sub, so later
		/// balls close the gap. With [acted A, B, C], B gets index 1, label "1", x -208, and C gets
		/// index 2, label "2", x -150.
		/// </summary>
		private void reSetListIndex()
		{
				int sub = 0;
				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						if (battleOrderBallList[i].hasAction)
						{
								sub++;
						}
						else
						{
								battleOrderBallList[i].index = i;
								battleOrderBallList[i].indexLabel.text = (i - sub + 1) + "";
								battleOrderBallList[i].transform.localPosition = new Vector3(START_POSITION + (i - sub) * GAP, 20, 0);

								battleOrderBallList[i].SetDepth();
						}
				}
		}

		/// <summary>
		/// Returns a new list of the Empty balls in turn order; empty when there are none.
		/// </summary>
		public List<BattleOrderBall> GetEmptyBattleOrderBallList()
		{
				List<BattleOrderBall> battleOrderBallempptyList = new List<BattleOrderBall>();
				foreach (BattleOrderBall battleOrderBall in battleOrderBallList)
				{
						if (battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.Empty)
						{
								battleOrderBallempptyList.Add(battleOrderBall);
						}
				}
				return battleOrderBallempptyList;
		}

		/// <summary>
		/// First Empty ball in turn order, or null when every slot is filled.
		/// </summary>
		public BattleOrderBall GetEmptyBattleOrderBall()
		{
				foreach (BattleOrderBall battleOrderBall in battleOrderBallList)
				{
						if (battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.Empty)
				{
								return battleOrderBall;
						}
				}
				return null;
		}

		/// <summary>
		/// Element of the player just before the first empty slot. If slot 0 is empty, the previous
		/// round's lastElementId counts only once lastTurnBattleOrderBall is set, else 0; with no
		/// empty slot the result is 0. The ball before the slot must have a player with properties.
		/// </summary>
		public int GetLastElementId()
		{
				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						if (battleOrderBallList[i].battleOrderBallStatus == BattleOrderBallStatus.Empty)
						{
								if (i == 0)
								{
										 if (lastTurnBattleOrderBall != null)
										{
												return lastElementId;
										}
										return 0;
								}
								else
								{
										return battleOrderBallList[i - 1].battlePlayer.battlePropertyObject.elementalID;
								}
						}
				}
				return 0;
		}

		/// <summary>
		/// Returns the index field of the first Empty ball, which can differ from its list
		/// position; 0 when that ball is first or no ball is empty.
		/// </summary>
		public int GetCurrentAttackOrder()
		{
				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						if (battleOrderBallList[i].battleOrderBallStatus == BattleOrderBallStatus.Empty)
						{
								if(i == 0)
								{
										return 0;
								}
								else
								{
										return battleOrderBallList[i].index;
								}
						}
				}
				return 0;
		}

		//获取下一个球
		public BattleOrderBall GetNextBattleOrderBall(BattleOrderBall battleOrderBall)
		{
				// Treats the ball's index field as a list position, so the result is right only
				// while indices match positions; returns null past the end.
				int nextIndex = battleOrderBall.index + 1;

				if (nextIndex >= battleOrderBallList.Count)
				{ //后面没有地方了
						return null;
				}

				return battleOrderBallList[nextIndex];
		}


		//获取当前要攻击的球
		public BattleOrderBall GetCurrentBattleOrderBall(BattleOrderBall battleOrderBall)
		{
				// Sets and returns the ball after the given one. A ball not in the list gives
				// IndexOf -1, which selects list[0]; an empty list or the last ball clears
				// currentBattleOrderBall to null.
				int currentIndex = battleOrderBallList.IndexOf(battleOrderBall);

				if (currentIndex < battleOrderBallList.Count - 1)
				{
						currentBattleOrderBall = battleOrderBallList[currentIndex + 1];
						return currentBattleOrderBall;
				}
				else
				{
						currentBattleOrderBall = null;
						return null;
				}
		}

		public BattleOrderBall GetFirstBattleOrderBall()
		{
				// The list must not be empty, or indexing [0] throws.
				currentBattleOrderBall = battleOrderBallList[0];
				return battleOrderBallList[0];
		}

		public List<BattleOrderBall> GetBattleOrderBallList()
		{
				// Hands out the live list, so callers' changes alter the manager's order.
				return battleOrderBallList;
		}

		public List<BattleOrderBall> GetEnemyBattleOrderBallList()
		{
				return battleEnemyOrderBallList;
		}

		//插入卡牌到球的队伍中
		public BattleOrderBall InsertToEmptyBattleOrderBall(BattlePlayer battlePlayer)
		{
				// Fills the first empty slot with the player and builds its icon; returns null and
				// leaves the player untouched when no slot is empty.
				BattleOrderBall battleOrderBall = GetEmptyBattleOrderBall();


			
				if (battleOrderBall != null)
				{
						battleOrderBall.battlePlayer = battlePlayer;
						battlePlayer.battleOrderBall = battleOrderBall;
						battleOrderBall.battleOrderBallStatus = BattleOrderBallStatus.Full;

						battleOrderBall.CreateBattleIconAndInsert();
				    
				}
				return battleOrderBall;
		}

		/// <summary>
		/// Dead or dropped balls get index -1 and the rest are numbered from 0 without gaps, so
		/// [Full, FullAndDead, Empty] becomes 0, -1, 1; getBallList_new relies on the -1.
		/// </summary>
		public void SetBattleOrderBallIndex()
		{
				int index = 0;
				//设置顺序
				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						BattleOrderBall temp = battleOrderBallList[i];
						if ((temp.battleOrderBallStatus != BattleOrderBallStatus.FullAndDrop) && (temp.battleOrderBallStatus != BattleOrderBallStatus.FullAndDead))
						{
								temp.index = index;

								temp.SetDepth();

								index ++;
						}
						if(temp.battleOrderBallStatus == BattleOrderBallStatus.FullAndDead || temp.battleOrderBallStatus == BattleOrderBallStatus.FullAndDrop)
						{
								temp.index = -1;
						}
				}
		}

		/// <summary>
		/// Needs currentBattleOrderBall; without it this only logs. It renumbers, picks the
		/// before-action layout (with a sound) or the after-action layout, then starts the moves.
		/// </summary>
		public void reSetBall(bool before)
		{
				if (currentBattleOrderBall == null)
				{
						MyDebug.Log("当前球是空的");
						return;
				}

				SetBattleOrderBallIndex(); //设置顺序
				if (before)
				{
						SetBattleOrderBallMoveToPositionBeforeAction();
						new CriAtomSourceCreator().CreateSE("SE_011021");
				}
				else
				{
						SetBattleOrderBallMoveToPositionAfterAction();
				}
				MoveBattleOrderBall();
		}

		/// <summary>
		/// Lays out the row for the current ball's turn. reSetBall has already ensured
		/// currentBattleOrderBall is set.
		/// </summary>
		public void SetBattleOrderBallMoveToPositionBeforeAction()
		{
				MyDebug.Log("currentBattleOrderBall" + currentBattleOrderBall.index);

				if (currentBattleOrderBall == null)
				{
						MyDebug.Log("here is null");
				}
				setOtherFrontBall (1);
				setOtherNextBall (1);

				if (currentBattleOrderBall != null)
				{
						// The acting slot lies left of slot 0; MoveToCompleteHandler runs on
						// arrival and removes itself there.
						currentBattleOrderBall.moveToPosition = new Vector3(-270, 65, currentBattleOrderBall.transform.localPosition.z);
						currentBattleOrderBall.battleOrderBallSize = BattleOrderBallSize.Big;
						currentBattleOrderBall.sendMoveToComplete += MoveToCompleteHandler;
				}
		}

		/**
		* 获取当前显示的球List，不显示已行动的球
		*/
		private List<BattleOrderBall> getBallList_new ()
		{
				// Filters by index -1, so it is accurate only after SetBattleOrderBallIndex has
				// run.
				List<BattleOrderBall>  show_battleOrderBallList = new List<BattleOrderBall>();
				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						if(battleOrderBallList[i].index != -1){
								show_battleOrderBallList.Add (battleOrderBallList [i]);
						}
				}
				return show_battleOrderBallList;
		}
		//设置当前球之前的球以及combo
		private void setOtherFrontBall(int sub)
		{
				// Feeds the combo controller pairs of visible balls from the current ball onward.
				// With sub 1 each pair is (ball k-1, ball k), the first having null when k is 0;
				// with sub 0 it is (ball k, ball k+1), with null past the end. Both loops end with
				// count equal to the visible count.
				List<BattleOrderBall> battleOrderBallListForCount = getBallList_new ();

				int count = this.currentBattleOrderBall.index + sub;
        if(count == -1)
        {
            // An index of -1 means the current ball is dead or dropped, so counting restarts from
            // the next ball's index; the current ball must not be last in the list.
            count = battleOrderBallList[battleOrderBallList.IndexOf(this.currentBattleOrderBall)+1].index;					
        }
				while (count <= battleOrderBallListForCount.Count)
				{
						BattleOrderBall handleBattleOrderBall;
						BattleOrderBall handleBattleOrderBallForCombo = null;

            
						if (sub == 1)
						{
								if (count >= 2)
								{
										handleBattleOrderBall = battleOrderBallListForCount[count - 2];
								}
								else
								{//第一个
										handleBattleOrderBall = null;
								}
								handleBattleOrderBallForCombo = battleOrderBallListForCount[count - 1];
						}
						else
						{ 
								if (count < battleOrderBallListForCount.Count)
								{
										handleBattleOrderBall = battleOrderBallListForCount[count];
										if (count < battleOrderBallListForCount.Count - 1)
										{
												handleBattleOrderBallForCombo = battleOrderBallListForCount[count + 1];
										}
										else
										{
                        handleBattleOrderBallForCombo = null;
										}
								}
								else
								{
										handleBattleOrderBall = null;
								}
						}

						battleOrderBallComboController.SetBattleOrderBallComboMovePosition(handleBattleOrderBall, handleBattleOrderBallForCombo);

						count++;
				}

    }

		//设置当前球之后的球
		private void setOtherNextBall(int sub)
		{
				// Shrinks every visible ball before the current one. Only the ball at index minus
				// sub stays visible at x -310; earlier ones go to -410 and are hidden. With
				// current index 3 and sub 1, ball 2 stays and balls 1 and 0 hide; if index minus
				// sub is below 0 nothing changes.
				List<BattleOrderBall> battleOrderBallListForCount = getBallList_new ();
				for (int i = currentBattleOrderBall.index - sub; i >= 0; i--)
				{
						BattleOrderBall handleBattleOrderBall = battleOrderBallListForCount[i];
						handleBattleOrderBall.battleOrderBallSize = BattleOrderBallSize.Small;

						if (i == currentBattleOrderBall.index - sub)
						{
								handleBattleOrderBall.moveToPosition = new Vector3(-310, 133, handleBattleOrderBall.transform.localPosition.z);

								handleBattleOrderBall.unitSkillEffect.SetActive(false);
								handleBattleOrderBall.swordSkillEffect.SetActive(false);
						}
						else
						{
								handleBattleOrderBall.moveToPosition = new Vector3(-410, 133, handleBattleOrderBall.transform.localPosition.z);
								handleBattleOrderBall.gameObject.SetActive(false);
						}
				}
		}

		/// <summary>
		/// After an action the pairs start at the current ball and the ball kept visible on the
		/// left is two before it.
		/// </summary>
		public void SetBattleOrderBallMoveToPositionAfterAction()
		{
				setOtherFrontBall(0);
				setOtherNextBall (2);
		}

		/// <summary>
		/// Normal-size balls get their scale and state reset; every ball is placed by list
		/// position, keeping its z.
		/// </summary>
		public void SetBattleOrderBallOriginalPosition()
		{
				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						if (battleOrderBallList[i].battleOrderBallSize == BattleOrderBallSize.Normal)
						{
								battleOrderBallList[i].transform.localScale = Vector3.one;
								battleOrderBallList[i].Reset ();
						}
						battleOrderBallList[i].transform.localPosition = new Vector3(START_POSITION + i * GAP, 20, battleOrderBallList[i].transform.localPosition.z);
				}
		}

		/// <summary>
		/// Removes dead and dropped balls, moves them and closes the gap at once, without the delay
		/// MoveBattleOrderBall uses; returns whether any were removed.
		/// </summary>
		public bool checkDeadBallDestroy()
		{
				List<BattleOrderBall> moveList = checkHasDeadBall ();
				if (moveList.Count > 0)
				{
						while (moveList.Count > 0)
						{
								BattleOrderBall battleOrderBall = moveList[0];
								moveList.RemoveAt(0);

								battleOrderBall.MoveTo();
						}
						reSetListIndex();
						return true;
				}
				else
				{
						return false;
				}
		}

		/// <summary>
		/// Works in two passes. If any balls are dead or dropped, they are taken out of the list
		/// and moved away, then deadComplete calls back in, at once in a quick battle or after 0.8
		/// s. The second pass finds none of them and moves all remaining balls.
		/// </summary>
		public void MoveBattleOrderBall()
		{
				List<BattleOrderBall> moveList = checkHasDeadBall ();
				if (moveList.Count > 0)
				{//有死亡的显示死亡动画并gameObject消失
						while (moveList.Count > 0)
						{
								BattleOrderBall battleOrderBall = moveList[0];
								moveList.RemoveAt(0);

								battleOrderBall.MoveTo();
						}
						if (BattleDataManager.isQuickBattle)
						{
								deadComplete();
						}
						else
						{
								// Tweens the transform to its own position, so nothing moves; the
								// tween serves only as a 0.8 s timer for OnComplete.
								HOTween.To(gameObject.transform,0.8f,new TweenParms().
								           Prop("localPosition", new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z)).OnComplete(deadComplete));
						}
				}
				else
				{
						// The counter advances only when a ball stays, because Remove shifts the
						// following balls down into the same slot.
						int indexIndex = 0; //那边后面空出来的位置需要向前移动
						while (indexIndex < battleOrderBallList.Count)
						{
								BattleOrderBall battleOrderBall = battleOrderBallList[indexIndex];
								
								if (battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.FullAndDead || battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.FullAndDrop)
								{//删除掉已经算完的
										battleOrderBallList.Remove(battleOrderBall);

										battleOrderBall.sendInsertBattleOrderIconComplete -= battleOrderBallComboController.InsertBattleOrderIconCompleteHandler;
                    new CriAtomSourceCreator().CreateSE("SE_011021");
								}
								else
								{
										indexIndex++;
								}

								// Catches balls that setOtherNextBall sent to x -310 or -410, and
								// has the panel destroy the previous turn's ball object.
								if (battleOrderBall.moveToPosition.x <= -309 && lastTurnBattleOrderBall != null)
								{//被挤出去最前面的去销毁
										battleOrderBallPanel.DestroyLastTurnBattleOrderBallGameObject();
								}

								battleOrderBall.MoveTo();
						}
				}
		}

		/// <summary>
		/// Re-enters MoveBattleOrderBall; the dead balls were already removed, so this pass moves
		/// the survivors.
		/// </summary>
		void deadComplete()
		{
				MoveBattleOrderBall();
		}

		/* 获取被杀死的列表 */
		private List<BattleOrderBall> checkHasDeadBall()
		{
				// Despite the name it removes the balls it returns from battleOrderBallList,
				// stepping i back so the element shifted into slot i is still checked.
				List<BattleOrderBall> deadBattleOrderBallList = new List<BattleOrderBall>();

				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						BattleOrderBall temp = battleOrderBallList[i];
						if (temp.battleOrderBallStatus == BattleOrderBallStatus.FullAndDead || temp.battleOrderBallStatus == BattleOrderBallStatus.FullAndDrop)
						{
								deadBattleOrderBallList.Add(temp);
								battleOrderBallList.RemoveAt(i);
								i--;
						}
				}
				return deadBattleOrderBallList;
		}

		/// <summary>
		/// Read-only counterpart of checkHasDeadBall; the list is left unchanged.
		/// </summary>
		public bool HasDeadBall()
		{
				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						BattleOrderBall temp = battleOrderBallList[i];
						if (temp.battleOrderBallStatus == BattleOrderBallStatus.FullAndDead || temp.battleOrderBallStatus == BattleOrderBallStatus.FullAndDrop)
						{
								return true;
						}
				}
				return false;
		}

		/* 设置BattleOrderBall 的Layer到Combo上面 */
		private void SetBattleOrderBallLayer(BattleOrderBall temp)
		{
				// Balls without a battleOrderIcon child are skipped. Otherwise the icon needs
				// attribute, round and mark children, and takes three depths in a row: from 100 it
				// gives icon 100, attribute 101, round 102 and leaves depth at 103.
				Transform battleOrderIconTransform = temp.transform.FindChild("battleOrderIcon");

				//设置Depth
				if (battleOrderIconTransform != null)
				{
						GameObject markGameObject = battleOrderIconTransform.gameObject.transform.FindChild("mark").gameObject;

						GameObject roundGameObject = battleOrderIconTransform.gameObject.transform.FindChild("round").gameObject;
						GameObject attributeGameObject = battleOrderIconTransform.gameObject.transform.FindChild("attribute").gameObject;

						battleOrderIconTransform.GetComponent<UISprite>().depth = depth;
						depth++;
						attributeGameObject.GetComponent<UISprite>().depth = depth;
						depth++;

						roundGameObject.GetComponent<UI2DSprite>().depth = depth; //2D图 Ui 已经不一样了
						depth++;
				}
		}

		/// <summary>
		/// Removes itself from lastTurnBattleOrderBall, so it runs at most once per subscription.
		/// </summary>
		void lastTurnBattleOrderBallMoveToCompleteHandler(BattleOrderBall battleOrderBall)
		{
				lastTurnBattleOrderBall.sendMoveToComplete -= lastTurnBattleOrderBallMoveToCompleteHandler;
		}

		/// <summary>
		/// Re-layers each icon before MoveToForCombo; because depth keeps rising, later balls draw
		/// above earlier ones.
		/// </summary>
		public void MovebattleOrderBallForCombo()
		{
				for (int i = 0; i < battleOrderBallList.Count; i++)
				{
						BattleOrderBall battleOrderBall = battleOrderBallList[i];
						SetBattleOrderBallLayer(battleOrderBall);
						battleOrderBall.MoveToForCombo();
				}
		}

		/// <summary>
		/// Runs when the current ball reaches the acting slot. After the fight has ended it only
		/// clears the player's pending action and raises nothing.
		/// </summary>
		private void MoveToCompleteHandler(BattleOrderBall battleOrderBall)
		{
		    
				if (currentBattleOrderBall != null)
				{
						currentBattleOrderBall.sendMoveToComplete -= MoveToCompleteHandler;
				}
		
				if (isFightOver)
				{
						MyDebug.Log("MoveToCompleteHandler fightOver");
						if (battleOrderBall.battlePlayer != null && battleOrderBall.battlePlayer.actorBehavior != null)
						{
								battleOrderBall.battlePlayer.actorBehavior = null;
								battleOrderBall.battlePlayer.hasCreateAction = false;
								battleOrderBall.battlePlayer.battleCheckUseSkillObject = null;
						}
						return;
				}

		    
				MyDebug.Log("MoveToCompleteHandler  battleOrderBall == " + battleOrderBall.index);
				// A player with no skill choice gets one: enemies through the Battle object's
				// BattleFightingBehaviorManager, others a default normal attack. A friend that
				// already has a choice but no behavior gets the behavior built from it.
				if (battleOrderBall.battlePlayer != null)
				{
						if (battleOrderBall.battlePlayer.battleCheckUseSkillObject == null)
						{
								if (battleOrderBall.battlePlayer is BattleEnemy)
								{
										BattleFightingBehaviorManager battleFightingBehaviorManager = GameObject.Find("Battle").GetComponent<BattleFightingBehaviorManager>();
										battleFightingBehaviorManager.CreateEnemyBehavior(battleOrderBall.battlePlayer);
								}
								else
								{
										BattleCheckUseSkillObject battleCheckUseSkillObject = new BattleCheckUseSkillObject();
										battleCheckUseSkillObject.typeName = "NormalAttackBattlePlayerActorBehavior";
										battleOrderBall.battlePlayer.battleCheckUseSkillObject = battleCheckUseSkillObject;
										battleOrderBall.battlePlayer.CreateActorBehavior(battleCheckUseSkillObject);
								}
						}
            else if (battleOrderBall.battlePlayer.actorBehavior == null && battleOrderBall.battlePlayer is BattleFriend) {
                battleOrderBall.battlePlayer.CreateActorBehavior(battleOrderBall.battlePlayer.battleCheckUseSkillObject);
            }
				}
				else
				{
						MyDebug.Log("big bug!!!!!!BattlePlayer is null!!!!!");
				}

				// Any typeName other than the two listed maps to UnitSkill.
				AttackType attackType = AttackType.NormalAttack;

				if (battleOrderBall.battlePlayer.battleCheckUseSkillObject.typeName == "NormalAttackBattlePlayerActorBehavior")
				{
						attackType = AttackType.NormalAttack;
				}
				else if (battleOrderBall.battlePlayer.battleCheckUseSkillObject.typeName == "SwordSkillBattlePlayerActorBehavior")
				{
						attackType = AttackType.SwordSkill;
				}
				else
				{
						attackType = AttackType.UnitSkill;
				}

				int skillLevel = 0;
				int comboTime = 0;

				if (battleOrderBall.battlePlayer.battleCheckUseSkillObject.battleUnitSkill != null)
				{
						skillLevel = battleOrderBall.battlePlayer.battleCheckUseSkillObject.battleUnitSkill.unit_skill_level;
				}


	      double comboRate = 0;
				// Returns the combo count for the player's element and the current round, and
				// fills comboRate through ref.
				comboTime = BattlePlayerAttributeCalculator.Calculate(battleOrderBall.battlePlayer.battlePropertyObject.elementalID, BattleFighting.currentRound,ref comboRate);
				CreateComboTime(battleOrderBall.battlePlayer, comboTime);
				CreateDamageRate(battleOrderBall.battlePlayer, comboRate);


				// In a normal battle the event comes later through the panel's completion handler;
				// a quick battle skips the flash and raises it from Wait.
				if (!BattleDataManager.isQuickBattle)
				{
						StartCoroutine(battleOrderBallPanel.ShowBattleFlashIcon(battleOrderBall.battlePlayer));
				}
				else
				{
						StartCoroutine(Wait(battleOrderBall.battlePlayer));
				}
		}
    
    /// <summary>
    /// Short pause in a quick battle before raising sendMoveBattleOrderBallComplete.
    /// </summary>
    IEnumerator Wait(BattlePlayer battlePlayer)
    {
        yield return new WaitForSeconds(0.2f);
        sendMoveBattleOrderBallComplete(this, battlePlayer);
    }
		/* 创建ComboTime */
		protected void CreateComboTime(BattlePlayer battlePlayer, int comboTime)
		{
		    // Combo count 0 or less breaks the chain and shows chain break only if an earlier
		    // chain reached 3. Count 1 plays one sound; 2 or more plays another, and 3 or more
		    // arms hasComboed. For friends' normal attacks on multiples of 3, a voice line plays
		    // and gems are created, so count 6 gets both while 2 gets only the sound.
		    BattleComboManager battleComboManager = this.gameObject.GetComponent<BattleComboManager>();

				battleComboManager.AddComboTimeEvent(battlePlayer);

				if (comboTime <= 0)
				{ //没有连击 或者连击断了
						if (hasComboed)
						{ //如果前面连击达到过3个就断了，需要Create ChainBreak Icon
								CreateChainBreak();
						}
						hasComboed = false;
						battlePlayer.SendHideComboTimeEvent();
						new CriAtomSourceCreator().CreateSE("SE_011016");
				}
				else
				{
						if (comboTime == 1)
						{
								new CriAtomSourceCreator().CreateSE("SE_011017");
						}
						else
						{
								if (comboTime >= 3)
								{ //当小于3的时候，如果前面连击达到过3个就断了，需要Create ChainBreak Icon
										hasComboed = true;
								}
			          new CriAtomSourceCreator().CreateSE("SE_011018");
						}

						if (battlePlayer.playerType == PlayerType.Friend && comboTime % 3 == 0 && battlePlayer.actorBehavior is NormalAttackBattlePlayerActorBehavior)
						{
			          BattleVoiceAsset battleVoiceAsset = battlePlayer.GetComponent<BattleVoiceAsset>();
							if (battleVoiceAsset != null && !string.IsNullOrEmpty(battleVoiceAsset.characterVoiceResourceName))
							{
							    // Picks one of two clips with equal odds; the clip name is
							    // lower-cased while the second argument keeps the resource name's
							    // case.
							    battleVoiceAsset.Play(battleVoiceAsset.characterVoiceResourceName.ToLower() +(UnityEngine.Random.Range(0f, 1f)<0.5f?"_bat_0004":"_bat_0005"), "VO_" + battleVoiceAsset.characterVoiceResourceName +"_bat");
							}
				        battleOrderBallPanel.GetComponent<BattleGemGoldCreator>().CreateForCombo(battlePlayer, comboTime);
						}

						battlePlayer.SendShowComboTimeEvent(comboTime);
				}
		}

		private void CreateChainBreak()
		{
		    // Needs a scene object named UIContainer; the effect is placed on layer 8 and plays
		    // the chain_break clip from BattleUI.swf.
		    GameObject chainBreakGameObject = InstantiateUtil.InstantiateObject("chainBreak", "prefab/uniswf", new Vector3(-320, 580,0), Vector3.one, GameObject.Find("UIContainer").transform, true);
			  chainBreakGameObject.layer = 8;
			  UniswfMovieClip uniswfMovieClip = chainBreakGameObject.AddComponent<UniswfMovieClip>();
			  uniswfMovieClip.Create("BattleUI.swf:chain_break", true, true, false, true);
        new CriAtomSourceCreator().CreateSE("SE_011024");
		}

		/* 创建DamageRate */
		protected void CreateDamageRate(BattlePlayer battlePlayer, double comboRate)
		{
		    // Registers the player with the damage-rate manager, then shows the rate when it is at
		    // least 1 (1.2 shows, 0.8 hides).
		    BattleDamageRateManager battleDamageRateManager = this.gameObject.GetComponent<BattleDamageRateManager>();
				battleDamageRateManager.AddDamageRateEvent(battlePlayer);
				if (comboRate >= 1)
				{
						battlePlayer.SendShowDamageRateEvent(comboRate);
				}
				else
				{
						battlePlayer.SendHideDamageRateEvent();
				}
		}

		/// <summary>
		/// Forwards only outside quick battles, because a quick battle raises the same event from
		/// Wait.
		/// </summary>
		void battleOrderBallPanelCreateAndShowCompleteHandler(BattleOrderBallPanel battleOrderBallPanel,BattlePlayer battlePlayer)
		{
				if (!BattleDataManager.isQuickBattle)
				{
						sendMoveBattleOrderBallComplete(this,battlePlayer);
				}
		}

		/// <summary>
		/// Hands the previous turn's ball to the panel first, then reactivates every ball,
		/// including those hidden by setOtherNextBall. Marked, dead and dropped balls are removed
		/// and destroyed; the rest have their icons cleared. i advances only when a ball stays,
		/// because Remove shifts the next one into slot i.
		/// </summary>
		public void ClearBattleIcon()
		{
				//现将最后一个球创建出来
				if (lastTurnBattleOrderBall != null)
				{
						CreateLastTurnBattleOrderBall(lastTurnBattleOrderBall);
				}


				for (int i = 0; i < battleOrderBallList.Count; )
				{
						BattleOrderBall battleOrderBall = battleOrderBallList[i];

						if (battleOrderBall != null)
						{
								battleOrderBall.gameObject.SetActive(true);

								//清理
								if (battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.FullAndMark || battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.FullAndDead || battleOrderBall.battleOrderBallStatus == BattleOrderBallStatus.FullAndDrop)
								{//有被标记的和死亡的清理掉
										battleOrderBallList.Remove(battleOrderBall);
										battleOrderBall.Destroy();
								}
								else
								{
										battleOrderBall.ClearBattleIcon();
										i ++;
								}
						}
						else
						{
								i ++;
						}
				}
		}

		/// <summary>
		/// Delegates to the panel.
		/// </summary>
		private void CreateLastTurnBattleOrderBall(BattleOrderBall battleOrderBall)
		{
				battleOrderBallPanel.CreateLastTurnBattleOrderBall(battleOrderBall);
		}

		/// <summary>
		/// Runs the after-action layout, which needs currentBattleOrderBall; without it the ball is
		/// removed but the row is not moved.
		/// </summary>
		public void RemoveFromBattleOrderBallList(BattleOrderBall battleOrderBall)
		{
				battleOrderBallList.Remove(battleOrderBall);
				reSetBall(false);
		}

		/// <summary>
		/// Also returns true for an empty list.
		/// </summary>
		public bool CheckIfAllBattleOrderBallHasAction()
		{
				foreach (BattleOrderBall battleOrderBall in battleOrderBallList)
				{
						if (!battleOrderBall.hasAction)
						{
								return false;
						}
				}
				return true;
		}

		/// <summary>
		/// Called at the end of Init, so the panel's Init receives every ball GameObject built
		/// there.
		/// </summary>
		private void CreateBattleOrderBallPanel()
		{
				battleOrderBallPanel = battleOrderBallPanelGameObject.GetComponent<BattleOrderBallPanel>();
				battleOrderBallPanel.sendCreateAndShowComplete += new BattleOrderBallPanel.VoidDelegate(battleOrderBallPanelCreateAndShowCompleteHandler);
				battleOrderBallPanel.Init(battleOrderBallGameObjectList);
		}

		/// <summary>
		/// A new controller is built for each call and handed battleEnemyOrderBallList, which holds
		/// every player given to Init or InSertEmenyBall.
		/// </summary>
		public void InsertBattleIconForEnemy()
		{
				BattleOrderBallInsertBattleIconForEnemyController battleOrderBallInsertBattleIconForEnemyController = new BattleOrderBallInsertBattleIconForEnemyController();
				battleOrderBallInsertBattleIconForEnemyController.sendInsertBattleOrderIconForEnemyComplete += new BattleOrderBallInsertBattleIconForEnemyController.VoidDelegate(InsertBattleOrderIconForEnemyCompleteHandler);
				battleOrderBallInsertBattleIconForEnemyController.InsertBattleOrderIconForEnemy(battleEnemyOrderBallList);
		}

		/// <summary>
		/// Unsubscribes first so the one-shot controller holds no reference back, then raises
		/// sendInsertBattleIconForEnemyComplete.
		/// </summary>
		void InsertBattleOrderIconForEnemyCompleteHandler(BattleOrderBallInsertBattleIconForEnemyController battleOrderBallInsertBattleIconForEnemyController)
		{
				battleOrderBallInsertBattleIconForEnemyController.sendInsertBattleOrderIconForEnemyComplete -= InsertBattleOrderIconForEnemyCompleteHandler;
				sendInsertBattleIconForEnemyComplete(this);
		}

		/// <summary>
		/// Unity defers Object.Destroy to the end of the frame, so GetComponent still works right
		/// after it. The static hasComboed is reset so the next battle starts without a pending
		/// chain break. The manager cannot be used after this call.
		/// </summary>
		public void Destroy()
		{
		    foreach (GameObject battleOrderBallGameObject in battleOrderBallGameObjectList)
		    {
		        if (battleOrderBallGameObject != null)
		        {
		        Destroy(battleOrderBallGameObject);
		        battleOrderBallGameObject.GetComponent<BattleOrderBall>().sendInsertBattleOrderIconComplete -=
				    battleOrderBallComboController.InsertBattleOrderIconCompleteHandler;

		        }
		    }
		    battleOrderBallGameObjectList = null;

		    battleOrderBallGameObjectList = null;
		    battleEnemyOrderBallList = null;
		    hasComboed = false;
				battleOrderBallPanel.sendCreateAndShowComplete -= battleOrderBallPanelCreateAndShowCompleteHandler;
		    battleOrderBallPanel.Destroy();
		    Destroy(battleOrderBallPanel);
				Destroy(battleOrderBallPanelGameObject);
				Destroy(this);
		}
}
