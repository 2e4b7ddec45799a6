/*
 * Runs the unit-growth step of the quest result screen. Start resets the five party frames, reads
 * the level-up results left in BattleEnemyDropManager, fills the header for crusade, normal or
 * special quests, and subscribes to scene transition events. When the view finishes moving in,
 * every frame slides down 227 units, and the first frame's completion starts ShowHeroCharacter.
 * That coroutine loads the hero and each NPC into their slots and queues those whose level rose.
 * showRoleUpPanel then shows one growth popup per queued entry, then a weapon-unlock popup if any
 * category unlocked; only then does the next button open QuestResultMain.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using Game;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Quest;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

namespace Game.Scene.QuestResult
{
public class QuestResultUnitGrowth : MonoBehaviour
{
    #region Variable

    /// <summary>
    /// Frames are in party-position order, and party_position from the results indexes straight
    /// into this list, so it must be 0 to 4.
    /// </summary>
    private List<UnityEngine.GameObject> playerList = new List<GameObject>();

    public GameObject nameLabel;

	/// <summary>
	/// Final local Y of each frame after the slide, used by SkipToEnd to put frames where the
	/// tweens would have left them.
	/// </summary>
	private float[]  PositionY = {-60f, 107f, -245f, 107f, -245f};

	private List<Vector3> memberPositions;

	private List<GameObject> members;

	private BELBattleFinishedLevelUpHeroCharacter leveled_up_hero_character;

	private List<BELBattleFinishedLevelUpNpcCharacter> leveled_up_npc_characters;

	/// <summary>
	/// Queue of entries whose level rose; showRoleUpPanel takes them from the front.
	/// </summary>
	private List<BELBattleFinishedLevelUpEntity> upList = new List<BELBattleFinishedLevelUpEntity>();

	private int showIndex = 0;

	/// <summary>
	/// Becomes true once every popup has been shown, and gates ClickedNextButton.
	/// </summary>
	private bool canNext = false;

	/// <summary>
	/// Set by the first early press of next. It makes ShowHeroCharacter open the first popup at
	/// once instead of after the 2 second wait.
	/// </summary>
	private bool skip = false;
    #region UI Object
    public GameObject player_0;

    public GameObject player_1;

    public GameObject player_2;

    public GameObject player_3;

    public GameObject player_4;

    public UILabel worldName;

    public UILabel charpterName;

    public UILabel questName;
    
    public UILabel questRemark;
    
    public UI2DSprite headBg;

    public GameObject nextBtn;

    public UILabel ExtraName;
    #endregion

	/// <summary>
	/// Total number of queued level-ups, passed to every popup along with the number still waiting.
	/// </summary>
	private int roleUpCount = 0;
    private BattlePauseManager battlePauseManager = null;
    /// <summary>
    /// True once the slide has ended, whether by its tween or by SkipToEnd.
    /// </summary>
    private bool isMoveEnd;
    /// <summary>
    /// Set just before the first popup opens.
    /// </summary>
    private bool isShowRoleUpPanel;
    #endregion //Varibale
    #region System events

    void Start()
    {
        BattleEnemyDropManager.isInQuestResult = true;
		this.showIndex = 0;

        members = new List<GameObject>();

        playerList.Add(player_0);
        playerList.Add(player_1);
        playerList.Add(player_2);
        playerList.Add(player_3);
        playerList.Add(player_4);

        // Frames are cleaned before any data arrives, so slots with no result show "EMPTY".
        initPlayerList();

        leveled_up_hero_character = BattleEnemyDropManager.levelupHeroCharacter;
		leveled_up_npc_characters = BattleEnemyDropManager.levelupNpcCharacters;

        // Crusade and special quests clear the names and use the _EX header image. Normal quests
        // look up world, chapter and quest names from the ids in QuestInfoCacheManager.
        if (PlayerSceneData.GetInstance().questIsCrusade)
        {
            ExtraName.text = "Result";
            this.worldName.text = string.Empty;
            this.charpterName.text = string.Empty;
            this.questName.text = string.Empty;
            headBg.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/resultTitleBg_EX");
        }
        else if(!PlayerSceneData.GetInstance().questIsInSpecial){

            ExtraName.text = "";
            this.worldName.text = BEQuestWorld.WorldWithId(QuestInfoCacheManager.worldId).masterWorld.acronym_name;
            this.charpterName.text = BEQuestChapter.ChapterOfMastId(QuestInfoCacheManager.chapterId).masterChapter.name;
            this.questName.text = BEQuest.QuestOfMastId(QuestInfoCacheManager.m_quest_id).masterQuest.name;
            // This must run after worldName is filled, since the image path is built from that
            // label's text.
            this.setHeadBgImage();
        }else
        {
            ExtraName.text = "EXTRA";
            this.worldName.text = string.Empty;
            this.charpterName.text = string.Empty;
            this.questName.text = string.Empty;
            headBg.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/resultTitleBg_EX");
        }

        this.InitializeCharactersFrame();
        this.AddMoveEventHandler();
    }
	
	/// <summary>
	/// Every frame gets a 1 second tween, so all of them end together. Only the first one has
	/// OnComplete, so ShowHeroCharacter starts once rather than five times.
	/// </summary>
	private void charactersFrameAction()
	{
		for (int i = 0; i < playerList.Count; i++)
        {
            if(i == 0)
            {
                HOTween.To(playerList[i].transform,
                       1f,
                           new TweenParms().Prop("localPosition", new Vector3(playerList[i].transform.localPosition.x, playerList[i].transform.localPosition.y - 227, playerList[i].transform.localPosition.z)).OnComplete(charactersFrameActionComplete)
                    );
            }else
            {
                HOTween.To(playerList[i].transform,
                       1f,
                           new TweenParms().Prop("localPosition", new Vector3(playerList[i].transform.localPosition.x, playerList[i].transform.localPosition.y - 227, playerList[i].transform.localPosition.z))
                    );
            }
        }
    }	
	
    private void charactersFrameActionComplete()
    {
        this.isMoveEnd = true;
        StartCoroutine(ShowHeroCharacter());
    }

    private void setHeadBgImage()
    {
        this.headBg.sprite2D = Resources.Load<Sprite>("images/ui_image/BgParts/resultTitleBg_" + this.worldName.text);
    }

    public void AddMoveEventHandler()
    {
        SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
        SceneController.GetInstance().onMoveOutStart += ViewMoveOutStart;
        SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
    }

    public void RemoveMoveEventHandler()
    {
        SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
        SceneController.GetInstance().onMoveOutStart -= ViewMoveOutStart;
    }

    private void ViewMoveInComplete(GameObject go)
    {
        // It unsubscribes itself, so the slide runs only on the first move-in.
        SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
        this.charactersFrameAction();
    }

    void ViewMoveInStart(GameObject go)
    {
        if (go != this.gameObject)
        {
            return;
        }
        // The Android back key stays disabled while this view is shown; ViewMoveOutStart enables
        // it again.
        SceneController.GetInstance().disableAndroidBack = true;
    }

    void ViewMoveOutStart(GameObject go)
    {
        if (go != this.gameObject)
        {
            return;
        }

        SceneController.GetInstance().disableAndroidBack = false;
        SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithRotate, false, 0);
    }
    #endregion //System events
    #region Methods

    private void initPlayerList()
    {
        for( int i=0;i<playerList.Count; i++)
        {
            playerList[i].GetComponent<QuestResultUnitFrame>().clean();
        }
    }

    /// <summary>
    /// Hero first, then each NPC in list order. Each SetPartyCharacter is awaited before
    /// SetCharacterInfo, so the spine object is in place before the bar starts.
    /// </summary>
    IEnumerator ShowHeroCharacter()
    {
        if (leveled_up_hero_character != null)
        {
            BEPlayerCharacterInfo heroCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo();
            int party_position = leveled_up_hero_character.party_position;
            yield return StartCoroutine(this.playerList[leveled_up_hero_character.party_position].GetComponent<QuestResultUnitFrame>().SetPartyCharacter(party_position,heroCharacter));
            playerList[party_position].GetComponent<QuestResultUnitFrame>().SetCharacterInfo(leveled_up_hero_character, false);
            playerList[party_position].GetComponent<QuestResultUnitFrame>().hideFriendShip();

            // The hero is queued only when both the result entity and the before/after character
            // info show a higher level. When the before/after levels are equal, the state is only
            // logged.
            if (leveled_up_hero_character.lv_before < leveled_up_hero_character.lv_after && 
			    BattleEnemyDropManager.beHeroCharacterBefore.currentLv < BattleEnemyDropManager.beHeroCharacterAfter.currentLv)
            {
                leveled_up_hero_character.isNpc = false;
				upList.Add(leveled_up_hero_character);
			}
            else if(leveled_up_hero_character != null && BattleEnemyDropManager.beHeroCharacterBefore.currentLv == BattleEnemyDropManager.beHeroCharacterAfter.currentLv)
            {
                UnityLogWriter.GetInstance().logImmediately("hero charactor before level:"+ BattleEnemyDropManager.beHeroCharacterBefore +"hero charactor after level:" + BattleEnemyDropManager.beHeroCharacterAfter);
            }
        }

		for (int i = 0; i < leveled_up_npc_characters.Count; i++)
        {
			int party_position = leveled_up_npc_characters[i].party_position;

			//NPC
            BEPlayerCharacterInfo tempNpcCharacter = BEPlayerCharacterInfo.CharacterInfoFromID(leveled_up_npc_characters[i].npc_character_id, true);
            yield return StartCoroutine(playerList[party_position].GetComponent<QuestResultUnitFrame>().SetPartyCharacter(party_position,tempNpcCharacter));
			playerList[party_position].GetComponent<QuestResultUnitFrame>().SetCharacterInfo(leveled_up_npc_characters[i], true);
			
			if(leveled_up_npc_characters[i].lv_before < leveled_up_npc_characters[i].lv_after)
			{
				// The character id and isNpc flag are stored on the entry for use by the growth
				// popup.
				leveled_up_npc_characters[i].characterId = tempNpcCharacter.id;
				leveled_up_npc_characters[i].isNpc = true;
				upList.Add(leveled_up_npc_characters[i]);
			}
		}

        // The total is taken before any popup removes entries from the queue.
        this.roleUpCount = this.upList.Count;

        if(this.skip)
        {
            this.isShowRoleUpPanel = true;
            showRoleUpPanel();
        }else
        {
            StartCoroutine(startRoleUp());
        }


        SpineParty.InitSpineFromBattleSpineParty();
    }

    IEnumerator startRoleUp()
    {
        yield return new WaitForSeconds(2);
        this.isShowRoleUpPanel = true;
        showRoleUpPanel();
    }

    /// <summary>
    /// Each call handles one step. It removes the first queued entry and shows its growth popup,
    /// else shows the weapon-unlock popup, else enables next. levelUpPanelReturn calls this again,
    /// forming a chain; two level-ups and one unlocked category give three popups, and then canNext
    /// is set by unLockReturn.
    /// </summary>
    void showRoleUpPanel()
    {
        if (upList.Count > 0)
        {
            new CriAtomSourceCreator().CreateSE("SE_010035");
            BELBattleFinishedLevelUpEntity tempData = upList[0];
            upList.RemoveAt(0);
            this.questResultUnitPopUp(false, tempData as BELBattleFinishedLevelUpEntity);
        }

        else if(BattleEnemyDropManager.unlockedWeaponCategory.Count>0)
        {
            this.questResultUnitPopUp(true, null);
        }else
        {
        	this.canNext = true;
        }
	}

    public void questResultUnitPopUp(bool isWeapon,BELBattleFinishedLevelUpEntity tempData)
    {
        // The popup prefab is placed under this object and pushed as a window popup. This view and
        // the shared popup background are hidden until the popup's callback restores them.
        GameObject obj = (GameObject)Instantiate(Resources.Load("prefab/QuestResultUnitGrowthPopUp"));
        obj.name = "UnitGrowthInfoPanel";
        obj.transform.parent = this.gameObject.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        if(!isWeapon)
        {
        obj.GetComponent<QuestResultUnitGrowthPopUp>().roleUpCount = this.roleUpCount;
        // The entry has already been removed, so this is the number still waiting. For example,
        // with three level-ups the first popup receives 3 and 2.
        obj.GetComponent<QuestResultUnitGrowthPopUp>().upListSize = this.upList.Count;
        obj.GetComponent<QuestResultUnitGrowthPopUp>().setData(tempData);
        obj.GetComponent<QuestResultUnitGrowthPopUp>().callBack = levelUpPanelReturn;
        }else
        {
            obj.GetComponent<QuestResultUnitGrowthPopUp>().upListSize = this.upList.Count;
            obj.GetComponent<QuestResultUnitGrowthPopUp>().updateWeapon();
            obj.GetComponent<QuestResultUnitGrowthPopUp>().callBack = this.unLockReturn;
        }
        SceneController.GetInstance().PushInWindowPopup(obj,Vector3.zero,Vector3.one,null,false);
        this.gameObject.SetActive(false);


        if(SceneController.GetInstance().popupBg != null)
        {
            SceneController.GetInstance().popupBg.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the weapon-unlock popup, shows this view again and enables next; this is the end of
    /// the popup chain.
    /// </summary>
    public void unLockReturn(bool success, object obj)
    {
        if(SceneController.GetInstance().popupBg != null)
        {
            SceneController.GetInstance().popupBg.SetActive(true);
        }
        SceneController.GetInstance().ClosePopup(false);
        this.gameObject.SetActive(true);
        this.canNext = true;
    }

    /// <summary>
    /// Closes a growth popup, shows this view again and moves the chain on to the next entry.
    /// </summary>
    public void levelUpPanelReturn(bool success, object obj)
    {
        if(SceneController.GetInstance().popupBg != null)
        {
            SceneController.GetInstance().popupBg.SetActive(true);
        }
        SceneController.GetInstance().ClosePopup(false);
        this.gameObject.SetActive(true);
        showRoleUpPanel();
    }

    /// <summary>
    /// Builds five frame positions in two rows: three at y = -220 and two at y = -480.
    /// </summary>
    private void InitializeCharactersFrame()
    {
        this.memberPositions = new List<Vector3>();

        Vector3 frame00Position = new Vector3(-220, -220, -60);
        memberPositions.Add(frame00Position);

        Vector3 frame01Position = new Vector3(0, -220, -60);
        memberPositions.Add(frame01Position);

        Vector3 frame02Position = new Vector3(220, -220, -60);
        memberPositions.Add(frame02Position);

        Vector3 frame03Position = new Vector3(-125, -480, -60);
        memberPositions.Add(frame03Position);

        Vector3 frame04Position = new Vector3(125, -480, -60);
        memberPositions.Add(frame04Position);
    }

    public void OnUnitFrameClicked(GameObject button)
    {
        MyDebug.Log("OnUnitFrameClicked");
    }

    /// <summary>
    /// Once canNext is set, this removes the aura panels, hides the next button and creates
    /// QuestResultMain under coreContainer with a reference back to this object. Before that, the
    /// first press skips to the end and later presses do nothing.
    /// </summary>
    public void ClickedNextButton()
    {
        
        if(this.canNext)
        {
            //Clean data
            //End of growth
            this.removeAllItemPanel();
            this.canNext = false;
            this.nextBtn.SetActive(false);
            GameObject obj = (GameObject)Object.Instantiate(Resources.Load("prefab/QuestResultMain"));
            obj.name = "questResultMain";
            obj.transform.parent = GameObject.Find("coreContainer").transform;
            obj.transform.localPosition = new Vector3(0,0,0);
            obj.transform.localScale = new Vector3(1,1,1);
            obj.GetComponent<QuestResultMain>().unitGrowth = this;
        }else
        {
            if (!skip)
            {
                skip = true;
                this.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// 走完动画之后跳过，让动画到最终的状态。
    /// </summary>
    private void SkipToEnd()
    {
        // Finishes every running HOTween tween at once.
        HOTween.Complete();
        if (this.isMoveEnd)
        {
            if (!isShowRoleUpPanel)
            {
                StopCoroutine(startRoleUp());
            }
        }
        else
        {
            // If the slide has not ended, frames are snapped to their final Y. The completion
            // handler is then called by hand to start ShowHeroCharacter.
            for (int i = 0; i < playerList.Count; i++)
            {
                this.playerList[i].transform.localPosition = new Vector3(playerList[i].transform.localPosition.x, PositionY[i], playerList[i].transform.localPosition.z);
            }

            this.charactersFrameActionComplete();
        }
    }

	public void cleanRoleImage()
	{
		// Hides unitImage, the spine holder, on all five frames.
		for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].GetComponent<QuestResultUnitFrame>().unitImage.SetActive(false);
        }
	}

    private void removeAllItemPanel()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].GetComponent<QuestResultUnitFrame>().removePanel();
        }
    }

    private void OnDestroy()
    {
        // With no shared scene controller, the early return skips unsubscribing from its events.
        if (SceneController.sharedInstance == null)
        {
            //Clear static when quit
            return;
        }
        this.RemoveMoveEventHandler();

        // The header sprite reference is released along with the label.
        this.headBg.sprite2D = null;
        this.headBg = null;
    }
    #endregion //Methods

}
}
