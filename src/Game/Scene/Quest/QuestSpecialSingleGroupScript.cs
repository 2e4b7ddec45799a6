/*
 * Builds the list screen for one special quest group and handles taps on it. Each entry in stages
 * becomes a cell in theGrid, named by its index so that later handlers can map a cell back to its
 * stage. A tap runs isFull, which checks stamina and hands off to BattleAPCheckManager; APEnough
 * or RequestCallBack may then replace stages from a server response, rebuild the list and open the
 * guest-select page through ButtonClickHandler. SceneController move events chain the lifecycle
 * handlers so that each is subscribed only for its own step, and ReloadData runs on every move-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scene.Common;
using Game.Scenario;
using Game.Api.Model.PlayerSignIn;
using Game.Api;
using Game.Language;
namespace Game.Scene.Quest
{
		public class QuestSpecialSingleGroupScript : MonoBehaviour
		{
				public UIGrid theGrid;
				public UISprite rewordBtn;
				public UISprite footerBtn;
				public UISprite logBtn;
				public UISprite rankingBtn;
				public UISprite bg;
				
				/// <summary>
				/// True when at least one stage that is not new has a start or end story; it
				/// decides whether the log button is enabled.
				/// </summary>
				private bool isLogBtnCkicked = false;
				/// <summary>
				/// Queue of story file names still to play: LogBtnClicked fills it and
				/// StartPlayScenario takes names from the front.
				/// </summary>
				private List<string> utageNames;
				/// <summary>
				/// Set by ReloadData when any stage has a start or end story; it makes the log
				/// button appear in the footer.
				/// </summary>
				private bool isShowLogBtn = false;
				/// <summary>
				/// Cells made by the last ReloadData, in stage order; they are destroyed and the
				/// list is cleared on the next reload.
				/// </summary>
				private List<GameObject> gameObjects;
				[HideInInspector]
				public int questCategory;
				[HideInInspector]
				public string rewardListUrl;
				[HideInInspector]
				public int questGroupId;
				[HideInInspector]
				public bool isRanking;
				/// <summary>
				/// Hidden extra cell that AddSlotItem places under the last real cell; at most one
				/// exists at a time.
				/// </summary>
				private GameObject questItem;
				[HideInInspector]
				public List<BELQuestSpecialStage> stages;
				private List<BELQuestSpecialGroup> specialItems;
				/// <summary>
				/// Rebuilds all cells from stages and then refreshes the footer buttons. Cells left
				/// by an earlier call are destroyed first, so calling it repeatedly does not stack
				/// duplicates.
				/// </summary>
				void ReloadData ()
				{
						if (this.gameObjects == null) {
								this.gameObjects = new List<GameObject> ();
						} else {
								foreach (GameObject go in this.gameObjects) {
										GameObject.Destroy (go);
								}
								if (this.questItem != null) {
										GameObject.Destroy (this.questItem);
										this.questItem = null;
								}
								this.gameObjects.Clear ();
						}
			
						// When stages is null the grid stays empty, but showFooterBtn still runs.
						if (this.stages != null) {
								int i = 0;
								int count = this.stages.Count;
								for (i = 0; i < count; i++) {
					
										GameObject newcell = InstantiateUtil.InstantiateObject ("QuestQuestSelectItem", "prefab/QuestQuestSelectItem", Vector3.zero, Vector3.one, this.theGrid.transform);
										newcell.name = i.ToString ();//为了后面找到该物体，把它的index给了name

										UILabel titlelabel = newcell.transform.FindChild ("Title").gameObject.GetComponent<UILabel> ();
										titlelabel.text = stages [i].name;
										if (!string.IsNullOrEmpty (stages [i].condition_description)) {
												UILabel conditionlabel = newcell.transform.FindChild ("condition").gameObject.GetComponent<UILabel> ();
												conditionlabel.text = LanguageJP.QuestSpecialConditionDescription + stages [i].condition_description;
										}
										GameObject labelSprite = newcell.transform.FindChild ("Label").gameObject;
										GameObject newBg = newcell.transform.FindChild ("NewBg").gameObject;
										GameObject lockSprite = newcell.transform.FindChild ("LockBG").gameObject;
										lockSprite.SetActive (stages [i].is_locked);
										// bg is one shared sprite rather than a per-cell part, so
										// the last stage in the loop decides whether it shows and
										// which key count it holds.
										if (stages [i].m_quest_key_item_id > 0) {
												this.bg.gameObject.SetActive (true);
												//获取该副本钥匙的数量
												foreach (DictionaryEntry entry in GlobalData.PlayerData.playerSignInResponseData.player_quest_key_item_hb) {
														PlayerQuestkeyItem mark = entry.Value as PlayerQuestkeyItem;
														if (mark.m_quest_key_item_id == stages [i].m_quest_key_item_id) {
																UILabel keyvaleLabel = this.bg.transform.FindChild ("keyValue").gameObject.GetComponent<UILabel> ();
																keyvaleLabel.text = string.Format ("x{0}", mark.amount);
																break;
														}
												}
										} else {
												this.bg.gameObject.SetActive (false);
										}
										//是否加锁
										if (stages [i].is_locked) {
												UILabel keylabel = newcell.transform.FindChild ("LockBG/keyBG/keyValue").gameObject.GetComponent<UILabel> ();
												//获取该副本钥匙的数量
												keylabel.text = string.Format ("x{0}", stages [i].require_quest_key_item_num);
												newBg.SetActive (false);
												labelSprite.SetActive (false);
										} else {
												if (stages [i].is_new) {
														//第一次解锁新icon
														UISprite spriteicon = labelSprite.GetComponent<UISprite> ();
														spriteicon.spriteName = "02_Quest_New_tag";
														NewIconTweenDrive.DriveNewIconTweenAnimation (newBg);
												} else if (stages [i].is_cleared) {
														newBg.SetActive (false);
														UISprite spriteicon = labelSprite.GetComponent<UISprite> ();
														spriteicon.spriteName = "02_Quest_Clear_tag";
												} else {
														newBg.SetActive (false);
														UISprite spriteicon = labelSprite.GetComponent<UISprite> ();
														spriteicon.spriteName = string.Empty;
												}
										}
										UISprite elementicon = newcell.transform.FindChild ("Bg/singleElemental/Elemental").gameObject.GetComponent<UISprite> ();
										// Element ids 1 to 3 select a matching icon and any other
										// value falls back to the shared one. For example, id 2
										// gives "icon_element_2", while 0 or 4 give
										// "icon_element_all".
										elementicon.spriteName = stages [i].m_elemental_id > 0 && stages [i].m_elemental_id < 4 ? "icon_element_" + stages [i].m_elemental_id : "icon_element_all";
										UILabel battlenuml = newcell.transform.FindChild ("BattleText").gameObject.GetComponent<UILabel> ();
										battlenuml.text = stages [i].battle_num.ToString ();
										UILabel aplabel = newcell.transform.FindChild ("QPText").gameObject.GetComponent<UILabel> ();
										aplabel.text = stages [i].required_stamina.ToString ();
										// The deadline label appears only on stages that need keys
										// and are already unlocked. Stages without a key cost hide
										// the key box but still show the right-hand lock
										// decoration.
										if (stages [i].require_quest_key_item_num > 0) {
												newcell.transform.FindChild ("timeLabel").gameObject.SetActive (!stages [i].is_locked);
												if (!stages [i].is_locked) {
														newcell.transform.FindChild ("timeLabel").gameObject.GetComponent<UILabel> ().text = QuestSpecialItemScript.DeadlineLabelTextFromTimestampAndChangeColorScale ((int)stages [i].end_at, TimeUnitScale.Minute, TimeUnitScale.Minute);
												}
										} else {
												newcell.transform.FindChild ("timeLabel").gameObject.SetActive (false);
												newcell.transform.FindChild ("LockBG/keyBG").gameObject.SetActive (false);
												//新规上，右侧锁没有东西了也要显示该锁
												newcell.transform.FindChild ("LockBG/rightdecoration").gameObject.SetActive (true);
										}
										if (stages [i].m_start_story_id > 0 || stages [i].m_end_story_id > 0) {
												this.isShowLogBtn = true;
										}
					
										// Every cell routes taps to isFull, which reads the stage
										// index back from the cell name.
										UIEventListener.Get (newcell).onClick = isFull;
										gameObjects.Add (newcell);
								}
				
								this.theGrid.repositionNow = true;
								// AddSlotItem runs after the grid has laid out the cells, so it
								// can read the final position of the last cell. It is only hooked
								// when a footer button will be shown.
								if (!string.IsNullOrEmpty (this.rewardListUrl) || this.isRanking || this.isShowLogBtn) {
										this.theGrid.onReposition += this.AddSlotItem;
								}
								isLogBtnCkicked = false;
								// A second pass over the stages decides whether the log button is
								// usable. It uses the same test as LogBtnClicked, so the button is
								// enabled exactly when there is something to play.
								for (i = 0; i < count; i++) {
										if (!stages [i].is_new) {
												if (stages [i].m_start_story_id > 0 || stages [i].m_end_story_id > 0) {
														isLogBtnCkicked = true;
														break;
												}
										}
								}
						}
						showFooterBtn ();
				}
				/// <summary>
				/// Removes itself from onReposition so that it runs once per hook. It then places a
				/// hidden copy of the cell prefab 120 units below the last cell. With no cells it
				/// returns and adds nothing.
				/// </summary>
				private void AddSlotItem ()
				{
						this.theGrid.onReposition -= new UIGrid.OnReposition (AddSlotItem);
						if (gameObjects.Count < 1) {
								return;
						}
						if (this.questItem != null) {
								GameObject.Destroy (this.questItem);
								this.questItem = null;
						}
			
						GameObject pos = gameObjects [gameObjects.Count - 1].gameObject;
						this.questItem = InstantiateUtil.InstantiateObject ("QuestQuestSelectItem", "prefab/QuestQuestSelectItem", Vector3.zero, Vector3.one, this.theGrid.transform);
						this.questItem.SetActive (false);
						this.questItem.transform.localPosition = new Vector3 (pos.transform.localPosition.x, pos.transform.localPosition.y - 120f, 0);
				}
				/// <summary>
				/// Lays out one or two visible footer buttons at fixed positions. With three
				/// buttons the positions are left as they are, and with none footerBtn is not
				/// changed here.
				/// </summary>
				void setButtonStyle (List<GameObject> goList)
				{
						if (goList.Count > 0) {
								footerBtn.gameObject.SetActive (true);
						}
						if (goList.Count == 2) {
								goList [0].gameObject.transform.localPosition = new Vector3 (-105.0f, 131.9f, 0);
								goList [1].gameObject.transform.localPosition = new Vector3 (100.0f, 131.9f, 0);
				
						} else if (goList.Count == 1) {
								goList [0].gameObject.transform.localPosition = new Vector3 (4.8f, 131.9f, 0);
						}
				}
				/// <summary>
				/// Collects the footer buttons in the order reward, ranking, log; setButtonStyle
				/// treats that order as left to right.
				/// </summary>
				private void showFooterBtn ()
				{
						List<GameObject> btnList = new List<GameObject> ();
						if (!string.IsNullOrEmpty (this.rewardListUrl)) {
								this.rewordBtn.gameObject.SetActive (true);
								btnList.Add (this.rewordBtn.gameObject);
						}
						if (this.isRanking) {
								this.rankingBtn.gameObject.SetActive (true);
								btnList.Add (this.rankingBtn.gameObject);
						}
						if (this.isShowLogBtn) {
								// The grey colour and disabled collider are undone on a later
								// reload once a viewable story exists.
								if (!isLogBtnCkicked) {
										logBtn.color = Color.grey;
										logBtn.GetComponent<BoxCollider> ().enabled = false;
								} else {
										logBtn.color = Color.white;
										logBtn.GetComponent<BoxCollider> ().enabled = true;
								}
								this.logBtn.gameObject.SetActive (true);
								btnList.Add (this.logBtn.gameObject);
						}
			
						setButtonStyle (btnList);
				}
				/// <summary>
				/// Collects story file names from the last stage back to the first, start story
				/// before end story, skipping new stages. For example, with stages A (start 5) and
				/// B (start 7, end 8), the queue is B start, B end, A start.
				/// </summary>
				public void LogBtnClicked ()
				{
						utageNames = new List<string> ();
						int count = this.stages.Count;
						for (int i = count - 1; i >= 0; i--) {
								if (!stages [i].is_new) {
										if (stages [i].m_start_story_id > 0) {
												utageNames.Add (((Game.MasterEntities.MQuestStory)Game.GlobalData.MasterData.queststoryHb [stages [i].m_start_story_id]).file_name);
										}
										if (stages [i].m_end_story_id > 0) {
												utageNames.Add (((Game.MasterEntities.MQuestStory)Game.GlobalData.MasterData.queststoryHb [stages [i].m_end_story_id]).file_name);
										}
								}
						}
						this.StartPlayScenario (string.Empty);
				}
				/// <summary>
				/// Plays the front name and registers itself as the controller's delegateFunction,
				/// so each call that comes back through it plays the next name. When the queue is
				/// empty it does nothing.
				/// </summary>
				void StartPlayScenario (string msg)
				{
						if (utageNames.Count > 0) {
								//再生開始　シナリオコントローラーの初期化
								ScenarioController.GetInstance ().delegateFunction = StartPlayScenario;
								ScenarioController.GetInstance ().LoadScenarioForScene (utageNames [0]);
								utageNames.RemoveAt (0);
								return;
						}
				}
				public void RewardBtnClicked ()
				{
						GameObject go = (GameObject)Instantiate (Resources.Load ("prefab/WebViewPresenter"));
						WebViewPresenterScript script = go.GetComponent<WebViewPresenterScript> ();
						// The page address is the base URL, then rewardListUrl, then the access
						// token, joined in that order.
						script.requestUrl = WebViewLinks.getWebViewBaseUrl () + this.rewardListUrl + WebViewLinks.getAccessToken (true);
						script.setTitleActive (LanguageJP.WEB_REWORD_TITLE);
						SceneController.GetInstance ().PushInWindowPopupAtLayer (go, Vector3.zero, new Vector3 (1, 1, 1));
				}
				public void RankingBTnClicked ()
				{
						GameObject go = Instantiate (Resources.Load ("prefab/rankingPanel")) as GameObject;
			
						go.GetComponent<RankPanel> ().SetGroupId (this.questGroupId);
						SceneController.GetInstance ().PushPrefabWithName (go, LanguageJP.RankingTitle, true);
						SceneController.GetInstance ().HideFooter (true);
				}
				/// <summary>
				/// Callback from CheckCanBattleForQuest. When unlocking, stages becomes the list of
				/// whichever group in the response contains the tapped quest id. The list is then
				/// rebuilt and the shared QuestSpecialScript refreshed before AP is checked again.
				/// The stage index still comes from the name of the cell that was tapped.
				/// </summary>
				public void APEnough (bool unlocking, object obj)
				{
						MyDebug.Log ("-------------------------APEnough");
						GameObject go = this.clickingQuest;
						if (unlocking) {
								BELUnlockQuestWithKeyResponse response = obj as BELUnlockQuestWithKeyResponse;
								specialItems = response.limited_time_quest;
								int count = specialItems.Count;
								for (int i = 0; i < count; i++) {
										if (specialItems [i].stages != null) {
												for (int j = 0; j < specialItems [i].stages.Count; j++) {
														if (specialItems [i].stages [j].m_quest_id == this.quest_id) {
																stages = specialItems [i].stages;
														}
												}
										}
								}
				
								this.ReloadData ();
								if (QuestSpecialScript.sharedScript != null) {
										QuestSpecialScript.sharedScript.Refresh (specialItems);
								}
				
								if (BattleAPCheckManager.CheckAp (null, stages [int.Parse (go.name)].BERepresentive (), null)) {
										ButtonClickHandler (go);
								}
						} else {
								if (BattleAPCheckManager.CheckAp (null, stages [int.Parse (go.name)].BERepresentive (), null)) {
										ButtonClickHandler (go);
								}
						}
				}
				/// <summary>
				/// quest_id and clickingQuest are set by isFull; later callbacks use them to find
				/// the tapped stage and the response group that holds it.
				/// </summary>
				private int quest_id;
				private GameObject clickingQuest;
				/// <summary>
				/// Removes any BELQuestSpecialLogic component left on this object before reading
				/// the result. On success it opens the guest-select page for the tapped stage
				/// first, and only then replaces stages and rebuilds the list.
				/// </summary>
				public void RequestCallBack (bool success, object obj)
				{
						BELQuestSpecialLogic singleGroup = base.gameObject.GetComponent<BELQuestSpecialLogic> ();
						if (singleGroup != null) {
								GameObject.DestroyObject (singleGroup);
						}
						if (success) {
								BELQuestSpecialResponse response = obj as BELQuestSpecialResponse;
								GameObject go = clickingQuest;
								ButtonClickHandler (go);
								specialItems = response.special_quest_groups;
								int count = specialItems.Count;
								for (int i = 0; i < count; i++) {
										for (int j = 0; j < specialItems [i].stages.Count; j++) {
												if (specialItems [i].stages [j].m_quest_id == this.quest_id) {
														stages = specialItems [i].stages;
												}
										}
								}
								this.ReloadData ();
								if (QuestSpecialScript.sharedScript != null) {
										QuestSpecialScript.sharedScript.Refresh (specialItems);
								}
						}
				}

				/// <summary>
				/// Tap handler for a cell. Locked stages with no key cost do nothing. The first
				/// test catches current stamina above the maximum that still covers a cost the
				/// maximum could not: for example, maxHp 50, hp 80 and cost 60 give the max-AP
				/// message. Otherwise, maxHp 50 and cost 60 give the normal not-enough message.
				/// </summary>
				private void isFull (GameObject go)
				{
						this.clickingQuest = go;
						BELQuestSpecialStage quest = stages [int.Parse (go.name)];
						this.quest_id = quest.m_quest_id;
						if (quest.require_quest_key_item_num > 0 || !quest.is_locked) {
								int maxHp = BEPlayerInfoManager.GetPlayerInfo (true).maxHp;
								int hp = BEPlayerInfoManager.GetPlayerInfo (true).GetActualHP ();
								int apCost = quest.BERepresentive ().masterQuest.required_stamina;
								if (hp > maxHp && hp >= apCost && apCost > maxHp) {
										SceneController.GetInstance ().ShowMessagePopup (1, LanguageJP.QuestApNotEnoughTitle, LanguageJP.QuestMaxApNotEnoughMessage);
										return;
								}
								if (maxHp < apCost) {
										SceneController.GetInstance ().ShowMessagePopup (1, LanguageJP.QuestApNotEnoughTitle, LanguageJP.QuestApNotEnoughMessage);
										return;
								}
								BattleAPCheckManager.CheckCanBattleForQuest (APEnough, quest.BERepresentive ());
						}
				}
				/// <summary>
				/// Opens the guest-select page for the cell's stage and records the active quest
				/// id. It also sets isQuestSpecial, which ViewmoveInComplete reads when the screen
				/// comes back from battle.
				/// </summary>
				public void ButtonClickHandler (GameObject go)
				{
						new CriAtomSourceCreator ().CreateSE ("SE_010001");
						SceneController.GetInstance ().ClosePopup (false);
						GameObject newPage = (GameObject)Instantiate (Resources.Load ("prefab/QuestGuestSelect"));
						newPage.name = "guestSelect";
						newPage.GetComponent<QuestGuestSelectScript> ().quest = this.stages [int.Parse (go.name)].BERepresentive ();
						newPage.GetComponent<QuestGuestSelectScript> ().stage = this.stages [int.Parse (go.name)];
						QuestInfoCacheManager.SetActiveQuestId (this.stages [int.Parse (go.name)].BERepresentive ().masterQuest.ID);
						PlayerSceneData.GetInstance ().isQuestSpecial = true;
						SceneController.GetInstance ().PushPrefabWithName (newPage, LanguageJP.QuestGuestSelect, false);

				}
				#region liftCycle
				void Start ()
				{
						// Only onMoveInStart is hooked at first; each later handler subscribes the
						// next one and unsubscribes itself.
						SceneController.GetInstance ().onMoveInStart += this.ViewMoveInStart;
				
				}
				/// <summary>
				/// Runs only for this object. If another screen is on top of the presenting stack
				/// it stops after re-subscribing. When returning from a special-quest battle, a win
				/// shows the quest result, deletes the saved world and chapter selection and clears
				/// isWin; a loss only clears the finishing flag and restores the header and footer.
				/// </summary>
				void ViewmoveInComplete (GameObject go)
				{
						if (go != this.gameObject) {
								return;
						}
						SceneController.GetInstance ().onMoveInComplete -= this.ViewmoveInComplete;
						SceneController.GetInstance ().onMoveOutStart += this.ViewMoveOutStart;
				
						if (SceneController.GetInstance ().presentingUIStack.Count > 0 && SceneController.GetInstance ().presentingUIStack [SceneController.GetInstance ().presentingUIStack.Count - 1].GetComponent<QuestSpecialSingleGroupScript> () == null) {
								return;
						}
						SceneController.GetInstance ().SetHeaderStyle (HeaderStyle.NormalStyle);
						if (PlayerSceneData.GetInstance ().isQuestSpecial && PlayerSceneData.GetInstance ().isBattleFinishing) {
								if (BattleEnemyDropManager.isWin) {
										SceneController.GetInstance ().HideHeaderAndFooter (true);
										PlayerSceneData.GetInstance ().isBattleFinishing = false;
										Main.sharedMain.RemoveLoadingView ();
										SceneController.GetInstance ().ShowCommunicationAnimation (false);
										CollectionViewWithHeaderScript.ShowQuestResult ();
										SceneController.GetInstance ().removeTitle ();
										PlayerPrefs.DeleteKey ("worldSelectedId");
										PlayerPrefs.DeleteKey ("charpterSelectedId");
										BattleEnemyDropManager.isWin = false;
								} else {
										PlayerSceneData.GetInstance ().isBattleFinishing = false;
										SceneController.GetInstance ().HideHeaderAndFooter (false);
										Main.sharedMain.RemoveLoadingView ();
								}
						}
				}
				/// <summary>
				/// A null object is treated as this screen. The handler swaps its own subscription
				/// for onMoveOutComplete.
				/// </summary>
				public void ViewMoveOutStart (GameObject go)
				{
						if (go != null && go != this.gameObject) {
								return;
						}
						SceneController.GetInstance ().onMoveOutStart -= this.ViewMoveOutStart;
						SceneController.GetInstance ().onMoveOutComplete += this.ViewMoveOutEnd;
				}
				/// <summary>
				/// Re-arms onMoveInStart so that the next move-in rebuilds the list.
				/// </summary>
				public void ViewMoveOutEnd (GameObject go)
				{
						if (go != null && go != this.gameObject) {
								return;
						}
						
						SceneController.GetInstance ().onMoveInStart += this.ViewMoveInStart;
						SceneController.GetInstance ().onMoveOutComplete -= this.ViewMoveOutEnd;
				}
				/// <summary>
				/// Every move-in of this screen rebuilds the cells, so changes to stages made while
				/// the screen was away show up here.
				/// </summary>
				public void ViewMoveInStart (GameObject go)
				{
						
						if (go != this.gameObject) {
								return;
						}
						SceneController.GetInstance ().HideHeaderAndFooter (false);
						ReloadData ();
						SceneController.GetInstance ().SetMainBackgroundImageType (MainBackGroundImageType.CommonBgWithRotate);
						SceneController.GetInstance ().onMoveInStart -= this.ViewMoveInStart;
						SceneController.GetInstance ().onMoveInComplete += this.ViewmoveInComplete;
				}
				/// <summary>
				/// Removes every handler that could still be subscribed at any point in the cycle,
				/// and restores the arc header style. It skips all of this when the controller no
				/// longer exists.
				/// </summary>
				void OnDestroy ()
				{
						if (SceneController.sharedInstance == null) {
								return;
						}
						SceneController.GetInstance ().SetHeaderStyle (HeaderStyle.ArcStyle);
						SceneController.GetInstance ().onMoveInStart -= this.ViewMoveInStart;
						SceneController.GetInstance ().onMoveOutStart -= this.ViewMoveOutStart;
						SceneController.GetInstance ().onMoveInComplete -= this.ViewmoveInComplete;
						SceneController.GetInstance ().onMoveOutComplete -= this.ViewMoveOutEnd;
				}
				#endregion
		}
}
