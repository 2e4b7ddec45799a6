using System.Collections;
using UnityEngine;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.Events;
using Game.GlobalData;
using Game.Manager;
using Game.Scene;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.Util;
using Game.Util.CSVFileProcessors;

/// <summary>
/// Driver of the main scene, on its main camera. It shows the title screen (LinkStart); its tap
/// checks the version and loads the master data, then a new install goes into the tutorial, whose
/// pages create the player, and a known player gets an access token and signs in. The sign-in
/// reply is kept in PlayerData, and the header and footer then open the home page.
/// </summary>
public class Main : MonoBehaviour
{
	static readonly string[] DownloadedTables = {
		"character/m_character_awake_common", "character/m_character_awake_cost", "character/m_character_awake_leader_skill",
		"character/m_character_awake_receipt", "character/m_character_awake_receipt_break_down", "character/m_character_awake_aura",
		"character/m_npc_character_awake_sword_skill", "character/m_leader_skill", "character/m_leader_skill_target",
		"character/m_sword_skill_ngui", "equipment/m_weapon_attached_effect", "equipment/m_armor_attached_effect",
		"equipment/m_accessory_attached_effect", "equipment/m_weapon_generate_bonus_rank",
		"equipment/m_equipment_level_up_success_campaign_rate", "swordskill/m_sword_skill_effect", "product/m_product_bonus",
		"m_ng_word_client",
	};

	public static Main sharedMain;

	private const string PlayerSigninEvent = "player signin";

	private GameObject linkStartObj;
	private GameObject loadingView;
	private bool versionChecked;

	void Awake()
	{
		sharedMain = this;
	}

	void Start()
	{
		EngineEventManager.GetInstance().AddEventListener(PlayerSigninEvent, OnPlayerSignin);
		if (PlayerData.playerSignInResponseData != null && (PlayerSceneData.GetInstance().isBattleFinishing || PlayerSceneData.GetInstance().isTutorialLogin))
		{
			// Back from a battle or from the tutorial's reload: the player is signed in already.
			// After a battle the loading view stays until the returning page removes it.
			if (PlayerSceneData.GetInstance().isBattleFinishing)
			{
				ShowLoadingView();
			}
			ShowGameScene();
		}
		else if (TutorialController.getInstance().currentPage == "0510")
		{
			// Back from the tutorial's first battle, whose last page is 0510: the second follows.
			TutorialController.getInstance().StartSecondBattle();
		}
		else if (!string.IsNullOrEmpty(TutorialController.getInstance().currentPage) && string.IsNullOrEmpty(AppSystemInfo.GetPlayerDeviceId()))
		{
			// Back from the tutorial's opening battles: the player is created next, then signs in.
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
		MaintenaceAndVerCheckResponse response = obj as MaintenaceAndVerCheckResponse;
		TutorialController.getInstance()._isTutorialUser = response.is_tutorial_end;
		// The asset versions stored on the device, which each asset bundle load reads.
		MasterData.resFileVersionInfoOldHb = ResFileVersionInfoCsvProcessor.GetResFileVersionInfoHb();
		LoadManager.LoadMasterCSVData();
		// The tables that only the download path reads go through its switch from their local copies.
		foreach (string path in DownloadedTables)
		{
			Csv.CachedCsvReader reader = new Csv.CachedCsvReader(new System.IO.StringReader(Resources.Load("masterCsv/" + path).ToString()), true);
			LoadManager.GetCsvDataHbs(System.IO.Path.GetFileName(path), reader);
			reader.Dispose();
		}
		if (!string.IsNullOrEmpty(AppSystemInfo.GetPlayerDeviceId()))
		{
			SignIn();
		}
		else if (response.is_tutorial_end)
		{
			Authenticate();
		}
		else
		{
			// A new install: the tutorial's own pages register the device and create the player.
			TutorialController.getInstance().StartTutorial(linkStartObj);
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
		GameObject.Find("header").GetComponent<Header>().enabled = true;
		GameObject.Find("footer").GetComponent<Footer>().enabled = true;
	}
}
