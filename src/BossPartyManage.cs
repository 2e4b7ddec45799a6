/*
 * Shows a boss stage's detail screen from a Stage record handed in by SetPartyItemDta before Start
 * runs. Start fills the labels and requirement rows through InitData, hooks the battle button and
 * then loads the quest's battle background as a sprite. Each requirement row calls AllClearVisible
 * when it is not cleared, so the all-clear label stays visible only when every requirement is
 * cleared. Update refreshes the lock countdown every eleventh frame. GoIntoBattle checks AP before
 * it opens guest selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game;
using Game.BusinessEntities;
using Game.Api.Model;
using Game.Language;
using Game.MasterEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Quest;
using Game.Util;
using GlobalData = Game.GlobalData;
using PlayerSignIn = Game.Api.Model.PlayerSignIn;

public class BossPartyManage : MonoBehaviour
{
    public UISprite elementIcon ;
	public UILabel Battlenum;
	public UILabel apnum;
	public UILabel itemname;
    public UILabel allclear;
	public GameObject tempitemprefab;
	public GameObject battle;
	public UIGrid girdparent;
	public UILabel monsterlable;
	public UILabel materialable;

    public GameObject bg;

    public UISprite timeSprite;
    public UILabel timeLabel;
    public GameObject limitTime;
    public UILabel noTimeLimit;

    /// <summary>
    /// Stage shown by this screen. InitData and GetMap read it, so it must be set before Start.
    /// </summary>
    private PlayerSignIn.Stage ClicleItemData;
	private bool ismonslablevisible = false;
	private bool ismatlablevisible = false;

    private int bgID = 0;
	public GameObject NoCondition;

    long lockTime = -1;
    int frame = 0;

    /// <summary>
    /// InitData runs before the background load starts, so the labels fill at once and the texture
    /// shows later.
    /// </summary>
    IEnumerator Start()
    {

        SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
        SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
		InitData();

		UIEventListener.Get (battle).onClick += GoIntoBattle;
        
        yield return StartCoroutine(GetMap());
    }

    /// <summary>
    /// A quest missing from the master table keeps bgID at 0, and asset 0 is loaded. The id string
    /// is passed as both asset name arguments.
    /// </summary>
    IEnumerator GetMap()
    {
        MQuest quest = GlobalData.MasterData.questHb[ClicleItemData.m_quest_id] as MQuest;
        if (quest != null)
        {
            bgID = quest.m_quest_battle_background_id;
        }
        int id = bgID;
		AssetSprite assetSprite = gameObject.AddComponent<AssetSprite>();
        
        yield return StartCoroutine(assetSprite.Create(id.ToString(), id.ToString(), ResourceType.map, AssetResourceType.mainAsset));
		Texture texture = assetSprite.texture2D;
		// Builds a sprite from the whole texture with a centred pivot and 100 pixels per unit.
		Sprite sprite = Sprite.Create (texture as Texture2D, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f), 100);
		bg.GetComponent<UI2DSprite> ().sprite2D = sprite;
    }
    void InitData()
    {
        if (ClicleItemData != null)
        {
            itemname.text = ClicleItemData.name;
			apnum.text = ClicleItemData.required_stamina.ToString();
			Battlenum.text = ClicleItemData.battle_num.ToString ();
            // Element ids 1 to 4 pick "icon_element_1" to "icon_element_4". Any other id, such as
            // 0 or 7, picks "icon_element_all".
            this.elementIcon.spriteName = ClicleItemData.m_elemental_id > 0 && ClicleItemData.m_elemental_id <= 4 ? "icon_element_" + ClicleItemData.m_elemental_id : "icon_element_all";
			if (ClicleItemData.stage_progress != null)
			{
				// Runs one pass more than there are requirements. The last pass adds the extra row
				// only when there are more than three requirements.
				for (int i = 0; i < ClicleItemData.stage_progress.Count + 1; i++)
				{
					var go = Instantiate(tempitemprefab) as GameObject;
					go.transform.parent = girdparent.transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = Vector3.one;
					// With 4 requirements, pass i = 4 makes this extra item, which FixBottom
					// shrinks or grows and hides one frame later.
					if (i >= ClicleItemData.stage_progress.Count && ClicleItemData.stage_progress.Count > 3 )
					{
						go.SetActive(true); 
                        StartCoroutine(FixBottom(go));
					}
					else if(i < ClicleItemData.stage_progress.Count)
					{
                        var item = go.GetComponent<BossPartyItemManage>();
                        item.SetData(ClicleItemData.stage_progress[i],AllClearVisible);
						go.SetActive(true);
					}
                }
				// Asks the grid to lay out its new children on its next update.
				girdparent.repositionNow = true;
				// Records which kinds of requirement are present, so SetItemSpecies can hide the
				// section headers that have no rows.
				foreach (PlayerSignIn.StageProgress data in ClicleItemData.stage_progress)
				{
					if(data.required_type == 0)
					{
						ismonslablevisible = true;
					}
					else if(data.required_type == 1 || data.required_type == 2 || data.required_type == 3)
					{
						ismatlablevisible = true;
					}
				}
				SetItemSpecies();
			}
			else
			{
                // With no requirement list the all-clear label is hidden and the no-condition
                // marker is shown instead.
                AllClearVisible();
				NoCondition.gameObject.SetActive(true);
			}
            if (!ClicleItemData.is_lock)
            {
                timeSprite.gameObject.SetActive(true);
                timeSprite.atlas = SceneCommon.BOSS_BATTLE_ATLAS;
                timeSprite.spriteName = "time_big";
                if (ClicleItemData.clear_limit_seconds <= 0)
                {
                    timeSprite.gameObject.SetActive(false);
                }
                else
                {
                    // Splits the limit into hours and minutes and drops the seconds. For example,
                    // 5400 gives h = 1 and m = 30, shown as "01 : 30".
                    int h = ClicleItemData.clear_limit_seconds / 3600;
                    int m = (ClicleItemData.clear_limit_seconds - h * 3600) / 60;


                    this.timeLabel.text = h.ToString("D2") + " : " + m.ToString("D2");
                }
                // When a lock time exists, the label is replaced by the time left before the lock.
                // For example, 3725 left shows "1:02". updateTime then keeps it current.
                if(ClicleItemData.lock_at != null)
                {
                    lockTime = long.Parse(ClicleItemData.lock_at.ToString());
                    var remainTime = lockTime - TimeStampController.getServerNowTime();
                    timeLabel.text = string.Format("{0}:{1}", (remainTime / 3600).ToString(), (remainTime % 3600 / 60).ToString("D2"));

                }
                // The time icon is hidden when every requirement is cleared.
                if (allclear.gameObject.activeSelf)
                {
                    timeSprite.gameObject.SetActive(false);
                }
            }

        }
    }
    /// <summary>
    /// Waits one frame, then scales the extra grid item by 1.5 and hides it.
    /// </summary>
    IEnumerator FixBottom(GameObject go)
    {
        yield return 1;
        go.transform.localScale = Vector3.one*1.5f;
        go.SetActive(false);
    }
	/// <summary>
	/// Row callback: hides the all-clear label. Later calls do nothing more.
	/// </summary>
	public void AllClearVisible()
	{
        if (allclear.gameObject.activeSelf)
        {
            allclear.gameObject.SetActive(false);
        }
	}
    public void SetPartyItemDta(PlayerSignIn.Stage data)
    {
        this.ClicleItemData = data;
    }
	/// <summary>
	/// Hides the header of any kind with no rows. When only materials are present, the material
	/// header moves to the monster header's place so it sits at the top.
	/// </summary>
	private void SetItemSpecies()
	{
		if(ismonslablevisible && !ismatlablevisible)
		{
			materialable.transform.parent.gameObject.SetActive(false);
		}
		else if(!ismonslablevisible && ismatlablevisible)
		{
			monsterlable.transform.parent.gameObject.SetActive(false);
			materialable.transform.parent.localPosition = monsterlable.transform.parent.localPosition;
		}
		else if(!ismonslablevisible && !ismatlablevisible)
		{
			monsterlable.transform.parent.gameObject.SetActive(false);
			materialable.transform.parent.gameObject.SetActive(false);
		}
		else
		{

		}
	}

    /// <summary>
    /// Only filters for this screen's own object, and does nothing after that.
    /// </summary>
    public void ViewMoveInStart(GameObject go)
    {

        if (go != gameObject)
        {
            return;
        }
    }
	        
	/// <summary>
	/// Checks run in order: two max-AP popups, then the package check, then the current-AP popup.
	/// Only when all pass does guest selection open.
	/// </summary>
	private void GoIntoBattle(GameObject go)
	{
		var maxAP = BEPlayerInfoManager.GetPlayerInfo (true).maxHp;
        var nowAP = BEPlayerInfoManager.GetPlayerInfo (true).GetActualHP();
        var requireAP = ClicleItemData.required_stamina;

		if (nowAP > maxAP && (nowAP >= requireAP && requireAP > maxAP))
		{
			SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.QuestApNotEnoughTitle,LanguageJP.QuestMaxApNotEnoughMessage, null); 
			return;
		}
		else if (maxAP < requireAP)
		{
			SceneController.GetInstance().ShowMessagePopup(1, LanguageJP.QuestApNotEnoughTitle,LanguageJP.QuestApNotEnoughMessage, null); 
			return;
		}

		if(!BattleAPCheckManager.CheckPackage())
		{
			return;
		}

		if(nowAP < requireAP)
		{
			BattleAPCheckManager.PresentNotEnoughAPPopup();
			return;
		}
		GameObject prefab = (GameObject)Instantiate(Resources.Load("prefab/QuestGuestSelect"));
		prefab.name = "guestSelect";
        // The active quest id must be set first, because the next line reads it back from
        // QuestInfoCacheManager.
        QuestInfoCacheManager.SetActiveQuestId(ClicleItemData.m_quest_id);
        prefab.GetComponent<QuestGuestSelectScript>().quest = BEQuest.QuestOfMastId(QuestInfoCacheManager.m_quest_id);
        PlayerSceneData.GetInstance().isQuestSpecial = false;
		SceneController.GetInstance().PushPrefabWithName(prefab, LanguageJP.QuestGuestSelect, false);
		SceneController.GetInstance().HideFooter(false);
	}

    /// <summary>
    /// Skips unsubscribing when the scene controller is already gone, for example when the app is
    /// shutting down.
    /// </summary>
    void OnDestroy()
    {
        if (SceneController.sharedInstance == null)
        {
            return;
        }
        SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
        UIEventListener.Get(battle).onClick -= GoIntoBattle;
    }

    void Update()
    {
        // The frame counter resets after passing 10, so updateTime runs once every eleventh frame.
        frame++;
        if (frame > 10)
        {
            frame = 0;
            updateTime();
        }
    }

    void updateTime()
    {
        // A lockTime of 0 or less means there is no lock, or it has already run out.
        if (lockTime <= 0)
            return;
        var remainTime = lockTime - TimeStampController.getServerNowTime();
        if (remainTime < 0)
        {
            // On expiry the label freezes at "0:00", and -1 stops further updates.
            lockTime = -1;
            timeLabel.text = "0:00";
            return;
        }
        timeLabel.text = string.Format("{0}:{1}", (remainTime / 3600).ToString(), (remainTime % 3600 / 60).ToString("D2"));

    }

    void OnEnable()
    {
        SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.QuestItem, false, 0);
		SceneController.GetInstance().HideFooter(false);
    }
}
