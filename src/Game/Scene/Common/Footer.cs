using UnityEngine;
using System;
using Game.Scene.Page;
using Game.Scene.Tutorial;
using Game.BusinessEntities;
using Game.Scenario;
using Game.GlobalData;
using Game.Language;
using Game.Scene.Shop;

namespace Game.Scene.Common
{
    /// <summary>
    /// 主画面の下のメニューとコントローラー
    /// </summary>
    public class Footer : MonoBehaviour {
        private int loginCampaignIndex;

        private FooterButtonID selectedIndex = FooterButtonID.Quest;

        public MenuButtonNew button;
        public GameObject myPageBadge;	//mypage　ポップアップ
        public GameObject gachaBadge;		//ガチャ ポップアップ
        public GameObject friendBadge;		//フレンド　ポップアップ
        public UILabel myPageBadgeText;	//マイページ カウント
        public UILabel gachaBadgeText;		//ガチャ カウント
        public UILabel friendBadgeText;	//フレンド カウント
        public GameObject friendActiveBg;
        public GameObject mypageActiveBg;
        public GameObject shopActiveBg;
        public GameObject gachaActiveBg;
        public GameObject unitActiveBg;
        public GameObject ineventryActiveBg;
        public GameObject selectedFlag;
        private GameObject questView ;
        private GameObject inventryView ;
        private GameObject shopView ;
        private GameObject unitView ;
        private GameObject friendView ;
        public GameObject mypageView ;	// for access from TutorialController
        public GameObject gachaView ;
        public PageScript mypageScript;

        private GameObject currentBg;
        private GameObject toCurrentView;

        public bool hasClosePopUp;
        public int freeGachaCount = -1;

        private GameObject[] bgArray;

        //初めってガチャにいったら、ガチャバッヂ出さなくなる
        public static bool isFirstInMyPage = false;

        private GameObject efyuiBg = null;

        public GameObject GetCurrentView()
        {
            return toCurrentView;
        }

        /// <summary>
        /// Update the badge count
        /// </summary>
        public void UpdateBadge() {
            SetMyPageBadge(PlayerData.playerSignInResponseData.mail_unread_count);
            SetGachaBadge(this.freeGachaCount);
            SetFriendBadge(PlayerData.playerSignInResponseData.friend_request_count);

            if(this.button != null) {
                button.SetBadge(PlayerData.playerSignInResponseData.friend_request_count);
            }
        }

        /// <summary>
        /// Set the number of the noti in mypage
        /// </summary>
        /// <param name="badge"></param>
        public void SetMyPageBadge(int badge) {
            myPageBadge.SetActive(badge > 0);
            myPageBadgeText.text = badge > 99? "99":String.Format("{0}", badge);
        }

        public void GachaBadgeRequested(bool success, object obj) {

        }

        /// <summary>
        /// Set the number of the noti of Gacha
        /// </summary>
        /// <param name="badge"></param>
        public void SetGachaBadge(int badge) {
            if(badge == -1) {
                this.freeGachaCount = PlayerData.playerSignInResponseData.player.friend_point/100;
                UpdateBadge();
                return;
            }
            gachaBadge.SetActive(badge > 0);
            gachaBadgeText.text = badge > 99? "99":String.Format("{0}", badge);
        }

        public void SetFriendBadge(int badge) {
            friendBadge.SetActive(badge > 0);
            friendBadgeText.text = badge > 99? "99":String.Format("{0}", badge);
        }

        /// <summary>
        /// No tab is selected
        /// </summary>
        public void DeselectAllTabs() {
            this.SetButtonActive(this.gachaActiveBg, false);
            this.SetButtonActive(this.ineventryActiveBg, false);
            this.SetButtonActive(this.shopActiveBg, false);
            this.SetButtonActive(this.unitActiveBg, false);
            this.SetButtonActive(this.friendActiveBg, false);
            this.SetButtonActive(this.mypageActiveBg, true);
        }

        public void Start () {
            isFirstInMyPage = true;
            var container = GameObject.Find("coreContainer");

            questView = (GameObject)Instantiate (Resources.Load ("prefab/QuestTop"));
            questView.transform.parent = container.transform;
            questView.AddComponent<AndroidTopBackCheck>();
            questView.name = "questView";
            questView.transform.localScale = new Vector3(1, 1, 1);
            questView.transform.localPosition = new Vector3(0, 0, 0);

            inventryView = (GameObject)Instantiate (Resources.Load ("prefab/inventryTop"));
            inventryView.transform.parent = container.transform;
            inventryView.AddComponent<AndroidTopBackCheck>();
            inventryView.name = "inventryView";
            inventryView.transform.localScale = new Vector3(1, 1, 1);
            inventryView.transform.localPosition = new Vector3(0, 0, 0);

            shopView = (GameObject)Instantiate (Resources.Load ("prefab/ShopTop"));
            shopView.transform.parent = container.transform;
            shopView.AddComponent<AndroidTopBackCheck>();
            shopView.name = "shopView";
            shopView.transform.localScale = new Vector3(1, 1, 1);
            shopView.transform.localPosition = new Vector3(0, 0, 0);

            unitView = (GameObject)Instantiate (Resources.Load ("prefab/UnitTop"));
            unitView.transform.parent = container.transform;
            unitView.AddComponent<AndroidTopBackCheck>();
            unitView.name = "unitView";
            unitView.transform.localScale = new Vector3(1, 1, 1);
            unitView.transform.localPosition = new Vector3(0, 0, 0);

            friendView = (GameObject)Instantiate (Resources.Load ("prefab/FriendTop"));
            friendView.transform.parent = container.transform;
            friendView.AddComponent<AndroidTopBackCheck>();
            friendView.name = "friendView";
            friendView.transform.localScale = new Vector3(1, 1, 1);
            friendView.transform.localPosition = new Vector3(0, 0, 0);

            var mypage = (GameObject)Instantiate (Resources.Load ("prefab/Page"));

            mypage.transform.parent = container.transform;
            var androidTopBackCheck = mypage.AddComponent<AndroidTopBackCheck>();
            androidTopBackCheck.isMypage = true;
            mypage.name = "mypageView";
            mypage.transform.localScale = new Vector3(1, 1, 1);
            mypage.transform.localPosition = new Vector3(0, 0, 0);
            mypageScript = mypage.GetComponent<PageScript>();
            mypageView = mypage;

            gachaView = (GameObject)Instantiate (Resources.Load ("prefab/GachaPage"));
            gachaView.transform.parent = container.transform;
            gachaView.AddComponent<AndroidTopBackCheck>();
            gachaView.name = "gachaView";
            gachaView.transform.localScale		= Vector3.one;
            gachaView.transform.localPosition	= Vector3.zero;

            bgArray = new GameObject[]{this.mypageActiveBg, this.shopActiveBg, this.gachaActiveBg, this.unitActiveBg, this.friendActiveBg, this.ineventryActiveBg};
            HideAllView();

            if (PlayerSceneData.GetInstance().questIsCrusade) {
                selectedIndex = FooterButtonID.Crusade;
            } else {
                var worldId      = PlayerSceneData.GetInstance().tempWorldId;
                var charpterId   = PlayerSceneData.GetInstance().tempCharpterId;
                var questGroupId = PlayerSceneData.GetInstance().tempQuestGroupId;
                if (worldId == 0 && charpterId == 0 && questGroupId == 0) {
                    selectedIndex = FooterButtonID.Mypage;
                } else {
                    selectedIndex = FooterButtonID.Quest;
                }
            }

            if (TutorialController.getInstance().isTutorialPlayer()) {
                selectedIndex = FooterButtonID.Gacha;
            }

            SceneController.GetInstance().onMoveInComplete += this.OnMoveInComplete;

            UpdateButtonState ();

            var page = GameObject.FindObjectOfType(typeof(PageScript)) as PageScript;
            if (page != null) {
                page.headComplete = this.ShowLoginDisplay;
            }

            this.UpdateBadge();
            Carousel.setCarouselText(Carouselcategory.Mypage);
        }

        private void RemoveUniSwfEffectHandler(UniswfMovieClip uniswfMovieClip)
        {
            uniswfMovieClip.sendRemoveUniSwfEffect -= RemoveUniSwfEffectHandler;
            ShowLoginDisplay(string.Empty);
        }

        private void RemoveEfyuiEffectHandler(GameObject go)
        {
            RemoveTimeEffect removeTimeEffect = go.GetComponent<RemoveTimeEffect>();
            removeTimeEffect.sendRemoveTimeEffect -= RemoveEfyuiEffectHandler;

            if (efyuiBg != null)
            {
                GameObject.Destroy(efyuiBg);
            }

            ShowLoginDisplay(string.Empty);
        }

        private void DisplaySwf(string swfName)
        {
            var go= InstantiateUtil.InstantiateObject("loginDisplay", "prefab/uniswf",
                new Vector3(-320f, 540f, 0f), Vector3.one,GameObject.Find("UIContainer").transform);
            go.layer = 11;
            var uniSwfMovieClip = go.AddComponent<UniswfMovieClip>();
            uniSwfMovieClip.sendRemoveUniSwfEffect += RemoveUniSwfEffectHandler;
            uniSwfMovieClip.Create(swfName,true,true,false,true);
        }

        /// <summary>
        /// Show the scenario for the login
        /// </summary>
        /// <param name="message"></param>
        private void ShowLoginDisplay(string message) {
            if (PlayerData.playerSignInResponseData.login_disp_direction != null &&
                PlayerData.playerSignInResponseData.login_disp_direction.Count > 0) {
                Utils.CreateMask();
                Utils.SetGameObjLayer(Utils.mask.transform, 9);
                if (PlayerData.playerSignInResponseData.login_disp_direction[0].direction_type == 1) {
                    DisplaySwf(PlayerData.playerSignInResponseData.login_disp_direction[0].image_resource_name);

                    if(!string.IsNullOrEmpty(PlayerData.playerSignInResponseData.login_disp_direction[0].sound_resource_name)) {//音
                        CriAtomSourceCreator soundCreater = new CriAtomSourceCreator();
                        soundCreater.CreateSE(PlayerData.playerSignInResponseData.login_disp_direction[0].sound_resource_name);
                    }
                } else if (PlayerData.playerSignInResponseData.login_disp_direction[0].direction_type == 2) {
                    ScenarioController.GetInstance().delegateFunction = ShowLoginDisplay;
                    ScenarioController.GetInstance().LoadScenarioForScene(PlayerData.playerSignInResponseData.login_disp_direction[0].image_resource_name, -1);
                }else if (PlayerData.playerSignInResponseData.login_disp_direction[0].direction_type == 3) {//efyui

                    //音
                    CriAtomSourceCreator soundCreater = new CriAtomSourceCreator();
                    soundCreater.CreateSE(PlayerData.playerSignInResponseData.login_disp_direction[0].sound_resource_name);

                    EffectManager.Instance.InstantiateEffect(PlayerData.playerSignInResponseData.login_disp_direction[0].image_resource_name,new Vector3(0f,0f,0f), Vector3.one,transform.parent,(effectObj)=>{

                        {
                            RemoveTimeEffect removeTimeEffect = effectObj.GetComponent<RemoveTimeEffect>();
                            removeTimeEffect.sendRemoveTimeEffect += RemoveEfyuiEffectHandler;
                        }
                        {
                            Utils.SetGameObjLayer(effectObj.transform,12);

                            efyuiBg =  Utils.CreateGameObjectClickClose(()=>{
                                if(effectObj != null){
                                    RemoveTimeEffect removeTimeEffect = effectObj.GetComponent<RemoveTimeEffect>();
                                    removeTimeEffect.sendRemoveTimeEffect -= RemoveEfyuiEffectHandler;
                                    ShowLoginDisplay(null);
                                    UnityEngine.Object.Destroy(effectObj);
                                }
                            });
                            {
                                Utils.SetGameObjLayer(efyuiBg.transform,9);
                                UISprite uiSprite = efyuiBg.GetComponent<UISprite>();
                                uiSprite.depth = 50;
                                BoxCollider collider = efyuiBg.GetComponent<BoxCollider>();
                                collider.center = new Vector3(186f, 476f, 0f);
                                collider.size = new Vector3(270f, 182f, 0f);

                            }

                        }

                    });
                    //音
                    soundCreater = new CriAtomSourceCreator();
                    soundCreater.CreateSE(PlayerData.playerSignInResponseData.login_disp_direction[0].sound_resource_name);

                }
                PlayerData.playerSignInResponseData.login_disp_direction.RemoveAt(0);
            } else {
                Utils.CloseMask ();
                if (!PlayerSceneData.GetInstance().isQuestSpecial) {  // Bug #93922: It is supposed that the login bonus doesn't appear in the special quest.
                    ShowLoginCampaignDlg();
                }
            }
        }

        /// <summary>
        /// Show the login bonus
        /// </summary>
        private void ShowLoginCampaignDlg() {
            if (PlayerSceneData.GetInstance().isBattleFinishing || TutorialController.getInstance().isTutorialPlayer()) {
                return;
            }
            if (PlayerData.playerSignInResponseData.login_campaign_list.Count == 0) {
                this.showQuestqGuestBbonus ();
                return;
            }

            SceneController.GetInstance().disableAndroidBack = true;

            var mypageView = GameObject.Find("mypageView");
            if (mypageView != null) {
                mypageView.GetComponent<PageScript>().movePause = true;
                mypageView.GetComponent<PageScript>().pauseTime = 0f;
                mypageView.GetComponent<PageScript>().loginBoundIsPop = true;
            }
            GameObject container = GameObject.Find("coreContainer");
            GameObject loginCampaignPanel = (GameObject)Instantiate(Resources.Load("prefab/loginCampaign"));
            loginCampaignPanel.name = "loginCampaignPanel";
            if (container != null)	{
                loginCampaignPanel.transform.parent = container.transform;
            }

            loginCampaignPanel.transform.localPosition = Vector3.zero;
            loginCampaignPanel.transform.localScale = Vector3.one;

            LoginBonusEntity loginBouns = PlayerData.playerSignInResponseData.login_campaign_list[loginCampaignIndex];
            loginCampaignPanel.GetComponent<LoginCampaignScript>().setData(loginBouns);

            if (PlayerData.playerSignInResponseData.login_campaign_list.Count == loginCampaignIndex + 1) {
                loginCampaignPanel.GetComponent<LoginCampaignScript>().callBack = OnBtnReceiveClicked;  // To show other bonus (interval bonus and so on)
            } else {
                loginCampaignPanel.GetComponent<LoginCampaignScript>().callBack = ContinueShowLoginCampaignDlg;  // To continue showing login bonus
            }
            loginCampaignIndex ++;
        }

        private void questqGuestBbonusClick(bool sccuess, object obj){

            if( obj != null ){
                UnityEngine.GameObject go = obj as UnityEngine.GameObject;

                UnityEngine.Object.Destroy(go);

            }

            if (SceneController.GetInstance().popupBg != null) {
                SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0;
            }

            if (!PlayerSceneData.GetInstance().hasShownNotificationPopUpOnMypage)
            {
                this.showNotifyDlg();
            }
        }

        private void showQuestqGuestBbonus(){


            if(PlayerData.playerSignInResponseData.quest_guest_bonus != null && PlayerData.playerSignInResponseData.quest_guest_bonus.reward_list.Count > 0 ){

                SceneController.GetInstance().disableAndroidBack = true;




                GameObject container = GameObject.Find("coreContainer");
                GameObject loginCampaignPanel = (GameObject)Instantiate(Resources.Load("prefab/loginCampaign"));
                loginCampaignPanel.name = "questGuestPanel";
                if (container != null)	{
                    loginCampaignPanel.transform.parent = container.transform;
                }

                loginCampaignPanel.transform.localPosition = Vector3.zero;
                loginCampaignPanel.transform.localScale = Vector3.one;
                loginCampaignPanel.GetComponent<LoginCampaignScript>().isGuest= true;
                loginCampaignPanel.GetComponent<LoginCampaignScript>().setGuestData(PlayerData.playerSignInResponseData.quest_guest_bonus);


                if (SceneController.GetInstance().popupBg != null) {
                    SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0.85f;
                }

                loginCampaignPanel.GetComponent<LoginCampaignScript>().callBack = questqGuestBbonusClick;

            }else{
                if(!PlayerSceneData.GetInstance().hasShownNotificationPopUpOnMypage)
                {
                    this.showNotifyDlg();
                }
            }
        }

        // Continue showing other login bonuses
        private void ContinueShowLoginCampaignDlg(bool sccuess, object obj) {
            if( obj != null ){
                UnityEngine.GameObject go = obj as UnityEngine.GameObject;

                UnityEngine.Object.Destroy(go);

            }
            this.ShowLoginCampaignDlg();
        }

        public void OnQuestClicked() {

            if (SceneController.GetInstance().viewWillDisappearCallback != null) {
                SceneController.GetInstance().viewWillDisappearCallback(CommonReturnType.FooterQuest);
                return;
            }
            if (this.selectedIndex == FooterButtonID.Quest && SceneController.GetInstance().GetPresentingStackCount() == 1) {
                return;
            }
            selectedIndex = FooterButtonID.Quest;
            UpdateButtonState ();
        }

        public void OnInventryClicked() {
            if (SceneController.GetInstance().viewWillDisappearCallback != null) {
                SceneController.GetInstance().viewWillDisappearCallback(CommonReturnType.FooterInventry);
                return;
            }
            if (this.selectedIndex == FooterButtonID.Inventry && SceneController.GetInstance().GetPresentingStackCount() == 1) {
                return;
            }
            selectedIndex = FooterButtonID.Inventry;
            UpdateButtonState ();
        }

        public void OnShopClicked() {
            if (SceneController.GetInstance().viewWillDisappearCallback != null) {
                SceneController.GetInstance().viewWillDisappearCallback(CommonReturnType.FooterShop);
                return;
            }
            if (this.selectedIndex == FooterButtonID.Shop && SceneController.GetInstance().GetPresentingStackCount() == 1) {
                return;
            }
            selectedIndex = FooterButtonID.Shop;
            UpdateButtonState ();
        }

        public void OnUnitClicked() {
            if (SceneController.GetInstance().viewWillDisappearCallback != null) {
                SceneController.GetInstance().viewWillDisappearCallback(CommonReturnType.FooterUnit);
                return;
            }
            if (this.selectedIndex == FooterButtonID.Unit && SceneController.GetInstance().GetPresentingStackCount() == 1) {
                return;
            }
            selectedIndex = FooterButtonID.Unit;
            UpdateButtonState ();
        }

        public void OnFriendClicked() {
            if (SceneController.GetInstance().viewWillDisappearCallback != null) {
                SceneController.GetInstance().viewWillDisappearCallback(CommonReturnType.FooterFriend);
                return;
            }
            if (this.selectedIndex == FooterButtonID.Friend && SceneController.GetInstance().GetPresentingStackCount() == 1) {
                return;
            }
            selectedIndex = FooterButtonID.Friend;
            UpdateButtonState ();
        }

        public void OnGachaClicked() {
            if (SceneController.GetInstance().viewWillDisappearCallback != null) {
                SceneController.GetInstance().viewWillDisappearCallback(CommonReturnType.FooterGacha);
                return;
            }
            if (this.selectedIndex == FooterButtonID.Gacha && SceneController.GetInstance().GetPresentingStackCount() == 1) {
                return;
            }
            if (this.currentBg == this.gachaActiveBg) {
                return;
            }
            selectedIndex = FooterButtonID.Gacha;
            UpdateButtonState ();
        }

        /// <summary>
        /// Show the Gacha screen when return to My page
        /// </summary>
        public void ForceGacha() {
            this.selectedIndex = FooterButtonID.Gacha;
            this.SetButtonActive(this.currentBg, false);
            this.SetButtonActive(this.gachaActiveBg, true);

            this.currentBg = this.gachaActiveBg;
            SceneController.GetInstance().presentingUIStack.Clear ();
        }

        public void OnMypageClicked() {
            if (SceneController.GetInstance().viewWillDisappearCallback != null) {
                SceneController.GetInstance().viewWillDisappearCallback(CommonReturnType.FooterMypage);
                return;
            }
            if (this.selectedIndex == FooterButtonID.Mypage && SceneController.GetInstance().GetPresentingStackCount() == 1) {
                return;
            }
            selectedIndex = FooterButtonID.Mypage;
            UpdateButtonState ();
        }

        /// <summary>
        /// Is called by 'SceneController'
        /// </summary>
        public void OnSelectItemClicked() {
            GameObject selectedView;
            switch (selectedIndex) {
            case FooterButtonID.Quest :
                selectedView = questView;
                break;
            case FooterButtonID.Inventry :
                selectedView = inventryView;
                break;
            case FooterButtonID.Shop :
                selectedView = shopView;
                break;
            case FooterButtonID.Unit :
                selectedView = unitView;
                break;
            case FooterButtonID.Friend :
                selectedView = friendView;
                break;
            case FooterButtonID.Mypage :
                selectedView = mypageView;
                break;
            case FooterButtonID.Gacha :
                selectedView = gachaView;
                break;
            default :
                selectedView = mypageView;
                break;
            }
            if(!selectedView.activeSelf) {
                this.UpdateButtonState();
            }
        }

        /// <summary>
        /// Change the button image
        /// </summary>
        /// <param name="button"></param>
        /// <param name="active"></param>
        private void SetButtonActive(GameObject button, bool active) {

            String imageName = "footer_";
            {
                if(button == this.gachaActiveBg) {
                    imageName += "Scout";
                } else if(button == this.ineventryActiveBg) {
                    imageName += "Inventory";
                } else if(button == this.shopActiveBg) {
                    imageName += "Shop";
                } else if(button == this.unitActiveBg) {
                    imageName += "chara";
                } else if(button == this.friendActiveBg) {
                    imageName += "Friend";
                } else  {
                    imageName += "MyPage";
                }
            }

            if (active) {
                imageName +="Icon_Active";
            } else {
                imageName +="Icon";
            }
            button.GetComponent<UISprite> ().spriteName = imageName;
        }

        /// <summary>
        /// Show all the button
        /// </summary>
        private void ShowAllButtonBg() {
            this.SetButtonActive(this.gachaActiveBg, false);
            this.SetButtonActive(this.ineventryActiveBg, false);
            this.SetButtonActive(this.shopActiveBg, false);
            this.SetButtonActive(this.unitActiveBg, false);
            this.SetButtonActive(this.friendActiveBg, false);
            this.SetButtonActive(this.mypageActiveBg, false);

        }

        /// <summary>
        /// Hide all the buttons
        /// </summary>
        private void HideAllView() {
            questView.SetActive (false);
            inventryView.SetActive (false);
            shopView.SetActive (false);
            unitView.SetActive (false);
            friendView.SetActive (false);
            mypageView.SetActive (false);
            gachaView.SetActive (false);
        }

        /// <summary>
        /// to show or hide the window depending on the flag
        /// </summary>
        /// <param name="visible"> Boolean over the window is display / non-display </param>
        public void SetSelectdViewVisible (bool visible)
        {
            switch (selectedIndex) {
            case FooterButtonID.Quest :
                questView.SetActive(visible);
                break;
            case FooterButtonID.Inventry :
                inventryView.SetActive(visible);
                break;
            case FooterButtonID.Shop :
                shopView.SetActive(visible);
                break;
            case FooterButtonID.Unit :
                unitView.SetActive(visible);
                break;
            case FooterButtonID.Friend :
                friendView.SetActive(visible);
                break;
            case FooterButtonID.Mypage :
                mypageView.SetActive(visible);
                PlayerSceneData.GetInstance().questIsCrusade = false;
                break;
            case FooterButtonID.Gacha :
                gachaView.SetActive(visible);
                break;
            case FooterButtonID.Crusade :
                PlayerSceneData.GetInstance().questIsCrusade = false;
                selectedIndex = FooterButtonID.Mypage;
                break;
            default :
                questView.SetActive(visible);
                break;
            }
        }

        /// <summary>
        /// Show/hide specific button
        /// </summary>
        private void UpdateButtonState() {
            SceneController.GetInstance().PopToRoot ();
            this.ShowAllButtonBg ();

            switch (selectedIndex) {
            case FooterButtonID.Quest :
                Carousel.setCarouselText(Carouselcategory.Quset);
                currentBg = this.mypageActiveBg;
                questView.SetActive(true);
                SceneController.GetInstance().PushPrefabWithName(questView, String.Empty);
                break;
            case FooterButtonID.Inventry :
                Carousel.setCarouselText(Carouselcategory.Inventory);
                currentBg = this.ineventryActiveBg;
                inventryView.SetActive(true);
                SceneController.GetInstance().PushPrefabWithName(inventryView, String.Empty);
                break;
            case FooterButtonID.Shop :
                Carousel.setCarouselText(Carouselcategory.Shop);
                currentBg = this.shopActiveBg;
                shopView.SetActive(true);
                SceneController.GetInstance().PushPrefabWithName(shopView, String.Empty);
                break;
            case FooterButtonID.Unit :
                Carousel.setCarouselText(Carouselcategory.Party);
                currentBg = this.unitActiveBg;
                unitView.SetActive(true);
                SceneController.GetInstance().PushPrefabWithName(unitView, String.Empty);
                break;
            case FooterButtonID.Friend :
                Carousel.setCarouselText(Carouselcategory.Friend);
                currentBg = this.friendActiveBg;
                friendView.SetActive(true);
                SceneController.GetInstance().PushPrefabWithName(friendView, String.Empty);
                break;
            case FooterButtonID.Mypage :
                Carousel.setCarouselText(Carouselcategory.Mypage);
                currentBg = this.mypageActiveBg;
                mypageView.SetActive(true);
                SceneController.GetInstance().PushPrefabWithName(mypageView, String.Empty);
                PlayerSceneData.GetInstance().questIsCrusade = false;
                break;
            case FooterButtonID.Gacha :
                Carousel.setCarouselText(Carouselcategory.Scourt);
                currentBg = this.gachaActiveBg;
                this.toCurrentView = gachaView;
                gachaView.SetActive(true);
                gachaView.GetComponent<GachaPage>().SetIsFromFooter(true);
                gachaView.GetComponent<GachaPage>().InitGacha();
                break;
            case FooterButtonID.Crusade :
                //Hidden Query to crusade
                this.GotoHunterQuest();
                break;
            default :
                currentBg = this.gachaActiveBg;
                break;
            }
            this.SetActiveFalse();
            if(this.selectedIndex != FooterButtonID.Crusade) {
                if(this.selectedIndex != FooterButtonID.None) {
                    this.SetButtonActive(currentBg, true);
                }
                Vector3 position =  currentBg.transform.localPosition;
                selectedFlag.transform.localPosition = new Vector3(position.x + 5f, 70.85f, 0f);
            }
            SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
        }

        private void GotoHunterQuest(){
            Carousel.setCarouselText(Carouselcategory.Mypage);
            currentBg = this.mypageActiveBg;
            mypageView.SetActive(true);

            SceneController.GetInstance().onMoveInComplete += this.SimulationGotoHunterQuestMoveInComplete;
            SceneController.GetInstance().onMoveInStart += this.SimulationGotoHunterQuestMoveInStart;
            SceneController.GetInstance().PushPrefabWithName(mypageView, String.Empty, new Vector3(-Screen.width*2, 0f, 0f), new Vector3(Screen.width*2, 0f, 0f), 0.01f);
        }

        public void HunterQuestClick(){
            this.selectedIndex = FooterButtonID.Crusade;
            this.UpdateButtonState();
        }

        private void SimulationGotoHunterQuestMoveInStart(GameObject go) {
            if(go == this.mypageView) {
                go.SetActive(false);
                SceneController.GetInstance().onMoveInStart -= this.SimulationGotoHunterQuestMoveInStart;
            }
        }

        private void SimulationGotoHunterQuestMoveInComplete(GameObject go) {
            if(go == this.mypageView) {
                SceneController.GetInstance().onMoveInComplete -= this.SimulationGotoHunterQuestMoveInComplete;
                this.ShowBossBattle();
            }
        }

        public void ShowRank(){
            GameObject questPanel = UnityEngine.Object.Instantiate(Resources.Load("prefab/rankingPanel")) as GameObject;
            questPanel.GetComponent<RankPanel>().SetGroupId(70002);

            SceneController.GetInstance().PushPrefabWithName(questPanel, LanguageJP.RankingTitle, true);
            SceneController.GetInstance().HideFooter(true);
        }

        public void ShowBossBattle()
        {

            BELHHTopRequestLogic bel = this.gameObject.AddComponent<BELHHTopRequestLogic>();
            bel.functionDel = this.BELHHTopRequestLogicCallBack;
            bel.launch = true;
        }

        private void BELHHTopRequestLogicCallBack(bool succeed ,object obj){

            Destroy(this.gameObject.GetComponent<BELHHTopRequestLogic>());

            BELHHTOPRespon respon = obj as BELHHTOPRespon;
            if(respon == null)
            {
                return;
            }



            //hunter_quest_open 可以打开
            if(respon.is_hunter_quest_open){
                //do open
                GameObject prefab = Resources.Load("prefab/BossBattlePage") as GameObject;
                prefab = UnityEngine.Object.Instantiate(prefab) as GameObject;
                prefab.name = "BossBattlePage";
                SceneController.GetInstance().PushPrefabWithName(prefab, String.Empty, true);
                BossBattlePage page = prefab.GetComponent<BossBattlePage>();
                PlayerSceneData.GetInstance().questIsCrusade = true;
                page.Init(respon);

            }else {
                //hunter展示页面
                GameObject questPanel = UnityEngine.Object.Instantiate(Resources.Load("prefab/HunterTopOutPanel")) as GameObject;
                questPanel.GetComponent<HunterTopPastPanel>().Init(0,respon.m_hunter_quest_group_id,respon.description);

                SceneController.GetInstance().PushPrefabWithName(questPanel, String.Empty, true);
                SceneController.GetInstance().HideFooter(true);
            }

            CheckForQuestResult();
        }

        /// <summary>
        // Show the Crusade if the user return from quest result
        /// </summary>
        public void CheckForQuestResult() {
            Main.sharedMain.RemoveLoadingView();

            if (PlayerSceneData.GetInstance().isBattleFinishing) {
                PlayerSceneData.GetInstance().isBattleFinishing = false;
                if (BattleEnemyDropManager.isWin && !BattleEnemyDropManager.isUsingLocalBattleData) {
                    BattleEnemyDropManager.isWin = false;
                    ShowQuestResult();
                    SceneController.GetInstance().HideHeaderAndFooter(true);
                } else {
                    SceneController.GetInstance().DeselectAllFooterTab();
                    Main.sharedMain.RemoveLoadingView();
                    SceneController.GetInstance().HideHeaderAndFooter(false);
                }
            }
        }

        public static void ShowQuestResult() {
            MyDebug.Log("ShowQuestResult");
            GameObject questResultPanel = (GameObject)Instantiate (Resources.Load ("prefab/QuestResultUnitGrowth"));

            questResultPanel.name = "questResult";
            SceneController.GetInstance().PushPrefabWithName(questResultPanel, LanguageJP.QuestPartyItemSelect, true);
            SceneController.GetInstance().onLightUpFinished = null;
            SceneController.GetInstance().LightUpTheScene();
        }

        public void SwitchPage(FooterButtonID buttonId) {
            switch (buttonId) {
            case FooterButtonID.Quest :
                OnQuestClicked ();
                break;
            case FooterButtonID.Inventry :
                OnInventryClicked ();
                break;
            case FooterButtonID.Shop :
                OnShopClicked ();
                break;
            case FooterButtonID.Unit :
                OnUnitClicked ();
                break;
            case FooterButtonID.Friend :
                OnFriendClicked ();
                break;
            case FooterButtonID.Mypage :
                OnMypageClicked ();
                break;
            case FooterButtonID.Gacha :
                OnGachaClicked ();
                break;
            default :
                break;
            }
        }

        private void SetActiveFalse() {
            for(int i = 0; i < this.bgArray.Length; ++i) {
                this.bgArray[i].GetComponent<BoxCollider>().enabled = false;
            }
        }

        private void SetActiveTrue() {
            for(int i = 0; i < this.bgArray.Length; ++i) {
                this.bgArray[i].GetComponent<BoxCollider>().enabled = true;
            }
        }

        private void OnMoveInComplete(GameObject go) {
            this.SetActiveTrue();
        }

        private void ShowGachaDisabledPopup() {
            var panel = (GameObject)Instantiate(Resources.Load("prefab/GachaDisabledPopup"));
            panel.name = "gachaDisabled";

            var closeButton = panel.transform.FindChild("btnOK").gameObject;
            UIEventListener.Get(closeButton).onClick = this.GachaDisabledPopupCallback;
            SceneController.GetInstance().PushInWindowPopup(panel, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
        }

        private void GachaDisabledPopupCallback(GameObject button) {
            SceneController.GetInstance().ClosePopup ();
        }

        private void Update () {
            if (SceneController.sharedInstance == null)	{
                return;
            }
        }

        /// <summary>
        /// Quit the application when press the back button on Android
        /// </summary>
        /// <param name="buttonType"></param>
        public void onEscapeCallBack (PopupButtonType buttonType) {
            if (buttonType == PopupButtonType.ButtonTypeConfirm) {
    #if UNITY_EDITOR
                if (UnityEditor.EditorApplication.isPlaying && !UnityEditor.EditorApplication.isPaused) {
                    UnityEditor.EditorApplication.isPlaying = false;
                }
    #endif
                Application.Quit ();
            } else {
                SceneController.GetInstance().ClosePopup ();
            }
        }

        public void OnBtnReceiveClicked(bool sccuess, object obj) {
            if( obj != null ){
                UnityEngine.GameObject go = obj as UnityEngine.GameObject;

                UnityEngine.Object.Destroy(go);

            }

            this.showQuestqGuestBbonus ();
        }

        public void showNotifyDlg(){
            SceneController.GetInstance().disableAndroidBack = false;

            if (TutorialController.getInstance().isTutorialPlayer()){
                isFirstInMyPage = false;
                return;
            }

            int friend_request_count = PlayerData.playerSignInResponseData.friend_request_count;
            int mail_unread_count    = PlayerData.playerSignInResponseData.mail_unread_count;
            String message = null;

            if (friend_request_count <= 0 && mail_unread_count <= 0) {
                isFirstInMyPage = false;
                TutorialController.checkSecondStep();
                return;
            }

            if (friend_request_count > 0 && mail_unread_count > 0) {
                message = String.Format(LanguageJP.MyPage_Gift_And_Friend_Notify_Detail, mail_unread_count, friend_request_count);
            } else if (friend_request_count > 0 && mail_unread_count <= 0) {
                message = String.Format(LanguageJP.Friend_Notify_Detail, friend_request_count);
            } else if (mail_unread_count > 0 && friend_request_count <= 0) {
                message = String.Format(LanguageJP.MyPage_Gift_Notify_Detail, mail_unread_count);
            }

            // Pause the mypage motion during the message popup shown
            this.setMypageMovePause(true);

            SceneController.GetInstance().ShowMessagePopup(LanguageJP.MyPage_Gift_Notify_Title, message, LanguageJP.MyPage_Gift_Notify_Close, this.MypageTutorialCheck, false);
            PlayerSceneData.GetInstance().hasShownNotificationPopUpOnMypage = true;
        }

        private void MypageTutorialCheck(PopupButtonType buttonType) {
            Footer.isFirstInMyPage = false;

            SceneController.GetInstance().ClosePopup ();
            TutorialController.checkSecondStep();

            // Unpause the mypage motion after the message popup shown
            this.setMypageMovePause(false);
            this.mypageScript.ShowInformation();
        }

        private void setMypageMovePause(bool value) {
            GameObject mypageView = GameObject.Find("mypageView");
            if (mypageView != null) {
                mypageView.GetComponent<PageScript>().movePause = value;
                mypageView.GetComponent<PageScript>().pauseTime = 0f;
                mypageView.GetComponent<PageScript>().loginBoundIsPop = value;
            }
        }

        // Bug #39729 receive mirgration code and depend on type (export or import) to call correspondent api and show finish popup
        public void OnApplicationPause(bool pauseStatus) {
            if (!pauseStatus)  // e.g. Return from the app of mail
            {
                var migrationCode = PlayerPrefs.GetString("migrationCode");
                var migrationType = PlayerPrefs.GetString("migrationType");
                if (migrationCode != String.Empty)
                {
                    SceneController.GetInstance().ClosePopup();

                    if (migrationType == "export")
                    {
                        PlayerPrefs.SetString("migrationCode", String.Empty);
                        BELZalvidorRelateLogic BELService = this.gameObject.AddComponent<BELZalvidorRelateLogic>();
                        BELService.showPopupAtLayer = true;
                        BELService.functionDel = this.OnExportSuccessfull;
                        BELService.code = migrationCode;
                        BELService.launch = true;
                    }
                    else if (migrationType == "import")
                    {
                        PlayerPrefs.SetString("migrationCode", String.Empty);
                        BELZalvidorMigrateLogic BELService = this.gameObject.AddComponent<BELZalvidorMigrateLogic>();
                        BELService.showPopupAtLayer = true;
                        BELService.functionDel = this.OnImportSuccessfull;
                        BELService.code = migrationCode;
                        BELService.launch = true;
                    }
                }
                else if (!PlayerSceneData.GetInstance().isBattleFinishing && !TutorialController.getInstance().isTutorialPlayer() &&
                    PlayerData.playerSignInResponseData.play_tutorials.quest_clear &&		// Waiting until the player finished all the tutorial things
                    !ScenarioController.GetInstance().isInScenario &&
                    !BattleEnemyDropManager.isInQuestResult &&	// To avoid crash if player press home button during the result page
                    PaymentLogicManager.Instance().needViewVisiable == null)					// To avoid crash if applicationpause is triggered while waiting for the payment info
                {
                    Game.BusinessEntities.BELStatusCheckLogic BELService = this.gameObject.AddComponent<Game.BusinessEntities.BELStatusCheckLogic>();  // Fix Bug #56597
                    BELService.showPopupAtLayer = true;
                    BELService.functionDel = null;
                    BELService.needLoadingView = true;
                    BELService.usesGenericErrorPopup = false;
                    BELService.launch = true;
                }
            }
        }

        public void OnExportSuccessfull(bool succeed, object obj) {
            BELZalvidorRelateLogic c = this.gameObject.GetComponent<BELZalvidorRelateLogic>();
            if (c != null)	{
                DestroyObject(c);
            }

            BELZalladexResponse response =  obj as BELZalladexResponse;

            if ( succeed && response.is_success) {
                PlayerPrefs.SetString("migrationType", String.Empty);

                // Show success
                GameObject successPopup = (GameObject)Instantiate(Resources.Load("prefab/menuMigrationExportSuccess"));
                successPopup.name = "menuMigrationExportSuccess";
                SceneController.GetInstance().PushInWindowPopup(successPopup, Vector3.zero, Vector3.one);
            }
        }

        public void OnImportSuccessfull(bool succeed, object obj) {
            BELZalvidorMigrateLogic c = this.gameObject.GetComponent<BELZalvidorMigrateLogic>();
            if (c != null)	{
                DestroyObject(c);
            }

            BELZalladexResponse response =  obj as BELZalladexResponse;

            if (succeed && response.is_success) {
                Game.Util.FileManage.WriteString(Game.Util.FileManage.PathFormat("Galdetra_Player_Device_Id.txt"), response.old_device_id);
                PlayerPrefs.SetString("migrationType", String.Empty);

                // Show success
                GameObject successPopup = (GameObject)Instantiate(Resources.Load("prefab/menuMigrationImportSuccess"));
                successPopup.name = "menuMigrationImportSuccess";
                SceneController.GetInstance().PushInWindowPopup(successPopup, Vector3.zero, Vector3.one);
            }
        }
    }
}
