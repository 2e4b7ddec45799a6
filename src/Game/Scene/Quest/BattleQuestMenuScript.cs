/*
 * Runs the battle menu shown on pause, loss or win. It displays section progress, the turn, coins
 * gained and a tabbed list of monster drops, and passes the player's choice on through three
 * events. Giving up wires confirm and cancel handlers in ClickedQuit. Quitting records how much
 * each friend was used, resets the round counter and dims the scene, after which dimDownNow
 * removes battle components and raises sendBackToQuest. After a loss, continuing raises
 * sendBattleContinueOnClick when the player's coin covers the continue price; otherwise a payment
 * panel leads into the shop and back through OnShopClose. On a win, ShowWin plays the clear
 * effect, and a nearly invisible backdrop fades to black on a tap or a short timer, then raises
 * sendBattleWinOnClick.
 */
using UnityEngine;
using Game.GlobalData;
using TextFormatter = Game.Scene.Common.TextFormatter;
using CriAtomSourceCreator = Game.Scene.Common.CriAtomSourceCreator;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using System;
using Holoville.HOTween;
using Game.Scene.Common;
using Game.Scene.Shop;
using BattleResponse = Game.Api.Model.BattleResponse;
using Game.Language;

namespace Game.Scene.Quest
{
  	/// <summary>
  	/// CloseMenu destroys the whole game object, so the state held in these fields lasts for one
  	/// showing only.
  	/// </summary>
  	public class BattleQuestMenuScript : MonoBehaviour {

		//when the user clicks winOnlick
		public delegate void SendBattleWinOnClick();
		//when the user clicks continueOnclick
		public delegate void SendBattleContinueOnClick();
		//when the user clicks quitOnclick
		public delegate void SendBackToQuest();
		/// <summary>
		/// Each event is invoked directly with no null check, so a handler must be subscribed
		/// before the matching path runs.
		/// </summary>
		public event SendBattleWinOnClick sendBattleWinOnClick;
		public event SendBattleContinueOnClick sendBattleContinueOnClick;
		public event SendBackToQuest sendBackToQuest;
			
		public GameObject top;
		public GameObject paymentConfirmPanel;
		// the text display of current battle progress
		public UILabel battleProgressLabel;
		//current turn
		public UILabel battleTurnLabel;
		//add up progeress text
		public UILabel progressLable;
		//current battle progress bars
		public UISlider battleProgressSlider;
		//the money get while progressing the game
		public UILabel moneyLabel;

		public UIScrollView mScrollView;
		public UIGrid grid;
		public UILabel continueRequiredMoney;
		public UILabel continueGainedMoney;
		public UILabel PaymentMoneyLabel;

		public GameObject Progress;
		public GameObject itemListFrame;
		public GameObject menuButtons;
		public GameObject continuePanel;
		public GameObject battleGiveUpPop;
		public UILabel progressTotal;
		
		/// <summary>
		/// Set true by ShowLose, showDontContinue and ShowWin, and back to false only in CloseMenu.
		/// </summary>
		public bool isShow = false;

		public GameObject thumb;

		//buttons displayed on the quest item list frame	
		private UISprite btnCard;
		private UISprite btnItem;
		private UISprite btnWeapon;
		//quest clear picture
		private GameObject questClear;
		
		[HideInInspector]
		public List<BattleResponse.Battle.BattleQuestBattleMonsterDrop> droppedItemList;//after battle,the monster will drop cards,weapons or items

		//buttons displayed on give up pop up window
		private GameObject btnCancel;
		private GameObject btnConfirm;
		//if user loses
		public bool isLose = false;
			
		/// <summary>
		/// Created once, on the first win-effect removal, and reused after that; timeUpHandle also
		/// checks it before firing the click path.
		/// </summary>
		private GameObject popupBg = null;
		//time that the bg displayed
		private bool startTime  = false;
		/// <summary>
		/// Sums the drop manager's timer ticks after the win backdrop appears;
		/// PopupBgOnClickHandler resets it to zero.
		/// </summary>
		private float timeNum = 0;

		/// <summary>
		/// Rows currently in the grid. Start creates the list; every tab switch destroys and
		/// refills it; it is also handed to GALDETRAGrid.MChildren.
		/// </summary>
		private List<GameObject> ItemsList;
		
		//buttons texture names
		private string listTab = "list_tab";
		/// <summary>
		/// The selected tab gets this sprite and the other two get listTab.
		/// </summary>
		private string listTabHover = "list_tab_hover";

		//在bg打开的情况下，不允许跳转
		public bool isON = false;
		/// <summary>
		/// Looked up by name in LaterHide and cached; OnShopClose reuses these, so it depends on
		/// LaterHide having run first.
		/// </summary>
		private GameObject battlePanel;
		private GameObject logPanel;
		//check if the user clicks pause button
		public bool isPopup = false;

		/// <summary>
		/// Each call adds both handlers with +=. Cancel and Quit remove both, so every open should
		/// be matched by one of them to keep a single handler per button.
		/// </summary>
		public void ClickedQuit()
		{
			isPopup = true;
			btnCancel = battleGiveUpPop.transform.FindChild("btnCancel").gameObject;
			btnConfirm = battleGiveUpPop.transform.FindChild("btnConfirm").gameObject;
			UIEventListener.Get(btnCancel).onClick += CancelOnClickHandler;
			UIEventListener.Get(btnConfirm).onClick += QuitOnClickHandler;
			
			// battleFailedStatus is 1 when the battle was already lost and 0 otherwise.
			if(isLose)
				BattleEnemyDropManager.battleFailedStatus = 1;
			else
				BattleEnemyDropManager.battleFailedStatus = 0;

			// Hides every other section so only the give-up pop-up shows; CancelOnClickHandler
			// puts them back.
			Progress.SetActive(false);
			itemListFrame.SetActive(false);
			menuButtons.SetActive(false);
			continuePanel.SetActive(false);
			battleGiveUpPop.SetActive(true);
		}
		
		/**
		**default isShow is false
		**/
		private void CloseMenu()
		{
			// Start set this flag true, so closing has to clear it again.
			BattleDebugManager.GetInstance().isDetailShow = false;//需要重置flag，结束debug模式
			isShow = false;
			// Unity defers Destroy to the end of the frame, so code after a CloseMenu call in the
			// same method (resume, continue, dimDownNow) still runs.
			Destroy(this.gameObject);
		}

		/**
		**save the battle, and return to quest UI
		**/
		public void ClickedResume()
		{
			CloseMenu();
			
			// Needs a scene object named "Battle". Its pause manager, if present, is resumed and
			// then removed as a component.
			BattlePauseManager battlePauseManager = GameObject.Find ("Battle").GetComponent<BattlePauseManager> ();
			if (battlePauseManager != null) {
				battlePauseManager.Resume ();
				Destroy (battlePauseManager);
			}
			isON = false;
		}

		/**
		** if the user choose to continue an fail battle
		** return back to it
		**/
		public void ClickedContinue ()
		{
			//if the user is short of money
			if (Game.GlobalData.BattleData.battleResponsData.player.player.coin 
			    < Game.GlobalData.BattleData.battleResponsData.param.m_ap_recovery_continue_shop.quest_continue_price) {
							//hide the top part
							top.SetActive(false);
							//show the payment panel
							paymentConfirmPanel.SetActive(true);
							// The payment panel shows the coin the player holds now.
							PaymentMoneyLabel.text = Game.GlobalData.BattleData.battleResponsData.player.player.coin + "";
			} else {		
					// Reached when coin is at least the price: with coin 5 and price 5 the strict
					// less-than test fails, so the menu closes and the continue event fires.
					CloseMenu();
					//send battle lost or win msg to battle process manager script
					sendBattleContinueOnClick();
					// Clears both the local and the global lose flags so later menus and battle
					// code do not start out in the lost state.
					isLose = false;
					BattleState.battleIsLosed = false;

					// The leader's continue voice line plays only when a voice asset with a
					// non-empty resource name is found.
					BattleVoiceAsset battleVoiceAsset = BattleDataManager.BattleLeader.GetComponent<BattleVoiceAsset>() as BattleVoiceAsset;
					if (battleVoiceAsset != null && !string.IsNullOrEmpty (battleVoiceAsset.characterVoiceResourceName)) {
						battleVoiceAsset.Play (battleVoiceAsset.characterVoiceResourceName.ToLower () + "_bat_0012", "VO_" + battleVoiceAsset.characterVoiceResourceName + "_bat");
					}
			}
		}

		public void CancelOnClickHandler(GameObject go)
		{
			
			// Cleared before the early return, so the pause flag resets even when the sections are
			// left as they are.
			isPopup = false;

			//防止进入昏迷界面，立即弹出
			if(Progress == null || Progress.activeSelf)
				return;

			// Removing both handlers here means the next ClickedQuit, which adds them again, still
			// leaves one handler per button.
			UIEventListener.Get (btnCancel).onClick -= CancelOnClickHandler;
			UIEventListener.Get (btnConfirm).onClick -= QuitOnClickHandler;

			Progress.SetActive(true);
			itemListFrame.SetActive(true);
			
			// A lost battle gets the continue panel back instead of the normal menu buttons.
			if(!isLose)					menuButtons.SetActive(true);
			else							continuePanel.SetActive(true);
			
			battleGiveUpPop.SetActive(false);
		}
		
		/// <summary>
		/// Takes the same exit as giving up, but without resuming or removing the pause manager.
		/// </summary>
		public void DontContinueBtnClick()
		{
			BattleDataManager.hasQuit = true;
			returnToQuestSelect();
		}

		/// <summary>
		/// Called by SceneController once the dim ends. All tweens are killed first, then the
		/// battle controller, animation, escape manager and effect manager are removed; the return
		/// event is raised and the menu closes last.
		/// </summary>
		public void dimDownNow()
		{

			//所要做的工作均结束，可以安全的返回到上一个场景了  注意，需要在返回之后，防止调用BattleProcessAnimation以及BattleProcessManager的方法，否则必然报错
			HOTween.Kill();


			// The "Battle" object must still exist at this point, since the result is used without
			// a null check.
			GameObject.Find ("Battle").GetComponent<BattleProcessManager> ().DestroyBattleController();
			Destroy (GameObject.Find ("Battle").GetComponent<BattleProcessAnimation> ());//大招技能需要立即停止下来

			BattleEscapeManager escapeManager = GameObject.Find ("Battle").GetComponent<BattleEscapeManager> ();
			if(escapeManager)
				Destroy(escapeManager);

			Destroy(EffectManager.Instance);
			// Raised before CloseMenu; because Destroy is deferred, both happen within this frame.
			sendBackToQuest();
			CloseMenu ();
		}

		/// <summary>
		/// 重用角色计数  更新玩家battle total profile
		/// </summary>
		private void returnToQuestSelect()
		{
			//更新玩家profile
			for(int i = 0;i < BattleDataManager.GetInstance().FriendsList.Count;i++)
			{
				// For each friend the attack count is reported by type: Friend and Hero each use
				// their own call, and any other type is treated as an NPC and also passes its id.
				if(BattleDataManager.GetInstance().FriendsList[i].battlePropertyObject.friendType == FriendType.Friend)
				{
					BattleEnemyDropManager.UsedFriendCharacterForTime(BattleDataManager.GetInstance().FriendsList[i].attackCount);
				}
				else if(BattleDataManager.GetInstance().FriendsList[i].battlePropertyObject.friendType == FriendType.Hero)
				{
					BattleEnemyDropManager.UsedHeroCharacterForTime(BattleDataManager.GetInstance().FriendsList[i].attackCount);
				}
				else
				{
					BattleEnemyDropManager.UsedNPCCharacterForTime(BattleDataManager.GetInstance().FriendsList[i].battlePropertyObject.id,BattleDataManager.GetInstance().FriendsList[i].attackCount);
				}
			}
			
			//当结束当前回合的角色列表后，重设回合数
			BattleFightingReferee.currentOfRound = 1;

			//return back to quest select scene
			SceneController.GetInstance().onDimDownFinished = dimDownNow;
			SceneController.GetInstance ().DimDownTheScene();
		}

		/// <summary>
		/// Removes the pop-up handlers and hides this object instead of destroying it; dimDownNow
		/// destroys it later through CloseMenu.
		/// </summary>
		private void QuitOnClickHandler(GameObject go)
		{
			UIEventListener.Get (btnCancel).onClick -= CancelOnClickHandler;
			UIEventListener.Get (btnConfirm).onClick -= QuitOnClickHandler;

			//隐藏当前面板
			gameObject.SetActive(false);
			// Resumes and removes the pause manager, the same way ClickedResume does.
			BattlePauseManager battlePauseManager = GameObject.Find ("Battle").GetComponent<BattlePauseManager> ();
			if (battlePauseManager != null) {
				battlePauseManager.Resume ();
				Destroy (battlePauseManager);
			}

			// Marks the battle as quit and clears the reinforce flag before the exit path records
			// usage and dims.
			BattleDataManager.hasQuit = true;
			BattleEnemyDropManager.isReinforce = false;
			returnToQuestSelect();
		}

		/// <summary>
		/// Creates the lose voice.
		/// </summary>
		private void CreateLoseVoice()
		{
			// Plays the leader's loss voice clip only when a voice asset with a non-empty resource
			// name is present.
			BattleVoiceAsset battleVoiceAsset = BattleDataManager.BattleLeader.GetComponent<BattleVoiceAsset>() as BattleVoiceAsset;
			if (battleVoiceAsset != null && !string.IsNullOrEmpty (battleVoiceAsset.characterVoiceResourceName)) {
				battleVoiceAsset.Play(battleVoiceAsset.characterVoiceResourceName.ToLower() + "_bat_0013", "VO_" + battleVoiceAsset.characterVoiceResourceName + "_bat");
			}
		}

		/// <summary>
		/// Runs once per instance. It turns on debug detail (CloseMenu turns it off), resets the
		/// scroll view, fills the weapon tab and writes the progress labels.
		/// </summary>
		void Start () 
		{
			BattleDebugManager.GetInstance().isDetailShow = true;
			ResetScrollViewPosition();
			ItemsList = new List<GameObject>();

			int addingCoins = 0;
			BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(false) as BEPlayerInfo;

			// The required-money label shows the continue price with comma grouping and a fixed
			// counter suffix.
			continuePanel.transform.FindChild("requiredMoney").gameObject.GetComponent<UILabel>().text = TextFormatter.CommaSeperatedNumberFromInt(BattleData.battleResponsData.param.m_ap_recovery_continue_shop.quest_continue_price) + "個";	

			// The drop data is prepared before the weapon drops and the coin total are read from
			// it.
			BattleEnemyDropManager.PrepareDropList();
			// The weapon tab is the one filled first.
			droppedItemList = BattleEnemyDropManager.GetDropsByType(Constants.DropType.Weapon);
			addingCoins = BattleEnemyDropManager.addingCoin;

			if(droppedItemList != null){
				foreach(BattleResponse.Battle.BattleQuestBattleMonsterDrop m in droppedItemList)
				{
					// Each drop becomes one prefab row on layer 12, parented to the grid at scale
					// 0.9 and zero local position; the grid lays the rows out afterwards.
					GameObject gameObject = (GameObject)GameObject.Instantiate(Resources.Load("prefab/BattleQuestResultItem"));
					gameObject.layer = 12;
					gameObject.name = string.Format("dropItem");
					gameObject.transform.parent = grid.transform;
					gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
					gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
					Game.Scene.QuestResult.BattleQuestReultItem item = gameObject.GetComponent<Game.Scene.QuestResult.BattleQuestReultItem>();
					item.SetDropItem(m);
					item.itemNumber.text = m.amount.ToString();
					ItemsList.Add(gameObject);
				}
				// repositionNow makes the NGUI grid arrange its children on its next update
				// instead of at once.
				grid.repositionNow = true;

				grid.GetComponent<GALDETRAGrid> ().MChildren = ItemsList;
			}

			moneyLabel.text = addingCoins.ToString();
			battleTurnLabel.text = "TURN " + BattleFightingReferee.currentOfRound;
			// the progress bar shows 0-1, so the current section is divided by the total of sections
			battleProgressLabel.text = "[d5dd7a]" + (BattleDataManager.GetInstance().CurrentOfSection+1) + "[d5dd7a]";
			progressTotal.text = "   / " + (BattleDataManager.GetInstance().TotalOfSection);
			// Worked example: CurrentOfSection 1 (zero-based) and TotalOfSection 4 give the label
			// "2", the total " / 4" and a slider value of 2/4 = 0.5.
			battleProgressSlider.value = (BattleDataManager.GetInstance().CurrentOfSection+1)*1.0f/BattleDataManager.GetInstance().TotalOfSection;

			// Used only when the inspector left the field unset; the lookup is by scene name.
			if(thumb == null)
			{
				thumb = GameObject.Find ("thumb");
			}

			if(thumb != null)
			{
				//on the last section the thumb is hidden
				if(BattleDataManager.GetInstance().CurrentOfSection + 1 == BattleDataManager.GetInstance().TotalOfSection)
				{
					// For example, CurrentOfSection 3 with TotalOfSection 4 gives 3+1 == 4, so the
					// thumb hides on the final section.
					thumb.SetActive(false);
				}else{
					progressLable.text = (BattleDataManager.GetInstance().CurrentOfSection + 1 ).ToString();
					thumb.SetActive(true);
				}
				
				//here we need to change the images of these three buttons
				btnCard = GameObject.Find ("btnCard").GetComponent<UISprite>();
				btnItem = GameObject.Find ("btnItem").GetComponent<UISprite>() as UISprite;
				btnWeapon = GameObject.Find ("btnWeapon").GetComponent<UISprite>() as UISprite;
				//the top three buttons find gameObject and add listener
				UIEventListener.Get(btnCard.gameObject).onClick = btnCardClicked;
				UIEventListener.Get(btnItem.gameObject).onClick = btnItemClicked;
				UIEventListener.Get(btnWeapon.gameObject).onClick = btnWeaponClicked;
			}
		}

		/// <summary>
		/// Rebuilds the grid for one drop type. Old rows are destroyed and the list cleared, rows
		/// are created for the new drops, and the scroll view goes back to its start.
		/// </summary>
		private void AddGoodsToGrid(Constants.DropType type)
		{
			droppedItemList = BattleEnemyDropManager.GetDropsByType(type);
			
			// Destroy is deferred, so the old rows stay until the frame ends while the list itself
			// empties right away.
			foreach(var i in ItemsList)
				Destroy(i);
			ItemsList.Clear();
			
			if(droppedItemList != null){
				foreach(BattleResponse.Battle.BattleQuestBattleMonsterDrop m in droppedItemList)
				{
					GameObject gameObject = (GameObject)GameObject.Instantiate(Resources.Load("prefab/BattleQuestResultItem"));
					gameObject.layer = 12;
					gameObject.name = string.Format("dropItem");
					gameObject.transform.parent = grid.transform;
					gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
					gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
					Game.Scene.QuestResult.BattleQuestReultItem item = gameObject.GetComponent<Game.Scene.QuestResult.BattleQuestReultItem>();
					item.SetDropItem(m);
					item.itemNumber.text = m.amount.ToString();
					ItemsList.Add(gameObject);
				}
				grid.repositionNow = true;
				
				float cliperHeight = mScrollView.panel.height;//cliper height
				float itemListHeight = grid.cellHeight * droppedItemList.Count;//item list height
				Transform scrollBar = GameObject.Find ("ItemListFrame").transform.FindChild("scrollBar");

				grid.GetComponent<GALDETRAGrid> ().MChildren = ItemsList;
			}

			// Runs even when there are no drops of this type, so the empty view also starts at the
			// origin.
			ResetScrollViewPosition();
		}
		
		/// <summary>
		/// Zeroes the panel's position and clip offset, then lets the scroll view recompute its
		/// bounds from that origin.
		/// </summary>
		private void ResetScrollViewPosition()
		{
			mScrollView.transform.localPosition = Vector3.zero;
			mScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			mScrollView.ResetPosition();
		}
		
		/// <summary>
		/// The three tab handlers differ only in which tab they mark. The chosen tab gets the hover
		/// sprite and highlight color, the others get the plain sprite and white, and then the grid
		/// is refilled with that drop type.
		/// </summary>
		private void btnCardClicked(GameObject button)
		{
			btnCard.spriteName = listTabHover;
			btnItem.spriteName = listTab;
			btnWeapon.spriteName = listTab;
			//change color
			btnCard.gameObject.GetComponentInChildren<UILabel>().color = new Color(0f, 251f, 236f);
			btnItem.gameObject.GetComponentInChildren<UILabel>().color = new Color(255f, 255f, 255f);
			btnWeapon.gameObject.GetComponentInChildren<UILabel>().color = new Color(255f, 255f, 255f);
			AddGoodsToGrid(Constants.DropType.Card);
		}
		
		/// <summary>
		/// Same as btnCardClicked, but marks the item tab and lists item drops.
		/// </summary>
		private void btnItemClicked(GameObject button)
		{
			btnCard.spriteName = listTab;
			btnItem.spriteName = listTabHover;
			btnWeapon.spriteName = listTab;
			
			btnCard.gameObject.GetComponentInChildren<UILabel>().color = new Color(255f, 255f, 255f);
			btnItem.gameObject.GetComponentInChildren<UILabel>().color = new Color(0f, 251f, 236f);
			btnWeapon.gameObject.GetComponentInChildren<UILabel>().color = new Color(255f, 255f, 255f);
			AddGoodsToGrid(Constants.DropType.Item);
		}
		
		/// <summary>
		/// Same as btnCardClicked, but marks the weapon tab and lists weapon drops.
		/// </summary>
		private void btnWeaponClicked(GameObject button)
		{
			btnCard.spriteName = listTab;
			btnItem.spriteName = listTab;
			btnWeapon.spriteName = listTabHover;

			btnCard.gameObject.GetComponentInChildren<UILabel>().color = new Color(255f, 255f, 255f);
			btnItem.gameObject.GetComponentInChildren<UILabel>().color = new Color(255f, 255f, 255f);
			btnWeapon.gameObject.GetComponentInChildren<UILabel>().color = new Color(0f, 251f, 236f);
			AddGoodsToGrid(Constants.DropType.Weapon);
		}

		/// <summary>
		/// Switches to the loss layout: the continue section and the drop list show, while the
		/// normal buttons and the no-continue section hide. It also sets both lose flags.
		/// </summary>
		public void ShowLose () 
		{
			isShow = true;
			top.transform.FindChild("Buttons").gameObject.SetActive(false);
			top.transform.FindChild("Continue").gameObject.SetActive(true);
			top.transform.FindChild ("DotContinue").gameObject.SetActive (false);
			top.transform.FindChild("ItemListFrame").gameObject.SetActive(true);//lose also display item list

			BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(false) as BEPlayerInfo;
			// This coin value comes from the player info; OnShopClose later refreshes the label
			// from the battle response instead.
			continueGainedMoney.text = playerInfo.coin.ToString();

			isLose = true;
			BattleState.battleIsLosed = true;
		}

		/// <summary>
		/// The no-continue layout hides every section except DotContinue and marks the battle as
		/// lost.
		/// </summary>
		public void showDontContinue()
		{
			isShow = true;
			top.transform.FindChild("ItemListFrame").gameObject.SetActive(false);
			top.transform.FindChild("Buttons").gameObject.SetActive(false);
			top.transform.FindChild("Continue").gameObject.SetActive(false);
			top.transform.FindChild("Progress").gameObject.SetActive(false);
			top.transform.FindChild("buttonGroup").gameObject.SetActive(false);
			top.transform.FindChild ("DotContinue").gameObject.SetActive (true);

			isLose = true;
			BattleState.battleIsLosed = true;
		}

		/// <summary>
		/// A coroutine that hides the menu, waits three seconds, then plays the clear jingle and
		/// effect, a victory voice line and every friend's win animation.
		/// </summary>
		public IEnumerator ShowWin () 
		{
			isShow = true;
			gameObject.SetActive(false);

			//wait for dead monster to hide
			yield return new WaitForSeconds(3f);
			new CriAtomSourceCreator().CreateJINGLE("JIN_QUEST_CLEAR",false,true);	//play winning jingle
			// The clear effect is placed at a fixed position under UIContainer.
			questClear = InstantiateUtil.InstantiateObject("questClear","prefab/uniswf",new Vector3(-320f,540f,0f),Vector3.one,GameObject.Find("UIContainer").transform,false);		//show win quest
			questClear.layer = 8;
			UniswfMovieClip questClearUniSWF = questClear.AddComponent<UniswfMovieClip>();
			// When the clip signals removal, RemoveUniSwfEffectHandler sets up the backdrop that
			// ends the quest.
			questClearUniSWF.sendRemoveUniSwfEffect += this.RemoveUniSwfEffectHandler;
			questClearUniSWF.Create("BattleUI.swf:quest_clear",true,true,false,true);
			BattleVoiceAsset battleVoiceAsset;
			// Under player control the leader speaks; otherwise a random friend does. Random.Range
			// with int bounds excludes the max, so the index runs from 0 to Count-1.
			if (BattleDataManager.BattleLeader.playerStatus == PlayerStatus.PlayerControl) {
				battleVoiceAsset = BattleDataManager.BattleLeader.GetComponent<BattleVoiceAsset> ();
			} else {
				battleVoiceAsset = BattleDataManager.GetInstance ().FriendsList [UnityEngine.Random.Range (0, BattleDataManager.GetInstance ().FriendsList.Count)].GetComponent<BattleVoiceAsset> ();
			}
			if (battleVoiceAsset != null && !string.IsNullOrEmpty (battleVoiceAsset.characterVoiceResourceName)) {
				// The last quest of a chapter uses a different voice clip suffix from other
				// quests.
				if (Game.GlobalData.BattleData.battleResponsData.battleQuest.is_chapter_last_quest) {
					battleVoiceAsset.Play (battleVoiceAsset.characterVoiceResourceName.ToLower () + "_bat_0010", "VO_" + battleVoiceAsset.characterVoiceResourceName + "_bat");
				} else {
					battleVoiceAsset.Play (battleVoiceAsset.characterVoiceResourceName.ToLower () + "_bat_0009", "VO_" + battleVoiceAsset.characterVoiceResourceName + "_bat");
				}
			}

			//set friends to win action
			foreach(var friend in BattleDataManager.GetInstance().FriendsList)
			{
				friend.SetWinAnimation();
			}
		}
		
		/// <summary>
		/// Removes the UniSW fefect handler.
		/// </summary>
		/// <param name="uniswfMovieClip">Uniswf movie clip.</param>
		private void RemoveUniSwfEffectHandler(UniswfMovieClip uniswfMovieClip)
		{
			// Pauses the BGM, unsubscribes from the clip, and builds or reuses a backdrop under
			// UICamera whose near-zero alpha still lets it catch taps.
			new CriAtomSourceCreator().PauseBGM(true);
			uniswfMovieClip.sendRemoveUniSwfEffect-=this.RemoveUniSwfEffectHandler;
			if(popupBg == null)
				popupBg = InstantiateUtil.InstantiateObject("PopupBgQuestMenu","prefab/PopupBg",Vector3.zero,Vector3.one,GameObject.Find("UICamera").transform,false);
			
			popupBg.layer = 12;
			//** make bg nearly transparent
			popupBg.GetComponent<UISprite>().alpha = 0.01f;
			UIEventListener.Get(popupBg).onClick+= PopupBgOnClickHandler;
			// From here on, a tap or the accumulated timer both lead into PopupBgOnClickHandler.
			BattleEnemyDropManager.getTimer ().timeUp += this.timeUpHandle;
		}
		
		/// <summary>
		/// Popups the bg on click handler.
		/// </summary>
		/// <param name="go">Go.</param>
		private void PopupBgOnClickHandler(GameObject go)
		{
			// Both the tap path and the timer path come through here. Unsubscribing from the timer
			// and the click first makes the fade start only once.
			BattleEnemyDropManager.getTimer ().timeUp -= this.timeUpHandle;
			startTime = false;
			timeNum = 0;
			UIEventListener.Get(go).onClick-= this.PopupBgOnClickHandler;
			UISprite bg = go.GetComponent<UISprite>();
			// Depth 300 puts the backdrop above widgets of lower depth in its panel while it fades
			// to opaque black over one second.
			bg.depth = 300;
			// color chaneg complete, trigger winOnClited(SendBattleWinOnClick)
			HOTween.To (bg,1f, new TweenParms ().Prop ("color", new Color (0f, 0f, 0f, 1f)).OnComplete (colorChangeComplete));
		}

		//change complete, end the quest
		private void colorChangeComplete(){
				// Runs when the fade tween completes and hands the win result to the subscriber.
				sendBattleWinOnClick();
		}
		
		/// <summary>
		/// Scenario the return.
		/// </summary>
		/// <param name="messages">Messages.</param>
		private void ScenarioReturn(string messages)
		{
		}
		
		/// <summary>
		/// Updates the timer.
		/// </summary>
		private void  timeUpHandle( float num){
			
			// Example: with ticks of 0.2, the total reaches 0.4 on the second tick, passes 0.3,
			// and the backdrop is treated as clicked.
			timeNum += num;
			if (timeNum > 0.3f && popupBg != null) {
				PopupBgOnClickHandler(popupBg);	
			}
		}

		/// <summary>
		/// Raises the payment confirm event.
		/// </summary>
		public void OnPaymentConfirm()
		{
			//do not allow BMG play in the shop 
			SceneController.GetInstance().setCanChangeBMG(false);

			//hide BattleScene
			Invoke("LaterHide",0.5f);

			// BGM changes are blocked and the battle UI hides after 0.5 seconds. The product list
			// is fetched asynchronously; the callback builds a purchase list that notifies this
			// object and registers it as a popup with the BattleUIContainer parent it was pushed
			// under.
			PaymentLogicManager.Instance().GetAllProduction(delegate(List<PaymentModel> payments){
				GameObject purchaseList = (GameObject)GameObject.Instantiate(Resources.Load("prefab/upgradePurchaseList_battle"));
				UpgradePurchaseList purchaseListScript = purchaseList.GetComponent<UpgradePurchaseList>();
				purchaseListScript.notify = this.gameObject;
				purchaseListScript.setList(payments);
				SceneController.GetInstance().PushPrefabWithName(purchaseList,"upgradePurchaseList",false);
				purchaseList.transform.localPosition = new Vector3(1000,0,0);
				purchaseList.transform.localScale = Vector3.one;

				purchaseList.transform.parent.GetComponent<BattleUIContainer>().ResetBaseDepth();
				purchaseList.transform.parent.GetComponent<BattleUIContainer>().AddPopup(purchaseList);
			});
		}

		/// <summary>
		/// Lateres the hide.
		/// </summary>
		private void LaterHide()
		{
			// Hides the payment panel, this menu, and the battle and log panels, looking each
			// panel up by name once.
			paymentConfirmPanel.SetActive(false);
			this.gameObject.SetActive(false);

			if(battlePanel == null)
				battlePanel = GameObject.Find("battlePanel");
			if(logPanel == null)
				logPanel = GameObject.Find("LogPanel");
			battlePanel.SetActive(false);
			logPanel.SetActive(false);
		}
		
		/// <summary>
		/// Raises the payment cancle event.
		/// </summary>
		public void OnPaymentCancle()
		{
			top.SetActive(true);
			paymentConfirmPanel.SetActive(false);
		}
		
		/// <summary>
		/// Raises the shop close event.
		/// </summary>
		public void OnShopClose()
		{
			// Reverses LaterHide, refreshes the coin shown on the continue panel, and allows BGM
			// changes again.
			this.gameObject.SetActive(true);
			battlePanel.SetActive(true);
			logPanel.SetActive(true);
			
			top.SetActive(true);
			
			continueGainedMoney.text = BattleData.battleResponsData.player.player.coin.ToString();

			SceneController.GetInstance().setCanChangeBMG(true);
		}
	
		public void onClickPaymentItemsBtn(){
			// Opens a description popup with the payment-items text after resetting the battle
			// container's depth.
			GameObject textPopGo = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPopBattle"));
			TextDecriptionPop tdp = textPopGo.GetComponent<TextDecriptionPop>();
			tdp.descriptStr = LanguageJP.ShopPurchase_PaymentItems_Description_Body_android;
			tdp.titleStr = LanguageJP.ShopPurchase_PaymentItemsBtn_Second_Title;
			((GameObject.FindObjectOfType(typeof(BattleUIContainer))) as BattleUIContainer).ResetDepth();
			SceneController.GetInstance().PushInWindowPopup(textPopGo,new Vector3(0,0,0),new Vector3(1,1,1),null,false);
			SceneController.GetInstance().SetSelectdViewVisible(true);
		}
		
		public void onClickTransactionItemsBtn(){
			// Same as onClickPaymentItemsBtn, but with the transaction-items title and body.
			GameObject textPopGo = (GameObject)GameObject.Instantiate(Resources.Load("prefab/textDescriptionPopBattle"));
			TextDecriptionPop tdp = textPopGo.GetComponent<TextDecriptionPop>();
			tdp.descriptStr = LanguageJP.ShopPurchase_TransactionItems_Description_Body_android;
			tdp.titleStr = LanguageJP.ShopPurchase_TransactionItemsBtn_Second_Title;
			((GameObject.FindObjectOfType(typeof(BattleUIContainer))) as BattleUIContainer).ResetDepth();
			SceneController.GetInstance().PushInWindowPopup(textPopGo,new Vector3(0,0,0),new Vector3(1,1,1),null,false);
			SceneController.GetInstance().SetSelectdViewVisible(true);
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update()
		{
		}
  }
}
