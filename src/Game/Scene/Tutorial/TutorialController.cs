/*
 * Runs a scripted tutorial from a lazily built singleton. Progress is a page code in _stepData,
 * exposed through currentPage, and every write to it logs a JSON snapshot. StartTutorial either
 * restarts from empty step data or starts the first scenario. That scenario's callback picks a
 * bundled battle file by BattleTime, and the battle scene loads once the screen dim finishes.
 * NextPage walks the input pages, one prefab per step, while static checks compare the current
 * page or the server's tutorial-clear flags to decide which overlays and dialogs to build. Reset
 * disposes the instance and unloads cached bundles, so the next getInstance starts over.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Scene.Quest;
using Holoville.HOTween;
using FiveRocksUnity;
using Game.Language;
using Game.Scene.Common;
using Game.Scene.Page;
using Game.Scenario;
using Game.BusinessEntities;
using Game.GlobalData;
using LitJson;
using Object = UnityEngine.Object;

namespace Game.Scene.Tutorial
{
    /// <summary>
    /// チュートリアル用Controller
    /// </summary>
    public class TutorialController : System.IDisposable
    {
        /// <summary>
        /// Shared overlay created once by ShowTutorialMain under "coreContainer". It is reused on
        /// later calls, and GoToMypage hides it, so it must already exist before that method runs.
        /// </summary>
        private static GameObject tutorialMain;
        /// <summary>
        /// Battle overlay built on the first qualifying isTutorialerBattle call and reused
        /// afterwards. Because the field is static, it survives Reset of the singleton.
        /// </summary>
        private static GameObject tutorialBattle;

        /// <summary>
        /// Holds the only instance. Reset sets it back to null, so the next getInstance builds
        /// fresh step data, lists and dictionaries.
        /// </summary>
        private static TutorialController _intance;

        //チュートリアルシナリオ＆セリフ現在進行地点
        public TutorialData _stepData;

        /// <summary>
        /// Pages that NextPage slides off screen wait here until their move-out tween completes.
        /// onMoveOutComplete then destroys every entry and empties the list.
        /// </summary>
        private List<GameObject> viewList;

        //キャラクター画像リスト
        public Dictionary<string,Texture> CharaList;

        //チュートリアル画像リスト
        public Dictionary<string,Texture> TutorialImgDic;

        /// <summary>
        /// Selects which bundled battle file ScenariodCallBack loads. NextPage("start") sets it to
        /// 1 and StartSecondBattle sets it to 2. The constructor resets it to 0, and at 0 the
        /// callback does nothing.
        /// </summary>
        public static int BattleTime;

        //ロードシークエンス用
        private GameObject _parentObject;
        /// <summary>
        /// Lazily re-finds "UIContainer" whenever the cached reference is null. Unity's == also
        /// treats a destroyed object as null, so a replaced container is found again. NextPage and
        /// the image loaders attach their objects here.
        /// </summary>
        private GameObject parentObject
        {
            set
            {
                _parentObject = value;
            }
            get
            {
                if (_parentObject == null)
                {
                    _parentObject = GameObject.Find("UIContainer");
                }
                return _parentObject;
            }
        }
        /// <summary>
        /// Battle dialog created on the first showBattleDilg call. Later calls reuse it and keep
        /// its original parent.
        /// </summary>
        private GameObject dlgBattleGo;
        /// <summary>
        /// Page codes at which StartTutorial declines to start and isFirstLogin reports false
        /// without clearing progress.
        /// </summary>
        private List<string> StartUpListPage;

        /// <summary>
        /// PlayerPrefs key that cleanStepData clears. Nothing in this class writes a value to it.
        /// </summary>
        private readonly string _tutorialStepKey = "tutorialStep";

        /// <summary>
        /// Loaded asset bundles keyed by any object. Dispose unloads each value that casts to
        /// AssetBundle; values of other types are skipped by the as-cast and then dropped by Clear.
        /// </summary>
        public Hashtable assetBundleDictionary;
        /// <summary>
        /// Callback stored by InputUserInfo and fired through OnInputComplete when the confirm page
        /// reports a click. It stays null until InputUserInfo runs, and a null value makes the
        /// click a no-op.
        /// </summary>
        private OnUserInputComplete inputCompleteDel;

        /// <summary>
        /// Private so getInstance is the only way to build the controller. It sets up the startup
        /// page list, resets BattleTime to 0, creates empty step data and caches the UI container.
        /// </summary>
        private TutorialController()
        {
            StartUpListPage = new List<string>();
            StartUpListPage.Add("0510");
            StartUpListPage.Add("0511");
            StartUpListPage.Add("0470");
            BattleTime = 0;

            if (_stepData == null)
            {
                _stepData = new TutorialData();
            }
            // Caches the container eagerly. If it is missing at this point, the parentObject
            // getter tries again on first use.
            parentObject = GameObject.Find("UIContainer");
            assetBundleDictionary = new Hashtable();
            viewList = new List<GameObject>();
        }

        /// <summary>
        /// Gate for the second-phase tutorial. When false, TutorialSecond returns false and
        /// checkSecondStep returns at once.
        /// </summary>
        private static bool isDebug = true;

        /// <summary>
        /// Backed by PlayerPrefs int "isTutorialUser", where 1 means true and any other value,
        /// including a missing key (read as 0), means false. isTutorialPlayer returns the inverse,
        /// so a stored 1 turns the first-phase overlays off and allows the second phase.
        /// </summary>
        public bool _isTutorialUser
        {
            get
            {
                return PlayerPrefs.GetInt("isTutorialUser") == 1 ? true : false;
            }
            set
            {
                int save = value ? 1 : 0;
                PlayerPrefs.SetInt("isTutorialUser", save);
            }
        }
        /// <summary>
        /// Creates the instance on first call and returns the same one until Reset clears it.
        /// </summary>
        public static TutorialController getInstance()
        {
            if (_intance == null)
            {
                _intance = new TutorialController();
            }
            return _intance;
        }

        /// <summary>
        /// Reports whether the stored page is outside the startup list and, in that case, wipes
        /// progress as a side effect. Example: pageNo "0340" gives true and empty step data, while
        /// "0510" gives false and keeps the step data.
        /// </summary>
        public bool isFirstLogin()
        {
            bool flag = false;
            if (StartUpListPage.Contains(currentPage) == false)
            {
                //チュートリアルシナリオ＆セリフ現在進行地点
                flag = true;
                cleanStepData();
            }
            return flag;
        }

        //trueならチュートリアル開始
        public bool StartTutorial(GameObject go)
        {

            // Leaves a player who is at a startup page where they are, returning false so the
            // caller does not treat the tutorial as started.
            if (StartUpListPage.Contains(currentPage)) return false;

            // Any stored progress is discarded rather than resumed. ResetTutorial empties the step
            // data and calls back here, which then reaches the branch below. Example: pageNo
            // "0250" is cleared, then NextPage("start") sets it to "0110".
            if (!String.IsNullOrEmpty(_stepData.pageNo))
            {
                return ResetTutorial(go);
            }

            // Reached with an empty page, so the tutorial begins from its first scenario and the
            // method reports true.
            if (String.IsNullOrEmpty(_stepData.pageNo))
            {

                //チュートリアルシナリオ＆セリフ現在進行地点
                NextPage("start", go);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears progress and re-enters StartTutorial. The re-entry ends because cleanStepData
        /// leaves pageNo empty, which sends StartTutorial to its start branch instead of back here.
        /// </summary>
        public bool ResetTutorial(GameObject go)
        {
            cleanStepData();
            return StartTutorial(go);
        }
        /// <summary>
        /// Reads and writes the page code in _stepData. Each set calls saveStepData, so every step
        /// change is logged. After Dispose, _stepData is null and any access throws until Reset and
        /// getInstance build a new controller.
        /// </summary>
        public string currentPage
        {
            get
            {
                return _stepData.pageNo;
            }
            set
            {
                _stepData.pageNo = value;
                saveStepData();
            }
        }

        /// <summary>
        /// True while the PlayerPrefs flag is not 1. The first-phase overlay checks require this,
        /// and TutorialSecond requires it to be false.
        /// </summary>
        public bool isTutorialPlayer()
        {
            return !_isTutorialUser;
        }

        /// <summary>
        /// Serializes the step data with LitJson and writes the result to the debug log only;
        /// nothing is stored by this method.
        /// </summary>
        public void saveStepData()
        {
            MyDebug.Log("JsonMapper.ToJson(_stepData):" + JsonMapper.ToJson(_stepData));
        }

        /// <summary>
        /// Clears the stored step key and swaps in a fresh TutorialData. StartTutorial's restart
        /// path depends on the fresh object's pageNo being null or empty.
        /// </summary>
        public void cleanStepData()
        {
            PlayerPrefs.SetString(_tutorialStepKey, null);
            _stepData = new TutorialData();
        }

        /// <summary>
        /// Disposes the current instance and drops it. The static overlay fields and BattleTime are
        /// left as they are.
        /// </summary>
        public static void Reset()
        {

            getInstance().Dispose();
            _intance = null;
        }

        /// <summary>
        /// Frees the controller's resources. It unloads each cached bundle, empties the texture
        /// dictionaries, logs the final step state and then nulls the step data.
        /// </summary>
        public void Dispose()
        {
            foreach (DictionaryEntry hs in assetBundleDictionary)
            {
                AssetBundle bundle = hs.Value as AssetBundle;
                if (bundle != null)
                {
                    // Passing false frees only the bundle's own data; assets already loaded from
                    // it stay usable.
                    bundle.Unload(false);
                }
            }
            assetBundleDictionary.Clear();

            if (CharaList != null)
            {
                // Clears the dictionary's entries only; the Texture objects themselves are not
                // destroyed here.
                CharaList.Clear();
            }

            if(TutorialImgDic != null)
            {
                TutorialImgDic.Clear();
            }

            // The log has to come before the null assignment, otherwise the serializer would be
            // given null.
            saveStepData();
            _stepData = null;
        }

        /// <summary>
        /// 次のステップに進む
        /// </summary>
        public void nextStep()
        {
            // Only a default case exists, so every page code just logs the current step data.
            // NextPage calls this after each page change.
            switch (_stepData.pageNo)
            {
                default:
                    saveStepData();
                    break;
            }
        }

        #region 无缝切换到战斗

        /// <summary>
        /// Starts the second scripted battle. It sets page "E0391", which CheckPageShow lists for
        /// BattleFirstRound, and BattleTime 2 so the scenario callback loads battleJson2. The
        /// callback is assigned before the scenario load begins so it is in place when the scenario
        /// reports back.
        /// </summary>
        public void StartSecondBattle()
        {
            TutorialController.getInstance().currentPage = "E0391";
            TutorialController.BattleTime = 2;
            ScenarioController.GetInstance().delegateFunction = ScenariodCallBack;

            ScenarioController.GetInstance().LoadScenarioForScene("Tutorial_2", -1);

            // Sends an analytics event that names the scenario and the device string, with a count
            // of 1.
            FiveRocks.TrackEvent("Utage", "Tutorial_2", string.Empty, SDKTool.Instance().deviceStr, 1L);
        }

        /// <summary>
        /// The message argument is ignored. BattleTime alone picks the bundled battle data, and any
        /// value other than 1 or 2 leaves the scene unchanged.
        /// </summary>
        private void ScenariodCallBack(string messge)
        {
            if (BattleTime == 2)
            {
                TutorialController.getInstance().GoToBattleScene("Tutorial/BattleJson/battleJson2");
            }
            else if (BattleTime == 1)
            {
                TutorialController.getInstance().GoToBattleScene("Tutorial/BattleJson/battleJson1");
            }
        }

        /// <summary>
        /// 订制无缝切换到战斗场景
        /// </summary>
        public void GoToBattleScene(string name)
        {
            // The local-data flag is raised only for this one LoadBattleData call and lowered
            // immediately after.
            Game.Api.APIs.USE_LOCAL_BATTLE_DATA = true;
            // Copies the first guest's battle info, so the guest player list must hold at least
            // one entry or the index throws.
            PlayerSceneData.GetInstance().guestBattleInfo = BEPlayerInfoManager.GetGuestPlayerList()[0].battle_info;
            Api.APIs.LoadBattleData(name);
            Api.APIs.USE_LOCAL_BATTLE_DATA = false;
            // BattleNow is registered before the dim starts, so the scene switch runs only after
            // SceneController reports the dim finished.
            SceneController.GetInstance().onDimDownFinished = BattleNow;
            SceneController.GetInstance().DimDownTheScene();
        }

        /// <summary>
        /// 订制无缝切换到战斗场景
        /// </summary>
        void BattleNow()
        {
            // Stops every HOTween tween and disposes the scene controller before the new scene
            // loads, so no tween or controller state carries into the battle.
            HOTween.Kill();
            SceneController.GetInstance().Dispose();
            // Fixed quest id for the tutorial battle, set before LoadGaldetra so the battle scene reads
            // it.
            QuestInfoCacheManager.m_quest_id = 1010101;
            // Requires an object named "UICamera" with a UICamera component in the scene and
            // re-enables input on it.
            GameObject.Find("UICamera").GetComponent<UICamera>().enabled = true;
            // Unused assets are released and a garbage collection is forced before LoadGaldetra
            // loads the next screen.
            Resources.UnloadUnusedAssets();
            GC.Collect();
            SceneManager.GetInstance().LoadGaldetra();	//YUI画面１ページ目
        }

        #endregion

        /// <summary>
        /// 加载画像
        /// </summary>
        public void LoadAssetBundle()
        {
            // Default path: once the images load, LoadCompleteHandler stores them and loads the
            // main scene.
            LoadAssetBundle(false);
        }

        public void LoadAssetBundle(bool isFirst)
        {
            // Twelve pairs of large and thumbnail images, 24 names in all. Each pair's prefix
            // matches a kindId returned by getCharaData, so every selectable character has both
            // textures.
            List<string> neededList = new List<string>();

            neededList.Add("19010130_large");
            neededList.Add("19010130_thum");
            neededList.Add("19020130_large");
            neededList.Add("19020130_thum");
            neededList.Add("19030130_large");
            neededList.Add("19030130_thum");
            neededList.Add("19040130_large");
            neededList.Add("19040130_thum");
            neededList.Add("29050130_large");
            neededList.Add("29050130_thum");
            neededList.Add("29060130_large");
            neededList.Add("29060130_thum");
            neededList.Add("29070130_large");
            neededList.Add("29070130_thum");
            neededList.Add("29080130_large");
            neededList.Add("29080130_thum");
            neededList.Add("39090130_large");
            neededList.Add("39090130_thum");
            neededList.Add("39100130_large");
            neededList.Add("39100130_thum");
            neededList.Add("39110130_large");
            neededList.Add("39110130_thum");
            neededList.Add("39120130_large");
            neededList.Add("39120130_thum");
            // Each call adds another ImageDataLoader component to the UI container and starts it
            // with the names and folder set below.
            ImageDataLoader spriteLoader = parentObject.AddComponent<ImageDataLoader>();

            // The flag chooses what happens after loading. With true, the input pages open; with
            // false, the main scene loads.
            if (isFirst)
            {
                spriteLoader.sendLoadComplete += LoadCompleteHandlerOnceMore;
            }
            else
            {
                spriteLoader.sendLoadComplete += LoadCompleteHandler;
            }

            // The names are looked up in the "Tutorial/heros" folder before Load starts.
            spriteLoader.SetImageNameList(neededList,"Tutorial/heros");
            spriteLoader.Load();
        }

        /// <summary>
        /// Used when InputUserInfo found no character textures. It stores the loaded set, then
        /// opens the first input page with no previous page, so the new page appears without the
        /// slide tween.
        /// </summary>
        private void LoadCompleteHandlerOnceMore(ImageDataLoader loader, Dictionary<string, Texture> spriteList)
        {
            loader.sendLoadComplete -= LoadCompleteHandler;
            CharaList = spriteList;
            NextPage("inputStart", null);

        }

        /// <summary>
        /// Stores the character textures, then loads the main scene. This is how ReLoadMain
        /// finishes.
        /// </summary>
        private void LoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Texture> spriteList)
        {
            loader.sendLoadComplete -= LoadCompleteHandler;
            CharaList = spriteList;
            SceneManager.GetInstance().LoadMain();
        }

        /// <summary>
        /// Loads eight tutorial description images from "Tutorial/TutorialDesc" into
        /// TutorialImgDic. No page or scene change follows the load.
        /// </summary>
        public void LoadSecondAssetBundle()
        {
            List<string> neededList = new List<string>();

            neededList.Add("80_Tutorial_SecondHalf_0510");
            neededList.Add("80_Tutorial_SecondHalf_0520");
            neededList.Add("80_Tutorial_SecondHalf_0800");
            neededList.Add("80_Tutorial_SecondHalf_0801");
            neededList.Add("80_Tutorial_SecondHalf_0802");
            neededList.Add("80_Tutorial_FirstHalf_0240");
            neededList.Add("80_Tutorial_FirstHalf_0250");
            neededList.Add("80_Tutorial_FirstHalf_0552");
            ImageDataLoader spriteLoader = parentObject.AddComponent<ImageDataLoader>();
            spriteLoader.sendLoadComplete += SecondLoadCompleteHandler;

            spriteLoader.SetImageNameList(neededList, "Tutorial/TutorialDesc");
            spriteLoader.Load();
        }


        /// <summary>
        /// Replaces TutorialImgDic with the loaded set and does nothing else.
        /// </summary>
        private void SecondLoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Texture> spriteList)
        {
            loader.sendLoadComplete -= LoadCompleteHandler;
            TutorialImgDic = spriteList;
        }

        /// <summary>
        /// Destroys the TutorialBattleAssetBundleLoader component on the given object.
        /// </summary>
        private void OnLoadAssetBundleComplete(GameObject go)
        {
            Object.Destroy(go.GetComponent<TutorialBattleAssetBundleLoader>());
        }

        /// <summary>
        /// Rebuilds the main scene for a tutorial login. It clears the Spine party objects, resets
        /// the battle-finishing flag, stops all tweens, marks the login as a tutorial login and
        /// resets SceneController, then reloads the character images. Their completion handler
        /// calls LoadMain, so the reload happens only after the images are ready.
        /// </summary>
        public static void ReLoadMain()
        {
            SpineParty.ClearGameObject();
            PlayerSceneData.GetInstance().isBattleFinishing = false;
            HOTween.Kill();
            PlayerSceneData.GetInstance().isTutorialLogin = true;
            SceneController.Reset();
            getInstance().LoadAssetBundle();
        }

        /// <summary>
        /// Hides the main overlay and drives navigation through the footer's own MyPage click
        /// handler. The header and footer are then shown again via HideHeaderAndFooter(false).
        /// Requires "UIContainer/footer" and an overlay already built by ShowTutorialMain.
        /// </summary>
        public static void GoToMypage()
        {
            GameObject footer = GameObject.Find("UIContainer/footer");
            tutorialMain.SetActive(false);
            footer.GetComponent<Footer>().OnMypageClicked();
            SceneController.GetInstance().HideHeaderAndFooter(false);
        }

        /// <summary>
        /// Shows the main overlay only for a tutorial player whose current page is listed for the
        /// given screen type.
        /// </summary>
        public static void isTutorialerMain(TutorialPageType type)
        {
            if (getInstance().isTutorialPlayer() && CheckPageShow(type))
            {
                ShowTutorialMain();
            }
        }

        /// <summary>
        /// チュートリアルチェック
        /// </summary>
        public static GameObject isTutorialerBattle(TutorialPageType type)
        {
            // Returns null unless the player is in the tutorial and the page is listed for the
            // given type. Otherwise the single battle overlay is reactivated and re-initialized on
            // every qualifying call.
            if (getInstance().isTutorialPlayer() && CheckPageShow(type))
            {

                if (tutorialBattle == null)
                {
                    tutorialBattle = GameObject.Find("UIContainer/tutorialBattlePrefb");
                    GameObject content = GameObject.Find("UIContainer");
                    // The prefab is instantiated, named "tutorialBattlePrefb" and placed under
                    // "UIContainer" at the origin with unit scale.
                    tutorialBattle = Object.Instantiate(Resources.Load("Prefab/TutorialBattle")) as GameObject;
                    tutorialBattle.name = "tutorialBattlePrefb";
                    tutorialBattle.transform.parent = content.transform;
                    tutorialBattle.transform.localPosition = Vector3.zero;
                    tutorialBattle.transform.localScale = Vector3.one;

                }

                tutorialBattle.SetActive(true);
                tutorialBattle.GetComponent<TutorialBattle>().init();

                return tutorialBattle;
            }

            return null;
        }

        /// <summary>
        /// Matches the current page against a fixed list per screen type using exact,
        /// case-sensitive string equality. Example: after StartSecondBattle the page is "E0391", so
        /// BattleFirstRound returns true and BattleActionEnd returns false. A type with no case
        /// keeps the empty array and returns false.
        /// </summary>
        private static bool CheckPageShow(TutorialPageType type)
        {
            string[] arrays = new string[0];
            switch (type)
            {
                case TutorialPageType.BattleActionEnd:
                    arrays = new string[] { "0140",
                                            "0160",
                                            "0161",
                                            "0170",
                                            "0191",
                                            "0210",
                                            "0211",
                                            "0230",
                                            "0240",
                                            "0250",
                                            "0260",
                                            "0440",
                                            "B0540",
                                            "B0544",
                                            "B0545" };
                    break;
                case TutorialPageType.BattleActionStart:
                    arrays = new string[] { "0190", "0192" };
                    break;
                case TutorialPageType.BattleFirstRound:
                    // "E0391" is the page StartSecondBattle sets, so the second battle shows its
                    // first-round overlay.
                    arrays = new string[] { "0110","0111","0112","0113","0114","0115","0116","0120","0140","E0391","B0546" };
                    break;

				case TutorialPageType.EquipmentList:
                    arrays = new string[] { "0340" };
                    break;
                case TutorialPageType.EquipmentProduce:
                    arrays = new string[] { "0350", "0360", "0380", "0390" };
                    break;
                case TutorialPageType.EquipmentProduceConfirm:
                    arrays = new string[] { "0360" };
                    break;
                case TutorialPageType.GachaResult:
                    arrays = new string[] { "0631" };
                    break;
                case TutorialPageType.GachaTop:
                    arrays = new string[] {"0611",
                                            "0620",
                                            "0511",
                                            "0605",
                                            "0631"
                                        };
                    break;
                case TutorialPageType.GachaConfirm:
                    arrays = new string[] { "0620" };
                    break;
                case TutorialPageType.InvertoryTop:
                    arrays = new string[] { "0320" };
                    break;
                case TutorialPageType.MyPage:
                    arrays = new string[] { "0510",
                                            "0310",
                                            "0311",
                                            "0651",
                                            "0470"
                                        };
                    break;
                case TutorialPageType.PageNew:
                    // An empty list means this type never shows the overlay.
                    arrays = new string[] { };
                    break;
                case TutorialPageType.SwordSkillComplete:
                    arrays = new string[] { "0440", "0470" };
                    break;
                case TutorialPageType.UnitSkillComplete:
                    arrays = new string[] { "B0530" };
                    break;
                case TutorialPageType.UnitTop:
                    arrays = new string[] { "0391" };
                    break;
                case TutorialPageType.EquipmentChangeList:
                    // These codes start with a lowercase "e", and the comparison below is
                    // case-sensitive, so the stored page must use the same case to match.
                    arrays = new string[] { "e0410", "e0450" };
                    break;
                case TutorialPageType.EquipmentCHangeSelectList:
                    arrays = new string[] { "e0422" };
                    break;
                case TutorialPageType.EquipmentCHangeConfirm:
                    arrays = new string[] { "e0430" };
                    break;

            }

            // Linear scan; returns at the first match. currentPage is read through the singleton
            // on each pass.
            foreach (string str in arrays)
            {
                if (str == getInstance().currentPage)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a pointer under the parent with unit scale. The enum's integer value n rotates
        /// it by 90·n degrees about z; for example, a value of 3 gives 270 degrees.
        /// </summary>
        public static GameObject addPointer(Vector3 position, TutorialDirection direction, GameObject parent)
        {
            GameObject go = Object.Instantiate(Resources.Load("prefab/TutorialPointer")) as GameObject;
            go.name = "TutorialPointer";
            go.transform.parent = parent.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90) * (int)direction);
            go.transform.localPosition = position;

            return go;
        }

        /// <summary>
        /// Same rotation rule as addPointer. When the parent is scaled, the pointer's x and y scale
        /// are set to the reciprocals, so the parent's scaling cancels. Example: parent scale (0.5,
        /// 2) gives child (2, 0.5), and the combined scale is 1. Only the immediate parent's scale
        /// is compensated.
        /// </summary>
        public static GameObject addPointerBattle(Vector3 position, TutorialDirection direction, GameObject parent)
        {
            GameObject go = Object.Instantiate(Resources.Load("prefab/TutorialBattlePointer")) as GameObject;
            go.name = "TutorialBattlePointer";
            go.transform.parent = parent.transform;
            if (parent.transform.localScale != Vector3.one)
            {
                go.transform.localScale = new Vector3(1 / parent.transform.localScale.x, 1 / parent.transform.localScale.y);
            }else {
                go.transform.localScale = Vector3.one;
            }
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90) * (int)direction);
            go.transform.localPosition = position;

            return go;
        }

        /// <summary>
        /// Like addPointerBattle, with the same reciprocal scale compensation, but it applies no
        /// rotation.
        /// </summary>
        public static GameObject addPointerBattleDrag(Vector3 position, GameObject parent)
        {
            GameObject go =  Object.Instantiate(Resources.Load("prefab/TutorialBattlePointerDrag")) as GameObject;
            go.name = "TutorialBattlePointerDrag";
            go.transform.parent = parent.transform;
            if (parent.transform.localScale != Vector3.one)
            {
                go.transform.localScale = new Vector3(1 / parent.transform.localScale.x, 1 / parent.transform.localScale.y);
            }else {
                go.transform.localScale = Vector3.one;
            }
            go.transform.localPosition = position;

            return go;
        }

        /// <summary>
        /// Advances the input flow. The pageNo argument names the page being left, and each case
        /// builds the prefab for the next page and gives both that page and the controller the new
        /// code. Example: "0040" builds a TutorialElement page, stores "0050" and names the object
        /// "TutorialPage0040". "start" launches a scenario instead of building a page, and any
        /// unknown code does nothing.
        /// </summary>
        public void NextPage(string pageNo, GameObject current)
        {
            GameObject go;
            switch (pageNo)
            {
                //戦闘序盤
                case "start":
                    //チュートリアル情報が無い場合（初回ログイン時のみ実行される）
                    currentPage = "0110";
                    // BattleTime 1 makes ScenariodCallBack load battleJson1 when the "Tutorial_1"
                    // scenario reports back.
                    BattleTime = 1;
                    ScenarioController.GetInstance().delegateFunction = ScenariodCallBack;
                    ScenarioController.GetInstance().LoadScenarioForScene("Tutorial_1", -1);
                    FiveRocks.TrackEvent("Utage", "Tutorial_1", string.Empty, SDKTool.Instance().deviceStr, 1L);
                    // Returns early, so the start case builds no page object and skips the
                    // parenting and tween steps below.
                    nextStep();
                    return;

                //ログイン情報入力開始（キャラ選択）
                case "inputStart":
                    go = Object.Instantiate(Resources.Load("prefab/TutorialList")) as GameObject;
                    // The chained assignment sets the page component's code first, then the
                    // controller's currentPage, which logs the step data.
                    currentPage = go.GetComponent<TutorialList>().currentPage = "0030";
                    break;

                //属性入力
                case "0030":
                    go = Object.Instantiate(Resources.Load("prefab/TutorialElement")) as GameObject;
                    currentPage = go.GetComponent<TutorialElement>().currentPage = "0040";
                    break;

                //武器入力
                case "0040":
                    go = Object.Instantiate(Resources.Load("prefab/TutorialElement")) as GameObject;
                    currentPage = go.GetComponent<TutorialElement>().currentPage = "0050";
                    break;

                //ハンドルネーム入力
                case "0050":
                    go = Object.Instantiate(Resources.Load("prefab/TutorialName")) as GameObject;
                    currentPage = go.GetComponent<TutorialName>().currentPage = "0060";
                    break;

                //ゲーム中断説明
                case "0060":
                    go = Object.Instantiate(Resources.Load("prefab/TutorialCharaConfirm")) as GameObject;
                    currentPage = go.GetComponent<TutorialCharaConfirm>().currentPage = "0070";
                    // The click goes through OnInputComplete, so the callback later stored by
                    // InputUserInfo receives the confirm page.
                    go.GetComponent<TutorialCharaConfirm>().OnClick = OnInputComplete;
                    break;
                // Unknown codes return before any page is parented or nextStep runs, leaving
                // currentPage unchanged.
                default:
                    return;
            }
            // The object name carries the code of the page being left, not the new code. Example:
            // leaving "0050" gives "TutorialPage0050", holding page "0060".
            go.name = "TutorialPage" + pageNo;
            // New pages sit under the UI container at the origin with unit scale, which is the end
            // point of the slide tween below.
            go.transform.parent = parentObject.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;


            nextStep();
            // With a previous page, the new page tweens in from x 700 while the old one tweens to
            // x -700, both over 0.5 s. The old page is queued in viewList and destroyed when its
            // tween completes. With null, the new page just appears at the origin.
            if (current != null)
            {
                HOTween.From(go.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(700, 0)));
                viewList.Add(current);
                HOTween.To(current.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-700, 0)).OnComplete(onMoveOutComplete));
            }
        }

        /// <summary>
        /// Forwards the confirm page's click to the stored callback; nothing happens if
        /// InputUserInfo was never called.
        /// </summary>
        private void OnInputComplete(GameObject go)
        {
            if (inputCompleteDel != null)
            {
                inputCompleteDel(go);
            }
        }

        public delegate void OnUserInputComplete(GameObject go);

        /// <summary>
        /// Entry point for the input flow. It stores the completion callback, then loads the
        /// character textures first if they are missing (the page opens when loading finishes) or
        /// opens the first input page at once, sliding last out.
        /// </summary>
        public void InputUserInfo(OnUserInputComplete inputComplete, GameObject last)
        {
            inputCompleteDel = inputComplete;
            if (CharaList == null)
            {
                LoadAssetBundle(true);
            }
            else
            {
                NextPage("inputStart", last);
            }
        }

        /// <summary>
        /// Destroys every queued page, not only the one whose tween just ended, then empties the
        /// queue.
        /// </summary>
        public void onMoveOutComplete()
        {
            foreach (GameObject go in viewList)
            {
                GameObject.Destroy(go);
            }
            viewList.Clear();
        }

        /// <summary>
        /// Hides the dialog without destroying it, so showBattleDilg can reuse the cached object. A
        /// null argument is ignored.
        /// </summary>
        public void hideBattleDilg(GameObject go)
        {
            if (go == null) return;
            go.SetActive(false);

        }

        /// <summary>
        /// Builds the battle dialog once, under the first go passed in, and keeps that parent on
        /// later calls. Known pages set the position (top y 439, bottom y -426, or centre) and the
        /// text. An unlisted page reactivates the dialog with its previous text and position
        /// unchanged.
        /// </summary>
        public GameObject showBattleDilg(string page, GameObject go)
        {
            if (dlgBattleGo == null)
            {
                dlgBattleGo = Object.Instantiate(Resources.Load("prefab/TutorialBattleDlg")) as GameObject;
                dlgBattleGo.name = "BattleDlg";
                dlgBattleGo.transform.parent = go.transform;
                dlgBattleGo.transform.localScale = Vector3.one;
            }
            dlgBattleGo.SetActive(true);
            Vector3 PosBottom = new Vector3(0, -426f);
            Vector3 PosTop = new Vector3(0, 439f);

            switch (page)
            {
                case "0115":
                    dlgBattleGo.transform.localPosition = PosTop;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0115_Text, TutorialUser.Asuna);
                    break;

                case "0116":
                    dlgBattleGo.transform.localPosition = Vector2.zero;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0116_Text, TutorialUser.Kirito);
                    break;

                case "0120":
                    dlgBattleGo.transform.localPosition = PosTop;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0120_Text, TutorialUser.Asuna);
                    break;

                case "0130":
                    dlgBattleGo.transform.localPosition = PosTop;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0130_Text, TutorialUser.Asuna);
                    break;

                case "0160":
                    dlgBattleGo.transform.localPosition = PosTop;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0160_Text, TutorialUser.Kirito);
                    break;

                case "0161":
                    dlgBattleGo.transform.localPosition = PosTop;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0161_Text, TutorialUser.Galdetra);
                    break;

                case "0170":
                    dlgBattleGo.transform.localPosition = PosTop;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0170_Text, TutorialUser.Kirito);
                    break;

                case "0191":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0191_Text, TutorialUser.Galdetra);
                    break;

                case "0210":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0210_Text, TutorialUser.Asuna);
                    break;

                case "0230":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0230_Text, TutorialUser.Kirito);
                    break;

                case "0240":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0240_Text, TutorialUser.Galdetra);
                    break;

                case "0250":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0250_Text, TutorialUser.Asuna);
                    break;

                case "0260":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0260_Text, TutorialUser.Kirito);
                    break;

                case "0420":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0420_Text, TutorialUser.Kirito);
                    break;

                case "0430":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0430_Text, TutorialUser.Asuna);
                    break;

                case "0431":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0431_Text, TutorialUser.Galdetra);
                    break;

                case "B0510":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_B0510_Text, TutorialUser.Kirito);
                    break;

                case "B0520":
                    dlgBattleGo.transform.localPosition = PosTop;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_B0520_Text, TutorialUser.Galdetra);
                    break;

                case "B0541":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_B0541_Text, TutorialUser.Kirito);
                    break;

                case "B0542":
                    dlgBattleGo.transform.localPosition = PosBottom;
                    dlgBattleGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_B0542_Text, TutorialUser.Asuna);
                    break;

            }
            return dlgBattleGo;

        }

        /// <summary>
        /// Looks up an active object named "BattleDlg", which is also the name showBattleDilg gives
        /// its dialog, and reuses any such object; otherwise it instantiates TutorialMainDlg under
        /// go. Unlike showBattleDilg it does not activate the object. Positions are y ±430 or
        /// centre, and an unlisted page leaves position and text unchanged.
        /// </summary>
        public GameObject showMainDialg(string page, GameObject go)
        {
            GameObject dlgGo = GameObject.Find("BattleDlg");
            if (dlgGo == null)
            {
                dlgGo = Object.Instantiate(Resources.Load("prefab/TutorialMainDlg")) as GameObject;
                dlgGo.name = "BattleDlg";
                dlgGo.transform.parent = go.transform;
                dlgGo.transform.localScale = Vector3.one;
            }
            Vector3 Bottom = new Vector3(0, -430);
            Vector3 Top = new Vector3(0, 430);
            switch (page)
            {
                case "0600":
                    dlgGo.transform.localPosition = Top;
                    dlgGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0600_Text, TutorialUser.Kirito);
                    break;
                case "0611":
                    dlgGo.transform.localPosition = Top;
                    dlgGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0611_Text, TutorialUser.Asuna);
                    break;
                case "0650":
                    dlgGo.transform.localPosition = Bottom;
                    dlgGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0650_Text, TutorialUser.Kirito);
                    break;
                case "0651":
                    dlgGo.transform.localPosition = Bottom;
                    dlgGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0651_Text, TutorialUser.Asuna);
                    break;
                case "0652":
                    dlgGo.transform.localPosition = Bottom;
                    dlgGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0652_Text, TutorialUser.Kirito);
                    break;
                case "0653":
                    dlgGo.transform.localPosition = Bottom;
                    dlgGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0653_Text, TutorialUser.Galdetra);
                    break;
                case "0070":
                    dlgGo.transform.localPosition = Vector2.zero;
                    dlgGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialConfirm_dialog_Text, TutorialUser.Galdetra);
                    break;
            }

            return dlgGo;
        }

        /// <summary>
        /// チュートリアル
        /// </summary>
        public static void ShowTutorialMain()
        {
            // Builds the overlay once under "coreContainer". When it is already active, the method
            // returns without calling init again.
            if (tutorialMain == null)
            {
                GameObject content = GameObject.Find("coreContainer");
                tutorialMain = Object.Instantiate(Resources.Load("prefab/TutorialMain")) as GameObject;
                tutorialMain.name = "TutorialMain";
                tutorialMain.transform.parent = content.transform;
                tutorialMain.transform.localScale = Vector3.one;
                tutorialMain.transform.localPosition = Vector3.zero;
            }
            else if (tutorialMain.activeSelf)
            {
                return;
            }
            // init runs before the object is activated, on first creation and on every reshow
            // after GoToMypage hid it.
            tutorialMain.GetComponent<TutorialMain>().init();
            tutorialMain.SetActive(true);
        }

        /// <summary>
        /// Picks one entry, falling back to the first when the index is too large. Example: the
        /// weapon page has six entries, so index 6 returns entry 0. A negative index, or a page
        /// code with no data, throws.
        /// </summary>
        public JsonData getDataByPage(string pageNum, int selectedIndex)
        {
            List<JsonData> list = getDataByPage(pageNum);
            if (selectedIndex >= list.Count)
            {
                return list[0];
            }

            return list[selectedIndex];
        }

        /// <summary>
        /// Maps a page code to its fixed option list: "0030" gives characters, "0040" weapons and
        /// "0050" elements. Any other code gives an empty list.
        /// </summary>
        public List<JsonData> getDataByPage(string pageNum)
        {
            MyDebug.Log(pageNum);
            switch (pageNum)
            {
                case "0030":
                    return getCharaData();
                case "0050":
                    return getElementData();
                case "0040":
                    return getWeaponData();
                default:
                    return new List<JsonData>();

            }
        }

        /// <summary>
        /// Twelve fixed entries, each with rarity 3, ids 1 to 12 in list order, so index i holds id
        /// i+1. Each kindId matches an image pair loaded by LoadAssetBundle.
        /// </summary>
        private List<JsonData> getCharaData()
        {
            List<JsonData> dataList = new List<JsonData>();

            JsonData heroVo0 = new JsonData();
            heroVo0["avatar"] = "AvatarHero01";
            heroVo0["rarity"] = 3;
            heroVo0["kindId"] = 19010130;
            heroVo0["name"] = "fire";
            heroVo0["id"] = 1;

            JsonData heroVo1 = new JsonData();
            heroVo1["avatar"] = "AvatarHero02";
            heroVo1["rarity"] = 3;
            heroVo1["kindId"] = 19020130;
            heroVo1["name"] = "water";
            heroVo1["id"] = 2;

            JsonData heroVo2 = new JsonData();
            heroVo2["avatar"] = "AvatarHero03";
            heroVo2["rarity"] = 3; 
            heroVo2["kindId"] = 19030130;
            heroVo2["name"] = "wing";
            heroVo2["id"] = 3;

            JsonData heroVo3 = new JsonData();
            heroVo3["avatar"] = "AvatarHero04";
            heroVo3["rarity"] = 3;
            heroVo3["kindId"] = 19040130;
            heroVo3["name"] = "wing";
            heroVo3["id"] = 4;

            JsonData heroVo4 = new JsonData();
            heroVo4["avatar"] = "AvatarHero05";
            heroVo4["rarity"] = 3;
            heroVo4["kindId"] = 29050130;
            heroVo4["name"] = "wing";
            heroVo4["id"] = 5;

            JsonData heroVo5 = new JsonData();
            heroVo5["avatar"] = "AvatarHero06";
            heroVo5["rarity"] = 3;
            heroVo5["kindId"] = 29060130;
            heroVo5["name"] = "wing";
            heroVo5["id"] = 6;

            JsonData heroVo6 = new JsonData();
            heroVo6["avatar"] = "AvatarHero07";
            heroVo6["rarity"] = 3;
            heroVo6["kindId"] = 29070130;
            heroVo6["name"] = "wing";
            heroVo6["id"] = 7;

            JsonData heroVo7 = new JsonData();
            heroVo7["avatar"] = "AvatarHero08";
            heroVo7["rarity"] = 3;
            heroVo7["kindId"] = 29080130;
            heroVo7["name"] = "wing";
            heroVo7["id"] = 8;

            JsonData heroVo8 = new JsonData();
            heroVo8["avatar"] = "AvatarHero09";
            heroVo8["rarity"] = 3;
            heroVo8["kindId"] = 39090130;
            heroVo8["name"] = "wing";
            heroVo8["id"] = 9;

            JsonData heroVo9 = new JsonData();
            heroVo9["avatar"] = "AvatarHero10";
            heroVo9["rarity"] = 3;
            heroVo9["kindId"] = 39100130;
            heroVo9["name"] = "wing";
            heroVo9["id"] = 10;

            JsonData heroVo10 = new JsonData();
            heroVo10["avatar"] = "AvatarHero11";
            heroVo10["rarity"] = 3;
            heroVo10["kindId"] = 39110130;
            heroVo10["name"] = "wing";
            heroVo10["id"] = 11;

            JsonData heroVo11 = new JsonData();
            heroVo11["avatar"] = "AvatarHero12";
            heroVo11["rarity"] = 3;
            heroVo11["kindId"] = 39120130;
            heroVo11["name"] = "wing";
            heroVo11["id"] = 12;

            dataList.Add(heroVo0);
            dataList.Add(heroVo1);
            dataList.Add(heroVo2);
            dataList.Add(heroVo3);
            dataList.Add(heroVo4);

            dataList.Add(heroVo5);
            dataList.Add(heroVo6);
            dataList.Add(heroVo7);
            dataList.Add(heroVo8);
            dataList.Add(heroVo9);

            dataList.Add(heroVo10);
            dataList.Add(heroVo11);

            return dataList;
        }

        /// <summary>
        /// Three entries whose ids follow list order: index 0 is id 1, index 2 is id 3. Names and
        /// descriptions come from LanguageJP.
        /// </summary>
        private List<JsonData> getElementData()
        {
            List<JsonData> dataList = new List<JsonData>();
            JsonData elementVo0 = new JsonData();
            elementVo0["largeImg"] = "ElementIcon_Fire_large";
            elementVo0["icon"] = "icon_element_1";
            elementVo0["desc"] = LanguageJP.TutorialElementItem_01_Text;
            elementVo0["name"] = LanguageJP.TutorialElementItem_01_Title;
            elementVo0["id"] = 1;

            JsonData elementVo1 = new JsonData();
            elementVo1["largeImg"] = "ElementIcon_wing_large";
            elementVo1["icon"] = "icon_element_2";
            elementVo1["desc"] = LanguageJP.TutorialElementItem_02_Text;
            elementVo1["name"] = LanguageJP.TutorialElementItem_02_Title;
            elementVo1["id"] = 2;

            JsonData elementVo2 = new JsonData();
            elementVo2["largeImg"] = "ElementIcon_water_large";
            elementVo2["icon"] = "icon_element_3";
            elementVo2["desc"] = LanguageJP.TutorialElementItem_03_Text;
            elementVo2["name"] = LanguageJP.TutorialElementItem_03_Title;
            elementVo2["id"] = 3;

            dataList.Add(elementVo0);
            dataList.Add(elementVo1);
            dataList.Add(elementVo2);

            return dataList;
        }

        /// <summary>
        /// Six entries with odd ids, so index i holds id 2·i+1. Example: index 4 is id 9.
        /// </summary>
        private List<JsonData> getWeaponData()
        {
            List<JsonData> dataList = new List<JsonData>();

            JsonData weaponVo0 = new JsonData();
            weaponVo0["largeImg"] = "80_Tutorial_Weapon01";
            weaponVo0["desc"] = LanguageJP.TutorialWeaponItem_01_Text;
            weaponVo0["icon"] = "skill_compose_01";
            weaponVo0["name"] = LanguageJP.TutorialWeaponItem_01_Title;
            weaponVo0["id"] = 1;

            JsonData weaponVo3 = new JsonData();
            weaponVo3["largeImg"] = "80_Tutorial_Weapon03";
            weaponVo3["desc"] = LanguageJP.TutorialWeaponItem_03_Text;
            weaponVo3["name"] = LanguageJP.TutorialWeaponItem_03_Title;
            weaponVo3["icon"] = "skill_compose_03";
            weaponVo3["id"] = 3;

            JsonData weaponVo5 = new JsonData();
            weaponVo5["largeImg"] = "80_Tutorial_Weapon05";
            weaponVo5["desc"] = LanguageJP.TutorialWeaponItem_05_Text;
            weaponVo5["name"] = LanguageJP.TutorialWeaponItem_05_Title;
            weaponVo5["icon"] = "skill_compose_05";
            weaponVo5["id"] = 5;

            JsonData weaponVo7 = new JsonData();
            weaponVo7["largeImg"] = "80_Tutorial_Weapon07";
            weaponVo7["desc"] = LanguageJP.TutorialWeaponItem_07_Text;
            weaponVo7["name"] = LanguageJP.TutorialWeaponItem_07_Title;
            weaponVo7["icon"] = "skill_compose_07";
            weaponVo7["id"] = 7;

            JsonData weaponVo9 = new JsonData();
            weaponVo9["largeImg"] = "80_Tutorial_Weapon09";
            weaponVo9["desc"] = LanguageJP.TutorialWeaponItem_09_Text;
            weaponVo9["name"] = LanguageJP.TutorialWeaponItem_09_Title;
            weaponVo9["icon"] = "skill_compose_09";
            weaponVo9["id"] = 9;

            JsonData weaponVo11 = new JsonData();
            weaponVo11["largeImg"] = "80_Tutorial_Weapon11";
            weaponVo11["desc"] = LanguageJP.TutorialWeaponItem_11_Text;
            weaponVo11["name"] = LanguageJP.TutorialWeaponItem_11_Title;
            weaponVo11["icon"] = "skill_compose_11";
            weaponVo11["id"] = 11;

            dataList.Add(weaponVo0);
            dataList.Add(weaponVo3);

            dataList.Add(weaponVo5);
            dataList.Add(weaponVo7);

            dataList.Add(weaponVo9);
            dataList.Add(weaponVo11);
            return dataList;

        }

        #region 二次チュートリアル

        /// <summary>
        /// Second-phase overlays built once under "coreContainer". They are static, so they outlive
        /// Reset.
        /// </summary>
        private static GameObject SecondBackUnit;
        private static GameObject SecondBackQuest;
        /// <summary>
        /// Dialog shared by the second-phase pages, created on the first showSecondDialg call.
        /// </summary>
        private GameObject dlgMainGo;

        /// <summary>
        /// Decides whether a second-phase tutorial applies to the screen type, building its overlay
        /// when it does. It returns false when the debug gate is off, when the player is still in
        /// the first phase, when the server's clear flag for that area is set, or for types with no
        /// case. Example: unit_clear true with page "1211" still enters the unit tutorial.
        /// </summary>
        public static bool TutorialSecond(TutorialSecondPageType type)
        {
			if (!isDebug || getInstance().isTutorialPlayer())
            {
                return false;
            }

            bool flag = false;
            GameObject Back = GameObject.Find("coreContainer");

            switch (type)
            {
                case TutorialSecondPageType.UnitEnhanceBase:
                case TutorialSecondPageType.UnitEnhance:
                case TutorialSecondPageType.UnitComposeBase:
                case TutorialSecondPageType.UnitCompose:
                case TutorialSecondPageType.UnitTop:
                    // A cleared unit tutorial normally exits here; the stored page "1211" is the
                    // one exception that lets it continue.
                    if (PlayerData.playerSignInResponseData.play_tutorials.unit_clear == true && getInstance()._stepData.pageNo != "1211")
                    {
                        return false;
                    }
                    flag = true;
                    if (SecondBackUnit == null)
                    {
                        // The start page is written only when the overlay is first built. A later
                        // call with the overlay already present keeps the current page and only
                        // reactivates and re-initializes it.
                        getInstance().currentPage = "UnitStart";
                        SecondBackUnit = Object.Instantiate(Resources.Load("prefab/TutorialUnit")) as GameObject;
                        SecondBackUnit.name = "TutorialUnit";
                        SecondBackUnit.transform.parent = Back.transform;
                        SecondBackUnit.transform.localScale = Vector3.one;
                        SecondBackUnit.transform.localPosition = Vector3.zero;
                    }
                    SecondBackUnit.SetActive(true);
                    TutorialUnit unit = SecondBackUnit.GetComponent<TutorialUnit>();
                    // Adds the component if the prefab lacks it, so Init always has a target.
                    if (unit == null)
                    {
                        unit =	SecondBackUnit.AddComponent<TutorialUnit>();
                    }
                    unit.Init();
                    break;
                // Inventory reports true while its clear flag is unset but builds no overlay here.
                case TutorialSecondPageType.InventoryTop:
                    if (PlayerData.playerSignInResponseData.play_tutorials.item_clear == true)
                    {
                        return false;
                    }
                    flag = true;
                    break;
                case TutorialSecondPageType.Quest:
                    if (PlayerData.playerSignInResponseData.play_tutorials.quest_clear == true)
                    {
                        return false;
                    }
                    flag = true;
                    if (SecondBackQuest == null)
                    {
                        getInstance().currentPage = "Q0010";
                        SecondBackQuest = Object.Instantiate(Resources.Load("prefab/TutorialQuest")) as GameObject;
                        SecondBackQuest.name = "TutorialQuest";
                        SecondBackQuest.transform.parent = Back.transform;
                        SecondBackQuest.transform.localScale = Vector3.one;
                        SecondBackQuest.transform.localPosition = Vector3.zero;
                    }
                    SecondBackQuest.SetActive(true);
                    TutorialQuest Quest = SecondBackQuest.GetComponent<TutorialQuest>();
                    if (Quest == null)
                    {
                        Quest = SecondBackQuest.AddComponent<TutorialQuest>();
                    }
                    Quest.Init();
                    break;
            }
            return flag;

        }

        /// <summary>
        /// Builds the second-phase dialog once and reparents it under go on every call, so it
        /// follows whichever screen asks for it. Positions are y ±430; the Q pages use y -426. Some
        /// codes display text with a different number, for example "0320" shows the I0530 text and
        /// "1490" shows the 1485 text.
        /// </summary>
        public GameObject showSecondDialg(string page, GameObject go)
        {
            if (dlgMainGo == null)
            {
                dlgMainGo = Object.Instantiate(Resources.Load("prefab/TutorialMainDlg")) as GameObject;
                dlgMainGo.name = "SecondTutorialDlg";
            }
            dlgMainGo.transform.parent = go.transform;
            dlgMainGo.transform.localScale = Vector3.one;

            dlgMainGo.SetActive(true);
            Vector3 PosBottom = new Vector3(0, -430f);
            Vector3 PosTop = new Vector3(0, 430);

            switch (page)
            {
                case "0790":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0790_Text, TutorialUser.Galdetra);
                    break;

                case "0800":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0800_Text, TutorialUser.Galdetra);
                    break;

                case "0801":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0801_Text, TutorialUser.Galdetra);
                    break;

                case "0802":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0802_Text, TutorialUser.Galdetra);
                    break;

                case "1010":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1010_Text, TutorialUser.Galdetra);
                    break;

                case "1030":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1030_Text, TutorialUser.Galdetra);
                    break;

                case "1050":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1050_Text, TutorialUser.Galdetra);
                    break;

                case "1060":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1060_Text, TutorialUser.Galdetra);
                    break;

                case "1070":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1070_Text, TutorialUser.Galdetra);
                    break;

                //スキル全開放完了
                case "1110":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1110_Text, TutorialUser.Galdetra);
                    break;

                //紹介
                case "1120":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1120_Text, TutorialUser.Galdetra);
                    break;

                case "1150":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1150_Text, TutorialUser.Galdetra);
                    break;

                case "1170":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1170_Text, TutorialUser.Galdetra);
                    break;

                case "1190":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1190_Text, TutorialUser.Galdetra);
                    break;

                case "1200":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1200_Text, TutorialUser.Galdetra);
                    break;

                //合成説明
                case "1240":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1240_Text, TutorialUser.Galdetra);
                    break;

                //強化合成ホーム
                case "1250":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1250_Text, TutorialUser.Galdetra);
                    break;

                //合成成功
                case "1290":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1290_Text, TutorialUser.Galdetra);
                    break;

                //帰宅後
                case "0900":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0900_Text, TutorialUser.Galdetra);
                    break;

                //以下の項目が解放
                case "0910":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0910_Text, TutorialUser.Galdetra);
                    break;

                //クエスト紹介
                case "0920":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0920_Text, TutorialUser.Galdetra);
                    break;

                //アイテム欄包囲
                case "0930":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0930_Text, TutorialUser.Galdetra);
                    break;

                //スペックストーン紹介
                case "0940":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0940_Text, TutorialUser.Galdetra);
                    break;

                //終了説明
                case "0950":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0950_Text, TutorialUser.Galdetra);
                    break;

                // The quest pages all share one fixed position rather than the top or bottom
                // values above.
                case "Q0010":
                    dlgMainGo.transform.localPosition = new Vector3(0, -426f);
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialQuest_Q0010_Text, TutorialUser.Galdetra);
                    break;

                case "Q0020":
                    dlgMainGo.transform.localPosition = new Vector3(0, -426f);
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialQuest_Q0020_Text, TutorialUser.Galdetra);
                    break;

                case "Q0025":
                    dlgMainGo.transform.localPosition = new Vector3(0, -426f);
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialQuest_Q0025_Text, TutorialUser.Galdetra);
                    break;

                case "Q0040":
                    dlgMainGo.transform.localPosition = new Vector3(0, -426f);
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialQuest_Q0040_Text, TutorialUser.Galdetra);
                    break;

                case "Q0060":
                    dlgMainGo.transform.localPosition = new Vector3(0, -426f);
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialQuest_Q0060_Text, TutorialUser.Galdetra);
                    break;

                case "Q0080":
                    dlgMainGo.transform.localPosition = new Vector3(0, -426f);
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialQuest_Q0080_Text, TutorialUser.Galdetra);
                    break;

                case "Q0090":
                    dlgMainGo.transform.localPosition = new Vector3(0, -426f);
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialQuest_Q0090_Text, TutorialUser.Galdetra);
                    break;

                case "I0510":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_I0510_Text, TutorialUser.Galdetra);
                    break;

                case "I0520":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_I0520_Text, TutorialUser.Galdetra);
                    break;

                case "0320":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_I0530_Text, TutorialUser.Galdetra);
                    break;

                case "0350":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0350_Text, TutorialUser.Galdetra);
                    break;

                case "0353":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0353_Text, TutorialUser.Galdetra);
                    break;

                case "0354":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0354_Text, TutorialUser.Galdetra);
                    break;

                case "0355":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0355_Text, TutorialUser.Galdetra);
                    break;

                case "0360":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0360_Text, TutorialUser.Galdetra);
                    break;

                // Page "0382" is centred and shows the 0380 text.
                case "0382":
                    dlgMainGo.transform.localPosition = Vector3.zero;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_0380_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 強化画面
                case "1320":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1320_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 強化画面選択済み
                case "1340":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1340_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 強化実行
                case "1360":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1360_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 強化完了
                case "1380":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1380_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 強化完了
                case "1390":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1390_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 合成画面
                case "1430":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1430_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 合成画面選択済み
                case "1440":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1440_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 合成実行
                case "1470":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1470_Text, TutorialUser.Galdetra);
                    break;

                case "1490":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1485_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 強化完了
                case "1500":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1500_Text, TutorialUser.Galdetra);
                    break;

                //強化合成 強化完了
                case "1520":
                    dlgMainGo.transform.localPosition = PosBottom;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1520_Text, TutorialUser.Galdetra);
                    break;

                //强化合成5完了
                case "1530":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1530_Text, TutorialUser.Galdetra);
                    break;

                case "1570":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1570_Text, TutorialUser.Galdetra);
                    break;

                case "1571":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1571_Text, TutorialUser.Galdetra);
                    break;

                case "1572":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_1572_Text, TutorialUser.Galdetra);
                    break;
                case "pageOfMypage":
                    dlgMainGo.transform.localPosition = PosTop;
                    dlgMainGo.GetComponent<TutorialBattleDlg>().setData(LanguageJP.TutorialBattleStep_mypage_Text, TutorialUser.Galdetra);
                    break;
            }

            return dlgMainGo;
        }

        /// <summary>
        /// Picks the first uncleared area in the order unit, item, quest as step 1, 2 or 3.
        /// Example: unit cleared and item not cleared gives step 2. When all three are cleared,
        /// step stays 0 and nothing is built.
        /// </summary>
        public static void checkSecondStep()
        {
            if (!isDebug)
            {
                return;
            }
            int step = 0;
            if (PlayerData.playerSignInResponseData.play_tutorials.unit_clear == false)
            {
                step = 1;
            }
            else if (PlayerData.playerSignInResponseData.play_tutorials.item_clear == false)
            {
                step = 2;
            }
            else if (PlayerData.playerSignInResponseData.play_tutorials.quest_clear == false)
            {
                step = 3;
            }
            if (step > 0)
            {
                // Pauses the MyPage view's movement, with its pause timer reset to 0, while the
                // overlay is shown. This is skipped if no "mypageView" object is active.
                GameObject mypage = GameObject.Find("mypageView");
                if (mypage != null)
                {
                    mypage.GetComponent<PageScript>().movePause = true;
                    mypage.GetComponent<PageScript>().pauseTime = 0;
                }
                // Each call instantiates a new overlay under "coreContainer" and hands it the step
                // through StepOn.
                GameObject go = Object.Instantiate(Resources.Load("prefab/TutorialMypage")) as GameObject;
                go.name = "tutrialMyPage";
                go.transform.parent = GameObject.Find("coreContainer").transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.GetComponent<TutorialMypage>().StepOn(step);
            }
        }
        #endregion
    }

}
