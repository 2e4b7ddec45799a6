/*
 * Shows the party-and-item screen before a quest starts, where the player pages through their
 * saved parties and starts the battle with the chosen party and a friend. Start fills the quest
 * labels, builds the page dots and party pages (RefreshUnitParty), the friend panel and the dish
 * slots (CreateList), then subscribes to SceneController events. Paging keeps two things in step:
 * targetPos, the scroll view's x-position goal, and currentNum, a zero-or-negative page number
 * whose absolute value indexes partyList. Update eases the view toward targetPos and then
 * recomputes currentNum. The start button checks party cost, then launches a BELBattleStartLogic
 * whose success callback runs ReduceHP, GoToBattleScene and BattleNow in that order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game.Api.Model.Awake;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scene.Common;
using Game.Scene.Materials;
using Game.Scene.Shop;
using Game.Scene.Unit;
using Game.Scene.Tutorial;
using Game.Scene.Quest;
using Game.Language;

namespace Game.Scene.Quest
{
	public class QuestPartyItemSelectScript : MoveAble
	{
		/// <summary>
		/// Width in local units of one party page; page i sits at x = i * DISTANCE, and every
		/// scroll step moves targetPos by this amount.
		/// </summary>
		private const int DISTANCE = 640;
		public static QuestPartyItemSelectScript sharedInstance = null;

		public UILabel questDesc;
		public UILabel conditionTile;
		public UISprite elemental1;
		public UISprite elemental2;
		public UISprite elemental3;
		public UILabel battleNumber;
		public UILabel opNumber;
		public UILabel partyOrder;

		public GameObject characterGrid;
		public GameObject equipmentGrid;
		public GameObject leftButton;
		public GameObject rightButton;
		public GameObject dotContainer;
		public GameObject titleBG;

		public GameObject elementalBG;
		public GameObject elementalAllBG;
		public GameObject mLeaderSkill;
		public GameObject gLeaderSkill;
		public GameObject notFriendObj;

		public UISprite questButton;

		/// <summary>
		/// Zero or negative: RefreshUnitParty sets it to -player.partyIndex and Update keeps it in
		/// (-numOfFaceContainer, 0], so Math.Abs(currentNum) is the party index used everywhere.
		/// </summary>
		private int currentNum = 0;
		/// <summary>
		/// Starts at 5 but RefreshUnitParty replaces it with the number of parties returned for the
		/// player.
		/// </summary>
		private int numOfFaceContainer = 5; //パーティ数
		private int numOfQuestPartyItemSelectEquipmentIcon = 8;  //表示する装備数
		private UnityEngine.GameObject[] dotArray; //ドット
		private bool dotRecreated = true;
		private float xpos = 0;
		private float ypos = 0;
		private GameObject button;	//決定ボタン
		private UIScrollView list;	//特殊クエストのキャラ一覧
		private List<GameObject> itemList = new List<GameObject>();	//装備アイテムリスト

		private List<List<BEPlayerCharacterInfo>> partyList;	//パーティ情報リスト
		/// <summary>
		/// Goal x-position of the scroll view; drags and arrow clicks shift it by one page and
		/// Update animates toward it.
		/// </summary>
		private Vector3 targetPos = Vector3.zero;	//移動前座標
		[HideInInspector] public BEQuest quest;	//クエスト情報
		[HideInInspector] public BEFriendInfo friendInfo;	//特殊クエスト
		[HideInInspector] public BELQuestSpecialStage stage;

		/// <summary>
		/// Player HP recorded at the moment the battle request is sent, read back in ReduceHP.
		/// </summary>
		private int deltaHPPoint;
		private List<GameObject> unitGameObjectList;
		private int time = 0;

		public QuestPartyItemSelectScript()
		{
			sharedInstance = this;
		}

		/// <summary>
		/// Returns whatever instance the constructor, Awake or the last GetInstance call stored;
		/// OnDestroy clears it.
		/// </summary>
		public static QuestPartyItemSelectScript GetInstance()
		{
			if (sharedInstance == null)
			{
				sharedInstance = new QuestPartyItemSelectScript();
			}
			return sharedInstance;
		}
		
		void Awake()
		{
			QuestPartyItemSelectScript.sharedInstance = this;

			// Guarded so the shake effect is added to the start button only once, even if Awake
			// runs again on the same object.
			if(questButton.gameObject.GetComponent<LightShakeEffect>() == null)
			{
				questButton.gameObject.AddComponent<LightShakeEffect>().Init(0.04f, LightShakeEffect.AnimType.X, 1f , 0.3f , false, 8f, 10000000);
			}
		}

		private Vector3 direction;
		private bool isMove = false;
		void Update()
		{
			// isMove is set by OnDragFinishedHandler and ArrowButtonClickHandler, and both ignore
			// input while it is true, so a page change cannot start mid-animation.
			if(isMove)
			{
				Vector3 cpos = list.transform.localPosition;

				// Once within 10 units of the goal the view snaps to it, so the easing never has
				// to converge exactly.
				if(Mathf.Abs((cpos - targetPos).x) < 10f)
				{
					isMove = false;
					list.transform.localPosition = targetPos;
					// The panel's clip offset is set to the negative of the view's x so the
					// clipping window moves with the content.
					list.GetComponent<UIPanel>().clipOffset = new Vector2(-(list.transform.localPosition).x, 0);
					// Rounds the position to a page count and wraps it into (-n, 0]. With 5
					// parties: x = -1280 gives -2 % 5 = -2 (party 2); x = 1280 gives 2, which is
					// positive, so 2 - 5 = -3 (party 3). C# keeps the dividend's sign, so negative
					// results need no correction.
					currentNum = Mathf.RoundToInt(targetPos.x / DISTANCE) % numOfFaceContainer;

					if (currentNum > 0)
					{
						currentNum -= numOfFaceContainer;
					}

					MyDebug.Log(currentNum);
					ChangeDot();
				}
				else
				{
					// Moves 10% of the remaining distance each frame, so the motion slows as it
					// nears the goal.
					list.transform.localPosition = Vector3.Lerp(cpos, targetPos, 0.1f);
					list.GetComponent<UIPanel>().clipOffset = new Vector2(-(list.transform.localPosition).x, 0);
				}
			}
		}


		// Use this for initialization
		void Start()
		{
			//ヘッダの設置
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);

			//イベント追加
			SceneController.GetInstance().onMoveInComplete += MoveInComplete;

			//背景設置
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.QuestItem, false);

			// quest, friendInfo and, for special quests, stage are public fields that must be
			// assigned before Start runs.
			questDesc.text = quest.masterQuest.name;
			questDesc.GetComponent<UILabel>().transform.localPosition = new Vector3(0, -45f, 0);
			opNumber.text = quest.masterQuest.required_stamina.ToString();
			if (PlayerSceneData.GetInstance().isQuestSpecial)
			{
				questDesc.GetComponent <UILabel>().transform.localPosition = new Vector3(0, -37.48f, 0);
				conditionTile.GetComponent<UILabel>().transform.localPosition = new Vector3(0, -72, 0);
				if (!string.IsNullOrEmpty(stage.condition_description))
				{
					conditionTile.color = new Color(252f / 255f, 1f , 0);
					conditionTile.text = LanguageJP.QuestSpecialConditionDescription + stage.condition_description;
				}
				else
				{
					conditionTile.color = new Color(177f/255f, 178f / 255f, 181f / 255f);
					conditionTile.text = LanguageJP.QuestSpecialConditionDescription + LanguageJP.QuestSpecialConditionNull;
				}

				conditionTile.gameObject.SetActive(true);
			}
			CreateButton();
			battleNumber.text = quest.masterQuest.battle_num.ToString();
			opNumber.text = quest.masterQuest.required_stamina.ToString();

			// Elemental ids 1 to 4 map to their own icon; 0, negatives and anything above 4 use
			// the all-elements icon.
			elemental1.spriteName = quest.masterQuest.m_elemental_id > 0 && quest.masterQuest.m_elemental_id <= 4 ? "icon_element_" + quest.masterQuest.m_elemental_id : "icon_element_all";

			// The scroll view is the parent of characterGrid; its position drives paging and the
			// move handlers hide or show its parent.
			list = characterGrid.transform.parent.gameObject.GetComponent<UIScrollView>();
			list.gameObject.transform.localPosition = Vector3.zero;
			list.onDragFinished += OnDragFinishedHandler;
			
			UIEventListener.Get(leftButton).onClick += ArrowButtonClickHandler;
			UIEventListener.Get(rightButton).onClick += ArrowButtonClickHandler;

			// One dot per page, sized from numOfFaceContainer as it stands here, which is before
			// RefreshUnitParty replaces it.
			dotArray = new GameObject [numOfFaceContainer];
			for (int i = 0; i < numOfFaceContainer; i++)
			{
				dotArray[i] = InstantiateUtil.InstantiateObject("Dot" + i, "prefab/GreenDot", Vector3.zero, Vector3.one, dotContainer.transform, false);
			}
			dotContainer.GetComponent<UIGrid>().Reposition ();
			dotContainer.GetComponent<UIGrid>().repositionNow = true;

			dotRecreated = true;
			// Must follow the dot setup, because RefreshUnitParty ends with ChangeDot, which
			// recolours dotArray.
			RefreshUnitParty();

			CreateList();

			ShowLeaderSkill(gLeaderSkill, friendInfo.mainCharacter.m_leader_skill_id, friendInfo.isFriend);
			AddMoveEventHandler();


		}

		/// <summary>
		/// Fills the container's "name" and "description" children with the skill, or "---" and an
		/// empty description when MasterData has no skill for the id.
		/// </summary>
		private void ShowLeaderSkill(GameObject container, int skillId, bool isFriend)
		{
			MLeaderSkill lSkill = MasterData.GetMLeaderSkill(skillId);

			if(lSkill == null)
			{
				container.transform.FindChild("name").GetComponent<UILabel>().text = "---";
				container.transform.FindChild("description").GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				container.transform.FindChild("name").GetComponent<UILabel>().text = lSkill.name;
				container.transform.FindChild("description").GetComponent<UILabel>().text = lSkill.description;
			}

			// The not-friend marker is switched on only for the friend panel, and only when that
			// friend has a leader skill; nothing here switches it off.
			if (container.name == "gleaderskill" && !isFriend && lSkill != null)
			{
				notFriendObj.SetActive(true);
			}
		}

		private void GetMyLeaderSkill()
		{
			// Shows the leader skill of the party member at partyPosition 0; if no member has
			// position 0, the panel keeps its previous text.
			List<BEPlayerCharacterInfo> party = partyList[Math.Abs(currentNum)];

			for (int i = 0; i < party.Count; i++)
			{
				if (party[i].partyPosition == 0)
				{
					ShowLeaderSkill(mLeaderSkill, party[i].m_leader_skill_id, false);
					return;
				}
			}
		}

		#region Event Handler
		private void AddMoveEventHandler()
		{
			SceneController.GetInstance().onMoveOutStart += MoveOutStart;
			 SceneController.GetInstance().onMoveInStart += MoveInStart;
		}

		private void RemoveMoveEventHandler()
		{
			SceneController.GetInstance().onMoveOutStart -= MoveOutStart;
			SceneController.GetInstance().onMoveInStart -= MoveInStart;
		}

		public void MoveInComplete(GameObject go)
		{
			if (TutorialController.getInstance().currentPage == "Q0080" && !PlayerSceneData.GetInstance().questIsInSpecial)
			{
				TutorialController.TutorialSecond(TutorialSecondPageType.Quest);
			}
		}

		public void MoveOutStart(GameObject go)
		{
			// SceneController raises these events for any page, so only events for this screen's
			// own object are handled.
			if (go != this.gameObject)
			{
				return;
			}

			list.transform.parent.gameObject.SetActive(false);
		}

		public void MoveInStart(GameObject go)
		{
			if (go != this.gameObject)
			{
				return;
			}

			list.transform.parent.gameObject.SetActive(true);
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.QuestItem, false);
		}
		#endregion

		void OnDestroy()
		{
			// If SceneController is already gone, unsubscribing is skipped and sharedInstance is
			// left as it is.
			if(SceneController.sharedInstance == null)
			{
				return;
			}
			
			RemoveMoveEventHandler();
			SceneController.GetInstance().onMoveInComplete -= MoveInComplete;
			QuestPartyItemSelectScript.sharedInstance = null;
		}

		
		/// <summary>
		/// リストを作成する。
		/// </summary>
		private void CreateList()
		{
			// 参戦フレンド/フレンドリスト
			// コマ
			GameObject go = InstantiateUtil.InstantiateObject("QuestFriendFaceContainer", "prefab/QuestFaceContainer", new Vector3 (267.1f, -17.5f, 0.0f), Vector3.one, titleBG.transform, false);
			
			// 顔と名前の表示
			go.GetComponent<QuestFaceContainer>().SetFriendCharacter(friendInfo.mainCharacter);
			go.GetComponent<UIPanel>().depth = 24;
			
			RefreshComposedItem();
		}
		
		private void OnDragFinishedHandler()
		{
			if(isMove)
			{
				return;
			}

			// Compares where the drag left the view with where it should rest; a drift over 2
			// units in either direction commits a full page step, and smaller drags leave isMove
			// false.
			direction = list.transform.localPosition - targetPos;

			if(direction.x > 2f)
			{
				new CriAtomSourceCreator().CreateSE("SE_010005");
				// Dragging right moves the goal one page right, which brings the lower-index page
				// into view; Update wraps the page number.
				targetPos += new Vector3(640f, 0f, 0f);
				isMove = true;
			}
			else if(direction.x < -2f)
			{
				new CriAtomSourceCreator().CreateSE("SE_010005");
				targetPos -= new Vector3(640f, 0f, 0f);
				isMove = true;
			}
		}
		
		/// <summary>
		/// ドットの表示を更新する。
		/// </summary>
		private void ChangeDot()
		{
			// Only the dot at the current party index is blue; the label shows that index plus
			// one, so party 0 reads as 1.
			int index = Math.Abs(currentNum);
			for (byte i = 0; i < numOfFaceContainer; ++i)
			{
				if (i == index)
				{
					dotArray[i].GetComponent<UISprite>().spriteName = "dotsBlue";
				}
				else
				{
					dotArray[i].GetComponent<UISprite>().spriteName = "dotsWhite";
				}
			}
			
			partyOrder.text = LanguageJP.QuestPartyItemSelectParty + (Math.Abs(currentNum) + 1);
			GetMyLeaderSkill ();
		}
		
		/// <summary>
		/// 左右ボタンを押下した時のコールバック。
		/// </summary>
		/// <param name="go">イベント発生元のオブジェクト。</param>
		private void ArrowButtonClickHandler(GameObject go)
		{
			if(isMove)
			{
				return;
			}

			new CriAtomSourceCreator().CreateSE("SE_010005");

			switch (go.name)
			{
				case "LeftArrow":
					// Mirrors the drag handling: the left arrow moves the goal one page right and
					// the right arrow one page left; buttons with other names only play the sound.
					targetPos += new Vector3(DISTANCE, 0, 0);
					isMove = true;
					break;
				case "RightArrow":
					targetPos -= new Vector3(DISTANCE, 0, 0);
					isMove = true;
					break;
			}
		}

		/// <summary>
		/// 高速編成行の削除
		/// </summary>
		public void RefreshComposedItem()
		{
			// Existing slots are destroyed before rebuilding, so calling this again after
			// composing does not duplicate entries.
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				var item = itemList[i];
				Destroy(item);
			}
			this.itemList.Clear();
			
			var inventory = BEInventory.GetPlayerInventory();
			int tmp = inventory.dishes.Count;
			// Only dishes with a positive gainedNumber get a slot; each slot is named with the
			// dish's inventory index, so names can skip numbers.
			for (int i = 0; i < inventory.dishes.Count; ++i)
			{
				var dish = inventory.dishes[i];
				if(dish != null && dish.gainedNumber > 0)
				{
					var obj = (GameObject)Instantiate(Resources.Load("prefab/ItemComposeItem"));
					obj.name = string.Format("dish_{0}", i);
					obj.transform.parent = this.equipmentGrid.transform;
					obj.transform.localScale = new Vector3(1, 1, 1);
					obj.transform.localPosition = new Vector3(0, 0, 0);
					var item = obj.GetComponent<ItemComposeItem>();
					item.itemClickCallBack = OnItemClickCallback;
					item.SetItemData(dish, ComposeListType.Package);
					itemList.Add(item.gameObject);
				}
			}
			
			// Padding counts every dish in the inventory, including those skipped above. With 3
			// dishes of which one has gainedNumber 0, there are 2 filled slots and 5 - 3 = 2 empty
			// ones.
			if(tmp < 5)
			{
				for (int i = tmp; i < 5; ++i)
				{
					var obj = (GameObject)Instantiate(Resources.Load("prefab/ItemComposeItem"));
					obj.name = string.Format("null_{0}", i - tmp);
					obj.transform.parent = this.equipmentGrid.transform;
					obj.transform.localScale = new Vector3(1, 1, 1);
					obj.transform.localPosition = new Vector3(0, 0, 0);
					var item = obj.GetComponent<ItemComposeItem>();
					item.itemClickCallBack = OnItemClickCallback;
					// Empty slots get null data but the same click callback, so every slot opens
					// the compose list.
					item.SetItemData(null, ComposeListType.Package);
					itemList.Add(obj);
				}
			}

			this.equipmentGrid.GetComponent<UIGrid>().Reposition();
			this.equipmentGrid.GetComponent<UIGrid>().repositionNow = true;
		}

		public void OnClickNullItem(GameObject gameObject)
		{
			OpenComposeListView();
		}

		public void OnItemClickCallback(ItemComposeItem item)
		{
			OpenComposeListView();
		}

		private void OpenComposeListView()
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/ItemCompose"));
			obj.name = "itemComposeList";
			ItemCompose itemCompose = obj.GetComponent<ItemCompose>();
			itemCompose.InitializeList();
			// ComposeItemCallback is the hook that rebuilds this screen's dish slots after
			// composing.
			itemCompose.composeItemFunc = ComposeItemCallback;
			SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.ItemCompose_Tile, false);
		}

		public void ComposeItemCallback(bool success, object obj)
		{
			GameObject header = GameObject.Find("header");
			// Removes the compose logic component left on the header object, whatever the success
			// flag says.
			if (header != null)
			{
				BELItemComposeLogic logic = header.GetComponent<BELItemComposeLogic>();
				Destroy(logic);
			}

			// Unity's overloaded equality makes this false once the component has been destroyed,
			// so a late callback does not touch destroyed objects.
			if (this != null)
			{
				RefreshComposedItem();
			}
		}
		
		public void RefreshUnitParty()
		{
			this.gameObject.SetActive(true);
			
			//編成データの取得
			BEPlayerInfo player = BEPlayerInfoManager.GetPlayerInfo(true);
			// partyList order defines the page order: entry i is shown on page i at x = i *
			// DISTANCE.
			this.partyList = BEPlayerInfoManager.GetAllPartyInfoForPlayer(player, false);
			this.numOfFaceContainer = this.partyList.Count;
			this.currentNum = -player.partyIndex;
			
			// 前回表示データのクリア
			UIWrapContent wrapContent = this.characterGrid.GetComponent<UIWrapContent>();
			if (wrapContent != null)
			{
				Destroy(wrapContent);
			}
			// The wrap content is replaced with a fresh one sized to one page and with culling
			// off, which keeps page objects active while off screen.
			wrapContent = this.characterGrid.AddComponent<UIWrapContent>();
			wrapContent.cullContent = false;
			wrapContent.itemSize = DISTANCE;
			
			// 編成表示オブジェクトの生成
			if(this.unitGameObjectList != null)
			{
				foreach (GameObject o in this.unitGameObjectList)
				{
					Destroy(o);
				}
				this.unitGameObjectList.Clear();
			}
			else
			{
				this.unitGameObjectList = new List<GameObject>();
			}
			
			// One face container per party, placed a page apart; earlier containers were destroyed
			// just above.
			for (int i = 0; i < this.numOfFaceContainer; ++i)
			{
				GameObject characterOne = InstantiateUtil.InstantiateObject("QuestFaceContainer" + i, "prefab/QuestFaceContainer", new Vector3(i * DISTANCE, 0, 0), Vector3.one, characterGrid.transform, false);
				this.unitGameObjectList.Add(characterOne);
			}
			
			for (int i = 0 ; i < unitGameObjectList.Count ; ++i)
			{
				GameObject characterOne = this.unitGameObjectList[i];
				List<BEPlayerCharacterInfo> party = partyList[i];
				MyDebug.Log("partyCount" + party.Count + "partyIndex" + i);
				// 顔と名前の表示
				characterOne.GetComponent<QuestFaceContainer>().SetCharacterList(party);
			}
			
			// パーティ番号の再計算
			int currentTmpNum = Mathf.RoundToInt(this.list.transform.localPosition.x / DISTANCE) % numOfFaceContainer;
			if (currentTmpNum > 0)
			{
				currentTmpNum -= numOfFaceContainer;
			}
			
			// 表示パーティの変更
			this.list.transform.localPosition += new Vector3(DISTANCE * (Math.Abs(currentTmpNum) - Math.Abs(this.currentNum)), 0, 0);
			this.list.GetComponent<UIPanel>().clipOffset = new Vector2(- (this.list.transform.localPosition).x, 0);
			// targetPos is aligned with the new position so Update and the next drag start from
			// the shown page.
			targetPos = this.list.transform.localPosition;
			ChangeDot();
		}
		
		/// <summary>
		/// 決定ボタンを作る。
		/// </summary>
		private void CreateButton()
		{
			this.button = this.gameObject.transform.FindChild("Button").gameObject;
			// Assigned with '=' rather than '+=', replacing any handler already on the button with
			// the cost-checking overload.
			UIEventListener.Get(button).onClick = ButtonClickHandler;
		}
		
		void ReduceHP()
		{
			// UI input stays off through the HP animation and dim-down until BattleNow turns it
			// back on.
			GameObject.Find("UICamera").GetComponent<UICamera>().enabled = false;
			// Difference between the HP recorded at the click and the stored HP now; the stored
			// value is then set back to the recorded one so the header can animate the drop.
			// Example: 30 recorded and 25 now gives damagePoint 5, and the header counts down from
			// 30.
			int damagePoint = this.deltaHPPoint - GlobalData.PlayerData.playerSignInResponseData.player.hp_info.hp;
			GlobalData.PlayerData.playerSignInResponseData.player.hp_info.hp = this.deltaHPPoint;

			SceneController.GetInstance().headerScript.delegateFunction = new Header.HeaderHPDelegate(GoToBattleScene);
			SceneController.GetInstance().headerScript.ReduceHPWithAnimationByPoint(damagePoint);
		}
		
		void GoToBattleScene()
		{
			SceneController.GetInstance().disableAndroidBack = true;
			SceneController.GetInstance().onDimDownFinished = BattleNow;
			SceneController.GetInstance().DimDownTheScene();
		}
		
		void BattleNow()
		{
			if(GameObject.Find("BattleSpinePartyContainer") != null)
			{
				SpineParty.InitSpineFromBattleSpineParty();
			}
			
			// Move handlers are removed before SceneController is disposed; OnDestroy later also
			// tries to remove them.
			RemoveMoveEventHandler();
			SceneController.GetInstance().Dispose();
			
			UIAtlas equipmentPanelAtlas = this.gameObject.transform.FindChild("EquipmentPanel").GetComponent<UISprite>().atlas;
			// Assets are unloaded and a collection forced before the battle scene is loaded.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			equipmentPanelAtlas = null;
			
			if(!GlobalData.PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
			{
				TutorialController.Reset();
			}
			
			// Re-enables the camera input that ReduceHP turned off, just before this object is
			// destroyed.
			GameObject.Find("UICamera").GetComponent<UICamera>().enabled = true;
			Destroy(this.gameObject);
			
			SceneManager.GetInstance().LoadGaldetra();
		}
		
		private void DelegateForBattleRequest(bool success, object obj)
		{
			// On failure nothing happens here; in the tutorial, errors go to the errorCallBack set
			// in ButtonClickHandler.
			if(success)
			{
				SceneController.GetInstance().headerScript.btnImage.GetComponent<BoxCollider>().enabled = false;
				BattleEnemyDropManager.isUsingLocalBattleData = false;
				ReduceHP();
			}
		}
		
		private void ErrorPopupCallback(PopupButtonType button)
		{
			
		}
		
		/// <summary>
		/// クエストスタート時のキャラボイス
		/// </summary>
        /// <param name="currentParty">Current party.</param>
		private void PlayQuestStartVoice(List<BEPlayerCharacterInfo> currentParty)
		{
            for(int i = 0; i < currentParty.Count; i++)
            {
                BEPlayerCharacterInfo characterInfo = currentParty[i];
            }
		}
		
		public void ButtonClickHandler()
		{
			SceneController.sceneChengeing = true;

			// The party on the current page is the one sent to battle; its avatar names go to
			// SpineParty.RemoveOutOfList.
			List<BEPlayerCharacterInfo> currentParty = partyList[Math.Abs(currentNum)];
			List<String> avatarList = new List<String>();
			foreach (BEPlayerCharacterInfo character in currentParty)
			{
				avatarList.Add(character.avatar_resource_name);
			}

			SpineParty.RemoveOutOfList(avatarList);
			SceneController.GetInstance().HideHeaderCollider();
			PlayQuestStartVoice(currentParty);
			// In a special quest the cached quest id is not overwritten, so the id already in
			// QuestInfoCacheManager is the one sent.
			if (!PlayerSceneData.GetInstance().questIsInSpecial)
			{
				QuestInfoCacheManager.m_quest_id = this.quest.masterQuest.ID;
			}

			PlayerSceneData.GetInstance().guestBattleInfo = friendInfo.battle_info;
			BELBattleStartLogic battleStartLogic = this.button.AddComponent<BELBattleStartLogic>();
			battleStartLogic.functionDel = DelegateForBattleRequest;
			battleStartLogic.guestId = friendInfo.id;
			battleStartLogic.battleInfo = friendInfo.battle_info;
            battleStartLogic.weapon_generate_group_id = friendInfo.battle_info.m_weapon_category_id;
			
            if (!GlobalData.PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
            {
				 battleStartLogic.errorCallBack = Game.Scene.Tutorial.TutorialQuest.ErrorPopupCallBack;
			}
			// Negating the zero-or-negative currentNum gives the non-negative party index.
			battleStartLogic.partyIndex = -currentNum;
			battleStartLogic.mQuestId = QuestInfoCacheManager.m_quest_id;
			PlayerSceneData.GetInstance().friendInfoID = friendInfo.id;
			PlayerSceneData.GetInstance().partyIndex = -currentNum;
			// launch is set after guestId, battleInfo, partyIndex and mQuestId have been filled.
			battleStartLogic.launch = true;
			// HP is recorded after launch is set; ReduceHP uses this value to work out how much HP
			// to animate off.
			deltaHPPoint = GlobalData.PlayerData.playerSignInResponseData.player.hp_info.hp;
		}
		
		private void ButtonClickHandler(GameObject go)
		{	
			// Despite its name, CheckPartyCostOver returns true when the party is within the cost
			// limit, so true lets the battle start.
			if(CheckPartyCostOver())
			{
				ButtonClickHandler();
			}
			else
			{
				ShowOverCostPopup();
			}
		}

		private bool CheckPartyCostOver()
		{
			List<BEPlayerCharacterInfo> currentParty = partyList[Math.Abs(this.currentNum)];
			int cost = 0;
			for(int i = 0; i < currentParty.Count; ++i)
			{
				BEPlayerCharacterInfo playerCharacterInfo = currentParty[i];
				cost += playerCharacterInfo.cost;
			}

			// A total equal to GetMaxCost still passes; only a strictly larger total is refused.
			if (cost > BEPlayerInfo.GetMaxCost())
			{
				return false;
			}

			return true;
		}

		private void ShowOverCostPopup()
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/QuestCostOverPopUp"));
			obj.name = "costOverPopup";
			// The popup's button leads to ClickedPartyCompose so the player can change the party.
			obj.GetComponent<QuestCostOverPopup>().popupClickedEvent = ClickedPartyCompose;
			
			SceneController.GetInstance().PushInWindowPopupAtLayer(obj, Vector3.zero, Vector3.one, null);
		}
		
		public void ClickedPartyCompose()
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/PartyCompile"));
			obj.name = "PartyCompile";
			obj.GetComponent<PartyCompile>().questScript = this;
			// currentNum is passed as it is, which is zero or negative, while the battle request
			// uses -currentNum.
			obj.GetComponent<PartyCompile>().partyIndex = currentNum;
			SceneController.GetInstance().onMoveInStart += obj.GetComponent<PartyCompile>().ViewMoveInStart;
			SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.PartyCompile_Title);
		}
	}
}
