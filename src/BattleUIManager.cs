/*
 * Drives the battle header and the quest menu shown for pause, win and loss, and turns menu clicks
 * into sendBackToQuest or sendReborn. Start builds the header and hooks its menu button, and
 * ShowMenuHandler opens a paused menu. ShowBattleWin and ShowBattleLose each build a fresh menu;
 * the loss path first plays a game-over clip and, once it ends, chooses between the continue and
 * no-continue views. Handlers unsubscribe from the menu script before raising the outgoing events.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using Game.Scene.Common;
using Game.Scene.Quest;
using Game.GlobalData;

public class BattleUIManager : MonoBehaviour
{
    private BattleHeader battleHeader;

    private BattleQuestMenuScript battleQuestMenuScript;
    private GameObject battleQuestMenuGameObject;

    private BattlePauseManager battlePauseManager;

    public delegate void SendBackToQuest ();

    public event SendBackToQuest sendBackToQuest;

    public delegate void SendReborn ();

    public event SendReborn sendReborn;

    // Use this for initialization
    void Start ()
    {
        // Spawned at y 543; ShowBattleHeader and HiddenBattleHeader later tween it to 552 or 600.
        GameObject battleHeaderObj = InstantiateUtil.InstantiateObject ("battleHeader", "prefab/battleHeader", new Vector3 (0, 543, 0), Vector3.one, GameObject.Find ("UIContainer").transform);
        battleHeaderObj.layer = 5;
        battleHeader = battleHeaderObj.GetComponent<BattleHeader> ();
        battleHeader.sendShowMenu += ShowMenuHandler;

        // Added for tutorial 
        if (Game.Scene.Tutorial.TutorialController.getInstance ().isTutorialPlayer ()) 
		{
			// Tutorial players get the header's menu collider disabled, so the pause menu cannot
			// be opened.
			GameObject.Find ("battleHeader").transform.FindChild ("menu").GetComponent<BoxCollider>().enabled = false;
		} 
    }

    public void ShowBattleHeader ()
    {
        battleHeader.showOrHide = true;
        HOTween.To (battleHeader.transform, .2f, new TweenParms ()
            .Prop ("localPosition", new Vector3 (0, 552, 0)));
    }

    public void HiddenBattleHeader ()
    {
        battleHeader.showOrHide = false;
        HOTween.To (battleHeader.transform, .2f, new TweenParms ()
            .Prop ("localPosition", new Vector3 (0, 600, 0)));
    }

    public void SetBattleDropItemCount (int dropCount)
    {
        UILabel dropItemLabelObj = battleHeader.transform.FindChild ("dropItem").GetComponent<UILabel> ();
        string dropItemCount = dropItemLabelObj.text;
        // The label text must parse as an integer or int.Parse throws; dropCount is added to the
        // shown total, so 3 plus 2 shows 5.
        int dropCountTemp = int.Parse (dropItemCount);
        dropCountTemp += dropCount;
        dropItemLabelObj.text = dropCountTemp.ToString ();
    }

    public void ShowMenuHandler ()
    {
        // Each call creates a new menu instance and adds another BattlePauseManager component
        // before pausing.
        CreateBattleQuestMenu ();
        battleQuestMenuGameObject.transform.FindChild ("other/Buttons").gameObject.SetActive (true);
        battleQuestMenuGameObject.transform.FindChild ("other/Continue").gameObject.SetActive (false);

        battleQuestMenuScript.sendBackToQuest += BackToQuestHandler;

        battlePauseManager = gameObject.AddComponent<BattlePauseManager> ();
        battlePauseManager.Pause ();
    }

    void BackToQuestHandler ()
    {
        // Reset to 0 before sendBackToQuest is raised, so listeners already see the reset value.
        BattleEnemyDropManager.battleFailedStatus = 0;
        battleQuestMenuScript.sendBackToQuest -= BackToQuestHandler;
        sendBackToQuest ();
    }

    public void ShowBattleWin ()
    {
        CreateBattleQuestMenu ();
        battleQuestMenuScript.sendBattleWinOnClick += BattleWinOnClickHandler;
        StartCoroutine (battleQuestMenuScript.ShowWin ());

    }

    public void ShowBattleLose ()
    {
        new CriAtomSourceCreator ().CreateJINGLE ("JIN_QUEST_FAILURE", false, true);
        GameObject gameOver = InstantiateUtil.InstantiateObject ("gameover", "prefab/uniswf", new Vector3 (-310, 560, 0), Vector3.one, GameObject.Find ("UIContainer").transform);
        gameOver.layer = 8;
        var balstUniSwf = gameOver.AddComponent<UniswfMovieClip> ();
        balstUniSwf.sendRemoveUniSwfEffect += RemoveUniSwfEffectHandler;
        // When the clip signals its removal, RemoveUniSwfEffectHandler builds the lose menu.
        balstUniSwf.Create ("BattleUI.swf:gameover");

        BattleVoiceAsset leaderVoiceAsset = BattleDataManager.BattleLeader.GetComponent<BattleVoiceAsset> ();
        if (leaderVoiceAsset != null && !String.IsNullOrEmpty (leaderVoiceAsset.characterVoiceResourceName)) {
            // With a resource name of Abc, the two arguments are abc_bat_0011 and VO_Abc_bat; only
            // the first is lowercased.
            leaderVoiceAsset.Play (leaderVoiceAsset.characterVoiceResourceName.ToLower () + "_bat_0011",
                                   "VO_" + leaderVoiceAsset.characterVoiceResourceName + "_bat");
        }
    }

    void RemoveUniSwfEffectHandler (UniswfMovieClip uniswfMovieClip)
    {
        uniswfMovieClip.sendRemoveUniSwfEffect -= RemoveUniSwfEffectHandler;

        CreateBattleQuestMenu ();
        battleQuestMenuScript.sendBattleContinueOnClick += BattleContinueOnClickHandler;
        battleQuestMenuScript.sendBackToQuest += BackToQuestHandler;

        // Continue is offered only while rounds remain and the quest allows continuing; otherwise
        // the no-continue view is shown.
        if (BattleFightingReferee.currentOfRound < BattleFightingReferee.totalOfRound) {
            if (BattleData.battleResponsData.battleQuest.is_can_not_continue) {
                battleQuestMenuScript.showDontContinue ();
            } else {
                battleQuestMenuScript.ShowLose ();
            }
        } else {
            battleQuestMenuScript.showDontContinue ();
        }
    }

    /// <summary>
    /// Each call instantiates a new menu and overwrites both fields, so handlers must be attached
    /// after it runs.
    /// </summary>
    private void CreateBattleQuestMenu ()
    {
        battleQuestMenuGameObject = InstantiateUtil.InstantiateObject ("battleQuestMenu", "prefab/battleQuestMenu", Vector3.zero, Vector3.one, GameObject.Find ("UIContainer").transform);
        battleQuestMenuScript = battleQuestMenuGameObject.GetComponent<BattleQuestMenuScript> ();
        battleQuestMenuScript.isON = true;
    }


    void BattleContinueOnClickHandler ()
    {
        // Drops both menu subscriptions made in the loss path before asking listeners to revive.
        RemoveEventHandler ();
        sendReborn ();
    }

    void BattleWinOnClickHandler ()
    {
        battleQuestMenuScript.sendBattleWinOnClick -= BattleWinOnClickHandler;
        sendBackToQuest ();
    }

    void RemoveEventHandler ()
    {
        battleQuestMenuScript.sendBattleContinueOnClick -= BattleContinueOnClickHandler;
        battleQuestMenuScript.sendBackToQuest -= BackToQuestHandler;
    }
}
