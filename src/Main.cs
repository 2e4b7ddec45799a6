using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.Events;
using Game.GlobalData;
using Game.Manager;
using Game.MasterEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.Util;
using Game.Util.CSVFileProcessors;

/// <summary>
/// Driver of the main scene, on its main camera. It shows the title screen (LinkStart); its tap
/// checks the version and loads the master data, then a device whose player has not finished the
/// tutorial (a new install) goes into the tutorial, whose pages create the player, and a known
/// player gets an access token and signs in. The sign-in reply is kept in PlayerData, and the
/// header and footer then open the home page.
/// </summary>
public class Main : MonoBehaviour
{
	public static Main sharedMain;

	private const string PlayerSigninEvent = "player signin";

	private GameObject linkStartObj;
	private GameObject loadingView;
	private bool versionChecked;
	private MaintenaceAndVerCheckResponse versionCheckResponse;

	void Awake()
	{
		sharedMain = this;
		// Each load of the main scene starts the scene controller afresh: it held the last scene's objects.
		SceneController.Reset();
	}

	void Start()
	{
		EngineEventManager.GetInstance().AddEventListener(PlayerSigninEvent, OnPlayerSignin);
		if (TutorialController.getInstance().currentPage == "0510")
		{
			// Back from the tutorial's first battle, whose last page is 0510: the second follows.
			TutorialController.getInstance().StartSecondBattle();
		}
		else if (TutorialController.getInstance().currentPage == "0511")
		{
			// Back from the second battle, whose last page is 0511: the footer opens the tutorial
			// player's gacha page for the tutorial's draw.
			ShowGameScene();
		}
		else if (PlayerData.playerSignInResponseData != null && PlayerSceneData.GetInstance().isBattleFinishing)
		{
			// Back from a battle: the player is signed in already.
			// After a battle the loading view stays until the returning page removes it.
			if (PlayerSceneData.GetInstance().isBattleFinishing)
			{
				ShowLoadingView();
			}
			ShowGameScene();
		}
		else if (!string.IsNullOrEmpty(TutorialController.getInstance().currentPage) && !TutorialController.getInstance()._isTutorialUser)
		{
			// Back from the tutorial's draw (ReLoadMain) of a player not yet created (as the version
			// check told): the player is created next, then signs in.
			TutorialController.getInstance().InputUserInfo(OnUserInputComplete, null);
		}
		else
		{
			ShowLinkStart();
		}
	}

	void OnDestroy()
	{
		EngineEventManager.GetInstance().RemoveEventListener(PlayerSigninEvent, OnPlayerSignin);
		if (sharedMain == this)
		{
			sharedMain = null;
		}
	}

	/// <summary>
	/// The startup tap forwarded by StartupBumper does what the title screen's tap does.
	/// </summary>
	public void BgstartupObjClick()
	{
		OnLinkStartClick();
	}

	public void RemoveLoadingView()
	{
		if (loadingView != null)
		{
			Destroy(loadingView);
			loadingView = null;
		}
	}

	/// <summary>
	/// The main camera draws the game's scene; a popup shown over it needs it on.
	/// </summary>
	public void SetGameSceneVisible(bool visible)
	{
		GetComponent<Camera>().enabled = visible;
	}

	private void ShowLinkStart()
	{
		linkStartObj = InstantiateUtil.InstantiateObject("LinkStart", "prefab/LinkStart", Vector3.zero, Vector3.one, GameObject.Find("UIContainer").transform);
		LinkStart linkStart = linkStartObj.GetComponent<LinkStart>();
		linkStart.OnClikCallBack = OnLinkStartClick;
		StartCoroutine(LoadLinkStartBackground(linkStart));
	}

	/// <summary>
	/// The title background comes from its asset bundle in the local data folder.
	/// </summary>
	private IEnumerator LoadLinkStartBackground(LinkStart linkStart)
	{
		WWW www = WWW.LoadFromCacheOrDownload(AppSystemInfo.GetDataPath(ResourceType.contents + "/Startup_Entrance.assetbundle"), 0);
		yield return www;
		if (string.IsNullOrEmpty(www.error) && linkStart != null)
		{
			linkStart.Init(www.assetBundle);
		}
		else
		{
			MyDebug.Log("title background: " + www.error);
		}
	}

	private void ShowLoadingView()
	{
		loadingView = InstantiateUtil.InstantiateObject("loading", "prefab/Loading", Vector3.zero, Vector3.one, GameObject.Find("UIContainer").transform);
	}

	/// <summary>
	/// A device the server knows gets its access token first, so that the version check tells
	/// whether its player has finished the tutorial.
	/// </summary>
	private void OnLinkStartClick()
	{
		if (linkStartObj != null)
		{
			linkStartObj.GetComponent<LinkStart>().OnClikCallBack = null;
		}
		PlayerData.playerUuid = AppSystemInfo.GetPlayerUuid();
		if (string.IsNullOrEmpty(AppSystemInfo.GetPlayerDeviceId()))
		{
			CheckVersion();
		}
		else
		{
			Authenticate();
		}
	}

	private void CheckVersion()
	{
		BELResVesionCheckLogic versionCheck = gameObject.AddComponent<BELResVesionCheckLogic>();
		versionCheck.functionDel = OnVersionChecked;
		versionCheck.launch = true;
	}

	/// <summary>
	/// A failed check keeps its component, whose error popup sends it again.
	/// </summary>
	private void OnVersionChecked(bool succeed, object obj)
	{
		if (!succeed)
		{
			return;
		}
		Destroy(GetComponent<BELResVesionCheckLogic>());
		versionChecked = true;
		versionCheckResponse = obj as MaintenaceAndVerCheckResponse;
		TutorialController.getInstance()._isTutorialUser = versionCheckResponse.is_tutorial_end;
		LoadManager.LoadMasterCSVData();
		StartCoroutine(DownloadContents(OnContentsDownloaded));
	}

	/// <summary>
	/// The server's asset version list gives the download list: each bundle loaded at start, fetched
	/// when its version differs from the device's stored one, else read from the local copy. The
	/// download manager on the UI camera loads them (the csv bundle's tables go into the master
	/// data), with the DLC loading screen showing its progress while anything is fetched; then the
	/// server's list becomes the device's.
	/// </summary>
	public static IEnumerator DownloadContents(DownLoadAssetBundleManager.onDownLoadComplete done)
	{
		MasterData.resFileVersionInfoOldHb = ResFileVersionInfoCsvProcessor.GetResFileVersionInfoHb();
		WWW www = new WWW(Constants.PlatformPath + AppSystemInfo.ResFileVersionInfo);
		yield return www;
		ResFileVersionInfoCsvProcessor.WriteResFileVersion(www.bytes, AppSystemInfo.ResFileVersionInfoNew);
		MasterData.resFileVersionInfoNewHb = ResFileVersionInfoCsvProcessor.GetResFileVersionInfoNewHb();
		MasterData.downLoadList = new List<DownLoadAssetBundleInfo>();
		MasterData.totalDownLoadSize = 0;
		foreach (ResFileVersionInfo info in MasterData.resFileVersionInfoNewHb.Values)
		{
			ResFileVersionInfo old = MasterData.resFileVersionInfoOldHb[info.FileName] as ResFileVersionInfo;
			if (info.InitLoad)
			{
				DownLoadAssetBundleInfo download = new DownLoadAssetBundleInfo();
				download.FileName = info.FileName;
				download.Size = info.Size;
				download.Version = info.Version;
				download.needDownLoad = old == null || old.Version != info.Version;
				MasterData.totalDownLoadSize += download.needDownLoad ? download.Size : 0;
				MasterData.downLoadList.Add(download);
			}
		}
		DownLoadAssetBundleManager manager = GameObject.Find("UICamera").AddComponent<DownLoadAssetBundleManager>();
		manager.totalSize = MasterData.totalDownLoadSize;
		GameObject dlcLoading = null;
		if (MasterData.totalDownLoadSize > 0)
		{
			dlcLoading = InstantiateUtil.InstantiateObject("dlcLoading", "prefab/dlcLoading", Vector3.zero, Vector3.one, GameObject.Find("UIContainer").transform);
			manager.UpdateProgress = dlcLoading.GetComponent<dlcLoadingScript>().upDateProgress;
		}
		manager.onCompleteCallBack = status =>
		{
			Destroy(manager);
			Destroy(dlcLoading);
			ResFileVersionInfoCsvProcessor.WriteResFileVersion(www.bytes, AppSystemInfo.ResFileVersionInfo);
			MasterData.resFileVersionInfoOldHb = MasterData.resFileVersionInfoNewHb;
			AppSystemInfo.HashCodeForVesionFile = string.Empty;
			if (done != null)
			{
				done(status);
			}
		};
	}

	/// <summary>
	/// With the contents loaded, the start goes on.
	/// </summary>
	private void OnContentsDownloaded(string status)
	{
		if (!string.IsNullOrEmpty(AppSystemInfo.GetPlayerDeviceId()) && versionCheckResponse.is_tutorial_end)
		{
			SignIn();
		}
		else if (versionCheckResponse.is_tutorial_end)
		{
			Authenticate();
		}
		else
		{
			// A new install, or a registered device whose player was never created: the tutorial
			// player signs in on the local sign-in data, whose guest joins the tutorial's battles;
			// the tutorial's own pages register the device (if it is not yet) and create the player.
			Game.Api.APIs.testLocalFlag = true;
			StartCoroutine(Game.Api.APIs.Get<PlayerSignInResponse>(Game.Api.APIs.SERVER_HOST + Game.Api.APIs.PLAYER_SIGNIN, (obj, status) =>
			{
				PlayerData.GetPlayerData(obj as PlayerSignInResponse);
				TutorialController.getInstance().StartTutorial(linkStartObj);
			}));
			Game.Api.APIs.testLocalFlag = false;
		}
	}

	/// <summary>
	/// Registers the device when no device id is stored, then gets an access token.
	/// </summary>
	private void Authenticate()
	{
		BELAuthLogic authLogic = gameObject.AddComponent<BELAuthLogic>();
		authLogic.playerUuid = PlayerData.playerUuid;
		authLogic.functionDel = OnAuthenticated;
		authLogic.launch = true;
	}

	private void OnAuthenticated(bool succeed, object obj)
	{
		if (!succeed)
		{
			return;
		}
		Destroy(GetComponent<BELAuthLogic>());
		if (versionChecked)
		{
			SignIn();
		}
		else
		{
			CheckVersion();
		}
	}

	/// <summary>
	/// The tutorial's confirm page has signed up the player with a fresh access token.
	/// </summary>
	private void OnUserInputComplete(GameObject go)
	{
		// The tutorial ends with the player's creation, as the version check tells from then on.
		TutorialController.getInstance()._isTutorialUser = true;
		SignIn();
	}

	/// <summary>
	/// The sign-in logic sends itself; its reply comes back as the "player signin" event. A
	/// refused sign-in (a player with no name gets the name dialogs) gives the title its tap
	/// back, which signs in afresh once the name is set.
	/// </summary>
	private void SignIn()
	{
		BELPlayerSigninLogic signIn = gameObject.AddComponent<BELPlayerSigninLogic>();
		BELGeneralAPILogic.FunctionDel refused = signIn.functionDel;
		signIn.functionDel = (succeed, obj) =>
		{
			refused(succeed, obj);
			Destroy(signIn);
			if (linkStartObj != null)
			{
				linkStartObj.GetComponent<LinkStart>().OnClikCallBack = OnLinkStartClick;
			}
		};
	}

	/// <summary>
	/// The event carries [reply, status].
	/// </summary>
	private void OnPlayerSignin(EngineEvent engineEvent)
	{
		object[] response = engineEvent.eventParams as object[];
		PlayerData.GetPlayerData(response[0] as PlayerSignInResponse);
		Constants.PlayerComplicateId = PlayerData.playerSignInResponseData.player._complicate_id;
		Destroy(GetComponent<BELPlayerSigninLogic>());
		// The unit and item tours' pages show the tutorial's explanation images.
		if (!PlayerData.playerSignInResponseData.play_tutorials.unit_clear || !PlayerData.playerSignInResponseData.play_tutorials.item_clear)
		{
			TutorialController.getInstance().LoadSecondAssetBundle();
		}
		ShowGameScene();
	}

	/// <summary>
	/// The home page's images, atlases and leader are loaded first; then the header's and footer's
	/// Start read the signed-in player and the footer opens the home page.
	/// </summary>
	private void ShowGameScene()
	{
		GameObjectDataLoader.partyCharacterList = BEPlayerInfoManager.GetPlayerInfo(true).partyCharacters;
		gameObject.AddComponent<GameObjectDataLoader>().loadComplete += OnGameObjectDataLoaded;
	}

	private void OnGameObjectDataLoaded(GameObjectDataLoader loader)
	{
		loader.loadComplete -= OnGameObjectDataLoaded;
		Destroy(loader);
		if (linkStartObj != null)
		{
			Destroy(linkStartObj);
			linkStartObj = null;
		}
		// The scene holds the header and footer hidden until now; the scene controller, set up on the
		// title without them, starts afresh to find them.
		Transform container = GameObject.Find("UIContainer").transform;
		container.Find("header").gameObject.SetActive(true);
		container.Find("footer").gameObject.SetActive(true);
		SceneController.Reset();
	}
}
