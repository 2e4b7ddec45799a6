/*
 * Shows a startup splash prefab under the UI container and loads the main scene after 2.5 seconds,
 * or at once when the splash's SplashSkip raises its click event.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
	private const int IPHONE_5_HEIGHT = 1136;
	private GameObject mainStartupSplashObj;
	private bool isfirst;

	void Awake() {

        SDKTool.Instance();
	}

	// Use this for initialization
	void Start ()
	{
		GameObject uiCamera = GameObject.Find ("UICamera");
		Camera uiCameraObject = uiCamera.GetComponent<Camera> ();
		// The UI camera's orthographic size is 1136 divided by the screen height: a
		// 1136-pixel-high screen gives 1, and a 568-pixel one gives 2.
		float orthographicSize = ((float)1136) / (float)(Screen.height);
		uiCameraObject.orthographicSize = orthographicSize;

        ShowMainStartupSplash();
		Invoke ("LoadMainSence", 2.5f);
	}
	
	void LoadMainSence ()
	{
		if (!isfirst) {
			SceneManager.GetInstance ().LoadMain ();
		}
		
	}
	
	void ShowMainStartupSplash ()
	{
		GameObject uiPanelContainer = GameObject.Find ("UIContainer");
        mainStartupSplashObj = (GameObject)GameObject.Instantiate (Resources.Load ("prefab/MainStartupSplash"));
		mainStartupSplashObj.name = "MainStartupSplash";
		mainStartupSplashObj.GetComponent<SplashSkip>().Bgcliledelevent += bgclicle;
		mainStartupSplashObj.transform.parent = uiPanelContainer.transform;
        mainStartupSplashObj.transform.localScale = new Vector3 (1, 1, 1);
		mainStartupSplashObj.transform.localPosition = new Vector3 (0, 0, 0);
	}

	void bgclicle ()
	{
		// Unsubscribing and cancelling the timed call first keeps a second click or the 2.5-second
		// Invoke from requesting the main scene again.
		mainStartupSplashObj.GetComponent<SplashSkip> ().Bgcliledelevent -= bgclicle;
		CancelInvoke ("LoadMainSence");
		LoadMainSence ();
		isfirst = true;
	}
}
