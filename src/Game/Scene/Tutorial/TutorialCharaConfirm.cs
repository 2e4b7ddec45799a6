/*
 * Shows the player's tutorial choices for confirmation and, once they confirm, registers the
 * player with the server. Init reads the chosen indices from TutorialController's step data, looks
 * up the matching entries in the page tables, and fills the labels, icons and rarity stars. A
 * confirm click shows dialog "0070" over the mask, and a click on the mask runs EndTutorial, which
 * starts authentication. A successful AuthCallBack starts sign-up, and a successful sign-up clears
 * tutorial state, notifies OnClick and destroys this object. Update's half-second delay gates both
 * clicks through enableClik, and cancel returns to the "inputStart" page.
 */
using UnityEngine;
using Game.Util;
using Game.Scene.Common;
using Game.GlobalData;
using Game.BusinessEntities;
using Game.Language;
using Game.Scene.Page;
using LitJson;

namespace Game.Scene.Tutorial{
    public class TutorialCharaConfirm : MonoBehaviour
    {
        public delegate void OnClickCallBack(GameObject go);
        /// <summary>
        /// Invoked with this game object only after sign-up succeeds, just before the object is
        /// destroyed.
        /// </summary>
        [HideInInspector]
        public OnClickCallBack OnClick;
        public UILabel charaName;
        public GameObject charaRarity;
        public GameObject SpanePranet;
        public UISprite elementImg;
        public UISprite categroyImg;
        public UILabel categproyName;
        UILabel description;
        private GameObject pointList;
        private int currentIndex;
        [HideInInspector]
        public string currentPage;

        /// <summary>
        /// Shown to block input while the confirm dialog and the network calls run. It is also the
        /// click target that ends the tutorial, and it is hidden again when authentication or
        /// sign-up fails.
        /// </summary>
        public UISprite MaskBackgroud;
        public GameObject confirmBtn;
        public GameObject cancelBtn;
        /// <summary>
        /// Template star that SetRarity clones; the template itself stays at the first position.
        /// </summary>
        public UISprite starSprite;
        /// <summary>
        /// Init runs in Awake, so the display is filled before Start wires the buttons.
        /// </summary>
        void Awake(){
            Init();
        }
        void Start(){
            UIEventListener.Get(confirmBtn).onClick = onConfirmBtnClick;
            UIEventListener.Get(cancelBtn).onClick = onCancelBtnClick;
        }


        public void Init(){
            GameObject tb=(GameObject)Instantiate(Resources.Load("prefab/TutorialBg"));
            tb.transform.parent=this.transform;
            tb.transform.localPosition=Vector3.zero;
            tb.transform.localScale=Vector3.one;
            // The three lookups below use the same page codes and step-data indices that
            // TutorialSignUp later turns into ids, so the screen matches what is sent.
            TutorialData stepData = TutorialController.getInstance()._stepData;
            JsonData materialData = TutorialController.getInstance().getDataByPage("0050",stepData.elemental);
            this.elementImg.spriteName = materialData["icon"].ToString();
            JsonData mCharacterDataItem = TutorialController.getInstance().getDataByPage("0030",stepData.heroCharactor);
            GameObject tutorialListItemObj = (GameObject)GameObject.Instantiate(Resources.Load("prefab/TutorialListItemChara"));
            tutorialListItemObj.GetComponent<TutorialListItemChara>().SetData(mCharacterDataItem, materialData["id"].ToString());
            tutorialListItemObj.name = mCharacterDataItem["avatar"].ToString();
            tutorialListItemObj.transform.parent = this.transform;
            // Places the character card 240 units above this object's origin.
            tutorialListItemObj.transform.localPosition = new Vector3(0f, 240f, 0f);
            tutorialListItemObj.transform.localScale = Vector3.one;
            this.charaName.text = stepData.name;
            SetRarity((int)mCharacterDataItem["rarity"]);
            JsonData categoryData = TutorialController.getInstance().getDataByPage("0040",stepData.weaponCatergory);
            this.categproyName.text = categoryData["name"].ToString();
            MyDebug.Log(stepData.weaponCatergory);
            MyDebug.Log(categoryData["icon"].ToString());
            this.categroyImg.spriteName = categoryData["icon"].ToString();

        }

        /// <summary>
        /// Clones the star template for positions 2 through max_rarity_num, each 35 units further
        /// right, and blanks those above rarity. With a maximum of 5 and rarity 3, clones sit at
        /// offsets 35, 70, 105 and 140, and the clones for positions 4 and 5 get "Rarity_empty".
        /// </summary>
        public void SetRarity(int rarity)
        {
            for (int count = 2; count <= MasterData.mCharacterAwakeCommon.max_rarity_num; count++)
            {
                GameObject rarityIcon = GameObject.Instantiate(starSprite.gameObject) as GameObject;
                rarityIcon.transform.parent = charaRarity.transform;
                var pos = starSprite.transform.localPosition;
                pos.x = pos.x + 35 * (count - 1);
                rarityIcon.transform.localPosition = pos;
                if (count > rarity)
                    rarityIcon.GetComponent<UISprite>().spriteName = "Rarity_empty";
            }

        }

        private void GetAccessToken()
        {
            // The mask goes up before the request, so the screen takes no clicks while it runs.
            MaskBackgroud.gameObject.SetActive(true);
            PlayerData.playerUuid = AppSystemInfo.GetPlayerUuid();
            BELAuthLogic authLogic = gameObject.AddComponent<BELAuthLogic>();
            authLogic.needLoadingView = true;
            authLogic.playerUuid = PlayerData.playerUuid;
            authLogic.functionDel = AuthCallBack;
            authLogic.needResent = true;
            // launch is assigned last, after every other parameter.
            authLogic.launch = true;
        }

        public void AuthCallBack(bool succeed, object obj)
        {
            // The auth component is removed after each reply, so a retry through GetAccessToken
            // adds a fresh one rather than finding this one.
            BELAuthLogic authLogic = gameObject.GetComponent<BELAuthLogic>();
            if (authLogic != null)
                DestroyObject(authLogic);
            if (succeed)
            {
                //玩家创建
                TutorialSignUp ();


            }
            else
            {
                MaskBackgroud.gameObject.SetActive(false);
            }
        }


        void TutorialSignUp()
        {
            BELPlayerSignupLogic playerSignupLogic = gameObject.AddComponent<BELPlayerSignupLogic>();
            TutorialData stepData = TutorialController.getInstance()._stepData;
            // An empty name is sent as "default", and a gacha id below 1 is raised to 1, so 0
            // becomes 1.
            playerSignupLogic.name = string.IsNullOrEmpty(stepData.name)?"default":stepData.name;
            playerSignupLogic.get_gacha_id = Mathf.Max(1,stepData.gachaId);
            // Each id comes from the same page table that Init displays, indexed by the stored
            // choice. int.Parse throws if the id text is not numeric.
            playerSignupLogic.avatar_type = int.Parse(TutorialController.getInstance().getDataByPage("0030",stepData.heroCharactor)["id"].ToString());
            playerSignupLogic.sex = 1;
            playerSignupLogic.m_elemental_id = int.Parse(TutorialController.getInstance().getDataByPage("0050",stepData.elemental)["id"].ToString());
            playerSignupLogic.m_weapon_category_id = int.Parse(TutorialController.getInstance().getDataByPage("0040",stepData.weaponCatergory)["id"].ToString());
            playerSignupLogic.functionDel = TutorialSignUpCallBack;
            playerSignupLogic.needLoadingView = true;
            playerSignupLogic.usesGenericErrorPopup = false;
            playerSignupLogic.launch = true;


        }
        void TutorialSignUpCallBack(bool succeed, object obj)
        {
            // Cleared whether or not sign-up succeeded.
            PageScript.ImagesList = null;
            BELPlayerSignupLogic playerSignupLogic = gameObject.GetComponent<BELPlayerSignupLogic>();
            if (playerSignupLogic != null)
                DestroyObject(playerSignupLogic);
            if (succeed)
            {
                // Tutorial state and the login flag are reset before OnClick runs, so the listener
                // sees the finished state.
                TutorialController.getInstance().cleanStepData();
                TutorialController.Reset();
                PlayerSceneData.GetInstance().isTutorialLogin = false;
                if (OnClick != null)
                    OnClick.Invoke(gameObject);
                SceneController.GetInstance().ShowCommunicationAnimation(false);
                if (Constants.AchievementKey.ContainsKey("regist"))
                {
                    AchievementsManager.Instance().UnLock("regist");
                }
                Destroy(gameObject);
            }
            else
            {
                SceneController.GetInstance().ShowCommunicationAnimation(false);
                // On sign-up failure the mask is hidden so the player can confirm again.
                MaskBackgroud.gameObject.SetActive(false);
            }


        }

        /// <summary>
        /// Ignored until Update sets enableClik. The click disarms it again, so the mask cannot end
        /// the tutorial within the half second after the dialog opens.
        /// </summary>
        void onConfirmBtnClick(GameObject button){
            if (!enableClik)
            {
                return;
            }
            enableClik = false;
            MaskBackgroud.gameObject.SetActive(true);
            UIEventListener.Get(MaskBackgroud.gameObject).onClick = EndTutorial;
            this.dialog = TutorialController.getInstance().showMainDialg("0070",MaskBackgroud.gameObject);

        }
        private GameObject dialog;
        /// <summary>
        /// Runs from a mask click. It unbinds the handler first, so further mask clicks during
        /// authentication do nothing.
        /// </summary>
        void EndTutorial(GameObject button)
        {
            if (!enableClik)
            {
                return;
            }
            enableClik = false;
            UIEventListener.Get(MaskBackgroud.gameObject).onClick = null;
            MaskBackgroud.gameObject.SetActive(true);
            Destroy(dialog);
            GetAccessToken();
        }

        /// <summary>
        /// Cancel goes back to the "inputStart" page without checking enableClik.
        /// </summary>
        void onCancelBtnClick(GameObject button){
            TutorialController.getInstance().NextPage("inputStart", this.gameObject);
        }

        private float timeDelay=0f;
        private bool enableClik=false;
        /// <summary>
        /// While enableClik is false, this adds up frame time and re-arms clicks once more than 0.5
        /// s has passed, then resets the timer. Because enableClik starts false, clicks are ignored
        /// for the first half second and for half a second after each accepted click.
        /// </summary>
        void Update()
        {
            if (!enableClik)
            {
                this.timeDelay += Time.deltaTime;
                if (this.timeDelay > 0.5f)
                {
                    enableClik = true;
                    this.timeDelay = 0f;
                }
            }
        }
    }
}
