/*
 * Drives the quest top screen: it builds one WorldView page per quest world inside a horizontally
 * paged NGUI scroll view and tracks the current page through a SpringPanel target that moves in
 * steps of 640. Start picks the starting world from the battle-return state or from the last
 * cleared chapter, positions the panel, instantiates the pages and subscribes to SceneController
 * move events, which later show the headers and the chosen page. Page moves end in OnMoveFinished,
 * which turns the spring target back into a 1-based index and stores the wrapped world id in
 * PlayerSceneData. Each WorldView rebuilds its chapter items from BEQuestWorld data, marks them
 * locked, new or cleared, grays itself in log mode and, on a won battle return, plays an unlock
 * effect on the matching chapter.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Game.Scene.Common;

using Game.GlobalData;

using Game.BusinessEntities;

using Game.MasterEntities;
using Holoville.HOTween;
using Game.Scene.Tutorial;

namespace Game.Scene.Quest
{
    public class QuestTopScript : MonoBehaviour
    {
        /// <summary>
        /// Static, so the mode is shared by every instance; Start resets it to false each time the
        /// screen is built.
        /// </summary>
        public static bool logModeOn = false;      	

		public UIScrollView scrollView;		
		public GameObject worldGrid;
		SpringPanel springPanel;		
		/// <summary>
		/// Width of one world page; page n sits at x = -(n-1)*640.
		/// </summary>
		private const int Move_Offset = 640;		
		
		/// <summary>
		/// 1-based page index; it can step past 1 or maxCount through the prev and next buttons,
		/// and only UpdateButtonStatus wraps it.
		/// </summary>
		int currentIndex = 0;
		/// <summary>
		/// Number of quest worlds, set in Start.
		/// </summary>
		int maxCount = 0;
		
		public UISprite	btnNext;
		public UISprite btnPrev;		
		
		public List<GameObject> worldViewList = new List<GameObject> ();
		bool isFirstTutorial = false;
		
		int time=0;
		public GameObject questHeader;
		
		//view controllers		
		private WorldView worldView1;
		private WorldView worldView2;
		private WorldView worldView3;
		
		private bool isFromSpecial = false;
		
        /// <summary>
        /// Assigned in Start to the most recently started instance.
        /// </summary>
        static public QuestTopScript _sharedScript = null;
		
#region button methods

        /// <summary>
        /// When special button is pressed
        /// </summary>
        public void ClickedSpecial()
        {
			// Suppresses the header drop-in tween in SetHeaderVisible and
			// WorldView.WorldMoveAnimation.
			isFromSpecial = true;
            GameObject specialPrefab = (GameObject)GameObject.Instantiate(Resources.Load("prefab/QuestSpecial"));

            specialPrefab.name = "special";
            // Start checks this flag, so coming back to the quest top reopens the special screen.
            PlayerSceneData.GetInstance().questIsInSpecial = true;
			
			// Hides the prefab one below the top of the presenting stack before the special prefab
			// is pushed over it.
			GameObject miro = SceneController.GetInstance().GetPresentingPrefabWithReverseIndex(1);
			miro.gameObject.SetActive(false);
			
            SceneController.GetInstance().PushPrefabWithName(specialPrefab, string.Empty);
        }

        /// <summary>
        /// when log button is pressed
        /// </summary>
        public void ClickedLog()
        {
            // logText is shown while log mode is off and questText while it is on; each world view
            // then rebuilds its chapter list for the new mode.
            logModeOn = !logModeOn;
            logText.SetActive(!logModeOn);
            questText.SetActive(logModeOn);
			
			worldView1.UpdateWithLogModeOn(logModeOn);
            worldView2.UpdateWithLogModeOn(logModeOn);
            worldView3.UpdateWithLogModeOn(logModeOn);
        }
		
		/// <summary>
		/// Shows only the world view matching currentIndex; index 1 and any value other than 2 or 3
		/// show worldView1.
		/// </summary>
		public void ClickedChapter()
		{
			if (worldView1 == null || worldView3 == null || worldView2 == null)
				return;
				
            switch (currentIndex)
            {
                case 2:
                    worldView1.gameObject.SetActive(false);
                    worldView2.gameObject.SetActive(true);
                    worldView3.gameObject.SetActive(false);
                    break;
                
                case 3:
                    worldView1.gameObject.SetActive(false);
                    worldView2.gameObject.SetActive(false);
                    worldView3.gameObject.SetActive(true);
                    break;
                
                case 1:
                default:
                    worldView1.gameObject.SetActive(true);
                    worldView2.gameObject.SetActive(false);
                    worldView3.gameObject.SetActive(false);
                    break;
            }			
		}		
        #endregion
		
        #region logics
        public void updateSpringPostion()
        {
            // Re-enables the spring only when the target has to change, so an animation already
            // heading to the right page is not restarted.
            if (springPanel != null && springPanel.target.x != ((-(float)(currentIndex-1)) * Move_Offset ) )
            {
                springPanel.target.x = ((-(float)(currentIndex-1)) * Move_Offset ) ;
                springPanel.enabled = true;
            }            
        }
		
		void Start()
		{
			// Debug button appears only for players flagged as debug players.
			debugButton.SetActive(Game.GlobalData.PlayerData.is_debug_player);

            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
			logModeOn = false;
			questHeader.SetActive(false);
			isFirstTutorial = true;
            _sharedScript = this;
			// The drag callback only plays the page sound; the index is recomputed once centering
			// finishes, in OnMoveFinished.
			scrollView.onDragFinished += ScrollViewDragFinished;
			worldGrid.GetComponent<UICenterOnChild>().onFinished += OnMoveFinished;

			
			// Reuses a SpringPanel on the grid's parent if one exists, otherwise adds one;
			// strength 3 sets how fast it settles.
			springPanel = worldGrid.transform.parent.gameObject.GetComponent<SpringPanel>();
			if(springPanel==null)
				springPanel = worldGrid.transform.parent.gameObject.AddComponent<SpringPanel>();
			springPanel.strength = 3;

            // in special. come back because of battle finished.
            // should display sepcial ui
            if (PlayerSceneData.GetInstance().isQuestSpecial && PlayerSceneData.GetInstance().isBattleFinishing
                || PlayerSceneData.GetInstance().questIsInSpecial)
            {
                // On a retire, footer tabs are deselected and the flag is consumed so it fires
                // once.
                if (PlayerSceneData.GetInstance().isQuestRetire)
                {
                    SceneController.GetInstance().DeselectAllFooterTab();
                    PlayerSceneData.GetInstance().isQuestRetire = false;
                }

                ClickedSpecial();
            }

            SpecialBtn.SetActive(!PlayerData.is_review);

            if (PlayerSceneData.GetInstance().isBattleFinishing)
            {
                // On a battle return with an unlocked chapter id below 100, the world and chapter
                // already stored in PlayerSceneData are kept; otherwise both come from the last
                // cleared chapter in the master table, the world being that chapter's parent.
                if (BattleEnemyDropManager.unlockMChapterId < 100)
                {
                }
                else
                {
                    MQuesChapter charpter = GlobalData.MasterData.questChapterHb[
                        GlobalData.PlayerData.playerSignInResponseData.playerQuestClear.last_m_chapter_id] as MQuesChapter;
                    PlayerSceneData.GetInstance().tempWorldId = charpter.m_parent_world_id;
                    PlayerSceneData.GetInstance().tempCharpterId = GlobalData.PlayerData.playerSignInResponseData.playerQuestClear.last_m_chapter_id;
                }

			}
			else
			{
				MQuesChapter charpter = GlobalData.MasterData.questChapterHb[
                        GlobalData.PlayerData.playerSignInResponseData.playerQuestClear.last_m_chapter_id] as MQuesChapter;
                PlayerSceneData.GetInstance().tempWorldId = charpter.m_parent_world_id;
				PlayerSceneData.GetInstance().tempCharpterId = GlobalData.PlayerData.playerSignInResponseData.playerQuestClear.last_m_chapter_id;
				
			}
			int id = PlayerSceneData.GetInstance().tempCharpterId;
			int worldId=PlayerSceneData.GetInstance().tempWorldId;
			
			
			// World ids are used directly as 1-based page indexes; for world 3 the spring target
			// and scroll position become -1280 and the clip offset +1280, so the panel starts on
			// that page without a visible slide.
			currentIndex = worldId;
			springPanel.target.x = ( -(float)(currentIndex-1) * Move_Offset ) ;
			springPanel.enabled=true;
			Vector3 templePosition = scrollView.transform.localPosition;
			templePosition.x = ( -(float)(currentIndex-1) * Move_Offset ) ;
			scrollView.transform.localPosition = templePosition;
			scrollView.GetComponent<UIPanel>().clipOffset = new Vector2((float)((currentIndex-1)*Move_Offset), 0);
			
            List<BEQuestWorld> worlds = BEQuestInfoManager.GetAllQuestWorlds ();
			// Pages are created in the order GetAllQuestWorlds returns them, so that order must
			// match the world ids used as page indexes.
			maxCount = worlds.Count;
			
            if (worlds != null && worlds.Count > 0)
            {
                for (int i = 0; i < worlds.Count; i++)
                {
                    GameObject world = (GameObject)GameObject.Instantiate(Resources.Load("prefab/WorldView"));

                    world.name = "word_" + i.ToString();
					world.transform.parent = worldGrid.transform;
					world.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					world.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f );

                    WorldView wvs = world.GetComponent<WorldView>();
                    wvs.topScript = this;
                    wvs.SetWorldView(worlds[i]);
                    worldViewList.Add(world);

                    // Index 0 goes to worldView1, 1 to worldView2 and 2 to worldView3; the default
                    // case sends any later index to worldView1 as well, so the last one created is
                    // kept there.
                    switch(i)
					{
					case 1:
						worldView2 = wvs;
						break;
					case 2:
						worldView3 = wvs;
						break;
					case 0:
					default:
						worldView1 = wvs;
						break;
					}
                }
            }

            // SceneController raises these events for every presented prefab, so each handler
            // first checks that the object is this screen; OnDestroy removes them.
            SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete += ViewMoveInEnd;
            SceneController.GetInstance().onMoveOutStart += ViewMoveOutStart;
            SceneController.GetInstance().onMoveOutComplete += ViewMoveOutComplete;

            // Stores the starting world id and resets the other pages' scroll positions.
            UpdateButtonStatus();
			
            NGUITools.AddMissingComponent<AndroidTopBackCheck>(base.gameObject);
        }

        public void Test()
		{
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/TestBattleJsonPicker"));
			SceneController.GetInstance().PushPrefabWithName(go, string.Empty);
		}
		
		void Update()
		{
		}		
		
		void UpdateButtonStatus()
		{
			// Wraps the index into 1..maxCount without touching currentIndex; with maxCount 3,
			// index 0 becomes 3 and index 4 becomes 1. The loops need maxCount of at least 1.
			int temp = currentIndex;
			if(temp<1)
			{
				while(temp<1)
				{
					temp += maxCount;
				}
			}
			else if(temp>maxCount)
			{
				while(temp>maxCount)
				{
					temp-=maxCount;
				}
			}
			PlayerSceneData.GetInstance().tempWorldId = temp;


			
			// Resets the scroll views of the pages not on screen; with three worlds, world 1
			// resets views 2 and 3, world 3 resets 1 and 2 and world 2 resets 1 and 3.
			if(temp==1)
			{				
				if(worldView2!=null)
					worldView2.ResetToTop();
				if(worldView3!=null)
					worldView3.ResetToTop();
			}
			else if(temp==maxCount)
			{				
				if(worldView1!=null)
					worldView1.ResetToTop();
				if(worldView2!=null)
					worldView2.ResetToTop();
			}
			else
			{				
				if(worldView1!=null)
					worldView1.ResetToTop();
				if(worldView3!=null)
					worldView3.ResetToTop();
			}
			MyDebug.Log("currentIndex" + currentIndex + "/ current world" + temp);
		}
		
		
		/// <summary>
        /// When previous button is pressed
        /// </summary>
        public void OnBtnPrevClicked()
        {            
            new CriAtomSourceCreator().CreateSE("SE_010005");
			
			// Only the spring target moves here; currentIndex is recomputed from that target in
			// OnMoveFinished when centering ends.
			currentIndex--;
			springPanel.target.x = ( -(float)(currentIndex-1) * Move_Offset ) ;
            springPanel.enabled=true;
        }

        /// <summary>
        /// When next button is pressed
        /// </summary>
        public void OnBtnNextClicked()
        {            
            new CriAtomSourceCreator().CreateSE("SE_010005");
			
			currentIndex ++;
			springPanel.target.x = ( -(float)(currentIndex-1) * Move_Offset ) ;
            springPanel.enabled=true;
        }
		
		void ScrollViewDragFinished()
		{			
			new CriAtomSourceCreator().CreateSE("SE_010005");
		}
		
		void OnMoveFinished()
		{			
			MyDebug.Log("OnMoveFinished");
			// Rounds the spring target to a page; the int cast truncates toward zero and a
			// remainder beyond 0.3 pushes one page further. For target -1000, fc is -1.5625 and cc
			// -1, the remainder -0.5625 makes cc -2 and currentIndex becomes 3; for fc -1.2 cc
			// stays -1 and currentIndex becomes 2.
			float fc = springPanel.target.x / (float)Move_Offset;
			int cc = (int)fc;
			
			if (fc != cc) 
            {
				if ((fc - cc) > 0.3 || (fc - cc) < -0.3) 
                {
					if (fc < 0)
						cc--;
					else	
						cc++;
				}
			}
			currentIndex =  -cc + 1;
			UpdateButtonStatus();
		}
		
        public void ViewMoveInStart(GameObject go)
        {
            if(go!=this.gameObject)
				return;
			
				
			// In log mode, chapter items are made clickable again when this screen comes back into
			// view.
			if (logModeOn && item != null)
            {
                QuestChapterSelectItem.allowClick = true;
            }
			
            // Snaps the spring to currentIndex and shows only that page before the move-in
            // animation runs.
            updateSpringPostion();
			ClickedChapter();
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithRotate);
        }

        public void ViewMoveInEnd(GameObject go)
        {              
			if(go!=this.gameObject)
				return;

            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
			
			// The first move-in during the quest tutorial at page Q0010, outside the special
			// screen, clears the first-tutorial flag.
			if (isFirstTutorial && PlayerSceneData.GetInstance().questIsInSpecial == false 
			    && TutorialController.TutorialSecond(TutorialSecondPageType.Quest)
			    && TutorialController.getInstance().currentPage == "Q0010")
			{
				isFirstTutorial = false;
			}
			
			// Headers are animated in only when this screen is active and on top of the presenting
			// stack, so a move-in finishing under another prefab leaves them hidden.
			if (SceneController.GetInstance().presentingUIStack != null && SceneController.GetInstance().presentingUIStack.Count > 0) 
            {
				GameObject nowObject = SceneController.GetInstance().presentingUIStack[SceneController.GetInstance().presentingUIStack.Count - 1];
				if (this.gameObject.activeInHierarchy && nowObject == this.gameObject) 
                {
					SetHeaderVisible(true);
				}
			}

            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
        }

        public void ViewMoveOutStart(GameObject go)
        {
            if (go != this.gameObject)
                return;
        }

        /// <summary>
        /// Runs when the hide tween finishes: the selected chapter item carries on its click flow,
        /// then the header is deactivated and put back at the origin for the next drop-in.
        /// </summary>
        void RestQuestHeaderPosition()
        {
            if (item != null)
                item.ContinueStepsAfterClickingChapter();

            questHeader.SetActive(false);
            questHeader.transform.localPosition = Vector3.zero;
        }

        public void ViewMoveOutComplete(GameObject go)
        {
        }

        void OnDestroy()
        {
            // Skips unsubscribing when no SceneController instance exists.
            if (SceneController.sharedInstance == null)
                return;

            SceneController.GetInstance().onMoveOutComplete -= ViewMoveOutComplete;
            SceneController.GetInstance().onMoveOutStart -= ViewMoveOutStart;
            SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInEnd;
         
        }

        /// <summary>
        /// Requires all three world views to have been created in Start.
        /// </summary>
        public void SetHeaderVisible(bool visible)
        {	
			worldView1.WorldMoveAnimation(visible, isFromSpecial);
            worldView2.WorldMoveAnimation(visible, isFromSpecial);
            worldView3.WorldMoveAnimation(visible, isFromSpecial);
			
            // Showing activates all three world views and drops the quest header in from y 600
            // unless coming from the special screen; hiding slides it up to y 600 and restores it
            // in RestQuestHeaderPosition.
            if (visible)
            {
                worldView1.gameObject.SetActive(true);
                worldView2.gameObject.SetActive(true);
                worldView3.gameObject.SetActive(true);

                questHeader.SetActive(true);
                if (!isFromSpecial)
                    HOTween.From(questHeader.transform, 0.35f, new TweenParms().Prop("localPosition", new Vector3(0, 600, 0)));
            }
            else
            {
                HOTween.To(questHeader.transform, 0.35f, new TweenParms().Prop("localPosition", new Vector3(0, 600, 0))
                    .OnComplete(RestQuestHeaderPosition));
            }
        }
        #endregion

		#region hacky debug stuff
        public GameObject logText;
        public GameObject questText;
        public GameObject debugButton;
        public GameObject SpecialBtn;        
        #endregion
		
		/// <summary>
		/// Chapter item whose steps continue after the header hides; ViewMoveInStart also checks
		/// it.
		/// </summary>
		public QuestChapterSelectItem item;
    }
	
	/// <summary>
	/// One quest world page: art picked by world id, a scrollable grid of chapter items rebuilt
	/// from the world's chapter data, and a header that slides in and out.
	/// </summary>
	public class WorldView : MonoBehaviour
	{
		public UISprite logModeText;
        public UI2DSprite background2;
		public UISprite	txtName;
		public UISprite	txtDescription;
        public UISprite newFlag;
        public QuestTopScript topScript;		
        public UIGrid charpterGrid;
		public GameObject scrollView;
		public GameObject worldHeader;
		public GameObject noRecord;
		
        public void Start()
        {            
        }

		public void UpdateWithLogModeOn(bool logModeOn)
		{
			// The mode is kept because RefreshChapters asks the world for chapters filtered by it.
			logMode = logModeOn;
			logModeText.gameObject.SetActive(logModeOn);
			
			background2.gameObject.SetActive(true);
            if (logMode)
            {
                // NOTE: add a grayscale shader here
				background2.gameObject.AddComponent("UISpriteTo2DSprite");
				grayBG = background2.gameObject.GetComponent<Game.Effect.ShaderEffect.UISpriteTo2DSprite>();
				grayBG.InitForGray("Custom/Gray_Shader");
            }
            else
            {
                // NOTE: remove the grayscale shader
				Game.Effect.ShaderEffect.UISpriteTo2DSprite grayBgTemp = background2.gameObject.GetComponent<Game.Effect.ShaderEffect.UISpriteTo2DSprite>();
				if(grayBgTemp != null)
				{
					UnityEngine.Object.DestroyObject(grayBgTemp);
				}
            }						
			
			RefreshChapters();
		}
		
		public void ResetToTop()
		{
			// Position and clip offset move by the same amount in opposite directions, so the
			// clipped content lines up with the top of the list.
			scrollView.transform.localPosition = new Vector3(0.0f,-48.1f,-4.7f);		
			scrollView.GetComponent<UIPanel>().clipOffset= new Vector2(0.0f,48.1f);		
		}
				
		public void SetWorldView(BEQuestWorld world)
		{
			this.world = world;
            newFlag.gameObject.SetActive(world.IsNew());

            // Master world ids 1, 2 and 3 map to the WorldViewType cases; any other id leaves the
            // prefab's default art.
            switch ((WorldViewType)world.masterWorld.ID)
			{
                case WorldViewType.SAO:
                    background2.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/saoMainImage");
                    txtName.spriteName = "saoTitleText";
                    txtDescription.spriteName = "saoDetailText";
                    break;

                case WorldViewType.GGO:
                    background2.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/ggoMainImage");
                    txtName.spriteName = "ggoTitleText";
                    txtDescription.spriteName = "ggoDetailText";
                    break;

                case WorldViewType.ALO:
                    background2.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/aloMainImage");
                    txtName.spriteName = "aloTitleText";
                    txtDescription.spriteName = "aloDetailText";
                    break;
            }

            txtName.MakePixelPerfect();
            txtDescription.MakePixelPerfect();

            // The resting header position is saved before hiding so RestWorldHeaderPosition can
            // put the header back after a slide-out.
            worldHeaderPosition = worldHeader.transform.localPosition;
            worldHeader.SetActive(false);
			
			RefreshChapters();
		}
		
        /// <summary>
        /// Recursively sets layer 11 on every descendant of the effect object; the root's own layer
        /// is left as is.
        /// </summary>
        void setEffectLayer(GameObject go)
        {
            if (go.transform.childCount > 0)
            {
                for (int i = 0; i < go.transform.childCount; ++i)
                {
                    go.transform.GetChild(i).gameObject.layer = 11;
                    setEffectLayer(go.transform.GetChild(i).gameObject);
                }
            }
        }
        void RefreshChapters()
		{
            // Items from an earlier build are destroyed first, so each call leaves exactly one
            // item per non-null chapter.
            if (chapters == null)
            {
                chapters = new List<GameObject>();
            }
            else
            {
                foreach (GameObject child in chapters)
                {
                    // this could be cached later
                    Destroy(child);
                }
				chapters.Clear();
            }			
			// The grid stays disabled while items are added and is repositioned once at the end.
			charpterGrid.enabled = false;
			
            world.RefreshSubDatas();
            List<BEQuestChapter> chapterList = world.GetChapters(logMode);

			// The empty message appears only in log mode; an empty normal list shows nothing.
			noRecord.SetActive(chapterList.Count==0 && logMode);
			
            if (chapterList != null && chapterList.Count > 0)
            {

                for (int i = 0; i < chapterList.Count; i++)
                {
                    BEQuestChapter chapterStatus = chapterList[i];

                    if (chapterStatus == null)
                        continue;

                    GameObject map = (GameObject)GameObject.Instantiate(Resources.Load("prefab/QuestChapterSelectItem"));

                    map.name = "map_" + chapterStatus.masterChapter.ID.ToString();
					map.transform.parent = charpterGrid.transform;
					map.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					map.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f );
                    // Locked chapters hide the new and clear markers, show a lock message naming
                    // the previous chapter from the master table, and lose their collider so they
                    // cannot be tapped.
                    if (chapterStatus.isLocked)
                    {
                        map.transform.FindChild("NewLabel").gameObject.SetActive(false);
                        map.transform.FindChild("NewBg").gameObject.SetActive(false);
                        map.transform.FindChild("ClearLabel").gameObject.SetActive(false);
                        map.transform.FindChild("lockBg").gameObject.SetActive(true);
			            MQuesChapter charpter = GlobalData.MasterData.questChapterHb[
						chapterStatus.masterChapter.previous_chapter_id] as MQuesChapter;						
						map.transform.FindChild("lockBg/lockChapter").gameObject.GetComponent<UILabel>().text = string.Format(Game.Language.LanguageJP.CHAPTER_LOCK_MESSAGE, charpter.name);

                        map.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        map.transform.FindChild("NewLabel").gameObject.SetActive(true);
                        // New chapters get the tag sprite and the NewBg animation; other chapters
                        // get an empty sprite name and a hidden NewBg.
                        map.transform.FindChild("NewLabel").gameObject.GetComponent<UISprite>().spriteName = chapterStatus.IsNew()?"02_Quest_New_tag":string.Empty;
                        if (chapterStatus.IsNew())
                            Game.Scene.Common.NewIconTweenDrive.DriveNewIconTweenAnimation(map.transform.FindChild("NewBg").gameObject);
                        else
                            map.transform.FindChild("NewBg").gameObject.SetActive(false);

                        map.transform.FindChild("ClearLabel").gameObject.SetActive(chapterStatus.isCleared);
                    }

                    QuestChapterSelectItem sChapter = map.GetComponent<QuestChapterSelectItem>();
                    sChapter.SetMapInfo(chapterStatus);
                    sChapter.setEventListener();
                    sChapter.topScript = topScript;
                    int tempWorldId = PlayerSceneData.GetInstance().tempWorldId;
                    int tempCharpterId = PlayerSceneData.GetInstance().tempCharpterId;
					int groupId = PlayerSceneData.GetInstance().tempQuestGroupId;
                    // Handles a return from a non-special battle on the chapter stored in
                    // PlayerSceneData: a win that unlocked a chapter id above 100 plays the unlock
                    // effect, any other return reopens the chapter by clicking it and deletes the
                    // saved selection keys.
                    if (!PlayerSceneData.GetInstance().isQuestSpecial
                        && PlayerSceneData.GetInstance().isBattleFinishing
						&& (tempWorldId == world.masterWorld.ID
                        && tempCharpterId == chapterStatus.masterChapter.ID))
                    {
						if(BattleEnemyDropManager.isWin && BattleEnemyDropManager.unlockMChapterId > 100)
                        {

                            // These flags and the unlocked id are cleared here, so the effect
                            // plays only once per battle result.
                            PlayerSceneData.GetInstance().isBattleFinishing = false; 
							BattleEnemyDropManager.isWin = false;
							CollectionViewWithHeaderScript.ShowQuestResult();
							Main.sharedMain.RemoveLoadingView();
							SceneController.GetInstance().HideHeaderAndFooter(true);
							BattleEnemyDropManager.unlockMChapterId = 0;
							// Android back stays disabled until RemoveTimeEffect raises its event
							// and RemoveTimeEffectHandler turns it back on.
							EffectManager.Instance.InstantiateEffect("efyui_3006",Vector3.zero,Vector3.one,map.transform,(ef)=>{
								SceneController.GetInstance().disableAndroidBack = true;
								setEffectLayer(ef);
								ef.AddComponent<RemoveTimeEffect>();
				                ef.GetComponent<RemoveTimeEffect>().totalOfTime=5.0f;
                                ef.GetComponent<RemoveTimeEffect>().finishtime = 3.0f;
				                ef.GetComponent<RemoveTimeEffect>().sendRemoveTimeEffect+=RemoveTimeEffectHandler;
							});				
						}else{
							
							sChapter.OnItemClicked();
							PlayerPrefs.DeleteKey("worldSelectedId");
							PlayerPrefs.DeleteKey("charpterSelectedId");
						}

                    }

                    this.chapters.Add(map);
                }
            }
			
			charpterGrid.enabled = true;
            charpterGrid.Reposition();
            charpterGrid.repositionNow = true;
        }

        /// <summary>
        /// Turns Android back on again, unsubscribes from the effect's event and destroys the
        /// effect object.
        /// </summary>
        protected void RemoveTimeEffectHandler(GameObject go)
        {
            SceneController.GetInstance().disableAndroidBack = false;
			RemoveTimeEffect e = go.GetComponent<RemoveTimeEffect>();
            if (e != null)
                e.sendRemoveTimeEffect -= RemoveTimeEffectHandler;
            if (this.gameObject != null)
            {
                Destroy(go);
            }
            else
            {
                MyDebug.Log("RemoveTimeEffectHandler  >>  gameobject is null");
            }
        }

        public void WorldMoveAnimation(bool moveIn, bool isFromSpecial)
        {
            if (moveIn)
            {
                worldHeader.SetActive(moveIn);
                // The drop-in tween is skipped when coming from the special screen or while the
                // quest tutorial is active; the header is just shown in place.
                if (!isFromSpecial && !TutorialController.TutorialSecond(TutorialSecondPageType.Quest))
                    HOTween.From(worldHeader.transform, 0.35f, new TweenParms().Prop("localPosition", new Vector3(0, 600, 0)));

            }
            else
            {
                // Slides the header up to y 600, then RestWorldHeaderPosition hides it and
                // restores the saved position.
                HOTween.To(worldHeader.transform, 0.35f, new TweenParms().Prop("localPosition", new Vector3(0, 600, 0))
                        .OnComplete(RestWorldHeaderPosition));
            }
        }

        void RestWorldHeaderPosition()
        {
            worldHeader.SetActive(false);
            worldHeader.transform.localPosition = worldHeaderPosition;
        }

        void OnDestroy()
        {
            // Clears the sprite reference when the page is destroyed.
            background2.sprite2D = null;
            background2 = null;
        }

        /// <summary>
        /// Values match master world ids and select the art in SetWorldView.
        /// </summary>
        enum WorldViewType
        {
            SAO = 1,
            ALO = 2,
            GGO = 3,
        }
		
		/// <summary>
		/// Set in SetWorldView; RefreshChapters reads chapters from it, so it must be set before
		/// any refresh.
		/// </summary>
		BEQuestWorld world;

        bool logMode;

        SpringPanel sp;


        /// <summary>
        /// Header position saved in SetWorldView and restored after each slide-out.
        /// </summary>
        private Vector3 worldHeaderPosition;

        /// <summary>
        /// Chapter items from the last RefreshChapters, destroyed on the next rebuild.
        /// </summary>
        private List<GameObject> chapters;
		
		/// <summary>
		/// Gray-shader component added in log mode.
		/// </summary>
		private Game.Effect.ShaderEffect.UISpriteTo2DSprite grayBG;
	}
}
