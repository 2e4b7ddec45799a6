using UnityEngine;
using System.Collections;
using System.Timers;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Game.GlobalData;
using Game.Language;
using Game.Api.Model.PlayerSignIn;
using Game.Scene.Friend;
using Game.Scene.Menu;
using Game.Scene.Quest;
using Game.Scene.Unit;
using Game.Scene.Equipment;
using Game.Scene.Materials;
using Game.Scene.Shop;

namespace Game.Scene.Page
{

    /// <summary>
    /// Home page behaviour. The three SceneController handlers compare the GameObject they receive
    /// with this.gameObject and return early otherwise, so only this page's own move events run the
    /// page logic.
    /// </summary>
    public class PageScript : MonoBehaviour
    {
        public UnityEngine.SpriteRenderer GfrontBg;
        public UnityEngine.SpriteRenderer GbackBg;
        /// <summary>
        /// The four header slots; Start copies them into itemList in this order, and slot i then
        /// shows the party member at party position i + 1 and uses entry i of the coordinate
        /// tables.
        /// </summary>
        public GameObject item_0;
        public GameObject item_1;
        public GameObject item_2;
        public GameObject item_3;
        /// <summary>
        /// Filled by SetMailCount together with mailCountSprite, which is shown only when the
        /// unread count is above zero.
        /// </summary>
        public UILabel mailLabel;
        public UILabel txt_name;
        public UILabel txt_level;
        /// <summary>
        /// Scroll view that holds the carousel; OnPress compares its x at press and release to pick
        /// the swipe direction, and its SpringPanel is pulled back to target x 0 on release.
        /// </summary>
        public UIScrollView questScrollView;
        public UISprite icon;
        /// <summary>
        /// Parent of the page dots that CreateQuestItemList instantiates, one per carousel entry.
        /// </summary>
        public GameObject dotContainer;
        public GameObject mailCountSprite;
        public UIGrid scrollGrid;
        /// <summary>
        /// The four arrow sprites; setBtnTween enables and restarts their TweenAlpha on move-in and
        /// disables them on move-out.
        /// </summary>
        public UISprite frontBtn;
        public UISprite frontBtn2;
        public UISprite nextBtn;
        public UISprite nextBtn2;
        /// <summary>
        /// Enabled in Start only for debug players.
        /// </summary>
        public UISprite myPageDebug;
        /// <summary>
        /// Activated by Update on the frame after MoveInComplete sets showAndHide.
        /// </summary>
        public GameObject character;
        public GameObject rankingDebug;
        /// <summary>
        /// Target renderer for the leader's large avatar, which GetData loads through AssetSprite.
        /// </summary>
        public SpriteRenderer roleImage = null;
        float angleUnit;
        GameObject go;
        GameObject[] goArray;
        BEPlayerInfo beplayerInfo;
        Timer timer;
        float time = 0;
        bool isPress = false;
        List<BEPlayerCharacterInfo> list;
        BEPlayerCharacterInfo[] BEPlayerCharacterInfoArray;
        float RotationWaitTime = 0;
        GameObject mailPanel;
        GameObject settingPanel;
        /// <summary>
        /// One dot per carousel entry, indexed like codeNameList, so dotArray[dotIndex] is the dot
        /// of the centred entry.
        /// </summary>
        GameObject[] dotArray;

        /// <summary>
        /// SpringPanel on questScrollView; ChangeToCurrentIndex re-enables it and
        /// ScrollFinishedHandler and OnPress move its target.
        /// </summary>
        SpringPanel scrollSpring;
        private bool AddOrSub = true;
        /// <summary>
        /// Index into codeNameList and dotArray of the centred entry; every change wraps it into 0
        /// .. quest_Container_Count - 1.
        /// </summary>
        private int dotIndex = 0;
        /// <summary>
        /// Party leader found by GetData; MainPlayerClick opens its detail view.
        /// </summary>
        BEPlayerCharacterInfo mainCharacter;
        /// <summary>
        /// Set by MoveInComplete and consumed once by Update, which activates character and clears
        /// it.
        /// </summary>
        bool showAndHide = false;
        private bool isAction = true;
        /// <summary>
        /// X positions of the header slots, indexed like itemList, used by the slot tweens and by
        /// ReSetItemPointOnOtherPage.
        /// </summary>
        private int[] pointList = new int[] { 200, 172, 149, 115 };
        /// <summary>
        /// Y positions used by ReSetItemPointOnOtherPage, indexed like itemList.
        /// </summary>
        private int[] colPointList = new int[] { 1400, 1248, 1104, 964 };
        /// <summary>
        /// Y targets used by HorMoveHeadItemToPoint and VerMoveHeadItemToPoint, indexed like
        /// itemList.
        /// </summary>
        private int[] toColPointList = new int[] { 277, 151, 26, -99 };
        /// <summary>
        /// Horizontal distance between neighbouring carousel items; the item at questItemList index
        /// i rests at (i - 1) * 275, so index 1 sits at x 0.
        /// </summary>
        private float jianGeX = 275;
        private List<GameObject> itemList = new List<GameObject>();
        /// <summary>
        /// Carousel items in on-screen order from left to right; index 0 is the left neighbour,
        /// index 1 the centre, index 2 the right neighbour.
        /// </summary>
        private List<GameObject> questItemList = new List<GameObject>();
        /// <summary>
        /// Static, so shared by every instance; it is 5 until CreateQuestItemList overwrites it
        /// with the number of carousel entries.
        /// </summary>
        public static int quest_Container_Count = 5;
        /// <summary>
        /// Read only by ScrollFinishedHandler; nothing in this class changes it from -1.
        /// </summary>
        private int partyIndex = -1;

        /// <summary>
        /// Subscribing in Awake registers the handlers before this view's first move-in event;
        /// OnDestroy removes the same three. isFirstMoveIn is set only when no battle is finishing,
        /// which decides whether the first MoveInComplete calls TutorialController.checkSecondStep.
        /// </summary>
        void Awake()
        {
            if (!PlayerSceneData.GetInstance().isBattleFinishing)
            {
                isFirstMoveIn = true;
            }
            SceneController.GetInstance().onMoveInStart += new SceneController.OnMoveInStart(ViewMoveInStart);
            SceneController.GetInstance().onMoveInComplete += new SceneController.OnMoveInComplete(MoveInComplete);
            SceneController.GetInstance().onMoveOutComplete += new SceneController.OnMoveOutComplete(MoveOutComplete);
        }
        /// <summary>
        /// Shows the footer whenever the page is enabled, reversing the HideFooter(true) that
        /// ShowRank, ShowHunterRank and the hunter closed panel apply.
        /// </summary>
        void OnEnable()
        {
            SceneController.GetInstance().HideFooter(false);
        }

        /// <summary>
        /// Opens the ranking panel with group type 7; ShowHunterRank differs only in passing 6. The
        /// footer is hidden after the push.
        /// </summary>
        public void ShowRank()
        {
            GameObject rankingPanel = GameObject.Instantiate(Resources.Load("prefab/rankingPanel")) as GameObject;
            rankingPanel.GetComponent<RankPanel>().SetGroupType(7);
            SceneController.GetInstance().PushPrefabWithName(rankingPanel, LanguageJP.RankingTitle, true);
            //Popup表示中は　フッターを非表示にします。
            SceneController.GetInstance().HideFooter(true);
        }

        public void ShowHunterRank()
        {
            GameObject rankingPanel = GameObject.Instantiate(Resources.Load("prefab/rankingPanel")) as GameObject;
            rankingPanel.GetComponent<RankPanel>().SetGroupType(6);
            SceneController.GetInstance().PushPrefabWithName(rankingPanel, LanguageJP.RankingTitle, true);
            //Popup表示中は　フッターを非表示にします。
            SceneController.GetInstance().HideFooter(true);
        }

        /// <summary>
        /// Starts the request by adding a BELHHTopRequestLogic component and setting launch; the
        /// reply arrives in BELHHTopRequestLogicCallBack, which removes that component.
        /// </summary>
        public void ShowBossBattle()
        {
            BELHHTopRequestLogic elHHTopRequestLogic = gameObject.AddComponent<BELHHTopRequestLogic>();
            elHHTopRequestLogic.functionDel = this.BELHHTopRequestLogicCallBack;
            elHHTopRequestLogic.launch = true;
        }

        /// <summary>
        /// Removes the request component first so it goes away on every path, including a reply
        /// that is null or not a BELHHTOPRespon, in which case nothing opens. succeed is not read;
        /// only the response object decides the branch.
        /// </summary>
        private void BELHHTopRequestLogicCallBack(bool succeed, object obj)
	    {
		    Destroy(gameObject.GetComponent<BELHHTopRequestLogic>());
            BELHHTOPRespon respon = obj as BELHHTOPRespon;
            if(respon == null)
            {
                return;
            }
            if (respon.is_hunter_quest_open == true)
            {
                // With the hunter quest open, the boss battle page is pushed, questIsCrusade is
                // set, and only then is the page initialised with the response.
                GameObject bossBattlePage = Resources.Load("prefab/BossBattlePage") as GameObject;
                bossBattlePage = Instantiate(bossBattlePage) as GameObject;
                bossBattlePage.name = "BossBattlePage";
                SceneController.GetInstance().PushPrefabWithName(bossBattlePage, string.Empty, true);
                BossBattlePage bossJs = bossBattlePage.GetComponent<BossBattlePage>();
                PlayerSceneData.GetInstance().questIsCrusade = true;
                bossJs.Init(respon);
            }
            else
            {
                // Otherwise a closed-state panel is initialised with the group id and description
                // from the response, pushed, and the footer is hidden while it is up.
                GameObject hunterTopOutPanel = GameObject.Instantiate(Resources.Load("prefab/HunterTopOutPanel")) as GameObject;
                hunterTopOutPanel.GetComponent<HunterTopPastPanel>().Init(0, respon.m_hunter_quest_group_id, respon.description);
                SceneController.GetInstance().PushPrefabWithName(hunterTopOutPanel, string.Empty, true);
                SceneController.GetInstance().HideFooter(true);
            }
        }

        /// <summary>
        /// Static sprite table keyed by carousel code name; CreateQuestItemList indexes it for
        /// every entry, so it must be filled and hold each code name beforehand, or the Dictionary
        /// lookup throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, UnityEngine.Sprite> ImagesList = null;
        /// <summary>
        /// Shows the notice web view at most once per window. PlayerPrefs key showInformationDate
        /// holds the earliest yyyyMMddHH value at which it may show again, read as 0 when never
        /// stored, which lets the first check pass.
        /// </summary>
        public void ShowInformation()
        {
            if (Footer.isFirstInMyPage)
            {
                return;
            }
            // Formats the current local hour as a ten-digit number, so a later hour always
            // compares greater as an integer.
            int time = int.Parse(System.DateTime.Now.ToString("yyyyMMddHH"));
            string key = "showInformationDate";
            int preTime = PlayerPrefs.GetInt(key, 0);
            // The server flag forces a show by treating the stored value as 0.
            if (PlayerData.playerSignInResponseData.is_disp_official_information)
            {
                preTime = 0;
            }
            // Also skipped for tutorial players and until the quest tutorial is cleared.
            if (time >= preTime && !TutorialController.getInstance().isTutorialPlayer() && PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
            {
                MyDebug.Log("show webview." + time + "   " + preTime);
                // The next allowed value is the following day's date with hour 04, so after a show
                // the popup stays hidden until 04:00 the next day, whatever hour it was shown.
                time = int.Parse(System.DateTime.Now.AddDays(1).ToString("yyyyMMdd") + "04");
                // isShowInformation false makes Update set the shared popup backdrop's alpha to 0
                // once a popup is on the stack, while this view uses the separate backdrop created
                // below.
                this.isShowInformation = false;
                PlayerPrefs.SetInt(key, time);
                PlayerPrefs.Save();
                // Clearing the server flag makes later move-ins in this session fall back to the
                // stored value.
                PlayerData.playerSignInResponseData.is_disp_official_information = false;
                // Auto-rotation pauses with a fresh timer while the web view is open;
                // CloseFirstInformation resumes it.
                this.movePause = true;
                this.pauseTime = 0f;
                this.informationIsPop = true;
                SceneController.GetInstance().footerScript.hasClosePopUp = true;
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/WebViewPresenter"));

                WebViewPresenterScript _webViewPresenter = go.GetComponent<WebViewPresenterScript>();
                _webViewPresenter.requestUrl = Api.WebViewLinks.getWebViewBaseUrl() + Api.WebViewLinks.WEB_NOTIFICATION_URL + Api.WebViewLinks.getAccessToken();
                _webViewPresenter.setFooterVarHasClosePopUp(true);
                // isSelfClose false plus the close callback leave teardown to
                // CloseFirstInformation, which finds the view and its backdrop by the names
                // firstInformation and firstInformationPopupBg set here.
                _webViewPresenter.isSelfClose = false;
                _webViewPresenter.onCloseCallBack = this.CloseFirstInformation;

                go.transform.parent = GameObject.Find("coreContainer").transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(1, 1, 1);
                go.name = "firstInformation";
                // Layer and backdrop setup run inside try, so an exception there is logged and the
                // already created web view stays open.
                try
                {
                    go.layer = 11;
                    GameObject popupbg = InstantiateUtil.InstantiateObject("firstInformationPopupBg", "prefab/PopupBg", Vector3.zero, Vector3.one, GameObject.Find("UIContainer").transform, false);

                    popupbg.GetComponent<UISprite>().alpha = 0.85f;
                    popupbg.layer = 11;
                } catch (System.Exception e)
                {
                    MyDebug.LogException(e);
                }
                MyDebug.Log("show webview." + time);
            }
            else
            {
                MyDebug.Log("no show webview." + time + "======" + preTime);
            }
        }

        /// <summary>
        /// Close callback for the web view opened by OnIMarkBtnClick; it resumes auto-rotation
        /// without checking loginBoundIsPop, unlike CloseFirstInformation.
        /// </summary>
        private void closeInformation()
        {
            this.informationIsPop = false;
            this.movePause = false;
            this.pauseTime = 0f;
        }

        #region 第一弹窗
        /// <summary>
        /// Close callback for the web view opened by ShowInformation. It expects both objects named
        /// in ShowInformation to exist, destroys them, restores the shared backdrop to 0.85 alpha
        /// if other popups are still stacked, and resumes rotation only when loginBoundIsPop is
        /// also false.
        /// </summary>
        private void CloseFirstInformation() {
            this.isShowInformation = true;
            Transform weibview = GameObject.Find("coreContainer").transform.Find("firstInformation");

            GameObject weibviewObj = weibview.gameObject;

            if(weibviewObj != null)
                Destroy(weibviewObj);

            GameObject popupBg = GameObject.Find("UIContainer").transform.Find("firstInformationPopupBg").gameObject;

            if(popupBg != null)
                Destroy(popupBg);

            if (SceneController.GetInstance().GetPresentingPopupStackCount() > 0) {
                SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0.85f;
            }
            this.informationIsPop = false;
            if (!this.informationIsPop && !this.loginBoundIsPop) {
                this.movePause = false;
            } 
        }
        #endregion
        void Start()
        {
            if(PlayerData.is_debug_player){
                this.rankingDebug.SetActive(true);
            }

            // Starting from now, the first mail refresh in MoveInComplete waits a full
            // mailUpdateTimeInterval.
            this.lastMailUpdatedTime = BEPlayerInfo.GetCurrentLocalTimeStamp();

            // The order matters: itemList index i is tied to party position i + 1 in
            // setupCharacterMedium and to entry i of pointList, colPointList and toColPointList.
            this.itemList.Add(this.item_0);
            this.itemList.Add(this.item_1);
            this.itemList.Add(this.item_2);
            this.itemList.Add(this.item_3);
            PaymentLogicManager.Instance().ResumePayment();
            BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo(false);
            if (PlayerData.is_debug_player)
            {
                this.myPageDebug.enabled = true;
            }
            else
            {
                this.myPageDebug.enabled = false;
            }
        }

        /// <summary>
        /// Assigns onPress with = rather than +=, so calling it on every move-in replaces the
        /// handler instead of stacking it; removeListener detaches it on move-out.
        /// </summary>
        void addListener()
        {
            for (int i = 0; i < this.itemList.Count; i++)
            {
                this.itemList[i].GetComponent<UIEventListener>().onPress = OnHeaderItemClick;
            }
        }

        void removeListener()
        {
            for (int i = 0; i < this.itemList.Count; i++)
            {
                this.itemList[i].GetComponent<UIEventListener>().onPress -= OnHeaderItemClick;
            }
        }

        /// <summary>
        /// Acts on release only (_isPress false). A slot whose head item holds a character opens
        /// that character's detail view; an empty slot opens party editing.
        /// </summary>
        void OnHeaderItemClick(GameObject go, bool _isPress)
        {
            if (!_isPress)
            {
                new CriAtomSourceCreator().CreateSE("SE_010001");
                MyPageHeadItem headItem = go.GetComponent<MyPageHeadItem>();
                if (headItem.playerInfo != null)
                {
                    ClickHeadItemIntoInfoPanel(headItem.playerInfo);
                }
                else
                {
                    ClickHeadItemIntoTeamPanel();
                }
            }
        }

        /// <summary>
        /// Public entry that reloads the header through the GetData coroutine.
        /// </summary>
        public void updateInfomation()
        {
            StartCoroutine(GetData());
        }

        /// <summary>
        /// mainCharacter is set by GetData only when a leader is found; before that this passes
        /// null to the detail view.
        /// </summary>
        public void MainPlayerClick()
        {
            new CriAtomSourceCreator().CreateSE("SE_010001");
            ClickHeadItemIntoInfoPanel(mainCharacter);
        }
        /// <summary>
        /// Opens the unit detail view for the character and hides the selected view; the back
        /// callback outDetalBackToMyPage has an empty body.
        /// </summary>
        private void ClickHeadItemIntoInfoPanel(BEPlayerCharacterInfo character)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitDetail"));
            go.name = "UnitDetail";
            UnitDetail sceneController = go.GetComponent<UnitDetail>();
            sceneController.SetCharacter(character, true);
            sceneController.backFun = new BELGeneralAPILogic.FunctionDel(outDetalBackToMyPage);
            
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.UnitDetail_Tile, false);

            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// PartyCompile's ViewMoveInStart is subscribed before the push, so it is already
        /// registered when the pushed view moves in.
        /// </summary>
        private void ClickHeadItemIntoTeamPanel()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/PartyCompile"));
            go.name = "PartyCompile";
            SceneController.GetInstance().onMoveInStart += go.GetComponent<PartyCompile>().ViewMoveInStart;
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.PartyCompile_Title, false);

            SceneController.GetInstance().SetSelectdViewVisible(false);

        }

        /// <summary>
        /// The unit list screens here share prefab UnitListNew and differ in the list component
        /// added, the object name, the sort and, for selling, a scroll reset; each calls
        /// Initialize, sets SortType, then StartInitializeList, and pushes last.
        /// </summary>
        void GotoCharacterList()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            go.name = "unitList";
            UnitList unitList = go.AddComponent<UnitList>();
            unitList.Initialize();
            unitList.SortType = SortType.Rarity;
            unitList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.UnitList_Tile, false);
        }

        void GotoEquipment()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitEquipmentChangeList"));
            go.name = "unitEquipmentChangeList";

            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.UnitEquipmentChangeList_Title, false);            
        }

        void GotoCharacterSell()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            go.name = "unitSellList";
            UnitSellList unitList = go.AddComponent<UnitSellList>();
            unitList.Initialize();
            unitList.ResetSrollViewForUnitSell();
            unitList.SortType = SortType.Rarity;
            unitList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.UnitSell_Title, false);
        }

        void GotoAwake()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            go.name = "unitLimitBreakBaseSelect";
            UnitLimitBreakBaseSelect unitList = go.AddComponent<UnitLimitBreakBaseSelect>();
            unitList.Initialize();
            unitList.SortType = SortType.Rarity;
            unitList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.UnitLimitBreakBaseSelect_Title, false);
        }

        /// <summary>
        /// The enhance list is stored as its base type EquipmentList and uses prefab
        /// equipmentListNew, while GotoWeaponEvolve adds EquipmentQualityUpList to UnitListNew and
        /// sorts by quality-up level.
        /// </summary>
        void GotoEquipmentUpgrade()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentListNew"));
            go.name = "equipmentList";
            EquipmentList equipmentList = go.AddComponent<EquipmentEnhanceList>();
            equipmentList.Initialize();
            equipmentList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.EquipmentEnhance_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }
        void GotoWeaponEvolve()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            go.name = "equipmentList";
            EquipmentList equipmentList = go.AddComponent<EquipmentQualityUpList>();
            equipmentList.Initialize();
            equipmentList.SortType = SortType.EquipmentQualityUpLv;
            equipmentList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.EquipmentTopMenu_EquipmentQualityUp, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// The list is initialised before the push, and its compose callback is
        /// ComposeItemCallback.
        /// </summary>
        void GotoItemDeck()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/itemCompose"));
            go.name = "itemCompose";
            ItemCompose itemCompose = go.GetComponent<ItemCompose>();
            itemCompose.InitializeList();
            itemCompose.composeItemFunc = this.ComposeItemCallback;

            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.ItemCompose_Tile, false);
        }

        /// <summary>
        /// Finds the object named header and destroys its BELItemComposeLogic component when the
        /// object exists; success and obj are not read.
        /// </summary>
        public void ComposeItemCallback(bool success, object obj)
        {
            GameObject obj2 = GameObject.Find("header");
            if (obj2 != null)
            {
                BELItemComposeLogic itemComposeScript = obj2.GetComponent<BELItemComposeLogic>();
                Destroy(itemComposeScript);
            }
        }

        void GotoDishCook()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/CuisineList"));
            go.name = "cookingList";
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.CuisineTop_title, false);
        }

        void GotoEquipmentList()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentListNew"));
            go.name = "equipmentList";
            EquipmentList equipmentList = go.AddComponent<EquipmentList>();
            equipmentList.Initialize();
            equipmentList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.EquipmentList_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        void GotoEquipmentSell()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentListNew"));
            go.name = "equipmentSellList";
            EquipmentSellList equipmentSellList = go.AddComponent<EquipmentSellList>();
            equipmentSellList.Initialize();
            equipmentSellList.ResetSrollViewForEquipmentSell();
            equipmentSellList.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.EquipmentSell_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// Both material screens use the MaterialsList prefab; listType, set before the push,
        /// selects list mode here and sell mode in GotoIngredientSell.
        /// </summary>
        void GotoIngredientList()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/MaterialsList"));
            go.name = "materialsList";
            MaterialsList materialList = go.GetComponent<MaterialsList>();
            materialList.listType = MaterialsList.Enum_ListType.List;
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.MaterialsList_Tile, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        void GotoIngredientSell()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/MaterialsList"));
            MaterialsList materialsList = go.GetComponent<MaterialsList>();
            materialsList.listType = MaterialsList.Enum_ListType.SellList;
            go.name = "materialSellList";
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.MaterialSell_Tile, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// Dish list and dish sell share ItemSellList and the object name itemList but load
        /// different prefabs; only the sell screen sets isForSell.
        /// </summary>
        void GotoDishList()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/itemList"));
            go.name = "itemList";
            ItemSellList itemSellList = go.GetComponent<ItemSellList>();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.ItemList_Tile, false);
        }

        void GotoDishSell()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/itemSellListNew"));
            go.name = "itemList";
            ItemSellList itemSellList = go.GetComponent<ItemSellList>();
            itemSellList.isForSell = true;
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.ItemSell_Tile, false);
        }

        /// <summary>
        /// Delegates to the footer's gacha handler on the object named footer, so the result
        /// matches pressing the gacha button there.
        /// </summary>
        void GotoGacha()
        {
            GameObject obj = GameObject.Find("footer");
            
            Footer footerObj = obj.GetComponent<Footer>();
            footerObj.OnGachaClicked();
        }


        /// <summary>
        /// ClickLocked is cleared before the request, and the purchase list opens only when
        /// GetAllProduction calls back, filled with the product list it delivers.
        /// </summary>
        void GotoCoinBuy()
        {
            PaymentLogicManager.Instance().ClickLocked = false;
            PaymentLogicManager.Instance().GetAllProduction(delegate(List<PaymentModel> payments)
            {
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/upgradePurchaseList"));

                UpgradePurchaseList upgradePurchaseList = go.GetComponent<UpgradePurchaseList>();
                upgradePurchaseList.setList(payments);
                SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.ShopTopMenu_Purchase, false);
            });
        }


        void GotoSlotBuy()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/inventryExtensionTop"));
            go.name = "inventryExtensionTop";

            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.ShopTopMenu_Extension, false);
        }

        void GotoFriendList()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/FriendList"));
            go.name = "friendList";
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.FriendList_Title, false);
        }
        void GotoFriendSearch()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/FriendSearch"));
            go.name = "searchView";
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.FriendSearch_Title, false);
        }
        void GotoFriendRequest()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/FriendRequestList"));
            go.name = "requestList";
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.FriendRequestList_Title, false);
        }
        void GotoFriendPresent()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/FriendGiftSendList"));
            go.name = "friendGiftSendList";
            FriendGiftSendList friendGiftSendList = go.GetComponent<FriendGiftSendList>();
            friendGiftSendList.InitializeFriendList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.FriendTopMenu_GiftSend, false);
        }

        void GotoGeneralRanking()
        {
            this.ShowRank();
        }

        void GotoMedal()
        {
            GameObject go = GameObject.Instantiate(Resources.Load("prefab/medalExchangePanel")) as GameObject;
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.ShopTopMenu_stoneshop, true);
        }

        void GotoHunterQuest()
        {
            ShowBossBattle();
        }

        void IntoInfoPanelReturn()
        {
        }

        void IntoTeamPanelReturn()
        {
        }
        

        /// <summary>
        /// Tweens each header slot to (pointList[i], toColPointList[i]) over 0.1 s with delays 0,
        /// 0.05, 0.1 and 0.15 s starting from slot 0; VerMoveHeadItemToPoint is the same but
        /// staggers from the last slot.
        /// </summary>
        void HorMoveHeadItemToPoint()
        {
            float _time = 0;
            for (int i = 0; i < this.itemList.Count; i++)
            {
                HOTween.To(this.itemList[i].transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(this.pointList[i], this.toColPointList[i], this.itemList[i].transform.localPosition.z)).Delay(_time));
                _time += 0.05f;
            }
        }

        void VerMoveHeadItemToPoint()
        {
            float _time = 0;
            for (int i = this.itemList.Count - 1; i >= 0; i--)
            {
                HOTween.To(this.itemList[i].transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(this.pointList[i], this.toColPointList[i], this.itemList[i].transform.localPosition.z)).Delay(_time));
                _time += 0.05f;
            }
        }

        /// <summary>
        /// Picks the questItemList index to centre: an item flagged isFristShow, drawn at random
        /// when several are flagged (Random.Range with int bounds never returns list.Count),
        /// otherwise the quest button. Indices refer to the current questItemList order, not to
        /// codeNameList.
        /// </summary>
        private int getStartIndex()
        {
            List<int> list = new List<int>();
            for (int i = 0; i < questItemList.Count; i++)
            {
                if (this.questItemList[i].GetComponent<QuestDragItem>().isFristShow)
                {
                    list.Add(i);
                }
            }
            if (list.Count > 0)
            {
                if (list.Count == 1)
                {
                    return list[0];
                }
                else
                {
                    int index = UnityEngine.Random.Range(0, list.Count);
                    return list[index];
                }
            }
            else
            {
                return getQuestIndex();
            }
        }

        /// <summary>
        /// Carousel entries in dot order; set by CreateQuestItemList and searched by
        /// changeDotIndex.
        /// </summary>
        List<MyPageUiEntity> codeNameList;
        

        /// <summary>
        /// Builds the carousel items and dots; called from MoveInComplete only while questItemList
        /// is empty. The server's my_page_ui_list is used when it has entries, otherwise the
        /// default list.
        /// </summary>
        private void CreateQuestItemList()
        {
            if (PlayerData.playerSignInResponseData.my_page_ui_list != null &&
                PlayerData.playerSignInResponseData.my_page_ui_list.Count > 0)
            {
                this.codeNameList = PlayerData.playerSignInResponseData.my_page_ui_list;
            }
            else
            {
                this.codeNameList = PlayerData.playerSignInResponseData.getDefault_MyPageUiEntityList();
            }
            // Rewrites the static count that ChangeDot, the arrow handlers and Update use to wrap
            // dotIndex.
            quest_Container_Count = codeNameList.Count;
            dotArray = new GameObject[quest_Container_Count];
            for (int i = 0; i < quest_Container_Count; i++)
            {
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/questDragItem"));
                go.name = string.Format("questDragItem_{0}", i);
                go.transform.parent = scrollGrid.transform;
                go.GetComponent<QuestDragItem>().index = i;
                go.GetComponent<QuestDragItem>().codeName = codeNameList[i].code_name;
                go.GetComponent<QuestDragItem>().isFristShow = codeNameList[i].is_first_active_disp;
                // Each entry's image comes from ImagesList under its code_name.
                go.GetComponent<QuestDragItem>().setData(ImagesList[codeNameList[i].code_name]);

                // The last entry is placed one step left of the first so the ring has a left
                // neighbour; with five entries, entries 4, 0, 1, 2, 3 sit at x -275, 0, 275, 550,
                // 825.
                if (i == (quest_Container_Count - 1))
                {
                    go.transform.localPosition = new Vector3(-jianGeX, 0, 0);
                }
                else
                {
                    go.transform.localPosition = new Vector3(i * jianGeX, 0, 0);
                }

                // Entry 0 starts centred at full scale and the rest at 0.7 until
                // QuestItemActionEffect tweens the scales.
                if (i == 0)
                {
                    go.transform.localScale = Vector3.one;
                }
                else
                {
                    go.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                }
                // Inserting the last entry at the front keeps questItemList in on-screen order,
                // for five entries [4, 0, 1, 2, 3], with entry 0 at index 1, the centre slot.
                if (i == (quest_Container_Count - 1))
                {
                    questItemList.Insert(0, go);
                }
                else
                {
                    questItemList.Add(go);
                }
                // Dots are 30 apart starting at x -100, so five dots sit at -100, -70, -40, -10
                // and 20.
                dotArray[i] = InstantiateUtil.InstantiateObject("Dot" + i, "prefab/GreenDot", new Vector3(-100 + i * 30, 0, 0), Vector3.one, dotContainer.transform, false);
                // A click dispatches by code name; a press drives swipe detection in OnPress.
                UIEventListener.Get(go).onClick = QuestItemClick;
                UIEventListener.Get(go).onPress = this.OnPress;
            }
            // An existing SpringPanel is reused; one added here gets strength 8.
            scrollSpring = questScrollView.GetComponent<SpringPanel>();
            if (!scrollSpring)
            {
                scrollSpring = questScrollView.gameObject.AddComponent<SpringPanel>();
                scrollSpring.strength = 8f;
            }            

            scrollGrid.GetComponent<UICenterOnChild>().onFinished += this.ScrollFinishedHandler;
            questScrollView.onDragFinished += ScrollViewDragFinished;
        }

        /// <summary>
        /// Position of MYPAGE_QUEST_BTN in the current questItemList order, or 0 when absent, which
        /// makes changeToIndexByShow centre whatever sits at index 0.
        /// </summary>
        private int getQuestIndex()
        {
            for (int i = 0; i < this.questItemList.Count; i++)
            {
                if (this.questItemList[i].GetComponent<QuestDragItem>().codeName == "MYPAGE_QUEST_BTN")
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Plays the click sound, then routes by the item's code name; an unknown name does nothing
        /// more.
        /// </summary>
        private void QuestItemClick(GameObject button)
        {
            new CriAtomSourceCreator().CreateSE("SE_010001");

            string _codeName = button.GetComponent<QuestDragItem>().codeName;
            switch (_codeName)
            {
                case "MYPAGE_QUEST_BTN":
                    GotoQuestPage(false);
                    break;
                // The extra quest entry opens the quest page in special mode, except when
                // PlayerData.is_review is set, when it opens in normal mode.
                case "MYPAGE_EX_QUEST_BTN":
                    GotoQuestPage(!PlayerData.is_review);
                    break;
                case "MYPAGE_TRAINING_BTN":
                    GotoTraning();
                    break;
                case "MYPAGE_INVENTORY_BTN":
                    GotoEquipProduce();
                    break;
                case "MYPAGE_SS_BTN":
                    GotoSwordSkill();
                    break;
                case "MYPAGE_PARTY_BTN":
                    this.ClickHeadItemIntoTeamPanel();
                    break;
                case "MYPAGE_CHARACTER_LIST_BTN":
                    GotoCharacterList();
                    break;
                case "MYPAGE_EQUIPMENT_BTN":
                    GotoEquipment();
                    break;
                case "MYPAGE_CHARACTER_SELL_BTN":
                    GotoCharacterSell();
                    break;
                case "MYPAGE_AWAKE_BTN":
                    GotoAwake();
                    break;
                case "MYPAGE_EQUIPMENT_UPGRADE_BTN":
                    GotoEquipmentUpgrade();
                    break;
                case "MYPAGE_WEAPON_EVOLVE_BTN":
                    GotoWeaponEvolve();
                    break;
                case "MYPAGE_ITEM_DECK_BTN":
                    GotoItemDeck();
                    break;
                case "MYPAGE_DISH_COOK_BTN":
                    GotoDishCook();
                    break;
                case "MYPAGE_EQUIPMENT_LIST_BTN":
                    GotoEquipmentList();
                    break;
                case "MYPAGE_EQUIPMENT_SELL_BTN":
                    GotoEquipmentSell();
                    break;
                case "MYPAGE_INGREDIENT_LIST_BTN":
                    GotoIngredientList();
                    break;
                case "MYPAGE_INGREDIENT_SELL_BTN":
                    GotoIngredientSell();
                    break;
                case "MYPAGE_DISH_LIST_BTN":
                    GotoDishList();
                    break;
                case "MYPAGE_DISH_SELL_BTN":
                    GotoDishSell();
                    break;
                case "MYPAGE_GACHA_BTN":
                    GotoGacha();
                    break;
                case "MYPAGE_COIN_BUY_BTN":
                    GotoCoinBuy();
                    break;
                case "MYPAGE_SLOT_BUY_BTN":
                    GotoSlotBuy();
                    break;
                case "MYPAGE_FRIEND_LIST_BTN":
                    GotoFriendList();
                    break;
                case "MYPAGE_FRIEND_SEARCH_BTN":
                    GotoFriendSearch();
                    break;
                case "MYPAGE_FRIEND_REQUEST_BTN":
                    GotoFriendRequest();
                    break;
                case "MYPAGE_FRIEND_PRESENT_BTN":
                    GotoFriendPresent();
                    break;
                case "MYPAGE_GENERAL_RANKING_BTN":
                    GotoGeneralRanking();
                    break;
                case "MYPAGE_GENERAL_RANKING_HUNTER_BTN":
                    this.ShowHunterRank();
                    break;
                case "MYPAGE_MEDAL_BTN":
                    GotoMedal();
                    break;
                case "MYPAGE_HUNTER_QUEST_BTN":
                    GotoHunterQuest();
                    break;
            }                     
        }
        /// <summary>
        /// questIsInSpecial is set before the prefab is instantiated, and
        /// QuestChapterSelectItem.allowClick is reset to true before the push.
        /// </summary>
        void GotoQuestPage(bool Special)
        {
            PlayerSceneData.GetInstance().questIsInSpecial = Special;
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/QuestTop"));
            go.name = "questPage";
            QuestChapterSelectItem.allowClick = true;
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.QuestTop, false);

            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// FillData runs on the development screen before it is pushed.
        /// </summary>
        void GotoEquipProduce()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/equipmentDevelopment"));
            go.name = "equipmentDevelopment";
            EquipmentDevelopment equipmentDevelopment = go.GetComponent<EquipmentDevelopment>();
            equipmentDevelopment.FillData();            
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.EquipmentGenerate_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        void GotoSwordSkill()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            go.name = "unitComposeBaseSelect";
            UnitComposeBaseSelect unitBaseSelect = go.AddComponent<UnitComposeBaseSelect>();
            unitBaseSelect.Initialize();
            unitBaseSelect.SortType = SortType.WeaponLevel;
            unitBaseSelect.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.UnitComposeBaseSelect_Title, false);
        }
        void GotoTraning()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
            go.name = "unitEnhanceBaseSelect";
            UnitEnhanceBaseSelect baseSelect = go.AddComponent<UnitEnhanceBaseSelect>();
            baseSelect.Initialize();
            baseSelect.SortType = SortType.Rarity;
            baseSelect.StartInitializeList();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.UnitEnhanceBaseSelect_Title, false);
        }


        /// <summary>
        /// Applies the current rotation: emphasises the centre item, re-enables the spring so the
        /// scroll view settles on its target, and recolours the dots. Callers update questItemList
        /// and dotIndex first.
        /// </summary>
        private void ChangeToCurrentIndex()
        {
            this.QuestItemActionEffect();
            scrollSpring.enabled = true;
            this.ChangeDot();
        }

        /// <summary>
        /// The dot at dotIndex becomes dotsBlue and every other dot dotsWhite, so exactly one is
        /// blue while dotIndex is in range.
        /// </summary>
        private void ChangeDot()
        {
            for (byte i = 0; i < quest_Container_Count; i++)
            {
                if (i == this.dotIndex)
                {
                    dotArray[i].GetComponent<UISprite>().spriteName = "dotsBlue";
                }
                else
                {
                    dotArray[i].GetComponent<UISprite>().spriteName = "dotsWhite";
                }
            }
        }

        private void ScrollViewDragFinished()
        {
            
        }

        /// <summary>
        /// When centring finishes at a spring target x that is not a multiple of 305, the target
        /// moves to partyIndex * jianGeX, which is -275 with partyIndex at -1, and the spring and
        /// dots update. A target of 0 passes, since 0 % 305 == 0.
        /// </summary>
        private void ScrollFinishedHandler()
        {
             int pos = (int)scrollSpring.target.x;
             if (pos % 305 != 0)
             {
                 scrollSpring.target.x = this.partyIndex * jianGeX;
                 scrollSpring.enabled = true;
                 this.ChangeDot();
             }
        }

        /// <summary>
        /// One-shot listener: setupCharacterMedium calls it with an empty string once all four head
        /// slots are set, then clears it, so a caller must assign it again for each load.
        /// </summary>
        public delegate void MypageHeadcomplete(string msg);
        public MypageHeadcomplete headComplete;

        private bool isFirstMoveIn;
        /// <summary>
        /// Resource name of the avatar last loaded into roleImage; GetData skips reloading while it
        /// matches and the sprite and texture are present.
        /// </summary>
        private string currentAvatarResourceName;

        /// <summary>
        /// Only this page's own move-in starts the data load and switches the main background to
        /// CommonBg.
        /// </summary>
        public void ViewMoveInStart(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }

            StartCoroutine(GetData());
			
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false);
        }
        /// <summary>
        /// Skipped when the controller's shared instance is gone. Removing with new delegate
        /// instances works because C# delegate equality compares target and method.
        /// </summary>
        void OnDestroy()
        {
            if (SceneController.sharedInstance == null)
            {
                return;
            }
                SceneController.GetInstance().onMoveInStart -= new SceneController.OnMoveInStart(ViewMoveInStart);
                SceneController.GetInstance().onMoveInComplete -= new SceneController.OnMoveInComplete(MoveInComplete);
                SceneController.GetInstance().onMoveOutComplete -= new SceneController.OnMoveOutComplete(MoveOutComplete);
        }

        /// <summary>
        /// Mail refresh state: the pending request component, the timestamp of the last successful
        /// refresh, and the minimum gap of 600 between refreshes, in the units of
        /// BEPlayerInfo.GetCurrentLocalTimeStamp.
        /// </summary>
        BELUpdateMailLogic updateMailLogic;
        int lastMailUpdatedTime = 0;
        int mailUpdateTimeInterval = 600;
        /// <summary>
        /// Destroys any earlier request component before adding a new one, so older request
        /// components do not pile up on the object; the reply goes to MailUpdateFinished.
        /// </summary>
        void RefreshMailCount()
        {
            if (this.updateMailLogic != null)
            {
                Destroy(this.updateMailLogic);
            }
            this.updateMailLogic = this.gameObject.AddComponent<BELUpdateMailLogic>();
            this.updateMailLogic.functionDel = this.MailUpdateFinished;
            this.updateMailLogic.launch = true;
        }

        /// <summary>
        /// Popup flags; while either is true, MoveInComplete and CloseFirstInformation keep
        /// auto-rotation paused.
        /// </summary>
        public bool loginBoundIsPop;
        public bool informationIsPop;
        /// <summary>
        /// Runs once this page has moved in. The carousel must exist before changeToIndexByShow
        /// rotates it, and movePause is decided before ShowInformation, which may pause it again.
        /// </summary>
        public void MoveInComplete(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }
            // Refreshes mail only when at least mailUpdateTimeInterval has passed since the last
            // successful refresh or since Start.
            int diffTime = BEPlayerInfo.GetCurrentLocalTimeStamp() - this.lastMailUpdatedTime;
            if (diffTime >= mailUpdateTimeInterval)
            {
                this.RefreshMailCount();
            }

            showAndHide = true;
            this.addListener();
            // The carousel is built only on the first move-in; later move-ins re-centre the
            // existing items.
            if (questItemList.Count == 0)
            {
                this.CreateQuestItemList();
            }
            changeToIndexByShow();
            setBtnTween(true);

            // The first move-in after Awake skips the tutorial second step; if Awake ran while a
            // battle was finishing, isFirstMoveIn stays false and even the first move-in calls it.
            if (!isFirstMoveIn)
            {
                TutorialController.checkSecondStep();
            }
            else
            {
                isFirstMoveIn = false;
            }

            // Tutorial players never auto-rotate; otherwise rotation resumes only when neither
            // popup flag is set.
            if (isTutorial())
            {
                movePause = true;
            }
            else if (!this.informationIsPop && !this.loginBoundIsPop)
            {
                this.movePause = false;
            }
            else
            {
                this.movePause = true;
            }
            ShowInformation();

            // The payment manager's return hook runs only for players past the tutorial with the
            // quest tutorial cleared, the same gate ShowInformation uses.
            if (!TutorialController.getInstance().isTutorialPlayer() && PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
            {
                PaymentLogicManager.Instance().BackToMypage();
            }
        }

        /// <summary>
        /// Rotates questItemList left forIndex times so the chosen item lands at index 1: forIndex
        /// is _index - 1, or count - 1 when _index is 0, which equals one right rotation. With [4,
        /// 0, 1, 2, 3] and _index 3, two left rotations give [1, 2, 3, 4, 0], centring entry 2;
        /// with _index 0, four give [3, 4, 0, 1, 2], centring entry 4.
        /// </summary>
        private void changeToIndexByShow()
        {
            int _index = 0;
            if (this.isTutorial())
            {
                _index = getQuestIndex();
            }
            else
            {
                _index = getStartIndex();
            }

            int forIndex = 0;
            if (_index > 0)
            {
                forIndex = (_index - 1);
            }else if(_index == 0){
                forIndex = (quest_Container_Count - 1);
            }

            for (int i = 0; i < forIndex; i++)
            {
                GameObject go = this.questItemList[0];
                this.questItemList.RemoveAt(0);
                this.questItemList.Add(go);
            }
            // Snaps every item to x (i - 1) * jianGeX without a tween, keeping y and z: -275, 0,
            // 275 and so on.
            for (int i = 0; i < this.questItemList.Count; i++)
            {
                this.questItemList[i].transform.localPosition = new Vector3(jianGeX * (i - 1), this.questItemList[i].transform.localPosition.y, this.questItemList[i].transform.localPosition.z);
            }
            // dotIndex follows the centred item's code name.
            this.changeDotIndex(questItemList[1].GetComponent<QuestDragItem>().codeName);
            this.ChangeToCurrentIndex();
        }
        /// <summary>
        /// Scans every entry, so with duplicate code names the last match wins; no match leaves
        /// dotIndex unchanged.
        /// </summary>
        private void changeDotIndex(string codeName)
        {
            for (int i = 0; i < this.codeNameList.Count; i++)
            {
                if (codeName == this.codeNameList[i].code_name)
                {
                    this.dotIndex = i;
                }
            }
        }

        /// <summary>
        /// True while any of the unit, item or quest tutorials is not cleared; only whether one is
        /// uncleared matters, not which.
        /// </summary>
        private bool isTutorial()
        {
            int tutorialIndex = 0;
            if (!PlayerData.playerSignInResponseData.play_tutorials.unit_clear)
            {
                tutorialIndex = 1;
            }
            else if (!PlayerData.playerSignInResponseData.play_tutorials.item_clear)
            {
                tutorialIndex = 2;
            }
            else if (!PlayerData.playerSignInResponseData.play_tutorials.quest_clear)
            {
                tutorialIndex = 3;
            }

            if (tutorialIndex > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets enabled on the TweenAlpha of all four arrow sprites and rewinds each to its start,
        /// so a restart begins from the first frame.
        /// </summary>
        private void setBtnTween(bool enable)
        {
            this.frontBtn.GetComponent<TweenAlpha>().enabled = enable;
            this.frontBtn.GetComponent<TweenAlpha>().ResetToBeginning();

            this.frontBtn2.GetComponent<TweenAlpha>().enabled = enable;
            this.frontBtn2.GetComponent<TweenAlpha>().ResetToBeginning();

            this.nextBtn.GetComponent<TweenAlpha>().enabled = enable;
            this.nextBtn.GetComponent<TweenAlpha>().ResetToBeginning();

            this.nextBtn2.GetComponent<TweenAlpha>().enabled = enable;
            this.nextBtn2.GetComponent<TweenAlpha>().ResetToBeginning();
        }

        /// <summary>
        /// Pauses rotation with a reset timer, detaches the header listeners and stops the arrow
        /// tweens; the next MoveInComplete reattaches and restarts them.
        /// </summary>
        public void MoveOutComplete(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }

            movePause = true;
            pauseTime = 0f;

            MyDebug.Log("destroy");
            this.removeListener();
            this.ReSetItemPointOnCurrentPage();
            setBtnTween(false);
        }

        public void ReSetItemPointOnCurrentPage()
        {
        }

        /// <summary>
        /// Snaps each header slot to (pointList[i], colPointList[i]) without a tween, e.g. slot 0
        /// to (200, 1400).
        /// </summary>
        public void ReSetItemPointOnOtherPage()
        {
            for (int i = 0; i < this.itemList.Count; i++)
            {
                this.itemList[i].transform.localPosition = new Vector3(pointList[i], colPointList[i], this.itemList[i].transform.localPosition.z);
            }
        }

        /// <summary>
        /// Linear search returning the first party member at the given partyPosition, or null;
        /// needs beplayerInfo, which GetData sets.
        /// </summary>
        private BEPlayerCharacterInfo getPlayerInfoByPosition(int position)
        {
            
            List<BEPlayerCharacterInfo> tempList = this.beplayerInfo.partyCharacters;
            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i].partyPosition == position)
                {
                    return tempList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Reloads player info and fills the header in order: leader name, level and element icon,
        /// then the leader avatar, then the four slots, then the mail badge. Each yield waits for
        /// the nested coroutine, so SetMailCount runs only after every slot is set.
        /// </summary>
        private System.Collections.IEnumerator GetData()
        {
            beplayerInfo = BEPlayerInfoManager.GetPlayerInfo(true);

            List<BEPlayerCharacterInfo> list = this.beplayerInfo.partyCharacters;
            BEPlayerCharacterInfoArray = list.ToArray();
            BEPlayerCharacterInfo headInfo = getPlayerInfoByPosition(BEPlayerCharacterInfo.partyLeaderPosition);
            if (headInfo != null)
            {
                mainCharacter = headInfo;
                this.txt_name.text = headInfo.getHeadNameAndShortName();
                this.txt_level.text = headInfo.currentLv + "";
                icon.spriteName = "icon_element_" + headInfo.elemental.ID;
                // The avatar reloads only when the leader's resource name changed or the renderer
                // lost its sprite or texture; each load adds a new AssetSprite component.
                if (mainCharacter.avatar_resource_name != currentAvatarResourceName || roleImage.sprite == null || roleImage.sprite.texture == null)
                {
                    yield return StartCoroutine(gameObject.AddComponent<AssetSprite>().Create(mainCharacter.avatar_resource_name, AssetResourceType.large.ToString(), ResourceType.character, AssetResourceType.large, roleImage));

                    // Recorded only after the load coroutine finishes, so a load that never
                    // completes is attempted again on the next call.
                    currentAvatarResourceName = mainCharacter.avatar_resource_name;
                }
            }
            yield return this.StartCoroutine(setupCharacterMedium());
            SetMailCount();
        }

        /// <summary>
        /// The badge shows the unread count from the sign-in data when it is above zero; otherwise
        /// it is hidden and the label cleared.
        /// </summary>
        private void SetMailCount()
        {
            if (PlayerData.playerSignInResponseData.mail_unread_count > 0)
            {
                mailCountSprite.SetActive(true);
                mailLabel.text = PlayerData.playerSignInResponseData.mail_unread_count.ToString();
            }
            else
            {
                mailCountSprite.SetActive(false);
                mailLabel.text = string.Empty;
            }
        }

        /// <summary>
        /// Clears every header slot by passing null to setData; the coroutines are started without
        /// being awaited.
        /// </summary>
        private void CleanItemListShow()
        {
            for (int i = 0; i < this.itemList.Count; i++)
            {
                this.StartCoroutine(this.itemList[i].GetComponent<MyPageHeadItem>().setData(null));
            }
        }

        /// <summary>
        /// Sets the slider on the object named HealthBar to current over maximum HP in float
        /// division, e.g. 30 of 120 gives 0.25.
        /// </summary>
        private void SetHealthBarValue()
        {
            GameObject go = GameObject.Find("HealthBar");
            go.GetComponent<UISlider>().value = (float)this.beplayerInfo.GetActualHP() / (float)this.beplayerInfo.maxHp;
        }

        /// <summary>
        /// Opens the notice web view on demand as a window popup, with no date check; rotation
        /// stays paused until closeInformation.
        /// </summary>
        public void OnIMarkBtnClick()
        {
            SceneController.GetInstance().footerScript.hasClosePopUp = true;
            this.informationIsPop = true;
            this.movePause = true;
            this.pauseTime = 0f;
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/WebViewPresenter"));

            go.GetComponent<WebViewPresenterScript>().requestUrl = Api.WebViewLinks.getWebViewBaseUrl() + Api.WebViewLinks.WEB_NOTIFICATION_URL + Api.WebViewLinks.getAccessToken();
            go.GetComponent<WebViewPresenterScript>().onCloseCallBack = this.closeInformation;
            go.GetComponent<WebViewPresenterScript>().setFooterVarHasClosePopUp(true);

            SceneController.GetInstance().PushInWindowPopupAtLayer(go, Vector3.zero, new Vector3(1, 1, 1));
        }

        public void OnMailBtnClick()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/MyPageGiftList"));
            go.name = "MyPageGiftList";
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.MyPage_Gift_List_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }

        /// <summary>
        /// Advances to the next entry. The sound plays even while a slide runs, but the move is
        /// then ignored. dotIndex wraps, e.g. 4 to 0 with five entries, and the timer reset gives
        /// five seconds before the next automatic step. changePosition(false) sends the left item
        /// to the end, so the right neighbour becomes the centre.
        /// </summary>
        public void onFrontClickHandler()
        {
            new CriAtomSourceCreator().CreateSE("SE_010005");
            if (this.moveAction)
            {
                return;
            }
            dotIndex++;
            if (dotIndex >= quest_Container_Count)
            {
                dotIndex = 0;
            }
            pauseTime = 0f;
            this.changePosition(false);
            this.ChangeToCurrentIndex();
        }

        /// <summary>
        /// Mirror of onFrontClickHandler: dotIndex wraps from 0 to count - 1, and
        /// changePosition(true) brings the last item to the front, so the left neighbour becomes
        /// the centre.
        /// </summary>
        public void onNextClickHandler()
        {
            new CriAtomSourceCreator().CreateSE("SE_010005");
            if (this.moveAction)
            {
                return;
            }
            dotIndex--;
            if (dotIndex < 0)
            {
                dotIndex = quest_Container_Count - 1;
            }
            pauseTime = 0f;
            this.changePosition(true);
            this.ChangeToCurrentIndex();
        }

        /// <summary>
        /// Tweens the left and right neighbours to 0.8 scale and the centre to full scale over 0.3
        /// s and sets each one's image alpha state; items beyond index 2 keep their scale. Needs at
        /// least three items.
        /// </summary>
        private void QuestItemActionEffect()
        {
            HOTween.To(this.questItemList[0].transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 1)));
            HOTween.To(this.questItemList[1].transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one));
            HOTween.To(this.questItemList[2].transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 1)));

            this.questItemList[0].transform.GetComponent<QuestDragItem>().setImageAlphe(false);
            this.questItemList[1].transform.GetComponent<QuestDragItem>().setImageAlphe(true);
            this.questItemList[2].transform.GetComponent<QuestDragItem>().setImageAlphe(false);
        }

        /// <summary>
        /// Rotates the ring one step, true moving the last item to the front and false the first to
        /// the end, then animates the new order.
        /// </summary>
        private void changePosition(bool flag)
        {
            if (flag)
            {
                GameObject go = this.questItemList[(this.questItemList.Count - 1)];
                this.questItemList.RemoveAt((this.questItemList.Count - 1));
                this.questItemList.Insert(0, go);
            }
            else
            {
                GameObject go = this.questItemList[0];
                this.questItemList.RemoveAt(0);
                this.questItemList.Add(go);
            }
            this.movePosition(flag);
        }

        /// <summary>
        /// Each item first jumps one step away from its resting slot, then tweens over 0.3 s to (i
        /// - 1) * jianGeX, so the row appears to slide. With flag true items start at (i - 2) * 275
        /// and move right, index 1 from -275 to 0; with flag false they start at i * 275 and move
        /// left, index 1 from 275 to 0.
        /// </summary>
        private void movePosition(bool flag)
        {
            // Blocks arrow clicks and auto-rotation until the slide ends.
            this.moveAction = true;

            if (flag)
            {
                for (int i = 0; i < this.questItemList.Count; i++)
                {
                    this.questItemList[i].transform.localPosition = new Vector3((i-2) * jianGeX, 0, 0);
                    if (i == 0)
                    {
                        // Only item 0's tween clears moveAction; all tweens start together and
                        // share the 0.3 s duration.
                        HOTween.To(this.questItemList[i].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3((i-1) * jianGeX, 0, 0)).OnComplete(moveCompleted));
                    }
                    else
                    {
                        HOTween.To(this.questItemList[i].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3((i-1) * jianGeX, 0, 0)));
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.questItemList.Count; i++)
                {
                    this.questItemList[i].transform.localPosition = new Vector3(i * jianGeX, 0, 0);
                    if (i == 0)
                    {
                        HOTween.To(this.questItemList[i].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3((i-1) * jianGeX, 0, 0)).OnComplete(moveCompleted));
                    }
                    else
                    {
                        HOTween.To(this.questItemList[i].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3((i-1) * jianGeX, 0, 0)));
                    }
                }
            }
        }

        private void moveCompleted()
        {
            moveAction = false;
        }

        public void OnSettingBtnClick()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/menuTop"));
            go.name = "menuTop";
            go.AddComponent<menuTop>();
            SceneController.GetInstance().PushPrefabWithName(go, LanguageJP.MenuTop_Title, false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
        }
        public void outDetalBackToMyPage(bool success, object obj)
        {
            
        }
        /// <summary>
        /// Closes the top popup only when mailPanel is set; settingPanelClose does the same for
        /// settingPanel.
        /// </summary>
        public void mailInformationPanelClose(bool success, object obj)
        {
            if (mailPanel != null)
            {
                SceneController.GetInstance().ClosePopup();
            }
        }

        public void OnDebugBtnClick()
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/MyPageDebug"));
            SceneController.GetInstance().PushPrefabWithName(go, string.Empty, false);
        }

        public void settingPanelClose(bool success, object obj)
        {
            if (settingPanel != null)
            {
                SceneController.GetInstance().ClosePopup();
            }
        }

        /// <summary>
        /// isShowInformation false asks Update to hide the shared popup backdrop once; movePause
        /// stops auto-rotation; pauseTime counts seconds toward the next automatic step; moveAction
        /// is true while a slide tween runs.
        /// </summary>
        private bool isShowInformation = true;
        public bool movePause = true;
        public float pauseTime;
        private bool moveAction;
        /// <summary>
        /// Per frame: handles the first-information backdrop, activates the character once after
        /// move-in, and advances the carousel every five seconds when rotation is not paused.
        /// </summary>
        void Update()
        {
            // While the first-information web view is up and a popup is on the stack, the shared
            // backdrop turns transparent once; CloseFirstInformation restores it.
            if (!this.isShowInformation && SceneController.GetInstance().GetPresentingPopupStackCount() > 0)
            {
                SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0;
                this.isShowInformation = true;
            }

            if (showAndHide)
            {
                character.SetActive(true);
                showAndHide = false;
            }
            // The timer keeps running and resets every five seconds even while paused, so once
            // rotation resumes the next step comes within five seconds.
            this.pauseTime += Time.deltaTime;
            if (this.pauseTime >= 5f)
            {
                this.pauseTime = 0f;
                if (!this.movePause)
                {
                    // A running slide skips this step; the timer has already restarted.
                    if (this.moveAction)
                    {
                        return;
                    }
                    dotIndex++;
                    if (dotIndex >= quest_Container_Count)
                    {
                        dotIndex = 0;
                    }
                    this.changePosition(false);
                    this.ChangeToCurrentIndex();
                }
            }
        }

        private bool ItemisPress = false;
        /// <summary>
        /// SceneController-independent swipe state: the scroll view x at press time, compared on
        /// release.
        /// </summary>
        private float oldX = 0f;
        /// <summary>
        /// Swipe handling for carousel items. A press pauses rotation and records x; on release
        /// rotation resumes, the spring target returns to 0 so the scroll view springs back, and
        /// the drag direction picks the step: x below oldX advances like the front arrow, above
        /// goes back like the next arrow, equal changes nothing.
        /// </summary>
        private void OnPress(GameObject go, bool _isPress)
        {
            this.ItemisPress = _isPress;
            if (!this.ItemisPress)
            {

                this.movePause = false;
                this.pauseTime = 0f;
                this.scrollSpring.target.x = 0;
                if (this.questScrollView.transform.localPosition.x < this.oldX)
                {
                    this.onFrontClickHandler();
                }
                else if (this.questScrollView.transform.localPosition.x > this.oldX)
                {
                    this.onNextClickHandler();
                }
            }
            else
            {
                this.movePause = true;
                this.oldX = this.questScrollView.transform.localPosition.x;
            }
        }

        /// <summary>
        /// On failure neither the badge nor the timestamp changes, so the next MoveInComplete
        /// requests again.
        /// </summary>
        public void MailUpdateFinished(bool succeed, object obj)
        {
            if (succeed == true)
            {
                this.SetMailCount();
                this.lastMailUpdatedTime = BEPlayerInfo.GetCurrentLocalTimeStamp();
            }
        }

        /// <summary>
        /// Fills slot i with the party member at position i + 1, waiting for each slot's setData
        /// before the next; an empty position passes null. Then calls headComplete once.
        /// </summary>
        private IEnumerator setupCharacterMedium()
        {
            for (int i = 0; i < this.itemList.Count; i++)
            {
                BEPlayerCharacterInfo temp = this.getPlayerInfoByPosition(i + 1);
                yield return StartCoroutine(this.itemList[i].GetComponent<MyPageHeadItem>().setData(temp));
            }

            if (headComplete != null)
            {
                headComplete("");
                headComplete = null;
            }
           yield break;
        }
    }
}
