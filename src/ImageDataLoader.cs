/*
 * Downloads a versioned asset bundle, pulls textures out of it and hands the results to listeners
 * through events. Callers first set a bundle path with either a name list or an image data list,
 * then start one of three loads. Load reads the named textures, LoadAssetBundleForBossBattle takes
 * every texture in the bundle, and LoadAssetBundleForMypage turns each code's texture, or its
 * default, into a sprite. The first two start their coroutine themselves, while the mypage
 * coroutine must be started by the caller. On success the bundle is unloaded, the event fires and
 * the component destroys itself; on failure only logs are written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ImageDataLoader : MonoBehaviour {

    public event SendLoadComplete sendLoadComplete;    // 完了時に送るデリゲート
    public event SendMypageLoadComplete sendMypageLoadComplete;    // 完了時に送るデリゲート
    public delegate void SendLoadComplete(ImageDataLoader imageDataLoader, Dictionary<string, Texture> imageList);
    public delegate void SendMypageLoadComplete(ImageDataLoader imageDataLoader, Dictionary<string, Sprite> imageList);

    /// <summary>
    /// Results of the texture loads, keyed by resource name, or by texture name in the boss battle
    /// load.
    /// </summary>
    Dictionary<string, Texture> imageList;
    Dictionary<string, Sprite> imageTempList;

    List<string> imageNameList;

    List<ImageData> imageDataList;
    /// <summary>
    /// Maps a code name to the resource name used when that code's own texture is missing; it is
    /// the caller's dictionary itself, so entries added here are visible to the caller.
    /// </summary>
    Dictionary<string, string> defaultImageDataList;
    List<string> codeNameList;

    string assetBundleURL;
    AssetBundle assetBundle;

    /// <summary>
    /// Holds the latest missing-image popup so that ButtonClickedCallback can destroy it.
    /// </summary>
    Game.Scene.Common.MessagePopup msgPop;

    ///
    /// リソースリストを作成
    ///
    public void Load() {
        // The texture dictionary is recreated before the coroutine starts, so results from an
        // earlier call are not mixed in.
        this.imageList = new Dictionary<string, Texture>();
        StartCoroutine(this.LoadAssetBundle());
    }

    /// <summary>
    /// 画像の名前のリストをセット
    /// </summary>
    /// <param name="nameList"></param>
    public void SetImageNameList(List<string> nameList, string url) {
        this.imageNameList = nameList;
        this.assetBundleURL = url;
    }

    /// <summary>
    /// 画像データのリストをセット
    /// </summary>
    /// <param name="dataList"></param>
    public void SetImageDataList(List<ImageData> dataList, Dictionary<string, string> defaultDataList, string url) {
        this.imageDataList = dataList;
        this.defaultImageDataList = defaultDataList;
        this.assetBundleURL = url;
        this.codeNameList = new List<string>();
        foreach (string codeName in this.defaultImageDataList.Keys) {
            this.codeNameList.Add(codeName);
        }

    }

    /// <summary>
    /// 画像のリストから画像を取得
    /// </summary>
    /// <param name="resourceName"></param>
    private void GetImage(string resourceName) {
        // リストに画像を追加
        this.imageList.Add(resourceName, this.assetBundle.LoadAsync(resourceName, typeof(Texture)).asset as Texture);
    }

    /// <summary>
    /// Loads the texture for one entry and stores it as a sprite under its code name, falling back
    /// to the code's default resource when the bundle has no texture by imageResourceName. Example:
    /// a missing code A, with defaults holding X mapped to tex_x, gains an entry mapping A to
    /// tex_x, shows one error popup and gets a sprite made from tex_x.
    /// </summary>
    private void GetImage(ImageData imageData) {

        Texture imageTexture = null;
        imageTexture = this.assetBundle.LoadAsync(imageData.imageResourceName, typeof(Texture)).asset as Texture;

        if (imageTexture == null) {
            // A code with no default is given the first value found by enumerating the defaults,
            // and the popup appears only on this first miss because the entry then exists.
            if (!defaultImageDataList.ContainsKey(imageData.codeName)) {
                string addDefaultCodeName = string.Empty;
                foreach (string value in defaultImageDataList.Values) {
                    addDefaultCodeName = value;
                    break;
                }
                defaultImageDataList.Add(imageData.codeName, addDefaultCodeName);
                msgPop = Game.Scene.Common.SceneController.GetInstance().ShowMessagePopup(Game.Scene.PopupType.PopupOK, Game.Language.LanguageJP.UnitApiErrorTitle, string.Format(Game.Language.LanguageJP.CodeImageNamgeNotFound, imageData.codeName), ButtonClickedCallback, null, true);
            }
            imageTexture = this.assetBundle.LoadAsync(defaultImageDataList[imageData.codeName], typeof(Texture)).asset as Texture;
            // If even the default texture is absent, the code is left out of the sprite dictionary
            // entirely.
            if (imageTexture == null) {
                MyDebug.Log("Couldn't find the default texture ( " + defaultImageDataList[imageData.codeName] + " ) from AssetBundle,please check the AssetBundle");
                return;
            }
        }

        // imageTexture may not be a Texture2D here, and then creating the sprite fails before
        // any sprite is added.
        Sprite tempsprite = Sprite.Create(imageTexture as Texture2D, new Rect(0.0f, 0.0f, imageTexture.width, imageTexture.height), new Vector2(0.5f, 0.5f));
        // Dictionary.Add throws on a repeated code name, so each ImageData in the list needs a
        // distinct codeName.
        this.imageTempList.Add(imageData.codeName, tempsprite);
    }

    /// <summary>
    /// Destroys the most recent missing-image popup when any of its buttons is pressed.
    /// </summary>
    private void ButtonClickedCallback(Game.Scene.PopupButtonType type) {
        if (msgPop != null) Destroy(msgPop.gameObject);
    }

    /// <summary>
    /// Not started by this class: the caller runs it as a coroutine after SetImageDataList has
    /// supplied the data list, the defaults and the bundle path. The sprite dictionary is recreated
    /// here, so each run reports only its own results.
    /// </summary>
    public IEnumerator LoadAssetBundleForMypage() {
        this.imageTempList = new Dictionary<string, Sprite>();


        // dataからassetbundleを取得する
        WWW www = WWW.LoadFromCacheOrDownload(Game.Util.AppSystemInfo.GetDataPath(assetBundleURL + ".assetbundle"), GetVersionNumber());
        yield return www;
        // エラーがない場合
        if (www.isDone && www.error == null) {
            assetBundle = www.assetBundle;

            for (int i = 0; i < this.imageDataList.Count; i++) {
                this.GetImage(this.imageDataList[i]);
            }
            // Unload(false) releases the bundle but keeps the textures already loaded from it,
            // which the sprites still reference.
            this.assetBundle.Unload(false);
            // 完了の通知
            if (sendMypageLoadComplete != null) {
                sendMypageLoadComplete(this, this.imageTempList);
            }
            // 解放
            www.Dispose();
            // The component removes itself after reporting, so one instance serves one successful
            // load.
            Destroy(this);
            MyDebug.Log("load " + assetBundleURL + " complete");
        } else {
            MyDebug.Log(Constants.SERVER_PATH_URL + assetBundleURL + ".assetbundle");
            MyDebug.Log(assetBundleURL);
            MyDebug.LogError(www.error);
        }
    }

    /// <summary>
    /// Looks up the bundle path in the master version table and returns its Version, or 0 when the
    /// entry is not a ResFileVersionInfo.
    /// </summary>
    private int GetVersionNumber() {

        int versionNumber = 0;

        if (Game.Scene.Tutorial.TutorialController.getInstance().isTutorialPlayer() || Game.Scene.PlayerSceneData.GetInstance().isTutorialLogin) {
            Game.MasterEntities.ResFileVersionInfo resFileVersionInfo = Game.GlobalData.MasterData.resFileVersionInfoOldHb[assetBundleURL] as Game.MasterEntities.ResFileVersionInfo;
            if (resFileVersionInfo != null) {
                versionNumber = resFileVersionInfo.Version;
            }
        } else {
            if (Game.GlobalData.MasterData.resFileVersionInfoOldHb[assetBundleURL] is Game.MasterEntities.ResFileVersionInfo) {
                versionNumber = (Game.GlobalData.MasterData.resFileVersionInfoOldHb[assetBundleURL] as Game.MasterEntities.ResFileVersionInfo).Version;
            }
        }
        return versionNumber;
    }

    /// <summary>
    /// Follows the same download, unload, notify and self-destroy steps as the mypage load, but
    /// looks up each name from SetImageNameList and keeps raw textures.
    /// </summary>
    IEnumerator LoadAssetBundle() {
        // dataからassetbundleを取得する
        WWW www = WWW.LoadFromCacheOrDownload(Game.Util.AppSystemInfo.GetDataPath(assetBundleURL + ".assetbundle"), GetVersionNumber());
        yield return www;
        // エラーがない場合
        if (www.isDone && www.error == null) {
            assetBundle = www.assetBundle;

            // Each name must be unique, since Add throws on a repeat.
            for (int i = 0; i < this.imageNameList.Count; i++) {
                this.GetImage(this.imageNameList[i]);
            }
            this.assetBundle.Unload(false);
            // 完了の通知
            if (sendLoadComplete != null) {
                sendLoadComplete(this, this.imageList);
            }
            // 解放
            www.Dispose();
            Destroy(this);
            MyDebug.Log("load " + assetBundleURL + " complete");
        } else {
            MyDebug.Log(Constants.SERVER_PATH_URL + assetBundleURL + ".assetbundle");
            MyDebug.Log(assetBundleURL);
            MyDebug.LogError(www.error);
        }
    }

    /// <summary>
    /// Needs only the bundle path from SetImageNameList, because every texture in the bundle is
    /// taken regardless of the name list.
    /// </summary>
    public void LoadAssetBundleForBossBattle() {
        this.imageList = new Dictionary<string, Texture>();
        StartCoroutine(this.SCLoadAssetBundleForBossBattle());
    }

    IEnumerator SCLoadAssetBundleForBossBattle() {
        // dataからassetbundleを取得する
        WWW www = WWW.LoadFromCacheOrDownload(Game.Util.AppSystemInfo.GetDataPath(assetBundleURL + ".assetbundle"), GetVersionNumber());
        yield return www;
        // エラーがない場合
        if (www.isDone && www.error == null) {
            assetBundle = www.assetBundle;

            UnityEngine.Object[] objs = assetBundle.LoadAll();
            foreach (UnityEngine.Object item in objs) {
                Texture tex = item as Texture;
                if (tex != null) {
                    // Textures are keyed by their own asset name, so two with the same name make
                    // Add throw; objects of other types in the bundle are skipped.
                    this.imageList.Add(tex.name, tex);
                }
            }

            this.assetBundle.Unload(false);
            // 完了の通知
            if (sendLoadComplete != null) {
                sendLoadComplete(this, this.imageList);
            }
            // 解放
            www.Dispose();
            Destroy(this);
            MyDebug.Log("load " + assetBundleURL + " complete");
        } else {
            MyDebug.Log(Constants.SERVER_PATH_URL + assetBundleURL + ".assetbundle");
            MyDebug.Log(assetBundleURL);
            MyDebug.LogError(www.error);
        }
    }

}
