/*
 * Drives the startup screen: it fills the version and player id labels, wires the start, migration
 * and cache buttons, plays startup sounds, and finishes account migration when the app resumes.
 * Init must be called with the bundle holding the "Startup_Entrance" texture. That bundle is kept
 * and unloaded together with its objects when this component is destroyed. On resume, a code
 * stored in PlayerPrefs with type "export" or "import" launches the matching logic component,
 * whose callback removes it and shows a success popup.
 */
using UnityEngine;

using Game.BusinessEntities;
using Game.GlobalData;

using Game.Scene.Common;
using Game.Scene.Touchs;

using Game.Util;

public class LinkStart : MonoBehaviour {
	public delegate void LinkStartCallBack ();
	/// <summary>
	/// Invoked, if set, when the start button is clicked; the click does nothing else in this
	/// class.
	/// </summary>
	public LinkStart.LinkStartCallBack OnClikCallBack;


	public GameObject linkStart;	
	public GameObject migration;

	public GameObject clearCacheBtn;
	public GameObject clearCacheBtn4Debug;

	public UILabel VerLabel;
	public UILabel ComplicateLable;

	public UI2DSprite bg;

	private AssetBundle bgBundle;

	public void Init (AssetBundle bundle)
	{
		bgBundle = bundle;

		var tmpTexterue  = bundle ["Startup_Entrance"] as Texture2D;

		// The sprite covers the whole texture with a centred pivot at 100 pixels per unit.
		bg.sprite2D = Sprite.Create (tmpTexterue, new Rect (0, 0, tmpTexterue.width, tmpTexterue.height), new Vector2 (0.5f, 0.5f), 100.0f);
	}

	void OnDestroy()
	{
		bgBundle.Unload (true);
	}

	void Start () {

		VerLabel.text = Constants.appVersion;

		ComplicateLable.text = Constants.PlayerComplicateId;

		UIEventListener.Get(this.linkStart).onClick = OnLinkStartClick;

		// The migration button is shown only when no player id is stored under this key; otherwise
		// it is hidden and the clear-cache button is moved into its place.
		if (string.IsNullOrEmpty(PlayerPrefs.GetString ("galdetra_playerComplicateId"))) {
			migration.SetActive (true);
			UIEventListener.Get(this.migration).onClick = OnMigrationClick;

		} else {
			migration.SetActive (false);
			clearCacheBtn.transform.localPosition = migration.transform.localPosition;
		}

		UIEventListener.Get (this.clearCacheBtn).onClick = OnClearCacheClick;
	
        // 創造SE
        int creatNumber = Random.Range(0, 7);

        // Integer Random.Range excludes the upper bound, so creatNumber is 0–6 and the loop
        // creates 1–7 sources; with 3 it creates four, then one more flagged true below.
        for (int i = 0; i <= creatNumber; i++) {
            new Game.Scene.Common.CriAtomSourceCreator().CreateLinkStartVO("SE_000001", false);
        }

        new Game.Scene.Common.CriAtomSourceCreator().CreateLinkStartVO("SE_000001", true);


		var platformLogo = Instantiate(Resources.Load("prefab/googlePlay")) as GameObject;
		platformLogo.transform.parent = transform;
		platformLogo.transform.localScale = Vector3.one;
		platformLogo.transform.localPosition = new Vector3(-257.0f, -263.0f, 0.0f);

		if (PlayerData.is_debug_player) {
			clearCacheBtn4Debug.SetActive(true);
		} else {
			clearCacheBtn4Debug.SetActive(false);
		}
	}

	void OnLinkStartClick (GameObject button) {
		if (OnClikCallBack != null) {
			OnClikCallBack ();
		}
	}

	void OnMigrationClick (GameObject button)
	{
		SceneController.GetInstance ().ClosePopup (false);

		var info = Instantiate(Resources.Load("prefab/menuMigrationImport")) as GameObject;
		info.name = "menuMigrationImport";
		SceneController.GetInstance().PushInWindowPopup(info, Vector3.zero, Vector3.one, "menuMigrationImport",false);
	}

	void OnClearCacheClick (GameObject button) 
	{
		var info = Instantiate(Resources.Load("prefab/CacheCleaningConfirmPopUp")) as GameObject;
		info.name = "CacheCleaningConfirmPopUp";
		SceneController.GetInstance().PushInWindowPopup(info, Vector3.zero, Vector3.one, "CacheCleaningConfirmPopUp",false);

	}

	public void OnClearCache4DebugClick () {
		Caching.CleanCache ();
	}



	void Update () 
	{
		// Escape handling waits until the shared scene controller exists.
		if (SceneController.sharedInstance == null) {
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneController.GetInstance().CheckHasPopup();
		}
	}
		
	public void OnApplicationPause(bool pauseStatus) {

		// Only resuming (pauseStatus false) is handled; a missing key reads as an empty string, so
		// nothing happens unless a code is stored.
		if (pauseStatus == false) {

			string code = PlayerPrefs.GetString ("migrationCode");
			string type = PlayerPrefs.GetString ("migrationType");

			if (code != string.Empty) {

				SceneController.GetInstance ().ClosePopup(false);

				// The code is cleared before launching so a later resume does not start the same
				// migration again; with any other type the code stays stored.
				if (type == "export") {
					
					// 清空移行代码
					PlayerPrefs.SetString ("migrationCode", string.Empty);

					var be = gameObject.AddComponent<BELZalvidorRelateLogic> ();

					be.showPopupAtLayer = true;

					be.functionDel = OnExportSuccessfull;
					be.code = code;

					be.launch = true;

				} else if (type == "import") {
				
					// 清空移行代码
					PlayerPrefs.SetString ("migrationCode", string.Empty);

					var be = gameObject.AddComponent<BELZalvidorMigrateLogic>();
					be.showPopupAtLayer = true;

					be.functionDel = OnImportSuccessfull;
					be.code = code;

					be.launch = true;
				} 

			}
		}
	}

	public void OnExportSuccessfull(bool succeed,object obj)
	{
		var be = gameObject.GetComponent<BELZalvidorRelateLogic> ();

		if (be != null) {
			DestroyObject (be);
		}

		var response = obj as BELZalladexResponse;
		// The logic component is removed before the result is checked, and a failed call or an
		// unsuccessful response shows no popup.
		if (succeed && response.is_success) {

			PlayerPrefs.SetString ("migrationType", string.Empty);

			var info = Instantiate(Resources.Load("prefab/menuMigrationExportSuccess")) as GameObject;
			info.name = "menuMigrationExportSuccess";
			SceneController.GetInstance().PushInWindowPopup(info, Vector3.zero, Vector3.one, null,false);
		}

	}

	public void OnImportSuccessfull(bool succeed,object obj)
	{
		var be = gameObject.GetComponent<BELZalvidorMigrateLogic> ();

		if (be != null) {
			DestroyObject (be);
		}

		var response = obj as BELZalladexResponse;
		// On success the response's old device id is written to the device id file before the type
		// is cleared and the success popup appears.
		if (succeed && response.is_success) {

			//启动人工修改过的ID
			FileManage.WriteString (FileManage.PathFormat ("Galdetra_Player_Device_Id.txt"), response.old_device_id);
			PlayerPrefs.SetString ("migrationType", string.Empty);
			var info = Instantiate(Resources.Load("prefab/menuMigrationImportSuccess")) as GameObject;
			info.name = "menuMigrationImportSuccess";
			SceneController.GetInstance().PushInWindowPopup(info, Vector3.zero, Vector3.one, null , false);

		}

	}
	

}
