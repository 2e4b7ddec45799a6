/*
 * Runs the battle header's fast-forward, auto and menu buttons. Start stores the fast-forward and
 * auto sprites in static fields and hooks the click handlers only for non-tutorial players. For
 * tutorial players it hides both buttons and nulls the fields, which turns the CanUseButton setter
 * into a no-op. The static CanClick flag gates fast-forward clicks. The auto button cycles None,
 * NoSkill, UseSkill and back to None, and the menu is requested through the sendShowMenu event,
 * which is also raised when the application resumes.
 */
using UnityEngine;
using Game.Scene;

/// <summary>
/// Single player battle header.
/// </summary>
public class BattleHeader : UnityEngine.MonoBehaviour {
	public GameObject menuButton;
	public GameObject quickButton;
	public GameObject autoButton;
	public GameObject arrow;
	public GameObject autoBtnArrow;
	public bool showOrHide;

	private static UISprite battleQuickButton;
	private static UISprite battleAutoButton;
	private static bool CanClick;

	public delegate void SendShowMenu();
	public event SendShowMenu sendShowMenu;

	// Use this for initialization
	void Start () {
		battleQuickButton = quickButton.GetComponent<UISprite>();
		battleAutoButton = autoButton.GetComponent<UISprite>();

		bool isTutorial = Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer();

		if(! isTutorial)
		{
			UIEventListener.Get(quickButton).onClick += QuickButtonOnClickHandler;
			UIEventListener.Get(menuButton).onClick += MenuButtonOnClickHandler;
			UIEventListener.Get(autoButton).onClick += AutoButtonOnClickHandler;
		}
		else
		{
			battleQuickButton.gameObject.SetActive(false);
			battleQuickButton = null;
			battleAutoButton.gameObject.SetActive(false);
			battleAutoButton = null;
		}

		// The header starts with fast-forward disabled. In the tutorial case the setter returns
		// early, so the static CanClick keeps whatever value it already had.
		CanUseButton = false;
	}

	public bool CanUseButton {
		get { return CanClick; }

		set {
			// The sprite is null before Start and for tutorial players, and in both cases nothing
			// is stored.
			if (battleQuickButton == null)
			{
				return;
			}
			CanClick = value;
			// In normal-speed mode only the sprite shows whether the button is usable. In quick
			// mode the active sprite shows at full alpha, or the plain sprite is dimmed to 0.5,
			// and the arrow is shown in both cases.
			if (!BattleDataManager.isQuickBattle)
			{
				if (CanClick)
				{
					battleQuickButton.spriteName = "fastforwardBtn";
				}
				else
				{
					battleQuickButton.spriteName = "fastforwardBtn_non";
				}
			}
			else
			{
				if (CanClick)
				{
					battleQuickButton.spriteName = "fastforwardBtn_active";
					battleQuickButton.alpha = 1.0f;
					arrow.SetActive(true);
					arrow.GetComponent<UISprite>().alpha = 1.0f;
				}
				else
				{
					battleQuickButton.spriteName = "fastforwardBtn";
					battleQuickButton.alpha = 0.5f;
					arrow.SetActive(true);
					arrow.GetComponent<UISprite>().alpha = 0.5f;
				}
			}
		}
	}

	private void AutoButtonOnClickHandler(GameObject go) {
		if(BattleDataManager.BattleAutoType == BattleAutoType.None)
		{
			//Non to NoSkill
			battleAutoButton.spriteName = "autoBtn_active";
			autoBtnArrow.gameObject.SetActive(true);
			BattleDataManager.BattleAutoType = BattleAutoType.NoSkill;
			// Switching auto on calls AutoAction right away only when the gunsight manager on
			// "Battle" exists and is enabled.
			BattleGunsightManager battleGunsightManager = GameObject.Find("Battle").GetComponent<BattleGunsightManager>();
			if(battleGunsightManager != null && battleGunsightManager.isEnabled)
			{
				GameObject.Find("battlePanel").GetComponent<BattlePanel>().AutoAction();
			}
		}
		else if(BattleDataManager.BattleAutoType == BattleAutoType.NoSkill)
		{
			//NoSkill to UseAll
			battleAutoButton.spriteName = "autoBtn_ssba_active";
			autoBtnArrow.gameObject.SetActive(true);
			BattleDataManager.BattleAutoType = BattleAutoType.UseSkill;
		}
		else if(BattleDataManager.BattleAutoType == BattleAutoType.UseSkill)
		{
			//UseAll to None
			this.TurnOffAuto();
		}
	}

	private void QuickButtonOnClickHandler(GameObject go) {
		// The handler flips the current isQuickBattle mode. BattleDataManager records the new
		// speed first, then SetSpeed applies it to the animations.
		if (CanClick) {
			if (!BattleDataManager.isQuickBattle) {
				battleQuickButton.spriteName = "fastforwardBtn_active";
				arrow.gameObject .SetActive(true);

				BattleDataManager.SetBattleSpeed(true);
				SetSpeed(true);

			}else{
				battleQuickButton.spriteName = "fastforwardBtn";
				arrow.gameObject.SetActive(false);
				BattleDataManager.SetBattleSpeed(false);
				SetSpeed(false);
			}
		}
	}

	public void SetSpeed(bool isQuickSpeed){
		// The speed is applied to every friend and enemy, so each must carry a
		// BattlePlayerAnimation component.
		foreach (BattlePlayer battlePlayer in BattleDataManager.GetInstance().FriendsList) {
			battlePlayer.GetComponent<BattlePlayerAnimation>().SetAnimationSpeed(isQuickSpeed);
		}

		foreach (BattlePlayer battlePlayer in BattleDataManager.GetInstance().EnemiesList) {
			battlePlayer.GetComponent<BattlePlayerAnimation>().SetAnimationSpeed(isQuickSpeed);
		}
	}

	private void MenuButtonOnClickHandler(GameObject go) {
		// With no subscribers the click does nothing.
		if (sendShowMenu != null) {
			sendShowMenu();
		}
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Shows the menu when the application resumes
	/// </summary>
	/// <param name="pauseStatus"></param>
	public void OnApplicationPause(bool pauseStatus)
	{
		// The menu opens only on resume, when pauseStatus is false. It also requires no tutorial,
		// scenario, loss, popup, communication animation or open battleQuestMenu, and a finished
		// battle UI. The null check comes before isBattleUIInitFinish so that the && short-circuit
		// avoids reading a missing instance.
		if (!pauseStatus
			&& !Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer()
			&& !Game.Scenario.ScenarioController.GetInstance().isInScenario
			&& BattleDataManager.GetInstance () != null
			&& BattleDataManager.GetInstance().isBattleUIInitFinish
			&& GameObject.Find("battleQuestMenu") == null
			&& !BattleState.battleIsLosed 
			&& !Game.Scene.Common.SceneController.GetInstance().havePopup 
			&& !Game.Scene.Common.SceneController.GetInstance().haveCommunicationAnimation)
		{
			MenuButtonOnClickHandler(this.menuButton);

		}
	}

	/// <summary>
	/// This needs battleAutoButton to be set, which happens only when Start ran for a non-tutorial
	/// player.
	/// </summary>
	public void TurnOffAuto()
	{
		battleAutoButton.spriteName = "autoBtn";
		autoBtnArrow.gameObject.SetActive(false);
		BattleDataManager.BattleAutoType = BattleAutoType.None;
	}
}
