/*
 * Shows a gunsight sprite over the battle player the user taps and keeps the chosen player in a
 * static target field that other code can read. Init must run first, because it creates the sight
 * under this object, finds the order-ball panel and stores the sprite in a static field that
 * HideTarget and showTarget use. Update times how long a button is held, and ButtonOnPressHandler
 * reads that time on release to treat a short press as a tap that toggles the target. Each
 * selection fades the new target's blood bar in and the previous target's bar out.
 */
using UnityEngine;

/// <summary>
/// Battle gunsight manager.
/// </summary>
public class BattleGunsightManager : MonoBehaviour {
	GameObject battleGunsightGameObject;
	public static BattlePlayer target;
	BattlePlayer oldTarget;
	private static UISprite gunSight;
	public bool isEnabled = false;
	private float deltaTime = 0;
	private bool needToCheck = false;
	public bool returnShow = false;
	private BattleOrderBallPanel battleOrderBallPanel;
	private Holoville.HOTween.Tweener bloodBarTweener;

	public void Init () {
		battleGunsightGameObject = Game.Scene.Common.InstantiateUtil.InstantiateObject ("gunsight", "prefab/gunsight", new Vector3(-0.02f, 0.1f, 0f), new Vector3 (1,1,1), this.gameObject.transform, false);
		battleGunsightGameObject.layer = 9;
		battleOrderBallPanel = GameObject.Find("battleOrderBallPanel").GetComponent<BattleOrderBallPanel>();
		gunSight= battleGunsightGameObject.GetComponent<UISprite>();
		HideTarget();
	}

	public static void HideTarget(){
		gunSight.alpha = 0;
	}

	public void showTarget(){
		gunSight.alpha = 1.0f;
	}

	public bool targetVisible(){
		if (gunSight.alpha == 0) {
			return false;
		}
		return true;
	}

	public void ButtonOnPressHandler(GameObject go, bool state) {
		if (!isEnabled) {
			return;
		}
		if (state) {
			needToCheck= true;
		}else {
			needToCheck = false;
			// Update resets deltaTime only on a later frame, so at this point it still holds how
			// long the button was held. For example, 0.3 s counts as a tap and 0.7 s is ignored.
			if (deltaTime < 0.5f) {
				target = go.GetComponent<TargetButton>().battlePlayer;
				if (oldTarget != target) {
					gunSight.alpha = 1.0f;
					// The sight is moved under "Battle" so it shares the target's local
					// coordinates, and it is placed 60 units above the target.
					battleGunsightGameObject.transform.parent = GameObject.Find("Battle").transform;
					battleGunsightGameObject.transform.localPosition = new Vector3(target.transform.localPosition.x,target.transform.localPosition.y + 60f, 1001f);
					battleOrderBallPanel.SetTarget(target, true);
					// Only a previous target that is still alive has its bar faded out.
					if (oldTarget != null && oldTarget.playerStatus==PlayerStatus.Alive) {
						HideOldTargetBloodBar();
					}
					ShowBloodBar(true);
				}else{
					HideTarget();
					battleOrderBallPanel.SetTarget(target, false);
					ShowBloodBar(false);
					target = null;
				}
				oldTarget = target;
			}
		}
	}

	public void ForceAimTarget(GameObject go){
		if (!isEnabled) {
			return;
		}
		target = go.GetComponent<TargetButton>().battlePlayer;

		// Unlike a tap, this keeps the sight hidden and never deselects, so passing the current
		// target leaves it selected.
		gunSight.alpha = 0;
		battleGunsightGameObject.transform.parent = GameObject.Find("Battle").transform;
		battleGunsightGameObject.transform.localPosition = new Vector3(target.transform.localPosition.x,target.transform.localPosition.y + 60f, 1001f);
		battleOrderBallPanel.SetTarget(target, true);
		if (oldTarget != null && oldTarget.playerStatus==PlayerStatus.Alive) {
			HideOldTargetBloodBar();
		}
		ShowBloodBar(true);
		oldTarget = target;

	}

	private void HideOldTargetBloodBar() {
		Holoville.HOTween.HOTween.To (oldTarget.transform.FindChild ("BloodBar").
		                              GetComponent<BattleBloodBar>().BloodBar, 0.5f, new Holoville.HOTween.TweenParms ().Prop ("alpha", 0));
	}

	private void ShowBloodBar(bool isShow) {
		if (bloodBarTweener != null)
		{
			bloodBarTweener.Kill();
		}

		if (target.bloodBarTweener != null)
		{
			target.bloodBarTweener.Kill();
		}

		bloodBarTweener = Holoville.HOTween.HOTween.To (target.transform.FindChild ("BloodBar").
		                              GetComponent<BattleBloodBar>().BloodBar, 0.5f, 
		                                                new Holoville.HOTween.TweenParms ().Prop ("alpha", isShow ? 1 : 0));
	}

	public void Destroy () {
		Destroy (gunSight);
		Destroy (battleGunsightGameObject);
		Destroy (this);
	}

	/// <summary>
	/// deltaTime grows only while a press is held and drops to zero as soon as needToCheck is
	/// false.
	/// </summary>
	void Update () {
		if (needToCheck) {
			deltaTime += Time.deltaTime;
		}else {
			deltaTime = 0;
		}
	}

}
