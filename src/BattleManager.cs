/*
 * Runs the battle scene's start and exit. Start clears static drop and combo state, adds a
 * BattleDataManager and waits for its Init before setting up the screen, the skill controller, the
 * process manager and the battle panel, then frees unused assets. When the process manager raises
 * sendBackToQuest, BackToQuestHandler tears down battle objects and saves quest selection and
 * finish flags to PlayerPrefs. It then unloads the battle SWF and asset bundles, destroys this
 * object and loads the main scene.
 */
using System;
using System.Collections;
using Game.Scene;
using UnityEngine;
using Game.Scene.Common;

public class BattleManager : MonoBehaviour
{
    private BattleProcessManager battleProcessManager;
    private BattlePanel battlePanel;

    IEnumerator Start()
    {
        // These values are static, so without this reset a previous battle's points and drops
        // would carry into this one.
        BattleEnemyDropManager.get_total_ranking_point = 0;
        BattleEnemyDropManager.battleQuestBattleMonsterDropList.Clear();
        BattleEnemyDropManager.battleQuestBattleMonsterDropListTempList.Clear();
        BattlePlayerAttributeCalculator.ClearComboTime();
        BattleDataManager battleDataManager = gameObject.AddComponent<BattleDataManager>();
        BattleDataManager.BATTLEDATAMANAGER = battleDataManager;
        // The yield waits for data loading to finish, because every step below reads from
        // BattleDataManager.
        yield return StartCoroutine(battleDataManager.Init());
        SceneController.GetInstance().ShowBattleCommunication(false, string.Empty);
        BattleScreenManager.GetInstance().Init();
        UnitSkillController.GetInstance().Init();

        battleProcessManager = gameObject.AddComponent<BattleProcessManager>();
        battleProcessManager.sendBackToQuest += BackToQuestHandler;

        battlePanel = GameObject.Find("battlePanel").GetComponent<BattlePanel>();
        battlePanel.Init();
        battlePanel.CreateItemList();
        battlePanel.CreatePlayersList(BattleDataManager.GetInstance().FriendsList);
        
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public void BackToQuestHandler()
    {
        SpineParty.ClearGameObject();
        SpineParty.Dispose();
        BattleSpineParty.ChangeParent();

        // Tutorial players do not store the quick battle setting.
        if (!Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer())
        {
            PlayerPrefs.SetInt("isQuickForBattle", BattleDataManager.isQuickBattle ? 1 : 0);
        }

        // The handler is removed before the process manager is destroyed, so it cannot be invoked
        // again.
        battleProcessManager.sendBackToQuest -= BackToQuestHandler;
        DestroyAll();

        PlayerPrefs.SetInt("worldSelectedId", PlayerSceneData.GetInstance().tempWorldId);
        PlayerPrefs.SetInt("charpterSelectedId", PlayerSceneData.GetInstance().tempCharpterId);
        PlayerPrefs.SetInt("questGroupSelectedId", PlayerSceneData.GetInstance().tempQuestGroupId);
        PlayerSceneData.GetInstance().isBattleFinishing = true;
        PlayerPrefs.SetInt("battleFinishing", 1);

        SpineGang.ClearGameObject();
        pumpkin.swf.MovieClipPlayer.unloadSwf("BattleUI.swf");
        pumpkin.swf.MovieClipPlayer.clearContextCache();
        UniswfAssetBundleLoader.UnLoadAssetBundle();

        // Clean runs before the loader component is destroyed.
        var assetbundleCameraAnimationLoader = gameObject.GetComponent<AssetbundleCameraAnimationLoader>();
        assetbundleCameraAnimationLoader.Clean();
        Destroy(assetbundleCameraAnimationLoader);

        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so the main scene load still runs from
        // here.
        SceneManager.GetInstance().LoadMain();
    }

    private void DestroyAll()
    {
        BattleDataManager.GetInstance().Destroy();
        Destroy(battleProcessManager);
        Destroy(gameObject);
    }
}
