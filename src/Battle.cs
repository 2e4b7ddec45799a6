/*
 * Starts the battle scene and shows a frame-rate readout for debug players. Start runs as a
 * coroutine: it requests battle data and waits for the BattleUI asset bundle to load before it
 * shows the tips and screen side. It then attaches BattleManager, preloads effect resources and
 * starts the background music. OnDestroy removes the party's spine container when local battle
 * data was used outside the tutorial.
 */
using UnityEngine;
using Game.GlobalData;
using System.Collections;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.Api;

public class Battle : MonoBehaviour {

	public UILabel txtStatus;

	private float lastInterval;

	private float updateInterval = 0.5F;

	private int frameCount;

	private string tipsText;

	private IEnumerator Start(){
        // The orthographic size follows screen height: a 1136-pixel-tall screen gives 1.0 and a
        // 568-pixel one gives 2.0.
        Camera.main.camera.orthographicSize = 1136f/Screen.height;
		APIs.LoadBattleData (null);
        BattleDataManager.hasQuit = false;
		UniswfAssetBundleLoader loader = gameObject.AddComponent<UniswfAssetBundleLoader>();
		yield return StartCoroutine(loader.LoadAssetBundle("BattleUI"));
		Destroy(loader);
		tipsText = getTipsDesp.GetTipsDes(2);
		SceneController.GetInstance().ShowBattleCommunication(true,tipsText);
		BattleScreenManager.GetInstance().LoadScreenSide();
        gameObject.AddComponent<BattleManager>();
		ScreenEffector se = ScreenEffector.Instance;
		EffectResourceLoader.Instance.LoadEffectTexture(new EffectTextureType[1]);
		EffectResourceLoader.Instance.LoadEffectTransitionState();
		// Tutorial players get the default quest track; other players get the battle's own track,
		// or the default when none is set.
		if(!TutorialController.getInstance ().isTutorialPlayer()){
			if(string.IsNullOrEmpty(BattleData.bgm_resource_name)){
				new CriAtomSourceCreator().CreateBGM("BGM_QUEST_SAO1");
			}else{
				new CriAtomSourceCreator().CreateBGM(BattleData.bgm_resource_name);
			}
		}else{
			new CriAtomSourceCreator().CreateBGM("BGM_QUEST_SAO1");
		}
		if(TutorialController.getInstance().isTutorialPlayer()){
			SceneController.GetInstance().disableAndroidBack = true;
		}
	}

	private void Update() {
        if (PlayerData.is_debug_player)
        {
            frameCount++;
            // Every half second the average rate over the elapsed window is written, e.g. 30
            // frames in 0.5 s shows 60, and then the count restarts.
            if (Time.realtimeSinceStartup > (lastInterval + updateInterval))
            {
                string str = string.Empty;
                str = string.Format("FPS:{0}", (((float)(this.frameCount))) / (((float)(Time.realtimeSinceStartup - this.lastInterval))));
                this.frameCount = 0;
                this.lastInterval = Time.realtimeSinceStartup;
                this.txtStatus.text = str;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
	}

	private void OnDestroy(){
		if(BattleEnemyDropManager.isUsingLocalBattleData && !TutorialController.getInstance().isTutorialPlayer()){
			GameObject spineContainer = GameObject.Find("BattleSpinePartyContainer");
			if(spineContainer != null){
				Destroy(spineContainer);
			}
		}
	}
}
