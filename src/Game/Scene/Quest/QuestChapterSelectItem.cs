/*
 * Backs one chapter row in the quest chapter list. SetMapInfo must run first: it stores the
 * chapter in map and fills the labels and world-specific sprites, and setEventListener routes taps
 * to OnItemClicked. A tap records the battle background id, then either hands this item to the
 * shared QuestTopScript or continues at once through ContinueStepsAfterClickingChapter, which
 * pushes a log list or a quest collection view whose cells this class builds. A quest cell tap
 * runs isFull, then the AP check, then APEnough. APEnough either hides the collection header,
 * whose tween later calls back ContinueStepsAfterClickingQuest, or goes straight to
 * ButtonClickHandler, which pushes guest selection.
 */
using Game.BusinessEntities;
using Game.Scene.Common;
using UnityEngine;
using System.Collections.Generic;
using Game.Scene;
using Game.Scene.Quest;
using Game.Language;

namespace Game.Scene.Quest
{
	public class QuestChapterSelectItem : MonoBehaviour {

		public UILabel txtName;
		public UILabel txtDescription;
		public UISprite newFlag;
		
		/// <summary>
		/// Assigned from outside and not shown in the inspector; when set, it is notified first
		/// each time the chapter flow continues.
		/// </summary>
		[HideInInspector]
		public QuestTopScript topScript;

		/// <summary>
		/// Static, so one flag gates taps for every chapter item. It is cleared on the first
		/// handed-off tap and set again by isFull, by the direct branch of OnItemClicked and by
		/// QuestCollectionViewScript.ViewWillDisappear.
		/// </summary>
		[HideInInspector]
		public static bool allowClick = true;
		
	    /// <summary>
	    /// Continues a chapter tap, either directly from OnItemClicked or from code that received
	    /// this item through QuestTopScript._sharedScript.item.
	    /// </summary>
	    public void ContinueStepsAfterClickingChapter()
		{
			new CriAtomSourceCreator().CreateSE("SE_010001");

			if (topScript != null) {
				topScript.ClickedChapter ();
			}

			// In log mode the method always returns after this block, so no collection view is
			// built, even when map is null and nothing is pushed.
			if (QuestTopScript.logModeOn == true) {
				
				GameObject viewPrefab = (GameObject)Instantiate (Resources.Load ("prefab/QuestLogGroupList"));
				
				if (map != null) {
					viewPrefab.GetComponent<QuestLogGroupListScript> ().worldId = map.GetMastWorld ().ID;
					viewPrefab.GetComponent<QuestLogGroupListScript> ().questGroups = map.GetQuestGroups (false);
					SceneController.GetInstance ().PushPrefabWithName (viewPrefab, LanguageJP.QuestLogTilte);
				}
				
				return;
			}
			// The world and chapter ids go to two stores; RewardBtnClicked in the collection view
			// later formats its URL from PlayerSceneData.tempCharpterId.
			QuestInfoCacheManager.worldId = map.GetMastWorld().ID;
			QuestInfoCacheManager.chapterId = map.masterChapter.ID;
			PlayerSceneData.GetInstance().tempWorldId = map.GetMastWorld().ID;
			PlayerSceneData.GetInstance().tempCharpterId = map.masterChapter.ID;
			
			GameObject obj = (GameObject)Instantiate(UnityEngine.Resources.Load("prefab/QuestCollectonView"));
			// Kept so that isFull can register this item on the view and APEnough can hide the
			// view's header.
			script = obj.GetComponent<QuestCollectionViewScript> ();
			
			// Assigned right after Instantiate, before the view's Start runs, because Start hands
			// list to the grid script.
			obj.GetComponent<QuestCollectionViewScript>().list = 
				PrepareEntityForTheAwesomeTableViewFromMap(map);
			obj.GetComponent<QuestCollectionViewScript>().title = map.GetMastWorld().name;
			
			SceneController.GetInstance().PushPrefabWithName(obj, string.Empty);
		}
		
		/// <summary>
		/// Chapter shown by this row; read without null checks by most methods, so SetMapInfo must
		/// come before any tap.
		/// </summary>
		private BEQuestChapter map;
		
		public BEQuestChapter GetBEQuestChapter()
		{
			return map;
		}
		
		public UISprite cellBG;
		public UISprite clearMark;
		public UISprite lockBG;
		public UISprite lockLeft;
		public UISprite lockRight;
		
		private QuestCollectionViewScript script;
		
		// Use this for initialization
		public void Start ()
		{
		}

		/// <summary>
		/// World id 1 and 2 each pick their own background and clear-icon sprites; any other id,
		/// for example 3 or 7, falls to the "_ggo" set.
		/// </summary>
		public void SetMapInfo(BEQuestChapter map)
		{
			this.map = map;

		  this.txtName.text = map.masterChapter.name;
		  this.txtDescription.text = map.masterChapter.description;
		  
		  //worldに応じた色に切り替え
		  int worldId = map.GetMastWorld().ID;
		  if(worldId == 1){
				cellBG.spriteName = "listBg_sao";
				clearMark.spriteName = "clearIcon_sao";

		  }else if(worldId == 2){
				cellBG.spriteName = "listBg_alo";
				clearMark.spriteName = "clearIcon_alo";
		  }else{
				cellBG.spriteName = "listBg_ggo";
				clearMark.spriteName = "clearIcon_ggo";
		  }
		}
		
		// eventListener setup
		public void setEventListener()
		{
			// Plain assignment replaces any earlier handler, so calling this twice does not make a
			// tap fire twice.
			UIEventListener.Get(gameObject).onClick = OnItemClicked;
		}
		
		// Item taped
		public void OnItemClicked(GameObject go){
			// Adapter that matches the UIEventListener delegate signature.
			OnItemClicked();
		}
		
		public void OnItemClicked(){
			
			// Drops the tap while log mode is on and a log group list is already the top presented
			// UI, so a second list is not stacked on it.
			if(QuestTopScript.logModeOn == true && SceneController.GetInstance().LastPresentingUI().GetComponent<QuestLogGroupListScript>() != null){
				return;
			}

			// Runs before either branch so that QuestCollectionViewScript.GetMap finds the
			// background id already cached.
			getQuestBattleBackgroundId ();

			// If a shared top script exists and no battle is finishing, the item is handed off
			// only when the quest_clear tutorial flag is set; otherwise the tap does nothing. On
			// hand-off the first tap clears allowClick and later taps are dropped until something
			// sets it again.
			if (QuestTopScript._sharedScript != null && !PlayerSceneData.GetInstance().isBattleFinishing) 
			{
				if (GlobalData.PlayerData.playerSignInResponseData.play_tutorials.quest_clear) {
					if (allowClick == false) 
					{
						return;
					} else {
						allowClick = false;
						QuestTopScript._sharedScript.item = this;
						QuestTopScript._sharedScript.SetHeaderVisible (false);
					}
				}

			}
			else
			{
				// Direct path: any earlier gate is released before the chapter continues.
				allowClick = true;

				if(PlayerSceneData.GetInstance().isQuestRetire)
				{
					SceneController.GetInstance().DeselectAllFooterTab();
					PlayerSceneData.GetInstance().isQuestRetire = false;
				}

				ContinueStepsAfterClickingChapter();
				SceneController.GetInstance().headerScript.SetHeaderStytle(HeaderStyle.QuestChapterStyle);
			}		
		}

		///check bg
		private void getQuestBattleBackgroundId(){
			
			List<BEQuestGroup> bEQuestGroups = map.GetQuestGroups(false);
			List<BEQuest> bequest = bEQuestGroups[0].GetQuests(false);
			QuestInfoCacheManager.m_quest_battle_background_id = bequest[bequest.Count-1].masterQuest.m_quest_battle_background_id;
			
			MyDebug.Log("-------------------------:m_quest_battle_background_id" + QuestInfoCacheManager.m_quest_battle_background_id + "quest is:" +  bequest[bequest.Count-1].masterQuest.ID);
		}
		
		/// <summary>
		/// Builds one outer entity per quest group, whose cell is a QuestGroupSelectItem header.
		/// The sub-cells are a description cell followed by the quests in reverse order, so quests
		/// A, B, C give description, C, B, A. A group with no quests still gets an outer entity,
		/// with an empty sub-list.
		/// </summary>
		private List<CollectionViewWithHeaderGridCellEntity> PrepareEntityForTheAwesomeTableViewFromMap(BEQuestChapter chapter)
		{
			List<CollectionViewWithHeaderGridCellEntity> entityList = new List<CollectionViewWithHeaderGridCellEntity>();
			
			List<BEQuestGroup> groups = chapter.GetQuestGroups(false);
			for(int i = 0; i < groups.Count; i++) {
				CollectionViewWithHeaderGridCellEntity outer = new CollectionViewWithHeaderGridCellEntity();
				GameObject questGroupMapPanel = InstantiateUtil.InstantiateObject("QuestGroupSelectItem", "prefab/QuestGroupSelectItem", Vector3.zero, Vector3.one, null, false);
				questGroupMapPanel.name = string.Format("questGroup_{0}", groups[i].masterGroup.quest_group_order.ToString());
				
				questGroupMapPanel.GetComponent<QuestGroupSelectItem>().SetQuestGroupInfo(groups[i]);
				outer.cell = questGroupMapPanel;
				outer.subCellEntities = new List<CollectionViewWithHeaderGridCellEntity>();
				
				
				List<BEQuest> quests = groups[i].GetQuests (false);
				for(int j = quests.Count - 1; j >= 0; j--) {
					// True only on the first pass of the reversed loop, so each group gets exactly
					// one description cell.
					if(j == quests.Count - 1){
						GameObject descriptionCell = InstantiateUtil.InstantiateObject("QuestQuestSelectItem", "prefab/QuestHeaderDescription", Vector3.zero, Vector3.one, null, false);
						descriptionCell.name = "questGroup_" + quests[j].masterQuest.ID.ToString();
						
						UILabel questDescription = descriptionCell.transform.FindChild("LabelWhite").gameObject.GetComponent<UILabel>();
						questDescription.text = groups[i].masterGroup.description;
						
						CollectionViewWithHeaderGridCellEntity DescriptionTmp = new CollectionViewWithHeaderGridCellEntity();
						DescriptionTmp.cell = descriptionCell;
						// The description row has a fixed height of 100; quest cells leave
						// cellHeight unset.
						DescriptionTmp.cellHeight = 100f;
						outer.subCellEntities.Add(DescriptionTmp);
					}
					
					GameObject questSelectItem = InstantiateUtil.InstantiateObject("QuestQuestSelectItem", "prefab/QuestQuestSelectItem", Vector3.zero, Vector3.one, null, false);
					// The name is the quest's master ID as digits; isFull and ButtonClickHandler
					// read the quest back with int.Parse on this name.
					questSelectItem.name = quests[j].masterQuest.ID.ToString();
						
					// set title
					UILabel questTitle = questSelectItem.transform.FindChild("Title").gameObject.GetComponent<UILabel>();
					questTitle.text = quests[j].masterQuest.name;
					
					GameObject QuestMarked = questSelectItem.transform.FindChild("Label").gameObject;
					GameObject QuestNew = questSelectItem.transform.FindChild("NewBg").gameObject;
					string cellBg = string.Empty;
					UISprite cellBgTmp = questSelectItem.transform.FindChild("Bg").gameObject.GetComponent<UISprite>();
						
					//worldに応じた色に切り替え
					if(this.map.GetMastWorld().ID == 1){
						cellBg = "listBg_sao";
						
					}else if(this.map.GetMastWorld().ID == 2){
						cellBg = "listBg_alo";
					}else{
						cellBg = "listBg_ggo";
					}
					cellBgTmp.spriteName = cellBg;
						
					// set lock
					GameObject lockBG = questSelectItem.transform.FindChild("LockBG").gameObject;
					// Locked takes priority over new, and new over cleared. In the locked branch
					// QuestMarked and QuestNew keep their prefab state, and the key count is shown
					// as, for example, "x3".
					lockBG.SetActive(quests[j].isLocked);
					
					if(quests[j].isLocked) {
						GameObject keyItemValueText = questSelectItem.transform.FindChild("LockBG/keyBG/keyValue").gameObject;
						UILabel keyItemValue = keyItemValueText.GetComponent<UILabel>();
						keyItemValue.text = string.Format("x{0}", quests[j].player_key_item_num);
					}

					else if (quests[j].IsNew()) 
					{
						QuestMarked.GetComponent<UISprite>().spriteName = "02_Quest_New_tag";
						NewIconTweenDrive.DriveNewIconTweenAnimation(QuestNew);
					}
					else if(quests[j].isCleared)
					{
						QuestNew.SetActive(false);
						if(this.map.GetMastWorld().ID == 1){
							QuestMarked.GetComponent<UISprite>().spriteName = "clearIcon_sao";
							
						}else if(this.map.GetMastWorld().ID == 2){
							QuestMarked.GetComponent<UISprite>().spriteName = "clearIcon_alo";
						}else{
							QuestMarked.GetComponent<UISprite>().spriteName = "clearIcon_ggo";
						}					
					}
					else
					{
						QuestNew.SetActive(false);
						QuestMarked.GetComponent<UISprite>().spriteName =  string.Empty;
					}
						
					// set element
					GameObject singleElement = questSelectItem.transform.FindChild("Bg/singleElemental/Elemental").gameObject;
					int currentElementall = quests[j].masterQuest.m_elemental_id;
					// Elemental ids 1 to 3 get their own icon, so 2 gives "icon_element_2"; 0,
					// negative ids and 4 or more use "icon_element_all".
					if (currentElementall > 0 && currentElementall < 4)
					{
						singleElement.GetComponent<UISprite>().spriteName = "icon_element_" + currentElementall;
					}
					else
					{
						singleElement.GetComponent<UISprite>().spriteName = "icon_element_all";
					}
					
					// set battle num
					UILabel battleNum = questSelectItem.transform.FindChild("BattleText").gameObject.GetComponent<UILabel>();
					battleNum.text = quests[j].masterQuest.battle_num.ToString();
					
					// set ap
					UILabel apNum = questSelectItem.transform.FindChild("QPText").gameObject.GetComponent<UILabel>();
					apNum.text = quests[j].masterQuest.required_stamina.ToString();
					
					UIEventListener.Get(questSelectItem).onClick = isFull;
						
					CollectionViewWithHeaderGridCellEntity inner = new CollectionViewWithHeaderGridCellEntity();
					inner.cell = questSelectItem;
					outer.subCellEntities.Add(inner);
				}
				
				entityList.Add(outer);
			}
			
			return entityList;
		}

		/// <summary>
		/// Callback given to the AP check; both parameters are ignored. When the collection view is
		/// known, hiding its header ends in RestQuestHeaderPosition, which calls
		/// ContinueStepsAfterClickingQuest. Otherwise the quest proceeds immediately.
		/// </summary>
		private void APEnough(bool unlocking, object obj){
			GameObject go = clickingGameObject;

			if (script) {
				script.SetHeaderVisible (false);
			} else {
				ButtonClickHandler(go);
			}
		}

		public void ContinueStepsAfterClickingQuest() {
			ButtonClickHandler (clickingGameObject);
		}
		
		/// <summary>
		/// Last tapped quest cell; isFull stores it, and the deferred steps read it after the
		/// header tween finishes.
		/// </summary>
		private GameObject clickingGameObject;

		/// <summary>
		/// Quest cell tap handler. It registers this item on the collection view so that the view's
		/// header hide can resume the quest flow, remembers the cell and looks the quest up by the
		/// numeric cell name before the AP check runs.
		/// </summary>
		private void isFull(GameObject go){
			Game.Scene.Common.SceneController.GetInstance().HideHeaderCollider ();
			allowClick = true;

			script.item = this;

			new CriAtomSourceCreator().CreateSE("SE_010001");
			clickingGameObject = go;

			BattleAPCheckManager.BattleAPCheckFunctionDel f = this.APEnough;

			BEQuest quest = BEQuest.QuestOfMastId(int.Parse(go.name));

			BattleAPCheckManager.CheckCanBattleForQuest (f, quest);
		}

		private void SetCollider()
		{
			SceneController.GetInstance ().headerScript.btnImage.GetComponent<BoxCollider> ().enabled = true;
		}

		/// <summary>
		/// World ids 1 to 3 set both battle BGM names; any other id leaves the earlier values in
		/// GlobalData.BattleData unchanged. The active quest id must be set before m_quest_id is
		/// read back for the guest select view.
		/// </summary>
		public void ButtonClickHandler(GameObject go)
		{
			switch (this.map.GetMastWorld ().ID) {
				case 1:
					GlobalData.BattleData.bgm_resource_name = "BGM_QUEST_SAO1";
					GlobalData.BattleData.boss_bgm_resource_name = "BGM_BOSS_SAO1";
					break;
				case 2:
					GlobalData.BattleData.bgm_resource_name = "BGM_QUEST_ALO1";
					GlobalData.BattleData.boss_bgm_resource_name = "BGM_BOSS_ALO1";
					break;
				case 3:
					GlobalData.BattleData.bgm_resource_name = "BGM_QUEST_GGO1";
					GlobalData.BattleData.boss_bgm_resource_name = "BGM_BOSS_GGO1";
					break;
				default:
					break;
			}

		  GameObject viewPrefab = (GameObject)Instantiate(UnityEngine.Resources.Load("prefab/QuestGuestSelect"));
		  viewPrefab.name = "guestSelect";
			QuestInfoCacheManager.SetActiveQuestId (int.Parse(go.name));
		  
			viewPrefab.GetComponent<QuestGuestSelectScript>().quest = 
				BEQuest.QuestOfMastId(QuestInfoCacheManager.m_quest_id);
			
			PlayerSceneData.GetInstance().isQuestSpecial = false;
			SceneController.GetInstance ().PushPrefabWithName (viewPrefab, LanguageJP.QuestGuestSelect);
		}

	}

}
