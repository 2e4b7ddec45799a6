/*
 * Loads, tracks and unloads the asset bundles behind battle and UI effects through one lazily
 * created loader object. Each load coroutine first waits for the shared shader bundle, which also
 * supplies the shader pool that EfyuiShader.Find reads. It then maps each effect or prefab name to
 * texture bundle names from master data and downloads those not yet requested, one after another.
 * Three collections share the bookkeeping: requested bundle names, loaded bundles by name, and
 * prefabs already processed. Unloading removes entries from these collections and drops the shader
 * bundle once no texture bundle is left, so the next load fetches it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.MasterEntities;

public class EffectResourceLoader : MonoBehaviour
{

	const string  BattleTextureAssetbundleName = "efyui_texture";
	const string  BattleShaderAssetbundleName = "efyui_shader";
	/// <summary>
	/// Set by the SHADER branch of LoadAssetBundle. While it is non-null,
	/// CheckIfShaderAssetBundleLoaded does not load the shader bundle again.
	/// </summary>
	AssetBundle loadedShaderAssetBundle;
	/// <summary>
	/// True only during the shader download, so overlapping load coroutines wait instead of
	/// starting a second download.
	/// </summary>
	bool isLoadingShaderAssetBundle = false;
	
	/// <summary>
	/// Texture bundles by bundle name, added only after a successful download.
	/// LoadTextureAssetBundle skips any name already present here.
	/// </summary>
	Dictionary<string, AssetBundle> loadedTextureAssetBundle = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// Bundle names are added before their download starts, so a later request for the same name
	/// skips it, even while the first download is still running.
	/// </summary>
	List<string> preLoadingTextureAssetBundle = new List<string>();

	/// <summary>
	/// Prefabs whose texture bundles LoadTextureForPrefab has already requested.
	/// CheckOrLoadTextureForPrefab checks this list to avoid repeats.
	/// </summary>
	List<string> textureLoadedPrefabs = new List<string>();
	
	/// <summary>
	/// Chooses what LoadAssetBundle does after a download: TEXTURE stores the bundle in the
	/// dictionary, and SHADER keeps it and builds the shader pool.
	/// </summary>
	public enum EffectAssetType {
		TEXTURE,
		SHADER,
		PREFAB
	}

	public EffectTransitionStateData effectTransitionStateData;
	public EfyuiShaderPool efyuiShaderPool;
	private static EffectResourceLoader _instance;
	/// <summary>
	/// On first access this creates a GameObject named "EffectLoader" with this component. Later
	/// accesses return the same instance.
	/// </summary>
	public static EffectResourceLoader Instance {
		get {
			if(_instance == null) {
				var go = new GameObject("EffectLoader");
				_instance = go.AddComponent<EffectResourceLoader>();
				_instance.Init();
			}
			return _instance;
		}
	}

	void Init() {
	}


	/// <summary>
	/// Passing true also unloads objects already taken from the bundles and disposes pooled efyui
	/// resources.
	/// </summary>
	void OnDestroy()
	{
		UnloadAll(true);
	}

	/// <summary>
	/// The Load methods start coroutines and return at once. Callers that must wait should yield
	/// the matching Start coroutine instead.
	/// </summary>
	public void LoadEffectTransitionState()
	{
		StartCoroutine(StartLoadEffectTransitionState());
	}

	public void LoadEffectTexture(EffectTextureType[] effectTextureTypeAry)
	{
		StartCoroutine(StartLoadEffectTexture(effectTextureTypeAry));
	}

	public void LoadEffectTextureForPrefab(string[] prefabList)
	{
		StartCoroutine(StartLoadEffectTextureForPrefabs(prefabList));
	}


	public void LoadFriendUniqueBattleEffectTexture(List<BattlePlayer> battleFriends)
	{
		StartCoroutine(StartLoadFriendUniqueBattleEffectTexture(battleFriends));
	}

	public void LoadEnemyUniqueBattleEffectTexture(List<BattlePlayer> battleEnemies)
	{
		StartCoroutine(StartLoadEnemyUniqueBattleEffectTexture(battleEnemies));
	}


	public EffectTransitionStateData GetEffectTransitionStateData()
	{
		return effectTransitionStateData;
	}


	/// <summary>
	/// Meant to be yielded from another coroutine. A prefab already in textureLoadedPrefabs
	/// finishes without loading anything.
	/// </summary>
	public IEnumerator CheckOrLoadTextureForPrefab(string prefabname)
	{

		if(!textureLoadedPrefabs.Contains(prefabname)) {
			yield return StartCoroutine(StartLoadEffectTextureForPrefabs(new string[] { prefabname }));
		}

	}

	/// <summary>
	/// Unity's Unload(false) frees the bundle but keeps assets already loaded from it, while true
	/// destroys those too. The shader pool's list and object are discarded either way.
	/// </summary>
	public void UnloadShader(bool isCompleteUnload = false) {
		if(loadedShaderAssetBundle != null) {
			loadedShaderAssetBundle.Unload(isCompleteUnload);
			loadedShaderAssetBundle = null;
		}
		if(this.efyuiShaderPool != null) {
			this.efyuiShaderPool.shaders.Clear();
			if(this.efyuiShaderPool.gameObject != null) {
				GameObject.Destroy(this.efyuiShaderPool.gameObject);
			}
		}
	}

	/// <summary>
	/// Clears all three tracking collections, so any later request loads the shader and texture
	/// bundles from scratch.
	/// </summary>
	public void UnloadAll(bool isCompleteUnload = true) {
		UnloadShader(isCompleteUnload);
		foreach(AssetBundle ab in this.loadedTextureAssetBundle.Values) {
			ab.Unload(isCompleteUnload);
		}
		this.loadedTextureAssetBundle.Clear();
		this.preLoadingTextureAssetBundle.Clear();
		this.textureLoadedPrefabs.Clear();
		if(isCompleteUnload) {
			AssetPool.DisposeByResourceType(ResourceType.efyui);
		}
	}

	/// <summary>
	/// Only BATTLECOMMON and UI are handled; any other type does nothing.
	/// </summary>
	public void UnloadEffectTexture(EffectTextureType effectTextureType) {
		if(effectTextureType == EffectTextureType.BATTLECOMMON) {
			UnloadBatlleCommonEffectTexture();
		}
		else if(effectTextureType == EffectTextureType.UI) {
			UnloadUIEffectTexture();
		}
	}

	/// <summary>
	/// Each key of the battle common effect table is treated as a prefab name. Its record is
	/// dropped and its texture bundles are unloaded with Unload(false), which keeps assets already
	/// in use.
	/// </summary>
	public void UnloadBatlleCommonEffectTexture() {
		foreach(string effectname in Game.GlobalData.MasterData.battleCommonEffectHb.Keys) {
			if(this.textureLoadedPrefabs.Contains(effectname)) {
				this.textureLoadedPrefabs.Remove(effectname);
			}
			foreach(string abname in GetTextureAssetbundleNamesForPrefab(effectname)) {
				if(this.loadedTextureAssetBundle.ContainsKey(abname)) {
					this.loadedTextureAssetBundle[abname].Unload(false);
					this.loadedTextureAssetBundle.Remove(abname);
				}
				if(this.preLoadingTextureAssetBundle.Contains(abname)) {
					this.preLoadingTextureAssetBundle.Remove(abname);
				}
			}
		}
		// With no texture bundle left the shader bundle is unloaded too, which is the state in
		// which CheckIfShaderAssetBundleLoaded loads it again.
		if(this.loadedTextureAssetBundle.Count == 0) {
			UnloadShader(false);
		}
	}

	/// <summary>
	/// Same steps as the battle common unload, applied to the effect names listed by
	/// UIUseEffectFetch.
	/// </summary>
	public void UnloadUIEffectTexture() {
		List<string> effectnames = new UIUseEffectFetch().GetUIUseEffectList();
		foreach(string effectname in effectnames) {
			if(this.textureLoadedPrefabs.Contains(effectname)) {
				this.textureLoadedPrefabs.Remove(effectname);
			}
			foreach(string abname in GetTextureAssetbundleNamesForPrefab(effectname)) {
				if(this.loadedTextureAssetBundle.ContainsKey(abname)) {
					this.loadedTextureAssetBundle[abname].Unload(false);
					this.loadedTextureAssetBundle.Remove(abname);
				}
				if(this.preLoadingTextureAssetBundle.Contains(abname)) {
					this.preLoadingTextureAssetBundle.Remove(abname);
				}
			}
		}
		if(this.loadedTextureAssetBundle.Count == 0) {
			UnloadShader(false);
		}
	}

	/// <summary>
	/// Unloads the texture bundles of a single effect name and forgets that name, so a later
	/// request for it loads the bundles again.
	/// </summary>
	public void UnloadUniqueEffectTextureByEffectName(string effectname) {
		foreach(string abname in GetTextureAssetbundleNamesForPrefab(effectname)) {
			if(this.loadedTextureAssetBundle.ContainsKey(abname)) {
				this.loadedTextureAssetBundle[abname].Unload(false);
				this.loadedTextureAssetBundle.Remove(abname);
			}
			if(this.preLoadingTextureAssetBundle.Contains(abname)) {
				this.preLoadingTextureAssetBundle.Remove(abname);
			}
		}
		if(this.textureLoadedPrefabs.Contains(effectname)) {
			this.textureLoadedPrefabs.Remove(effectname);
		}

		if(this.loadedTextureAssetBundle.Count == 0) {
			UnloadShader(false);
		}
	}

	/// <summary>
	/// Builds all transition data synchronously, then waits one frame.
	/// </summary>
	public IEnumerator StartLoadEffectTransitionState() {
		this.effectTransitionStateData = new EffectTransitionStateData();
		this.effectTransitionStateData.LoadEffectTransitionState();
		yield return null;
	}

	public IEnumerator StartLoadEffectTextureForPrefabs(string[] prefabList) {
		// The shader bundle is loaded before any texture. Prefabs are then handled one at a time,
		// in array order.
		yield return StartCoroutine(CheckIfShaderAssetBundleLoaded(BattleShaderAssetbundleName));
		foreach(string name in prefabList) {
			yield return StartCoroutine(LoadTextureForPrefab(name));
		}
	}

	public IEnumerator StartLoadAllUIBattleEffectTexture() {
		yield return StartCoroutine(CheckIfShaderAssetBundleLoaded(BattleShaderAssetbundleName));
	
		List<string> UIUseEffectNames = new UIUseEffectFetch().GetUIUseEffectList();
		foreach(string name in UIUseEffectNames) {
			yield return StartCoroutine(LoadTextureForPrefab(name));
		}
	}

	public IEnumerator StartLoadAllBattleCommonEffectTexture() {
		yield return StartCoroutine(CheckIfShaderAssetBundleLoaded(BattleShaderAssetbundleName));
		
		// A null table skips texture loading, but the shader bundle has still been loaded.
		if(Game.GlobalData.MasterData.battleCommonEffectHb != null) {
			foreach(string name in Game.GlobalData.MasterData.battleCommonEffectHb.Keys) {
				yield return StartCoroutine(LoadTextureForPrefab(name));
			}
		}
		
	}

	public IEnumerator StartLoadFriendUniqueBattleEffectTexture(List<BattlePlayer> battleFriends) {
		yield return StartCoroutine(CheckIfShaderAssetBundleLoaded(BattleShaderAssetbundleName));

		List<string> friendUseEffectNames = new BattleUseEffectFetch().GetFriendBattleUseEffectList(battleFriends);
		foreach(string name in friendUseEffectNames) {
			yield return StartCoroutine(LoadTextureForPrefab(name));
		}
	}

	public IEnumerator StartLoadEnemyUniqueBattleEffectTexture(List<BattlePlayer> battleEnemies) {
		yield return StartCoroutine(CheckIfShaderAssetBundleLoaded(BattleShaderAssetbundleName));
		
		List<string> enemyUseEffectNames = new BattleUseEffectFetch().GetEnemyBattleUseEffectList(battleEnemies);
		foreach(string name in enemyUseEffectNames) {
			yield return StartCoroutine(LoadTextureForPrefab(name));
		}
	}
	/// <summary>
	/// Types are processed in array order. A type listed twice runs its loader again, but bundles
	/// already requested are skipped.
	/// </summary>
	private IEnumerator StartLoadEffectTexture(EffectTextureType[] effectTextureTypeAry)
	{
		yield return StartCoroutine(CheckIfShaderAssetBundleLoaded(BattleShaderAssetbundleName));
		
		for(int i = 0; i < effectTextureTypeAry.Length; i ++) {
			if(effectTextureTypeAry[i] == EffectTextureType.BATTLECOMMON) {
				yield return StartCoroutine(StartLoadAllBattleCommonEffectTexture());
			}
			else if(effectTextureTypeAry[i] == EffectTextureType.UI)
			{
				yield return StartCoroutine(StartLoadAllUIBattleEffectTexture());
			}
		}
	}

	IEnumerator LoadTextureAssetBundle(string abname) {
		
		// A bundle that is already loaded just costs one frame.
		if(loadedTextureAssetBundle.ContainsKey(abname)) {
			yield return null;
		}
		else {
			yield return StartCoroutine(LoadAssetBundle(abname, string.Empty, ResourceType.efyui , EffectAssetType.TEXTURE));
		}
	}
	IEnumerator CheckIfShaderAssetBundleLoaded(string abname) {
		// A request made while the shader bundle is loading waits for that load to end.
		while(isLoadingShaderAssetBundle) {
			yield return null;
		}
		// The shader bundle is loaded only when neither it nor any texture bundle is held.
		if(loadedTextureAssetBundle.Count == 0 && loadedShaderAssetBundle == null) {
			// Set before yielding so coroutines arriving during the download wait in the loop
			// above. It is cleared after the download ends, whether or not the download succeeded.
			isLoadingShaderAssetBundle = true;
			yield return StartCoroutine(LoadAssetBundle(abname, string.Empty, ResourceType.efyui, EffectAssetType.SHADER));
			isLoadingShaderAssetBundle = false;
		}
		else {
			yield return null;
		}
	}

	IEnumerator LoadTextureForPrefab(string prefabsName) {

		// The prefab is recorded before any bundle loads, so CheckOrLoadTextureForPrefab skips it
		// even while its loads are still running.
		if(!textureLoadedPrefabs.Contains(prefabsName)) {
			textureLoadedPrefabs.Add(prefabsName);
		}
		foreach(string assetbundlename in GetTextureAssetbundleNamesForPrefab(prefabsName)) {
			// Empty names, such as those from a doubled '-' in the reference string, are skipped,
			// as are bundles another request already started.
			if(!string.IsNullOrEmpty(assetbundlename) && !preLoadingTextureAssetBundle.Contains(assetbundlename)) {
				preLoadingTextureAssetBundle.Add(assetbundlename);
				yield return StartCoroutine(LoadTextureAssetBundle(assetbundlename));
			}
		}
		yield return null;
	}

	IEnumerator LoadAssetBundle(string resourceName,string assetResourceName, ResourceType resourceType, EffectAssetType effectAssetType)
	{
		// Builds the key shared by the version table and the download path; for example, type
		// efyui and name efyui_shader give "efyui/efyui_shader".
		var url = resourceType + "/" + resourceName;
		int versionNumber = 0;
		// For tutorial players a missing version entry leaves version 0. Otherwise the entry must
		// exist, because Version is read straight from the result of the as cast.
		if(Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer()) {
			Game.MasterEntities.ResFileVersionInfo resFileVersion = Game.GlobalData.MasterData.resFileVersionInfoOldHb[url] as Game.MasterEntities.ResFileVersionInfo;
			if(resFileVersion != null) {
				versionNumber = resFileVersion.Version;
			}
		}
		else {
			versionNumber = (Game.GlobalData.MasterData.resFileVersionInfoOldHb[url] as Game.MasterEntities.ResFileVersionInfo).Version;
		}

		// LoadFromCacheOrDownload reuses a cached copy only when it has this version; the yield
		// waits until the request completes.
		var www = WWW.LoadFromCacheOrDownload(Game.Util.AppSystemInfo.GetDataPath(url + ".assetbundle"), versionNumber);
		yield return www;

		if(www.isDone && www.error == null)
		{
			if(effectAssetType == EffectAssetType.TEXTURE) {
				// Loads every asset in the bundle before storing the bundle under its resource
				// name.
				www.assetBundle.LoadAll();
				loadedTextureAssetBundle.Add(resourceName, www.assetBundle);
			}
			else if(effectAssetType == EffectAssetType.SHADER) {
				www.assetBundle.LoadAll();
				loadedShaderAssetBundle = www.assetBundle;
				// Shaders are warmed up once the bundle is loaded. The pool prefab is then loaded
				// asynchronously and instantiated, and its EfyuiShaderPool component is kept for
				// EfyuiShader.Find.
				Shader.WarmupAllShaders();
				var request = www.assetBundle.LoadAsync("EfyuiShaderPool", typeof(GameObject));
				while (!request.isDone)
				{
					yield return null;
				}
				GameObject prefab = request.asset as GameObject;
				GameObject go = Instantiate(prefab) as GameObject;
				go.name = "EfyuiShaderPool";
				this.efyuiShaderPool = go.GetComponent<EfyuiShaderPool>();

			}
			// Disposing the request leaves the bundle itself referenced by the fields set above.
			www.Dispose();
		}
		else
		{
			// On failure nothing is stored, and the error log gives the server URL and the key.
			MyDebug.LogError(" EFFECT ASSETBUNDLE LOAD FAIL");
			MyDebug.LogError(Constants.SERVER_PATH_URL + url + ".assetbundle");
			MyDebug.LogError(url);
		}
	}

	/// <summary>
	/// For example, texture id "12" gives "efyui_texture_12".
	/// </summary>
	string GetUniqueTextureAssetBundleName(string textureId) {
		return "efyui_texture_" +textureId;
	}
	/// <summary>
	/// Removes the effect from the asset pool unless its name is in the retain list.
	/// </summary>
	void RemoveIfUnnecessary(string effectname) {
		if(!RetainEffectConstans.IsRetainEffect(effectname)) {
			AssetPool.Remove(ResourceType.efyui, effectname);
		}
	}

	/// <summary>
	/// The master entry lists bundle names joined by '-', so "a-b" gives ["a","b"]. A prefab with
	/// no entry gets an empty array.
	/// </summary>
	string[] GetTextureAssetbundleNamesForPrefab(string prefabname) {
		Hashtable textureReferenceHb = Game.GlobalData.MasterData.effectTextureReferenceHb;
		if(textureReferenceHb.ContainsKey(prefabname)) {
			return (textureReferenceHb[prefabname] as string).Split('-');
		}
		return new string[]{};
	}

}
