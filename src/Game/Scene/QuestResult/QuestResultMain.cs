/*
 * Runs the quest result screen as a callback-driven sequence. Start fills the header and money
 * labels and tweens upBg to the centre. The experience bar and optional rank-up animation then
 * run, followed by the money animation. After that, each tap on Next, routed by the step field,
 * moves through the level-up popup, the weapon, material and card drop panels, and then the
 * hunter-quest or ranking-point notice and the first-clear rewards. The hunter rank-up notice
 * comes next, and the stage-clear popup last. Each stage's completion callback starts the next
 * stage, and the skip flag, set by the first tap, makes later animations jump straight to their
 * end values.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Game.Scene.Quest;
using Game.GlobalData;

namespace Game.Scene.QuestResult
{
	public class QuestResultMain :MonoBehaviour
	{
		public UILabel worldName;
		public UILabel chapterName;
		public UILabel questName;
					
		public UILabel playerLv;
		public UILabel getMoney;
		public UILabel totalMoney;	
		public UILabel getExp;
		public UILabel totalExp;
		public UISlider expBar;
		
		public UIScrollView scrollView;
		public UIGrid grid;
		public UIGrid gridBg;
		
		public UILabel rankUpGo;
		
		public UI2DSprite headBg;
	
		public GameObject upGo;
		public GameObject downGo;
		public GameObject upBg;
		public GameObject middleGo;
		
#region test
		public UISprite titleIcon;
		public UILabel extraName;
#endregion
		
		public UISprite nextBtn;
	
		public QuestResultUnitGrowth unitGrowth;

		/// <summary>
		/// Drops of the category currently shown, rebuilt by each LoadGot* method and passed to the
		/// item-get panel.
		/// </summary>
		private List<BELBattleFinishDropEntity> dropList;
		
		private BELBattleFinishedLevelUpPlayer levelUpPlayer;
		
		/// <summary>
		/// Decides what ClickedNext does; the animation and popup callbacks advance it.
		/// </summary>
		private QuestResultSteps step;
		
		private bool isNewCcharacter = false;
		
		/// <summary>
		/// 1 = weapons, 2 = materials, 3 = cards; questItemListPanelCallBack uses it to choose the
		/// next category after a panel closes.
		/// </summary>
		private int itemStep = 0;
		
		private float timeCount;
		
		/// <summary>
		/// Becomes true only once checkAndHunterRankUp finishes, so StageCleared does nothing on
		/// earlier taps.
		/// </summary>
		private bool canNext = false;
		
		private bool itemGetPanelIsShow = false;
		
		private bool skip = false;

		private string _achievementKey = string.Empty;
        
		void Start () 
		{
			isNewCcharacter = false;
			step = QuestResultSteps.Default;
			levelUpPlayer = BattleEnemyDropManager.levelUpPlayer;
			
			// Shows the balance from before the quest: a current balance of 1500 with 200 gained
			// displays 1300 and "+200", and ShowPlayerMoney later animates the label with the
			// gained amount.
			totalMoney.text = (BEPlayerInfoManager.GetPlayerInfo().money-BattleEnemyDropManager.quest_info.gained_money)+string.Empty;
			getMoney.text = string.Format("+{0}", BattleEnemyDropManager.quest_info.gained_money);

			if (PlayerSceneData.GetInstance().questIsCrusade)
			{
				extraName.text = "Result";
				worldName.text = string.Empty;
				chapterName.text = string.Empty;
				questName.text = string.Empty;
				headBg.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/resultTitleBg_EX");
			}
			else
			{
				// Regular quests get world, chapter and quest names and a world-specific header
				// image; crusade and special quests use the shared EX image and a fixed title.
				if (!PlayerSceneData.GetInstance().questIsInSpecial)
				{
					extraName.text = string.Empty;
					questName.text = BEQuest.QuestOfMastId(QuestInfoCacheManager.m_quest_id).masterQuest.name;
					worldName.text = BEQuestWorld.WorldWithId(QuestInfoCacheManager.worldId).masterWorld.acronym_name;
					chapterName.text = BEQuestChapter.ChapterOfMastId(QuestInfoCacheManager.chapterId).masterChapter.name;
					setHeadBgImage();

					_achievementKey = QuestInfoCacheManager.m_quest_id.ToString();
					// Invoke looks the method up by its name string, so renaming UnlockAchievement
					// silently stops the unlock; it runs one second after Start.
					Invoke("UnlockAchievement", 1f);
				}
				else
				{
					extraName.text = "EXTRA";
					worldName.text = string.Empty;
					chapterName.text = string.Empty;
					questName.text = string.Empty;
					headBg.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/resultTitleBg_EX");
				}
			}
			
			rankUpGo.enabled = false;
			
			AddMoveEventHandler();
			
			UpGameObjectAction();
		}

		private void UnlockAchievement()
		{
			// Only quest ids listed in Constants.AchievementKey unlock anything; other quests are
			// ignored.
			if (Constants.AchievementKey.ContainsKey(_achievementKey))
				AchievementsManager.Instance().UnLock(_achievementKey);
		}
		
		private void UpGameObjectAction()
		{
			if (skip)
			{
				upBg.transform.localPosition = new Vector3(0,upBg.transform.localPosition.y,upBg.transform.localPosition.z);
				// With skip set, the panel is snapped to x = 0 and the completion handler runs at
				// once with a null event.
				UpGameObjectActionComplete(null);
			}
			else
			{
				HOTween.To(upBg.transform, 0.8f, new TweenParms().Prop("localPosition", new Vector3(0,upBg.transform.localPosition.y,upBg.transform.localPosition.z)).OnComplete(UpGameObjectActionComplete));
			}
		}
		
		private void UpGameObjectActionComplete(TweenEvent e)
		{
			// A null event means a direct call from skip handling, so there is no tween to kill.
			if (e != null)
			{
				e.tween.Kill();
			}
			
			BEPlayerInfo player_info = BEPlayerInfoManager.GetPlayerInfo();
			// The cast to float keeps the division from truncating: exp_before 300 over
			// next_lv_exp 1000 gives 0.3 rather than 0.
			expBar.value = (float)levelUpPlayer.exp_before/player_info.next_lv_exp;

			upGo.SetActive(true);
			ShowPlayerExpInfo();	
		}
		
		private void setHeadBgImage()
		{
			// The sprite path is built from the world acronym already written to worldName, so
			// setHeadBgImage must run after that label is set.
			headBg.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/resultTitleBg_"+worldName.text);
		}
	
		#region 动作事件委托
		public void AddMoveEventHandler()
		{
			SceneController.GetInstance ().onMoveInStart += ViewMoveInStart; 
			SceneController.GetInstance ().onMoveOutStart += ViewMoveOutStart;
		}

		public void RemoveMoveEventHandler()
		{
			SceneController.GetInstance ().onMoveInStart -= ViewMoveInStart;
			SceneController.GetInstance ().onMoveOutStart -= ViewMoveOutStart;
		}

		/// <summary>
		/// Scene transition events are broadcast for every view, so each handler ignores objects
		/// other than this one; the Android back key is disabled while this view moves in and
		/// re-enabled when it moves out.
		/// </summary>
		void ViewMoveInStart (GameObject go)
		{
			if (go != gameObject)
				return;

			SceneController.GetInstance ().disableAndroidBack = true;
		}
		
		void ViewMoveOutStart (GameObject go)
		{
			if (go != gameObject)
				return;
			
			SceneController.GetInstance ().disableAndroidBack = false;
		}
		#endregion
		
		void Update () 
		{
		}
		
		private void LoadGotItems()
		{
			// Weapons come first; an empty category falls through to materials, then to cards,
			// then to the hunter-quest check, so empty categories never open a panel.
			itemStep = 1;
			dropList = null;
			dropList = GetDropsByType(Constants.DropType.Weapon);
			if(dropList.Count == 0)
			{
				LoadGotMaterials();
				return;
			}
			ListSummary();
			actionPlay(Game.Language.LanguageJP.QuestResultGetMaterial);
		}
		
		void ListSummary()
		{
			// Merges entries with the same master_id, summing amounts into the first one kept:
			// [A:2, B:1, A:3] becomes [A:5, B:1]. The sum is written into the entry object itself,
			// the same instance held in BattleEnemyDropManager.monster_drop_list.
			List<BELBattleFinishDropEntity> newList = new List<BELBattleFinishDropEntity>();
			for (int i = 0; i < dropList.Count; i++)
			{
				if(i==0)
				{
					newList.Add(dropList[i]);
				}else
				if(!checkListHasItem(newList,dropList[i]))
				{
					newList.Add(dropList[i]);
				}
			}
			dropList = newList;
		}
		
		bool checkListHasItem(List<BELBattleFinishDropEntity> valueList,BELBattleFinishDropEntity item)
		{
			for (int i = 0; i < valueList.Count; i++)
			{
				if(valueList[i].master_id == item.master_id)
				{
					valueList[i].amount+=item.amount;
					return true;
				}
			}
			return false;
		}
		
		void LoadGotMaterials()
		{
			itemStep = 2;
			dropList = null;
			dropList = GetDropsByType(Constants.DropType.Item);
			
			if(dropList.Count == 0)
			{
				LoadGotCards();
				return;
			}
			
			ListSummary();
			actionPlay(Game.Language.LanguageJP.QuestResultGetItem);
		}
		
		void LoadGotCards()
		{
			itemStep = 3;
			dropList = null;
			dropList = GetDropsByType(Constants.DropType.Card);
			
			if(dropList.Count == 0)
			{
				showHasHunterQuest();
				return;
			}
			
			// Card drops skip ListSummary, so each card is listed separately.
			actionPlay(Game.Language.LanguageJP.QuestResultGetCard);
		}
		
		void actionPlay(string titleName)
		{
			// Raises the shared popup background behind the panel; questItemListPanelCallBack sets
			// alpha and layer back when the panel closes.
			if(SceneController.GetInstance().popupBg!=null)
			{
				SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0.85f;
				SceneController.GetInstance().popupBg.layer = 11;
			}
			
			GameObject panel = (GameObject)Instantiate(Resources.Load("prefab/questItemGetPanel"));
			panel.transform.parent = this.gameObject.transform;
			panel.transform.localPosition = Vector3.zero;
			panel.transform.localScale = Vector3.one;
			// Only the card step configures the panel for a gacha-style result and gives it the
			// unit growth view and this screen.
			if(itemStep == 3)
			{
				panel.GetComponent<QuestItemGetPanelScript>().showGachaResult = true;
				panel.GetComponent<QuestItemGetPanelScript>().questresultMain = this.gameObject;
				panel.GetComponent<QuestItemGetPanelScript>().unitGrowth = unitGrowth.gameObject;
				panel.GetComponent<QuestItemGetPanelScript>().setIconImage("charaIcon");
			}
			panel.GetComponent<QuestItemGetPanelScript>().callBack = questItemListPanelCallBack;
			panel.GetComponent<QuestItemGetPanelScript>().setData(dropList,titleName);
		}
		
		/// <summary>
		/// Groups drops by quest_drop_item_type code into three disjoint sets, so an entry matches
		/// at most one category and codes outside all sets never appear. A null drop list yields an
		/// empty list rather than null, which the Count checks in the LoadGot* methods rely on.
		/// </summary>
		public static List<BELBattleFinishDropEntity>  GetDropsByType(Constants.DropType type)
		{
			List<BELBattleFinishDropEntity> dropList = new List<BELBattleFinishDropEntity>();
			if(BattleEnemyDropManager.monster_drop_list!=null){
				
				foreach (BELBattleFinishDropEntity battle in BattleEnemyDropManager.monster_drop_list) {
					if(type == Constants.DropType.Item)
					{
						if(
							battle.quest_drop_item_type == 2||
							battle.quest_drop_item_type == 3||
							battle.quest_drop_item_type == 4||
							battle.quest_drop_item_type == 10||
							battle.quest_drop_item_type == 11||
							battle.quest_drop_item_type == 14)
						{
							dropList.Add(battle);
							continue;
						}
					}
					
					if(type == Constants.DropType.Weapon)
					{
						if(
							battle.quest_drop_item_type == 1||
							battle.quest_drop_item_type == 5||
							battle.quest_drop_item_type == 6||
							battle.quest_drop_item_type == 7)
						{
							dropList.Add(battle);
							continue;
						}
					}
					
					if(type == Constants.DropType.Card)
					{
						if(
							battle.quest_drop_item_type == 9)
						{
							dropList.Add(battle);
						}
					}
					
					
				}
			}
			return dropList;
		}

		public void ClickedNext()
		{
			// While step is Default, during the intro tween and bar animations, a tap only
			// triggers the skip below.
			if(step == QuestResultSteps.PlayerLevelUp || step == QuestResultSteps.PlayerLevelUpAfter)
			{
				LevelUpPop();
			}
			else if(step == QuestResultSteps.ItemCard)
			{
				step = QuestResultSteps.Default;
				LoadGotItems();
			}
			else if(step == QuestResultSteps.HunterQuest)
			{
				if(!itemGetPanelIsShow)
				{
					showHasHunterQuest();
				}
			}
			else if(step == QuestResultSteps.StageCleared)
			{
				StageCleared();
			}
			else if(step == QuestResultSteps.AllCompleted)
			{
			}
			// The first tap after the dispatch above sets skip permanently, so animations that
			// start later jump to their end states.
			if (!skip)
			{
				skip = true;
				SkipToEnd();
			}
		}

		/// <summary>
		/// 跳過動畫，直接到結尾階段
		/// </summary>
		private void SkipToEnd()
		{
			//提示窗口滑動到正中
			if (upBg.transform.localPosition.x != 0)
			{
				// Completing every running HOTween tween should finish the slide; the second check
				// snaps upBg to the centre and runs the completion handler itself if it is still
				// off centre.
				HOTween.Complete();
				if (upBg.transform.localPosition.x != 0)
				{
					upBg.transform.localPosition = new Vector3(0, upBg.transform.localPosition.y, upBg.transform.localPosition.z);
					UpGameObjectActionComplete(null);
				}
			}
		}
		
		private void ExpGrowth()
		{
			
		}
		
		private void ShowPlayerMoney()
		{
			LabelTextAnimation animation = gameObject.AddComponent<LabelTextAnimation>();
			// The LabelTextAnimation component is added here and removed again in
			// ShowPlayerMoneyCallBack.
			animation.startAnimation(totalMoney,BattleEnemyDropManager.quest_info.gained_money, true, ShowPlayerMoneyCallBack);
		}
		
		/// <summary>
		/// Ends the intro sequence: it shows the Next button and sets step, so the next tap opens
		/// the level-up popup if the rank rose, or starts the drop panels otherwise.
		/// </summary>
		private void ShowPlayerMoneyCallBack(bool success, object obj)
		{
			if(obj != null)
			{
				LabelTextAnimation animation = obj as LabelTextAnimation;
				animation.Destroy();
				Destroy(animation);
			}
			nextBtn.alpha = 1f;
			if(levelUpPlayer.lv_after > levelUpPlayer.lv_before)
			{
				step = QuestResultSteps.PlayerLevelUp;
			}else
			{
				step = QuestResultSteps.ItemCard;
			}
		}
		
		private void ShowPlayerExpInfo()	
		{
			var playerInfo = BEPlayerInfoManager.GetPlayerInfo();
			// Shows the experience still needed for the next rank, comma-formatted, from the
			// current player info.
			totalExp.text = TextFormatter.CommaSeperatedNumberFromInt(playerInfo.next_lv_exp - playerInfo.exp);
			getExp.text = string.Format("+{0}", levelUpPlayer.TotalGainedExp());
			if(levelUpPlayer.lv_after > levelUpPlayer.lv_before)
			{
				playerLv.text = "RANK "+levelUpPlayer.lv_before;
				// On a rank-up the bar first fills to 1, then silderAnimationOver plays the
				// rank-up text and showLevelUpPanel refills the bar for the new rank.
				AnimationContraller.createAnimation(this.gameObject,expBar,1,2,silderAnimationOver);
			}else
			{
				silderNotLevelUp();
			}
		}
		
		private void silderNotLevelUp()
		{
			var playerInfo = BEPlayerInfoManager.GetPlayerInfo();
			expBar.value = (float)levelUpPlayer.exp_before/playerInfo.next_lv_exp;
			if (skip)
			{
				// Skipping sets the final value directly and continues to the money step without
				// animating.
				expBar.value = (float)levelUpPlayer.exp_after/playerInfo.next_lv_exp;
				nextWordAnimation(true, null);
			}
			else
				AnimationContraller.createAnimation(this.gameObject,expBar,(float)levelUpPlayer.exp_after/playerInfo.next_lv_exp,1,nextWordAnimation);
			playerLv.text = "RANK "+levelUpPlayer.lv_before;
		}
		
		private void silderLevelUpAnimationOver(bool success, object obj)
		{
			silderNotLevelUp();
		}
		
		private void silderAnimationOver(bool success, object obj)
		{
			rankUpGo.enabled = true;

			// Skipping calls showLevelUpPanel directly instead of playing the scaling rank-up text
			// first.
			if (skip)
				showLevelUpPanel(true, null);
			else
			{
				CommonWordAnimation animation = rankUpGo.gameObject.AddComponent<CommonWordAnimation>();
				animation.gapWidth = 15;
				animation.callBack = showLevelUpPanel;
				animation.setWordString_ScaleUpDown(rankUpGo,true, 5, 0.08f);
			}
		}
		
		private void nextWordAnimation(bool success, object obj)
		{
			ShowPlayerMoney();
		}
		
		private void showLevelUpPanel(bool success, object obj)
		{
			var playerInfo = BEPlayerInfoManager.GetPlayerInfo();
			totalExp.text = TextFormatter.CommaSeperatedNumberFromInt(playerInfo.next_lv_exp - playerInfo.exp);
			// The bar restarts at 0 and fills to the share of the new rank already earned: exp 250
			// with next_lv_exp 1000 ends at 0.25.
			expBar.value = 0;
			AnimationContraller.createAnimation(this.gameObject,expBar,(float)playerInfo.exp/playerInfo.next_lv_exp,1,nextWordAnimation);
			playerLv.text = "RANK "+levelUpPlayer.lv_after;
		}
		
		private void LevelUpPop()
		{
			GameObject panel = (GameObject)Instantiate(Resources.Load("prefab/QuestResultLevelIpPopup"));
			panel.name = "levelUpPopup";
			panel.GetComponent<QuestResultLevelUp>().typeLabel.text ="PLAYER";
			// Closing the popup sets step to ItemCard, so the following tap starts the drop
			// panels.
			panel.GetComponent<QuestResultLevelUp>().callBack = CloseLevelUpPop;
			panel.GetComponent<QuestResultLevelUp>().setData(levelUpPlayer);
			SceneController.GetInstance().PushInWindowPopupAtLayer(panel,Vector3.zero,Vector3.one,Game.Language.LanguageJP.QuestPartyItemSelect,false);
		}
		
		public void CloseLevelUpPop(bool success, object obj)
		{
			step = QuestResultSteps.ItemCard;
		}
		
		private void StageCleared()
		{
			if(canNext)
			{
				// Clears the current popup and the unit image before creating the stage clear
				// popup under coreContainer.
				SceneController.GetInstance().ClosePopup(false);
				unitGrowth.cleanRoleImage();
				GameObject  questResultPopup = (GameObject)Instantiate(Resources.Load("prefab/QuestResultStageClear"));
				questResultPopup.name = "stageClear";
				if(SceneController.GetInstance().popupBg!=null)
				{
					SceneController.GetInstance().popupBg.layer = 11;
					SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0.85f;
				}
				questResultPopup.transform.parent = GameObject.Find("coreContainer").transform;
				questResultPopup.transform.localPosition = Vector3.zero;
				questResultPopup.transform.localScale = Vector3.one;
				questResultPopup.GetComponent<QuestResultStageClear>().callBack = stageClearClose;
				questResultPopup.GetComponent<QuestResultStageClear>().startShow();
			}
		}

		private void stageClearClose(bool success, object obj)
		{
			// Called by QuestResultStageClear when it closes; it destroys the whole result screen,
			// and OnDestroy then unsubscribes the move handlers.
			Destroy(this.gameObject);
			Destroy(this);
		}

		/// <summary>
		/// 展示兵团窗口
		/// </summary>
		private void showHasHunterQuest()
		{
			// Chooses one of three paths: the hunter-quest panel if its hunt info exists,
			// otherwise a ranking-point message if points were earned, otherwise the first-clear
			// rewards directly. The first two paths reach checkHaveFristReword through their close
			// callbacks.
			if(BattleEnemyDropManager.hunter_quest_info!=null && BattleEnemyDropManager.hunter_quest_info.hunter_quest_hunt_info != null)
			
			{
				if(SceneController.GetInstance().popupBg!=null)
				{
					SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0.85f;
					SceneController.GetInstance().popupBg.layer = 11;
				}
				itemGetPanelIsShow = true;
				GameObject panel = (GameObject)Instantiate(Resources.Load("prefab/CrusadeResultPanel"));
				panel.transform.parent = this.gameObject.transform;
				panel.transform.localPosition = Vector3.zero;
				panel.transform.localScale = Vector3.one;
				panel.GetComponent<CrusadeResultPanelScript>().callBack = HunterQuestCallBack;
				panel.GetComponent<CrusadeResultPanelScript>().setData();
			}
			else if(BattleEnemyDropManager.get_total_ranking_point>0)
			{
				// The point total is comma-grouped and wrapped in an NGUI colour tag.
				SceneController.GetInstance().ShowMessagePopup(Game.Language.LanguageJP.PopupTitle_GetPoint_Title, "" +
					Game.Language.LanguageJP.PopupTitle_GetPoint_Message +
					"\n" +
					"\n" +
					"[ff612a]" + BattleEnemyDropManager.get_total_ranking_point.ToString("N0") + "pt[-]",
					Game.Language.LanguageJP.MyPage_Gift_Detail_OK,
					GetPointCloseCallBack);
			}
			else
			{
				checkHaveFristReword();
			}
		}

		public void GetPointCloseCallBack(PopupButtonType button)
		{
			checkHaveFristReword();
		}

		/// <summary>
		/// Undoes the popup background change made when the panel opened and clears
		/// itemGetPanelIsShow.
		/// </summary>
		private void HunterQuestCallBack(bool success, object obj)
		{
			if (SceneController.GetInstance().popupBg != null)
			{
				SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0f;
				SceneController.GetInstance().popupBg.layer = 9;
			}

			if (obj != null)
			{
				Destroy(obj as GameObject);
			}
			itemGetPanelIsShow = false;
			checkHaveFristReword();
		}
		
		private void checkHaveFristReword()
		{
			// Unity names instantiated prefabs with a "(Clone)" suffix, so this finds an item-get
			// panel from actionPlay that is still open and removes it.
			GameObject go = GameObject.Find("questItemGetPanel(Clone)");
			if(go != null)
			{
				Destroy(go);
			}
			// A null rewards list goes straight to the hunter rank check.
			if(BattleEnemyDropManager.quest_clear_rewards_info!=null)
			{
				checkAndShowFristRewardPanel();
			}else
			{
				checkAndHunterRankUp();
			}
		}

		/// <summary>
		/// ハンターランクPOPUP確認
		/// </summary>
		private void checkAndHunterRankUp()
		{
			if(PlayerSceneData.GetInstance().isHunterRankUp)
			{
				// The flag is cleared first so the rank-up notice is shown only once per rank-up.
				PlayerSceneData.GetInstance().isHunterRankUp = false;
				GameObject rankObject = (UnityEngine.Object.Instantiate(Resources.Load("prefab/HunterRankUp")) as GameObject);
				rankObject.transform.parent = this.transform;
				rankObject.transform.localPosition = new Vector3(0, -85, 0);
				rankObject.transform.localScale = new Vector3(1, 1, 1);

				UILabel eventNameLabel = rankObject.transform.FindChild("Label_eventName").GetComponent<UILabel>();
				eventNameLabel.text = PlayerSceneData.GetInstance().rankingName;

				UILabel rankingLabel = rankObject.transform.FindChild("Label_rank").GetComponent<UILabel>();
				rankingLabel.text = PlayerSceneData.GetInstance().current_player_total_ranking.ToString("N0");

				//当前UI有用到2D_layer，字体图片会显示在正常地图之后，層次设置12为了有HitArea
				Utils.SetGameObjLayer(rankObject.transform, 12);

				EffectManager.Instance.InstantiateEffect("efyui_3011", new Vector3(0, 36, 0), Vector3.one, this.gameObject.transform,
					(GameObject x) =>
					{
						Utils.SetGameObjLayer(x.transform, 12); //当前UI有用到2D_layer，HitArea特效会在2D_layer以下渲染
						// Tapping anywhere closes the effect and the notice, and only then allows
						// the stage clear step.
						Utils.CreateGameObjectClickClose(() =>
							{
								Destroy(x);
								Destroy(rankObject);
								step = QuestResultSteps.StageCleared;
								canNext = true;
							});
					});

				CriAtomSourceCreator creator = new CriAtomSourceCreator();
				creator.CreateJINGLE("JIN_RANK_UP", false, true);
			}
			else
			{
				// Without a rank-up, the stage clear step becomes available immediately.
				step = QuestResultSteps.StageCleared;
				canNext = true;
			}
		}
		
		private void checkAndShowFristRewardPanel()
		{
			// Works as a queue over the shared rewards list: each popup removes the first entry,
			// and its close callback calls back in here. Two rewards give two popups, then the
			// hunter rank check.
			if(BattleEnemyDropManager.quest_clear_rewards_info.Count > 0)
			{
				LoginBonusEntity rewordEntity = BattleEnemyDropManager.quest_clear_rewards_info[0];
				BattleEnemyDropManager.quest_clear_rewards_info.RemoveAt(0);
				
				GameObject panel = (GameObject)Instantiate(Resources.Load("prefab/QuestresultFristReword"));
				panel.GetComponent<QuestresultFristRewordScript>().callBack = fristRewordCallBack;
				panel.GetComponent<QuestresultFristRewordScript>().setData(rewordEntity);
				
				SceneController.GetInstance().PushInWindowPopup(panel,Vector3.zero,Vector3.one,null,false);
				
			}else
			{
				checkAndHunterRankUp();
			}
		}
		
		private void fristRewordCallBack(bool success, object obj)
		{
			checkAndShowFristRewardPanel();	
		}

		/// <summary>
		/// Undoes the popup background change from actionPlay, removes the closed panel and moves
		/// to the next drop category according to itemStep.
		/// </summary>
		private void questItemListPanelCallBack(bool success, object obj)
		{
			if (SceneController.GetInstance().popupBg != null)
			{
				SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0f;
				SceneController.GetInstance().popupBg.layer = 9;
			}

			if(obj != null)
			{
				Destroy(obj as GameObject);
			}
			if(itemStep == 1)
			{
				LoadGotMaterials();
			}else
			if(itemStep == 2)
			{
				LoadGotCards();
			}else
			if(itemStep == 3)
			{
				showHasHunterQuest();
			}
		}
		
		private void OnDestroy()
		{
			// When SceneController.sharedInstance is null, unsubscribing is skipped so that
			// GetInstance is not called.
			if (SceneController.sharedInstance == null)
			{
				return;
			}
			RemoveMoveEventHandler();
		}
	}
}
