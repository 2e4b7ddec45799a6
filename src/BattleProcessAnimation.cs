/*
 * Plays the run into each battle section and then brings on that section's enemies. The first
 * section enters through StartBattleProcessAnimation, which places the friends and then runs them
 * in. Later sections enter through ContinueBattleProcessAnimation, whose two-second timer in
 * Update starts the same run. After the run, the camera moves in two legs, zoom is restored, and
 * an optional boss warning plays. Enemies then fade in one at a time, each fade's completion
 * triggering the next. After the last enemy, the prepare-complete event fires, a BattleSection
 * intro plays, and the complete event fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.GlobalData;
using Game.Scene.Common;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class BattleProcessAnimation : MonoBehaviour
{
	/// <summary>
	/// Friends are placed this far left of their slot before the first run. The first run's target
	/// subtracts it again, so they end exactly MOVE_DISTANCE past their slot.
	/// </summary>
	public const float START_OFFSET = -400f;

	/// <summary>
	/// Length of the first, slower camera leg. AccelerateCameraSpeed covers the remaining
	/// MOVE_DISTANCE - CAMERA_INTERVAL, which is 1200 with the defaults.
	/// </summary>
	public static float CAMERA_INTERVAL = 2200f;

	private const float IntervalTime = 0.5f;

	/// <summary>
	/// Set from the current section's boss_battle_type. When true, the boss warning plays before
	/// enemies appear.
	/// </summary>
	public bool hasBoss;

	/// <summary>
	/// Camera zoom captured before the zoom-out, so ResetCameraOrthographicSize can tween back to
	/// it.
	/// </summary>
	private float cameraOrthographicSize;
	/// <summary>
	/// Index of the enemy currently fading in; each enemy waits for the previous fade to finish.
	/// </summary>
	private int currentOfEnemies;
	private BattlePlayerAnimation battlePlayerAnimation;
	private BattleDataManager battleDataManager;
	/// <summary>
	/// Accumulates frame time only while startTime is set by ContinueBattleProcessAnimation.
	/// </summary>
	private float time;
	private bool startTime;
	private List<Tweener> tweenerList;

	public event SendBattleProcessAnimationComplete sendBattleProcessAnimationComplete;

	public event SendBattleProcessAnimationPrepareComplete sendBattleProcessAnimationPrepareComplete;

	private void Start ()
	{
		BattleDataManager.GetInstance ().isBattleUIInitFinish = true;
	}

	/// <summary>
	/// ShowPlayers must run before ShowStartAnimation, because it sets BattleLeader, which
	/// CreateVoice reads.
	/// </summary>
	public IEnumerator StartBattleProcessAnimation ()
	{
		battleDataManager = BattleDataManager.GetInstance ();

		ShowPlayers ();
		yield return new WaitForSeconds (IntervalTime);

		ShowStartAnimation (false);
	}

	private void CreateVoice ()
	{
		//播放战斗第一句语音
		BattleVoiceAsset ba = BattleDataManager.BattleLeader.GetComponent<BattleVoiceAsset> ();
		// Nothing plays when the leader has no BattleVoiceAsset or an empty resource name. The cue
		// name is the lowercased resource name plus "_bat_0001".
		if (ba != null) {
			if (!string.IsNullOrEmpty (ba.characterVoiceResourceName)) {
				ba.Play (ba.characterVoiceResourceName.ToLower () + "_bat_0001", "VO_" + ba.characterVoiceResourceName + "_bat");
			}
		}
	}

	private void Update ()
	{
		if (startTime) {
			time += Time.deltaTime;
			// Fires once per ContinueBattleProcessAnimation call, because the timer and flag are
			// reset before the run starts.
			if (time > 2.0f) {
				time = 0;
				startTime = false;
				ShowStartAnimation (true);
			}
		}
	}

	/// <summary>
	/// Does not place the friends again; it moves them on from where they stand. It also restarts
	/// enemy fade-in at index 0.
	/// </summary>
	public void ContinueBattleProcessAnimation ()
	{
		battleDataManager = BattleDataManager.GetInstance ();
		currentOfEnemies = 0;

		startTime = true;
	}

	private void ShowPlayers ()
	{
		List<BattlePlayer> playerList = battleDataManager.FriendsList;

		// Reinitialised here, then filled with every friend except the one in party position 5.
		BattleSpineParty.Init ();

		for (int i = 0; i < playerList.Count; i++) {
			GameObject player = playerList [i].gameObject;

			player.transform.parent = gameObject.transform;

			int partyPosition = playerList [i].battlePropertyObject.partyPosition;

			player.transform.localPosition = BattlePosition.friendsPositionArray [partyPosition];
			// Shifts the player left by START_OFFSET, so slot 0 at x -136 starts at x -536.
			player.transform.localPosition = new Vector3 (player.transform.localPosition.x + START_OFFSET, player.transform.localPosition.y, player.transform.localPosition.z);
			// position keeps the unshifted slot, not the offset start point.
			player.GetComponent<BattlePlayer> ().position = BattlePosition.friendsPositionArray [playerList [i].battlePropertyObject.partyPosition];

			if (partyPosition == 0) {
				BattleDataManager.BattleLeader = player.GetComponent<BattlePlayer> ();
			}

			if (partyPosition != 5) {
				BattleSpineParty.Add (partyPosition, player);
			}

			player.transform.localScale = Vector3.one;

			player.GetComponent<BattlePlayerAnimation> ().SetAnimationSpeed (BattleDataManager.isQuickBattle);

			player.SetActive (true);
			// Friends survive scene loads.
			DontDestroyOnLoad (player);
		}
	}

	private void ShowEnemy ()
	{
		// A new controller is made per enemy, and the handler unsubscribes from it before the next
		// one is made.
		BattleEnemyAddToStageController battleEnemyAddToStageController = new BattleEnemyAddToStageController ();

		List<BattlePlayer> enemiesList = battleDataManager.EnemiesList;
		battleEnemyAddToStageController.sendFadeInComplete += ShowEnemyCompleteHandler;
		UnityLogWriter.GetInstance ().Log ("enemiesList = " + enemiesList + ", enemiesList.count = " + enemiesList.Count + " currentOfEnemies = " + currentOfEnemies);
		// Needs at least one enemy on the first call. Later calls are guarded by the count check
		// in the handler.
		BattlePlayer enemyPlayer = enemiesList [currentOfEnemies];
		enemyPlayer.positionID = currentOfEnemies;
		battleEnemyAddToStageController.ShowEnemy (enemyPlayer.gameObject, currentOfEnemies, this.gameObject);
	}

	private void ShowEnemyCompleteHandler (BattleEnemyAddToStageController battleEnemyAddToStageController)
	{
		currentOfEnemies++;
		battleEnemyAddToStageController.sendFadeInComplete -= ShowEnemyCompleteHandler;

		// After the last enemy, the manager is told preparation is done (it creates the
		// BattleController), and then the section intro plays.
		if (currentOfEnemies < battleDataManager.EnemiesList.Count) {
			ShowEnemy ();
		} else {
			sendBattleProcessAnimationPrepareComplete ();
			ShowSection ();
		}
	}

	private void ShowSection ()
	{
		BattleSection battleSection = gameObject.AddComponent<BattleSection> ();
		battleSection.sendBattleSectionComplete += battleSectionCompleteHandler;
		battleSection.ShowSection ();
	}

	private void battleSectionCompleteHandler (BattleSection battleSection)
	{
		battleSection.sendBattleSectionComplete -= battleSectionCompleteHandler;

		BattleStartAnimationCompleteHandler ();
	}

	private void BattleStartAnimationCompleteHandler ()
	{
		sendBattleProcessAnimationComplete ();
	}

	/// <summary>
	/// With isContinue false (first section), the leader's voice plays and the move target adds
	/// MOVE_DISTANCE - START_OFFSET. With true, friends move exactly MOVE_DISTANCE from where they
	/// stand, after a 0.25 s delay.
	/// </summary>
	private void ShowStartAnimation (bool isContinue)
	{
		if (!isContinue) {
			//播放开始战斗语音
			CreateVoice ();
		}

		new CriAtomSourceCreator ().CreateSE ("SE_020001");

		tweenerList = new List<Tweener> ();
		for (int i = 0; i < battleDataManager.FriendsList.Count; i++) {
			BattlePlayer player = battleDataManager.FriendsList [i];

			Tweener tween;

			if (!isContinue) {
				// Friends at list index 0-2 get a slightly shorter random duration than the rest.
				// Quick battle roughly halves each range; for example, 2.25-2.35 s becomes
				// 1.12-1.17 s. Traced for slot 0: the start is -536 and the target is -536 + 3400
				// + 400 = 3264, which is the slot x of -136 plus 3400.
				if (i < 3) {
					// The player is passed as the tween's parameter, which SetRunAnimation and
					// SetReadyAnimation read back.
					tween = HOTween.To (player.gameObject.transform, BattleDataManager.isQuickBattle ? UnityEngine.Random.Range (1.12f, 1.17f) : UnityEngine.Random.Range (2.25f, 2.35f), new TweenParms ().Prop ("localPosition", new Vector3 (player.gameObject.transform.localPosition.x + BattlePosition.MOVE_DISTANCE - START_OFFSET, player.gameObject.transform.localPosition.y, player.gameObject.transform.localPosition.z)).OnComplete (SetReadyAnimation, player).Ease (EaseType.Linear).OnStart (SetRunAnimation, player));
				} else {
					tween = HOTween.To (player.gameObject.transform, BattleDataManager.isQuickBattle ? UnityEngine.Random.Range (1.17f, 1.20f) : UnityEngine.Random.Range (2.35f, 2.4f), new TweenParms ().Prop ("localPosition", new Vector3 (player.gameObject.transform.localPosition.x + BattlePosition.MOVE_DISTANCE - START_OFFSET, player.gameObject.transform.localPosition.y, player.gameObject.transform.localPosition.z)).OnComplete (SetReadyAnimation, player).Ease (EaseType.Linear).OnStart (SetRunAnimation, player));
				}
			} else {
				if (i < 3) {
					tween = HOTween.To (player.gameObject.transform, BattleDataManager.isQuickBattle ? UnityEngine.Random.Range (1.02f, 1.07f) : UnityEngine.Random.Range (2.05f, 2.15f), new TweenParms ().Prop ("localPosition", new Vector3 (player.gameObject.transform.localPosition.x + BattlePosition.MOVE_DISTANCE, player.gameObject.transform.localPosition.y, player.gameObject.transform.localPosition.z)).OnComplete (SetReadyAnimation, player).Ease (EaseType.Linear).Delay (0.25f).OnStart (SetRunAnimation, player));
				} else {
					tween = HOTween.To (player.gameObject.transform, BattleDataManager.isQuickBattle ? UnityEngine.Random.Range (1.07f, 1.10f) : UnityEngine.Random.Range (2.15f, 2.2f), new TweenParms ().Prop ("localPosition", new Vector3 (player.gameObject.transform.localPosition.x + BattlePosition.MOVE_DISTANCE, player.gameObject.transform.localPosition.y, player.gameObject.transform.localPosition.z)).OnComplete (SetReadyAnimation, player).Ease (EaseType.Linear).Delay (0.25f).OnStart (SetRunAnimation, player));
				}
			}
			tweenerList.Add (tween);
		}

		// Read before the zoom-out tween below changes it.
		cameraOrthographicSize = Camera.main.camera.orthographicSize;

		if (!isContinue) {
			// The camera moves CAMERA_INTERVAL and passes its target x on to
			// AccelerateCameraSpeed. The start delay is 0.29 s (0.15 s quick) on the first section
			// and 0.4 s (0.2 s quick) on later ones.
			HOTween.To (Camera.main.transform, BattleDataManager.isQuickBattle ? 0.6f : 1.2f, new TweenParms ().Prop ("localPosition", new Vector3 (Camera.main.transform.localPosition.x + CAMERA_INTERVAL, Camera.main.transform.localPosition.y, Camera.main.transform.localPosition.z)).Ease (EaseType.Linear).OnComplete (AccelerateCameraSpeed, Camera.main.transform.localPosition.x + CAMERA_INTERVAL).Delay (BattleDataManager.isQuickBattle ? 0.15f : 0.29f));
		} else {
			HOTween.To (Camera.main.transform, BattleDataManager.isQuickBattle ? 0.6f : 1.2f, new TweenParms ().Prop ("localPosition", new Vector3 (Camera.main.transform.localPosition.x + CAMERA_INTERVAL, Camera.main.transform.localPosition.y, Camera.main.transform.localPosition.z)).Ease (EaseType.Linear).OnComplete (AccelerateCameraSpeed, Camera.main.transform.localPosition.x + CAMERA_INTERVAL).Delay (BattleDataManager.isQuickBattle ? 0.2f : 0.4f));
		}
		// Zooms out to 1.35 times the stored size and lifts this object to y 144 during the run;
		// ResetCameraOrthographicSize undoes both.
		HOTween.To (Camera.main.camera, 0.5f, new TweenParms ().Prop ("orthographicSize", cameraOrthographicSize * 1.35f));
		HOTween.To (gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0, 144f, Camera.main.transform.localPosition.z)));
	}

	/// <summary>
	/// Runs the second camera leg to the first leg's target plus MOVE_DISTANCE - CAMERA_INTERVAL.
	/// With the camera starting at x 0, this is 2200, then 2200 + 3400 - 2200 = 3400. It also sets
	/// y to 0. It lasts 0.25 s (0.12 s quick) against 1.2 s for the first leg.
	/// </summary>
	private void AccelerateCameraSpeed (TweenEvent e)
	{
		float runTime = 0.25f;
		if (BattleDataManager.isQuickBattle) {
			runTime = 0.12f;
		} else {
			runTime = 0.25f;
		}
		HOTween.To (Camera.main.transform, runTime, new TweenParms ().Prop ("localPosition", new Vector3 ((float)((object[])e.parms) [0] + BattlePosition.MOVE_DISTANCE - CAMERA_INTERVAL, 0, Camera.main.transform.localPosition.z)).OnComplete (ResetCameraOrthographicSize));
	}

	/// <summary>
	/// Runs once the camera arrives. It records the section's distance, restores zoom and height,
	/// then shows enemies directly or after the boss warning.
	/// </summary>
	private void ResetCameraOrthographicSize ()
	{
		// Indexed by CurrentOfSection, which the manager increments before each later section's
		// animation is created.
		if (BattleData.battleResponsData.battleQuest.quest_battles [battleDataManager.CurrentOfSection].boss_battle_type == 1) {
			hasBoss = true;
		} else {
			hasBoss = false;
		}

		BattlePosition.TOTAL_MOVE_DISTANCE += BattlePosition.MOVE_DISTANCE;
		BattlePosition.CURRENT_USED_MAP_MOVE_DISTANCE = BattlePosition.MOVE_DISTANCE;

		HOTween.To (Camera.main.camera, 0.5f, new TweenParms ().Prop ("orthographicSize", cameraOrthographicSize));
		HOTween.To (gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0, 0, Camera.main.transform.localPosition.z)));

		if (hasBoss) {
			ShowWarning ();
		} else {
			ShowEnemy ();
		}
	}

	/// <summary>
	/// Enemies wait for this clip's removal event.
	/// </summary>
	private void ShowWarning ()
	{
		new CriAtomSourceCreator ().CreateSE ("SE_010029");

		GameObject bossApperance = InstantiateUtil.InstantiateObject ("bossApperance", "prefab/uniswf", new Vector3 (-320f, 580f, 0), Vector3.one, GameObject.Find ("UIContainer").transform, false);
		bossApperance.layer = 8;
		UniswfMovieClip uniswfMovieClip = bossApperance.AddComponent<UniswfMovieClip> ();
		uniswfMovieClip.Create ("BattleUI.swf:boss_apperance", true, true, false, true);
		uniswfMovieClip.sendRemoveUniSwfEffect += WarningCompleteHandler;
	}

	private void WarningCompleteHandler (UniswfMovieClip uniswfMovieClip)
	{
		uniswfMovieClip.sendRemoveUniSwfEffect -= WarningCompleteHandler;
		ShowEnemy ();
		// Boss music starts with the first enemy fade-in, using a fixed fallback name when the
		// battle data gives none.
		if (string.IsNullOrEmpty (BattleData.boss_bgm_resource_name)) {
			new CriAtomSourceCreator ().CreateBGM ("BGM_BOSS_SAO1");
		} else {
			new CriAtomSourceCreator ().CreateBGM (BattleData.boss_bgm_resource_name);
		}
	}

	private void SetRunAnimation (TweenEvent e)
	{
		// parms[0] is the player that was passed to OnStart when the tween was built.
		BattlePlayer player = ((object[])e.parms) [0] as BattlePlayer;
		player.SetRunAnimation ();
	}

	private void SetReadyAnimation (TweenEvent e)
	{
		BattlePlayer player = ((object[])e.parms) [0] as BattlePlayer;
		player.SetReadyAnimation (false);
	}

	public delegate void SendBattleProcessAnimationComplete ();

	public delegate void SendBattleProcessAnimationPrepareComplete ();
}
