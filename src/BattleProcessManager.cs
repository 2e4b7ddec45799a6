/*
 * Drives one battle scene from load to result. Start creates the UI and map managers. The map's
 * load event plays the quest scenario, whose completion starts the section animation, after a
 * network check and AP request outside the tutorial. The animation's prepare event creates the
 * BattleController, and its complete event starts the fight. A won fight either advances to the
 * next section with a fresh animation or, on the last section, reports the finish to the server
 * before the win screen. Retire, revival and back-to-quest requests are routed through the UI
 * manager's events.
 */
using System.Collections;
using Game.BusinessEntities;
using Game.GlobalData;
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Quest;
using Game.Scene.Tutorial;
using Game.Scenario;
using Holoville.HOTween;
using UnityEngine;

public class BattleProcessManager : MonoBehaviour
{
	private BattleProcessAnimation battleProcessAnimation;
	private BattleController battleController;
	private BattleUIManager battleUIManager;

	private BattleMapManager battleMapManager;

	public delegate void SendBackToQuest ();

	public event SendBackToQuest sendBackToQuest;

	private void Start ()
	{
		// Resets the win and failure flags that BackToQuestHandler and OnBattleEndCallback read.
		BattleEnemyDropManager.isWin = false;
		BattleEnemyDropManager.battleFailedStatus = 0;

		CreateBattleUIManager ();
		// The map's load event starts the chain: map loaded, then scenario played, then
		// CreateAndStartBattleProcessAnimation.
		CreateBattleMapManager ();

		gameObject.AddComponent<AssetbundleCameraAnimationLoader> ().LoadAnimationAssetbundle (BattleDataManager.GetInstance ().FriendsList);
	}

	private void ScenarioCompleteHandler (string str)
	{
		CreateAndStartBattleProcessAnimation ();
		Utils.FixBrokenWord (GameObject.Find ("Label").GetComponent<UILabel> ());
	}

	private void CreateAndStartBattleProcessAnimation ()
	{
		// Kills every running HOTween tween before the battle's own tweens start.
		HOTween.Kill ();

		UIPanel panel = GameObject.Find ("UIContainer").GetComponent<UIPanel> ();
		panel.alpha = 1;

		battleMapManager.ShowOrHideMap (1f);
		
		// Tutorial players skip the network check and the AP request.
		if (TutorialController.getInstance ().isTutorialPlayer ()) {
			StartAnimation ();
		} else {
			NetWorkCheck ();
		}
	}

	private void NetWorkCheck ()
	{
		BELNetWorkCheckLogic bnw = gameObject.AddComponent<BELNetWorkCheckLogic> ();
		bnw.functionDel = OnNetWorkCheckCallback;
		bnw.needLoadingView = false;
		bnw.needResent = true;
		bnw.launch = true;
	}

	private void OnNetWorkCheckCallback (bool succeed, object obj)
	{
		// On a failed check nothing here continues, and the animation does not start.
		if (succeed) {
			PayAP ();
			StartAnimation ();
		}
	}

	/// <summary>
	/// Launched without a callback, and StartAnimation runs in the same call, so the run does not
	/// wait for this request.
	/// </summary>
	private void PayAP ()
	{
		BELBattleStartReceiveLogic bel = gameObject.AddComponent<BELBattleStartReceiveLogic> ();
		bel.guestId = PlayerSceneData.GetInstance ().friendInfoID;
		bel.partyIndex = PlayerSceneData.GetInstance ().partyIndex;
		bel.mQuestId = QuestInfoCacheManager.m_quest_id;
		bel.needLoadingView = false;
		bel.launch = true;
	}

	private void StartAnimation ()
	{
		CreateBattleProcessAnimation ();

		StartBattleProcessAnimation ();

		AddBattleEscapeManager ();
	}

	private void AddBattleEscapeManager ()
	{
		// Tutorial battles get no escape manager.
		if (!TutorialController.getInstance ().isTutorialPlayer ()) {
			gameObject.AddComponent<BattleEscapeManager> ();
		}
	}

	private void CreateBattleUIManager ()
	{
		battleUIManager = gameObject.AddComponent<BattleUIManager> ();
		battleUIManager.sendBackToQuest += BackToQuestHandler;
		battleUIManager.sendReborn += RebornHandler;
	}

	private void CreateBattleMapManager ()
	{
		battleMapManager = gameObject.AddComponent<BattleMapManager> ();
		battleMapManager.sendLoadComplete += LoadBattleMapCompleteHandler;
		battleMapManager.Create ();
	}

	private void LoadBattleMapCompleteHandler ()
	{
		// Unsubscribes so that a repeated load event does not replay the scenario.
		battleMapManager.sendLoadComplete -= LoadBattleMapCompleteHandler;
		ScenarioController.GetInstance ().delegateFunction = ScenarioCompleteHandler;
		ScenarioController.GetInstance ().LoadScenarioForQuest (true);
	}

	private void APICallBackHandler (bool success, object obj)
	{
		if (success) {
			BELBattleRevivalLogic bel = gameObject.AddComponent<BELBattleRevivalLogic> ();
			bel.needLoadingView = false;
			bel.launch = true;
			// Reborn runs in the same call that launches the revival request, without waiting for
			// its result.
			battleController.Reborn ();
		}
	}

	private void executeAPI ()
	{
		// Revival needs at least one coin in the battle response data; otherwise the call only
		// logs.
		if (BattleData.battleResponsData.player.player.coin >= 1) {
			BELBattleRevivalCheckLogic bel = gameObject.AddComponent<BELBattleRevivalCheckLogic> ();
			bel.needLoadingView = true;
			bel.functionDel = APICallBackHandler;
			bel.needResent = true;
			bel.launch = true;
		} else {
			MyDebug.Log ("no coin");
		}
	}

	private void RebornHandler ()
	{
		executeAPI ();
	}

	private void BackToQuestHandler ()
	{
		battleUIManager.sendBackToQuest -= BackToQuestHandler;
		// A quest left without a win is retired on the server before going back.
		if (BattleEnemyDropManager.isWin) {
			sendBackToQuest ();
			return;
		}
		BELBattleRetireLogic bel = gameObject.AddComponent<BELBattleRetireLogic> ();
		bel.functionDel = OnBattleEndCallback;
		bel.launch = true;
	}

	/// <summary>
	/// Shared by the retire and finish requests. After a finish (isWin true) the UI shows the win;
	/// after a retire the back-to-quest event fires. A failed request does nothing.
	/// </summary>
	private void OnBattleEndCallback (bool succeed, object obj)
	{
		if (succeed) {
			if (BattleEnemyDropManager.isWin) {
				battleUIManager.ShowBattleWin ();
			} else {
				sendBackToQuest ();
			}
		}
	}

	private void CreateBattleController ()
	{
		battleController = gameObject.AddComponent<BattleController> ();
		battleController.sendBattleFightingEnd += BattleFightingEndHandler;
		battleController.PrepareBattle ();
	}

	public void DestroyBattleController ()
	{
		// Does nothing when no controller exists; otherwise it unhooks the controller, lets it
		// clean up, then destroys the component.
		if (battleController != null) {
			battleController.sendBattleFightingEnd -= BattleFightingEndHandler;
			battleController.DestroyBattleController ();
			Destroy (battleController);
		}
	}

	private void CreateBattleProcessAnimation ()
	{
		battleProcessAnimation = gameObject.AddComponent<BattleProcessAnimation> ();
		battleProcessAnimation.sendBattleProcessAnimationComplete += BattleProcessAnimationCompleteHandler;
		battleProcessAnimation.sendBattleProcessAnimationPrepareComplete += BattleProcessAnimationPrepareCompleteHandler;
	}

	private void StartBattleProcessAnimation ()
	{
		StartCoroutine (battleProcessAnimation.StartBattleProcessAnimation ());
	}

	private IEnumerator ContinueBattleProcessAnimation ()
	{
		// Waits one second; BattleProcessAnimation's own two-second timer then follows before the
		// next run starts.
		yield return new WaitForSeconds (10 / 10f);
		battleProcessAnimation.ContinueBattleProcessAnimation ();
	}

	private void BattleProcessAnimationPrepareCompleteHandler ()
	{
		battleProcessAnimation.sendBattleProcessAnimationPrepareComplete -= BattleProcessAnimationPrepareCompleteHandler;
		// The controller is created once all enemies have faded in, while the section intro still
		// plays. StartBattle waits for the complete event.
		CreateBattleController ();

	}

	private void BattleProcessAnimationCompleteHandler ()
	{
		// Destroy takes effect at the end of the frame, so the reference can still be used to
		// unsubscribe.
		Destroy (battleProcessAnimation);
		battleProcessAnimation.sendBattleProcessAnimationComplete -= BattleProcessAnimationCompleteHandler;

		StartBattle ();
	}

	private void StartBattle ()
	{
		battleController.StartBattle ();
	}

	private void ShowBattleWin ()
	{
		// Records each friend's attackCount according to its type; NPCs also pass their id.
		for (int i = 0; i < BattleDataManager.GetInstance ().FriendsList.Count; i++) {
			if (BattleDataManager.GetInstance ().FriendsList [i].battlePropertyObject.friendType == FriendType.Friend) {
				BattleEnemyDropManager.UsedFriendCharacterForTime (BattleDataManager.GetInstance ().FriendsList [i].attackCount);
			} else if (BattleDataManager.GetInstance ().FriendsList [i].battlePropertyObject.friendType == FriendType.Hero) {
				BattleEnemyDropManager.UsedHeroCharacterForTime (BattleDataManager.GetInstance ().FriendsList [i].attackCount);
			} else {
				BattleEnemyDropManager.UsedNPCCharacterForTime (BattleDataManager.GetInstance ().FriendsList [i].battlePropertyObject.id, BattleDataManager.GetInstance ().FriendsList [i].attackCount);
			}
		}

		// The win is shown once the server has recorded the quest's end.
		BELBattleFinishedLogic bel = gameObject.AddComponent<BELBattleFinishedLogic> ();
		bel.gained_monster_drops = BattleEnemyDropManager.battleQuestBattleMonsterDropList;
		bel.functionDel = OnBattleEndCallback;
		bel.launch = true;
	}

	private void ShowBattleLose ()
	{
		battleUIManager.ShowBattleLose ();
	}

	private void ResetBattleLoseHandler ()
	{
		battleController.ResetBattle ();
	}

	public void BattleFightingEndHandler (int result)
	{
		// A result of 1 is a win; any other value is handled as a loss.
		if (result == 1) {//Win
			DestroyBattleController ();

			BattleDataManager battleDataManager = BattleDataManager.GetInstance ();
			// On the last section, the quest is marked won and finished. Otherwise
			// CurrentOfSection advances before the new animation reads it.
			if (battleDataManager.CurrentOfSection == battleDataManager.TotalOfSection - 1) {
				BattleEnemyDropManager.isWin = true;
				ShowBattleWin ();
				return;
			}

			battleDataManager.CurrentOfSection++;

			// A fresh BattleProcessAnimation replaces the destroyed one. Enemies are created by a
			// coroutine while the delayed continue waits.
			CreateBattleProcessAnimation ();
			StartCoroutine (BattleDataManager.GetInstance ().CreateBattleEnemies ());

			StartCoroutine (ContinueBattleProcessAnimation ());

			BattleLogUtil.clearLog ();
		} else {//Lose
			ShowBattleLose ();
		}
	}


}
