/*
 * Runs the in-battle tutorial as a state machine keyed on TutorialController's currentPage string:
 * each tap reads the current page code, writes the next one and changes the overlay. StepOn moves
 * between pages. Along the way it shows or hides the text panel through TutorialController,
 * toggles the background's alpha, and clones battle-panel objects under this object so they sit
 * above the overlay with a pointer. Taps on those clones are forwarded to the real BattlePanel and
 * can call StepOn again. Clicks are throttled: StepOn clears enableClick and Update sets it back
 * after half a second. hideAll destroys the panel and clones and sets isHide, which blocks
 * background taps until init clears it.
 */
using UnityEngine;
using System;
using Game.Language;
using Game.Manager;
using Game.Scene.Common;

namespace Game.Scene.Tutorial
{
    /// <summary>
    /// バトルチュートリアル
    /// </summary>
    public class TutorialBattle : MonoBehaviour
    {

        # region 定数

        # endregion

        # region フィールド
        /// <summary>
        /// Invoked when certain pages finish; most call sites set it to null right after invoking
        /// so one assignment fires once, but the default branch of StepOn invokes it without
        /// clearing.
        /// </summary>
        [UnityEngine.HideInInspector]
        public OnPageComplelteCallBack OnPageComplete = null;

        /// <summary>
        /// 実行の時の章
        /// </summary>
        private int currentStep = 0;

        /// <summary>
        /// 画面表示状態
        /// </summary>
        private bool isHide = false;

        /// <summary>
        /// Backing field for enableClick; it is written only through that property, so every write
        /// also restarts timeCount.
        /// </summary>
        private bool _enableClick = false;

        /// <summary>
        /// Holds the full-size explanation images on pages 0240, 0245 and 0430; the 0250 and 0431
        /// steps clear its sprite and hide it together with CenterBackGround.
        /// </summary>
        public UI2DSprite CenterImg;
        public GameObject CenterBackGround;

        /// <summary>
        /// Seconds accumulated by Update while clicks are disabled; compared against 0.5.
        /// </summary>
        private float timeCount = 0;

        /// <summary>
        /// Setting either value restarts the half-second timer, so disabling clicks again while
        /// already disabled extends the lockout.
        /// </summary>
        private bool enableClick
        {
            get
            {
                return _enableClick;
            }
            set
            {
                this.timeCount = 0f;
                this._enableClick = value;
            }
        }

        /// <summary>
        /// コピー先のゲームオブジェクト
        /// </summary>
        [UnityEngine.HideInInspector]
        public GameObject cloneObjet1;
        /// <summary>
        /// Second clone slot, used for the damage-rate clone or, in SelectBattlePlayerAttr, for the
        /// pointer object itself, so DestroyCloneObject removes whichever it holds.
        /// </summary>
        [UnityEngine.HideInInspector]
        public GameObject cloneObjet2;

        /// <summary>
        /// テキストpanel
        /// </summary>
        [UnityEngine.HideInInspector]
        public GameObject dialog;

        /// <summary>
        /// 選択されているプレイヤー
        /// 0：左、1：中央、2：右
        /// </summary>
        [UnityEngine.HideInInspector]
        public int selectBattlePlayerIndex = 0;

        /// <summary>
        /// touchします
        /// </summary>
        private bool BtnisDown = false;

        /// <summary>
        /// ドラッグか否か
        /// </summary>
        private bool isDrag = false;

        /// <summary>
        /// BattlePanel
        /// </summary>
        private BattlePanel battlePannel;

        /// <summary>
        /// 現在選択されたゲームオブジェクト
        /// </summary>
        private GameObject curGo;

        /// <summary>
        /// 触った時Y座標を設定する
        /// </summary>
        private Vector2 touchPos;

        /// <summary>
        /// 触った時Y座標を設定する
        /// </summary>
        private Vector2 mousePos;

        /// <summary>
        /// ドラッグの深さ
        /// </summary>
        private float delayY = 0f;

        /// <summary>
        /// 時間
        /// </summary>
        private float time = 0f;

        /// <summary>
        /// 触る時間
        /// </summary>
        private float timeDelay = 0.25f;

        /// <summary>
        ///  チュートリアル背景色
        /// </summary>
        private UISprite tutorialBackground = null;

        /// <summary>
        /// 触りません
        /// </summary>
        private bool isPress = true;

        # endregion

        /// <summary>
        /// Needs a child named "background" and a scene object named "battlePanel" with a
        /// BattlePanel component; both are looked up once and cached. The Android back button stays
        /// disabled from here until OnDestroy.
        /// </summary>
        void Start()
        {
            if(SceneController.sharedInstance != null)
            {
                SceneController.GetInstance().disableAndroidBack = true;
            }
            //初期化
            isHide = false;
            currentStep = 0;
            enableClick = true;
            tutorialBackground = transform.FindChild("background").GetComponent<UISprite>();
            // Background taps go to OnBackGroundClick; clone taps are bound separately when each
            // clone is made.
            UIEventListener.Get(transform.FindChild("background").gameObject).onClick = OnBackGroundClick;
            battlePannel = GameObject.Find("battlePanel").GetComponent<BattlePanel>();

            TutorialController.getInstance().LoadSecondAssetBundle();
        }

        /// <summary>
        /// Undoes the back-button block from Start, so it also runs when the B0545 step destroys
        /// this object.
        /// </summary>
        void OnDestroy()
        {
            if(SceneController.sharedInstance != null)
            {
                SceneController.GetInstance().disableAndroidBack = false;
            }
        }
            
        /// <summary>
        /// 画面をtouchするの時
        /// </summary>
        public void OnBackGroundClick(GameObject go)
        {
            // isHide is set only by hideAll and cleared in Start and init, so after hideAll every
            // background tap is ignored, even its sound.
            if(isHide){
                return;
            }
            // The sound plays for any tap that gets past isHide, including taps on pages the
            // switch below does not list.
            new CriAtomSourceCreator().CreateSE("SE_010001");
            // Only the listed pages advance on a background tap. Pages such as 0140 or 0180 are
            // absent, so a tap there only plays the sound; they advance through a clone's handler
            // or through init.
            switch (TutorialController.getInstance().currentPage)
            {
                case "0110":
                case "0115":
                case "0116":
                case "0120":
                case "0130":
                case "0160":
                case "0161":
                case "0170":
                case "0210":
                case "0220":
                case "0230":
                case "0240":
                case "0245":
                case "0250":
                case "0260":
                case "0420":
                case "0430":
                case "B0510":
                case "B0520":
                case "B0541":
                case "B0542":
                case "0431":
                    StepOn();
                    break;
                // On page 0191 a background tap ends the combo explanation without changing
                // currentPage: the callback runs once, the overlay goes almost transparent, and
                // clones and the panel are removed. StepOn's own 0191 case is not reached from
                // here.
                case "0191":
                    if (OnPageComplete != null)
                    {
                        OnPageComplete();
                        OnPageComplete = null;
                    }
                    ChangeBackground(false);
                    DestroyCloneObject();
                    hideAll();
                    break;
            }
        }

        /// <summary>
        /// テキスト段を表示する 
        /// </summary>
        private void showDlg()
        {
            // The panel text comes from the page code, so every StepOn case assigns the new
            // currentPage before calling showDlg; swapping those lines would show the previous
            // page's text.
            this.dialog = TutorialController.getInstance().showBattleDilg(TutorialController.getInstance().currentPage, gameObject);
        }

        /// <summary>
        /// テキスト段を隠す 
        /// </summary>
        private void hideDlg()
        {
            // The dialog field keeps pointing at the hidden panel; the next showDlg replaces it.
            TutorialController.getInstance().hideBattleDilg(dialog);
        } 

        /// <summary>
        /// 次のステップ  
        /// </summary>
        public void StepOn()
        {
            // Taps within half a second of the previous step are dropped. For example, two taps
            // 0.2 s apart advance only one page, because Update re-enables clicks only after
            // timeCount passes 0.5.
            if (!enableClick)
            {
                return;
            }
            // Cleared before the switch, so a StepOn triggered inside OnPageComplete returns at
            // once instead of skipping a second page.
            enableClick = false;
            // Most cases write the next page code and then show or hide the panel. The B05xx
            // segment starts from E0391. Any code not listed falls to default, which deactivates
            // this object.
            switch (TutorialController.getInstance().currentPage)
            {
                case "0110":
                    //ここからスタートして下さい表示する。左キャラを表示する
                    TutorialController.getInstance().currentPage = "0115";
                    showDlg();
                    break;
                case "0115":
                    if (OnPageComplete != null)
                    {
                        OnPageComplete();
                        OnPageComplete = null;
                    }
                    //コマンドの説明を表示する。
                    TutorialController.getInstance().currentPage = "0116";
                    showDlg();
                    break;
                case "0116":
                    //0116->0120
                    TutorialController.getInstance().currentPage = "0120";
                    // ShowOrderPanel deactivates the current panel, and the showDlg after it
                    // creates the one for 0120.
                    ShowOrderPanel();
                    showDlg();
                    break;
                case "0120":
                    //ソード属性を表示する
                    TutorialController.getInstance().currentPage = "0130";
                    SelectBattlePlayer(1);
                    // The clone cannot be tapped while its explanation is shown; the 0130 step
                    // re-enables the collider so the player can press it.
                    cloneObjet1.GetComponent<BoxCollider>().enabled = false;
                    showDlg();
                    break;
                case "0130":
                    // Pages where the player must act make the overlay nearly transparent with
                    // alpha 0.01, and the next explaining page restores alpha 1.
                    ChangeBackground(false);
                    TutorialController.getInstance().currentPage = "0140";
                    cloneObjet1.GetComponent<BoxCollider>().enabled = true;
                    hideDlg();
                    break;
                case "0140":
                    ChangeBackground(true);
                    //ブレイド攻撃力の説明を表示する。
                    TutorialController.getInstance().currentPage = "0160";
                    SelectBattlePlayerAttr();
                    showDlg();
                    break;
                case "0160":
                    //0160->161
                    TutorialController.getInstance().currentPage = "0161";
                    showDlg();
                    break;
                case "0161":
                    //左キャラクター詳しい説明。
                    SelectBattlePlayer(0);
                    cloneObjet1.GetComponent<BoxCollider>().enabled = false;
                    //ブレイドの説明を表示する
                    TutorialController.getInstance().currentPage = "0170";
                    showDlg();
                    break;
                case "0170":
                    ChangeBackground(false);
                    hideDlg();
                    cloneObjet1.GetComponent<BoxCollider>().enabled = true;
                    TutorialController.getInstance().currentPage = "0180";
                    break;
                case "0180":
                    ChangeBackground(true);
                    TutorialController.getInstance().currentPage = "0190";
                    // hideAll sets isHide, so background taps stop here until init resets it.
                    hideAll();
                    break;
                case "0190":
                    // Replaces the earlier clones with copies of the combo value and damage rate.
                    SelectBattleChainAndCombo();
                    TutorialController.getInstance().currentPage = "0191";
                    showDlg();//comboの文字表示した。 10192
                    break;
                case "0191":
                    ChangeBackground(false);
                    TutorialController.getInstance().currentPage = "0192";
                    hideDlg();
                    break;
                case "0192":
                    ChangeBackground(true);
                    TutorialController.getInstance().currentPage = "0210";
                    showDlg();//コマンドを選択する。 10320
                    break;
                case "0210":
                    ChangeBackground(false);
                    hideDlg();
                    // The callback runs after the panel is hidden and before the page moves to
                    // 0211.
                    if (OnPageComplete != null)
                    {
                        OnPageComplete();
                        OnPageComplete = null;
                    }
                    TutorialController.getInstance().currentPage = "0211";
                    break;
                case "0211":
                    ChangeBackground(true);
                    DestroyCloneObject();
                    //攻撃ボタンを押す。
                    TutorialController.getInstance().currentPage = "0230";
                    showDlg();
                    break;
                //チュートリアル説明   前半から始める
                case "0230":
                    //ここをタップして、チュートリアル説明をします1
                    TutorialController.getInstance().currentPage = "0240";
                    showDlg();
                    SelectBattleChain();
                    break;
                case "0240":
                    //T_S_1_DMG_M_001
                    DestroyCloneObject();
                    TutorialController.getInstance().currentPage = "0245";
                    showDlg();
                    // The image key must exist in TutorialImgDic; the 0245 step swaps in the next
                    // image without hiding this one.
                    this.ShowCenterImg("80_Tutorial_FirstHalf_0240");
                    break;
                case "0245":
                    //T_S_1_DMG_M_002
                    TutorialController.getInstance().currentPage = "0250";
                    this.ShowCenterImg("80_Tutorial_FirstHalf_0250");
                    showDlg();
                    break;
                case "0250":
                    //galdetra  center
                    this.CenterImg.sprite2D = null;
                    this.CenterImg.gameObject.SetActive(false);
                    this.CenterBackGround.SetActive(false);
                    //T_S_1_DMG_M_003
                    SelectBattlePlayer(5);
                    cloneObjet1.GetComponent<BoxCollider>().enabled = false;
                    TutorialController.getInstance().currentPage = "0260";
                    showDlg();
                    break;
                case "0260":
                    hideDlg();
                    ChangeBackground(false);
                    cloneObjet1.GetComponent<BoxCollider>().enabled = true;
                    TutorialController.getInstance().currentPage = "0270";
                    break;
                case "0270":
                    ChangeBackground(true);
                    TutorialController.getInstance().currentPage = "0510";
                    // Deactivating this object also stops Update, so clicks stay as they are until
                    // it is reactivated.
                    this.gameObject.SetActive(false);
                    break;
                // Start of the unit-skill segment: 1000 unit skill points are added before the
                // first panel is shown.
                case "E0391":
                    TutorialController.getInstance().currentPage = "B0510";
                    SkillPointManager.getInstance().addUnitSkillPoint(1000);
                    showDlg();
                    break;
                //ユニット管理スキル
                case "B0510":
                    //ここをタップして、チュートリアル説明をします。ユニット管理スキルを行いきます。
                    if (OnPageComplete != null)
                    {
                        OnPageComplete();
                        OnPageComplete = null;
                    }
                    TutorialController.getInstance().currentPage = "B0520";
                    // The player0 clone is set up for press and drag rather than click, and its
                    // collider starts disabled.
                    SelectPlayerAddUnitSkillPoint(0);
                    showDlg();
                    break;
                case "B0520":
                    //player1
                    hideDlg();
                    //下に搾り
                    TutorialController.getInstance().currentPage = "B0530";
                    // Re-enables the collider that SelectPlayerAddUnitSkillPoint disabled, so the
                    // drag can start once the panel is gone.
                    cloneObjet1.collider.enabled = true;
                    break;
                // B0530 jumps straight to B0541; no case here sets B0540.
                case "B0530":
                    //接近科
                    TutorialController.getInstance().currentPage = "B0541";
                    showDlg();
                    ChangeBackground(false);
                    break;
                case "B0540":
                    //タップにして、次の文字表示する。 11000
                    TutorialController.getInstance().currentPage = "B0541";
                    showDlg();
                    break;
                case "B0541":
                    //B0541 タップする時、文字を消す
                    TutorialController.getInstance().currentPage = "B0542";
                    showDlg();
                    break;
                case "B0542":
                    TutorialController.getInstance().currentPage = "B0543";
                    ChangeBackground(true);
                    SelectBattlePlayer(5);
                    hideDlg();
                    break;
                // Only advances the page code; the overlay and clones stay as they are.
                case "B0543":
                    //アシナ
                    TutorialController.getInstance().currentPage = "B0544";
                    break;
                case "B0544":
                    //ここに注意してください。　後
                    TutorialController.getInstance().currentPage = "B0545";
                    ChangeBackground(true);
                    SelectBattlePlayer(1);
                    break;
                case "B0545":
                    TutorialController.getInstance().currentPage = "B0546";
                    ChangeBackground(true);
                    // Destroys this whole tutorial object, which also runs OnDestroy; the code
                    // written just before is what the next owner of currentPage sees.
                    Destroy(this.gameObject);
                    break;
                case "B0546":
                    TutorialController.getInstance().currentPage = "0420";
                    SkillPointManager.TutorialAddPointToAllCharacter(1000);
                    showDlg();
                    break;
                //ソード系管理スキル
                case "0420":
                    //ソード系管理スキルを使います。
                    if (OnPageComplete != null)
                    {
                        OnPageComplete();
                        OnPageComplete = null;
                    }
                    TutorialController.getInstance().currentPage = "0430";
                    showDlg();
                    break;
                case "0430":
                    //キリト1つだけを加える
                    //選択します　表示する
                    TutorialController.getInstance().currentPage = "0431";
                    showDlg();
                    // The image stays up until the 0431 step clears it.
                    this.ShowCenterImg("80_Tutorial_FirstHalf_0552");
                    break;
                case "0431":
                    this.CenterImg.sprite2D = null;
                    this.CenterImg.gameObject.SetActive(false);
                    this.CenterBackGround.SetActive(false);
                    //キリト　左からソード　2番目を選択する。
                    SelectPlayerAddSwordSkillPoint(1);
                    hideDlg();
                    ChangeBackground(false);
                    TutorialController.getInstance().currentPage = "0440";
                    cloneObjet1.GetComponent<BoxCollider>().enabled = true;
                    break;
                case "0440":
                    ChangeBackground(true);
                    this.gameObject.SetActive(false);
                    TutorialController.getInstance().currentPage = "0511";
                    break;
                // Unlisted codes invoke the callback without clearing it, then deactivate this
                // object.
                default:
                    if (OnPageComplete != null)
                    {
                        OnPageComplete();
                    }
                    this.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// 背景色を表示／隠す
        /// </summary>
        private void ChangeBackground(bool IsShow)
        {
            // Full alpha while text explains something; 0.01 leaves the background barely visible
            // while the player works with the clones.
            if (IsShow)
            {
                tutorialBackground.alpha = 1f;
            }
            else
            {
                tutorialBackground.alpha = 0.01f;
            }
        }

        /// <summary>
        /// クローンオブジェクトを破棄する
        /// </summary>
        private void DestroyCloneObject()
        {
            // The fields are not reset after Destroy. Once destruction completes, Unity's
            // overloaded equality makes them compare equal to null, so later calls skip them.
            if (cloneObjet1 != null)
            {
                Destroy(cloneObjet1);
            }
            if (cloneObjet2 != null)
            {
                Destroy(cloneObjet2);
            }
        }

        /// <summary>
        /// チェーン選択
        /// </summary>
        private void SelectBattleChain()
        {
            // Copies the combo-value object that is a sibling of this tutorial object.
            Transform trans = transform.parent.FindChild("battleComboValue");
            if (trans != null)
            {
                // The clone is first put under the original's parent so the copied local scale and
                // position put it at the same spot. Reparenting to this object keeps that world
                // placement, so the clone lands exactly over the original.
                cloneObjet1 = (GameObject)Instantiate(trans.gameObject);
                cloneObjet1.name = string.Format("battleComboValueClone");
                cloneObjet1.transform.parent = trans.transform.parent;
                cloneObjet1.transform.localScale = trans.transform.localScale;
                cloneObjet1.transform.localPosition = trans.transform.localPosition;
                cloneObjet1.transform.parent = transform;
                // NGUI draws panels with higher depth over lower ones, so the clone gets the fixed
                // depth 205.
                cloneObjet1.GetComponent<UIPanel>().depth = 205;
                // The pointer sits 90 units above the clone and points down at it.
                TutorialController.addPointerBattle(new Vector3(0, 90f), TutorialDirection.Down, cloneObjet1);
            }
        }

        /// <summary>
        /// チェーンとコンボを選択
        /// </summary>
        private void SelectBattleChainAndCombo()
        {
            // Both clone slots are emptied first because this method fills both.
            this.DestroyCloneObject();
            Transform tf = this.transform.parent.FindChild("battleComboValue");
            if (tf != null)
            {
                cloneObjet1 = (GameObject)Instantiate(tf.gameObject);
                cloneObjet1.name = string.Format("battleComboValueClone");
                cloneObjet1.transform.parent = tf.transform.parent;
                cloneObjet1.transform.localScale = tf.transform.localScale;
                cloneObjet1.transform.localPosition = tf.transform.localPosition;
                cloneObjet1.transform.parent = transform;
                cloneObjet1.GetComponent<UIPanel>().depth = 205;
            }
            UnityEngine.Transform tr = this.transform.parent.FindChild("battleDamageRate");
            if (tr != null)
            {
                cloneObjet2 = (GameObject)Instantiate(tr.gameObject);
                cloneObjet2.name = string.Format("battleDamageRateClone");
                cloneObjet2.transform.parent = tr.transform.parent;
                cloneObjet2.transform.localScale = tr.transform.localScale;
                cloneObjet2.transform.localPosition = tr.transform.localPosition;
                cloneObjet2.transform.parent = transform;
                // The pointer targets the damage-rate clone from 140 right and 60 up.
                TutorialController.addPointerBattle(new Vector3(140, 60f), TutorialDirection.Down, cloneObjet2);
                // Only the clone and its Label child get layer 11; other children keep the layer
                // copied from the original.
                cloneObjet2.layer = 11;
                cloneObjet2.transform.FindChild("Label").gameObject.layer = 11;
            }
        }

        /// <summary>
        /// プレイヤー攻撃力を選択
        /// 左
        /// </summary>
        public void SelectBattlePlayerAttr()
        {
            this.DestroyCloneObject();
            // Clones the attribute icon of player0 inside the battle panel.
            GameObject go = transform.parent.FindChild(string.Format("battlePanel/playerPanel/player0/attribute")).gameObject;
            if (go != null)
            {
                cloneObjet1 = (GameObject)Instantiate(go);
                cloneObjet1.name = string.Format("player1AttrClone");
                cloneObjet1.transform.parent = go.transform.parent;
                cloneObjet1.transform.localScale = go.transform.localScale;
                cloneObjet1.transform.localPosition = go.transform.localPosition;
                cloneObjet1.transform.parent = transform;
                // The pointer is parented to this object and stored in cloneObjet2, so the next
                // DestroyCloneObject removes it together with the icon clone.
                cloneObjet2 = TutorialController.addPointerBattle(cloneObjet1.transform.localPosition + new Vector3(0, 60f), TutorialDirection.Down, gameObject);

            }
        }

        /// <summary>
        /// プレイヤー選択
        /// </summary>
        /// <param name="index">Index.</param> 0<= index <= 2
        public void SelectBattlePlayer(int index)
        {
            // Stored before cloning because OnBattlePlalyerPressAttack uses it to pick the real
            // player from playersArray. Callers here pass 0, 1 and 5.
            this.selectBattlePlayerIndex = index;
            DestroyCloneObject();
            GameObject go = transform.parent.FindChild(string.Format("battlePanel/playerPanel/player{0}", index)).gameObject;
            if (go == null)
            {
                Dispose();
            }
            cloneObjet1 = (GameObject)Instantiate(go);
            cloneObjet1.name = string.Format("player{0}Clone", index);
            cloneObjet1.transform.parent = go.transform.parent;
            cloneObjet1.transform.localScale = go.transform.localScale;
            cloneObjet1.transform.localPosition = go.transform.localPosition;
            cloneObjet1.transform.parent = transform;
            TutorialController.addPointerBattle(new Vector3(0, 110f), TutorialDirection.Down, cloneObjet1);
            // Collider and click handler are set here; several StepOn cases then disable the
            // collider right away and re-enable it on a later page.
            cloneObjet1.GetComponent<BoxCollider>().enabled = true;
            UIEventListener.Get(cloneObjet1).onClick = OnBattlePlalyerPressAttack;
        }

        /// <summary>
        /// 戦闘プレイヤー攻撃する
        /// </summary>
        /// <param name="button">Button.</param>
        public void OnBattlePlalyerPressAttack(GameObject button)
        {
            // Forwards the tap to the real BattlePanel as if the original player button were
            // pressed, then removes the overlay clones and panel.
            GameObject battlePanel = transform.parent.FindChild("battlePanel").gameObject;
            BattlePanel bp = battlePanel.GetComponent<BattlePanel>();
            bp.PlayerOnClickHandler(bp.playersArray[selectBattlePlayerIndex]);
            hideAll();
            this.ChangeBackground(false);
            // Index 1 (pages 0130 and B0544) waits for another trigger; any other index moves on
            // at once.
            if (selectBattlePlayerIndex != 1)
            {
                // Forced true so the half-second lockout left by the previous StepOn does not
                // swallow this step.
                this.enableClick = true;
                this.StepOn();
            }
        }

        /// <summary>
        /// Besides removing the panel and clones, blocks background taps until init.
        /// </summary>
        private void hideAll()
        {
            Dispose();
            isHide = true;
        }

        /// <summary>
        /// オーダー画面を表示する
        /// </summary>
        public void ShowOrderPanel()
        {
            // Clones the order-ball panel with the same reparenting as SelectBattleChain and
            // points at it from 180 left and 80 up.
            DestroyCloneObject();
            GameObject go = transform.parent.FindChild("battleOrderBallPanel").gameObject;
            if (go == null)
            {
                Dispose();
            }
            cloneObjet1 = (GameObject)Instantiate(go);
            cloneObjet1.name = "battleOrderBallPanelClone";
            cloneObjet1.transform.parent = go.transform.parent;
            cloneObjet1.transform.localScale = go.transform.localScale;
            cloneObjet1.transform.localPosition = go.transform.localPosition;
            cloneObjet1.transform.parent = transform;
            cloneObjet1.GetComponent<UIPanel>().depth = 205;
            TutorialController.addPointerBattle(new Vector3(-180, 80f), TutorialDirection.Down, cloneObjet1);
            // Needs dialog to be set; on page 0116 it holds the panel from the previous showDlg,
            // and showDlg replaces it right after.
            dialog.SetActive(false);
        }

        /// <summary>
        /// プレイヤー本部ボタンを選択
        /// </summary>
        /// <param name="index">Index.</param> 0<= index <= 2
        private void SelectPlayerAddUnitSkillPoint(int index)
        {
            // Index 5 is remapped to the last entry of playersList after the path lookup. With
            // three players, for example, selectBattlePlayerIndex becomes 2 while the path and
            // clone name still use 5.
            this.selectBattlePlayerIndex = index;
            DestroyCloneObject();
            GameObject go = transform.parent.FindChild(string.Format("battlePanel/playerPanel/player{0}", index)).gameObject;
            if (this.selectBattlePlayerIndex == 5)
            {
                selectBattlePlayerIndex = battlePannel.playersList.Count - 1;
            }
            if (go == null)
            {
                Dispose();
            }
            cloneObjet1 = (GameObject)Instantiate(go);
            cloneObjet1.name = string.Format("player{0}Clone", index);
            cloneObjet1.transform.parent = go.transform.parent;
            cloneObjet1.transform.localScale = go.transform.localScale;
            cloneObjet1.transform.localPosition = go.transform.localPosition;
            cloneObjet1.transform.parent = transform;
            // A drag pointer is attached, and the returned object is then rotated and moved to y
            // -45 on the clone.
            GameObject ent = TutorialController.addPointerBattleDrag(new Vector3(0, 45f), cloneObjet1);
            ent.transform.localRotation = new Quaternion(0f, 0f, 180f, 0); 
            ent.transform.localPosition = new Vector3 (0,-45f);
            // Disabled until page B0520 enables it, so the drag cannot start while the panel is
            // up.
            cloneObjet1.GetComponent<BoxCollider>().enabled = false;
            Transform tf = cloneObjet1.transform.FindChild("swordSkillLight");
            if (tf != null)
            {
                tf.gameObject.SetActive(false);
            }
            // Press and drag are handled here instead of a click; release runs the unit-skill
            // check.
            UIEventListener.Get(cloneObjet1).onPress = PlayerOnPressUnitHandler;
            UIEventListener.Get(cloneObjet1).onDrag = PlayerOnDragHandler;

        }

        /// <summary>
        /// tutorialスキルボタンプレスハンドラ
        /// </summary>
        /// <param name='go'>
        /// Go.
        /// </param>
        /// <param name='_isPress'>
        /// _fis press.
        /// </param>
        private void PlayerOnPressUnitHandler(GameObject go, bool _isPress)
        {
            // On press, records the start position; on release, passes the vertical movement to
            // BattlePanel. For example, a press at y 300 released at y 210 gives delayY = -(300 -
            // 210) / 3 = -30. The field time is only ever reset to 0 here, so the first branch
            // below is taken whenever no drag happened.
            curGo = this.battlePannel.playersList[this.selectBattlePlayerIndex];
            isPress = _isPress;
            if (isPress == true)
            {
                this.showButtonEffect (go, true);
                // Touch is read when present; the mouse position is taken only on the frame its
                // button went down.
                if ((Input.touchCount > 0))
                {
                    touchPos = Input.GetTouch(0).position;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    mousePos = Input.mousePosition;
                }
            }
            else
            {
                this.showButtonEffect (go, false);
                if ((Input.touchCount > 0))
                {
                    this.battlePannel.delayY = -(touchPos.y - Input.GetTouch(0).position.y) / 3;
                }
                else
                {
                    this.battlePannel.delayY = -(mousePos.y - Input.mousePosition.y) / 3;
                }
                MyDebug.Log("delay" + delayY.ToString());
                if (time < timeDelay && !isDrag)
                {
                    this.battlePannel.ShowSkillPreviewIcon(go, BattleEnabledSkillType.Default);
                }
                else if (battlePannel.TutorialCheckUnitSkill(curGo))
                {
                    hideAll();
                }
                // curGo was set from playersList at the start, so this runs whenever that entry is
                // non-null, including after the tap branch above.
                if (curGo != null)
                {
                    this.battlePannel.ShowSkillPreviewIcon(go, BattleEnabledSkillType.Default);
                    curGo = null;
                }
                // Reset so the next press starts fresh.
                time = 0;
                isDrag = false;
            }
        }

        /// <summary>
        /// プレイヤー本部ボタンを選択
        /// </summary>
        /// <param name="index">Index.</param> 0<= index <= 2
        private void SelectPlayerAddSwordSkillPoint(int index)
        {
            // Same setup as SelectPlayerAddUnitSkillPoint, but the pointer is left in place and
            // release runs the sword-skill check.
            this.selectBattlePlayerIndex = index;
            DestroyCloneObject();
            GameObject go = transform.parent.FindChild(string.Format("battlePanel/playerPanel/player{0}", index)).gameObject;
            if (this.selectBattlePlayerIndex == 5)
            {
                selectBattlePlayerIndex = battlePannel.playersList.Count - 1;
            }
            if (go == null)
            {
                Dispose();
            }
            cloneObjet1 = (GameObject)Instantiate(go);
            cloneObjet1.name = string.Format("player{0}Clone", index);
            cloneObjet1.transform.parent = go.transform.parent;
            cloneObjet1.transform.localScale = go.transform.localScale;
            cloneObjet1.transform.localPosition = go.transform.localPosition;
            cloneObjet1.transform.parent = transform;
            TutorialController.addPointerBattleDrag(new Vector3(0, 45f), cloneObjet1);
            cloneObjet1.GetComponent<BoxCollider>().enabled = false;
            Transform tf = cloneObjet1.transform.FindChild("swordSkillLight");
            if (tf != null)
            {
                tf.gameObject.SetActive(false);
            }
            UIEventListener.Get(cloneObjet1).onPress = PlayerOnPressHandler;
            UIEventListener.Get(cloneObjet1).onDrag = PlayerOnDragHandler;

        }

        /// <summary>
        /// tutorialスキルボタンプレスハンドラ
        /// </summary>
        /// <param name='go'>
        /// Go.
        /// </param>
        /// <param name='_isPress'>
        /// _fis press.
        /// </param>
        private void PlayerOnPressHandler(GameObject go, bool _isPress)
        {
            // Mirrors PlayerOnPressUnitHandler; the only difference is TutorialCheckSwordSkill in
            // place of the unit-skill check.
            curGo = this.battlePannel.playersList[this.selectBattlePlayerIndex];
            isPress = _isPress;
            if (isPress == true)
            {
                this.showButtonEffect (go, true);
                if ((Input.touchCount > 0))
                {
                    touchPos = Input.GetTouch(0).position;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    mousePos = Input.mousePosition;
                }
            }
            else
            {
                this.showButtonEffect (go, false);
                if ((Input.touchCount > 0))
                {
                    this.battlePannel.delayY = -(touchPos.y - Input.GetTouch(0).position.y) / 3;
                }
                else
                {
                    this.battlePannel.delayY = -(mousePos.y - Input.mousePosition.y) / 3;
                }
                MyDebug.Log("delay" + delayY.ToString());
                if (time < timeDelay && !isDrag)
                {
                    this.battlePannel.ShowSkillPreviewIcon(go, BattleEnabledSkillType.Default);
                }
                else if (battlePannel.TutorialCheckSwordSkill(curGo))
                {
                    hideAll();
                }
                if (curGo != null)
                {
                    this.battlePannel.ShowSkillPreviewIcon(go, BattleEnabledSkillType.Default);
                    curGo = null;
                }
                time = 0;
                isDrag = false;
            }
        }

        /// <summary>
        /// Pressed look: shadow black at alpha 120/255 (about 0.47), labels, image and attribute
        /// gray, HP bar background gray and foreground at half alpha. Unpressed restores white, a
        /// fully transparent shadow and full alpha. It needs the named children to exist.
        /// </summary>
        private void SetBattlePanelPlayerButtonSelected(GameObject go,bool selected)
        {
            if (selected)
            {
                go.transform.FindChild("shadow").GetComponent<UISprite>().color = new Color (0f, 0f, 0f, 120f/255f);
                go.transform.FindChild("hpLabel").GetComponent<UILabel>().color = Color.gray;
                go.transform.FindChild("playerImage").GetComponent<UI2DSprite>().color = Color.gray;
                go.transform.FindChild("attribute").GetComponent<UISprite>().color = Color.gray;
                go.transform.FindChild("nameLabel").GetComponent<UILabel>().color = Color.gray;
                
                GameObject goBar = go.transform.FindChild("hpBar").gameObject;
                goBar.transform.FindChild("Background").GetComponent<UISprite>().color = Color.gray;
                goBar.transform.FindChild("Foreground").GetComponent<UISprite>().alpha = 0.5f;
            }
            else
            {
                go.transform.FindChild("shadow").GetComponent<UISprite>().color = new Color (0f, 0f, 0f, 0f);
                go.transform.FindChild("nameLabel").GetComponent<UILabel>().color = Color.white;
                go.transform.FindChild("hpLabel").GetComponent<UILabel>().color = Color.white;
                go.transform.FindChild("playerImage").GetComponent<UI2DSprite>().color = Color.white;
                go.transform.FindChild("attribute").GetComponent<UISprite>().color = Color.white;
                
                GameObject goBar = go.transform.FindChild("hpBar").gameObject;
                goBar.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
                goBar.transform.FindChild("Foreground").GetComponent<UISprite>().alpha = 1f;
                
            }
        }
        
        /// <summary>
        /// Skipped for players that are selected or dead. A press moves the button down 5 units and
        /// a release moves it back up, so both must pass this check for the offset to cancel.
        /// </summary>
        private void showButtonEffect(GameObject go, bool press)
        {
            if (go.GetComponent<BattlePanelPlayer>().isSelected || go.GetComponent<BattlePanelPlayer>().hasDead)
            {
                return;
            }
            if (press)
            {
                SetBattlePanelPlayerButtonSelected(go,true);
                go.transform.localPosition -= new UnityEngine.Vector3(0f, 5f, 0f);
            }
            else
            {
                SetBattlePanelPlayerButtonSelected(go,false);
                go.transform.localPosition += new UnityEngine.Vector3(0f, 5f, 0f);
            }
        }

        /// <summary>
        /// Only counts as a drag while pressed; the release handler reads and resets the flag.
        /// </summary>
        public void PlayerOnDragHandler(GameObject go, Vector2 delta)
        {
            if (isPress)
            {
                this.isDrag = true;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void init()
        {
            // Restores the panel's alpha, clears the click lockout and the hide flag, and removes
            // the old panel. It then advances one page with StepOn, which is not blocked because
            // enableClick was just set.
            GetComponent<UIPanel>().alpha = 1f;
            enableClick = true;
            isHide = false;
            hideDlg();
            StepOn();
        }

        /// <summary>
        /// 終わり
        /// </summary>
        private void Dispose()
        {
            // The dialog field is not cleared after Destroy, so hideDlg may later receive the
            // destroyed panel.
            if (dialog != null)
            {
                Destroy(dialog);
            }
            DestroyCloneObject();
        }

        /// <summary>
        /// Lockout timer for StepOn. At 60 fps, clicks come back on about the 31st frame, the first
        /// where the sum exceeds 0.5 s; the enableClick setter resets timeCount again.
        /// </summary>
        void Update()
        {
            if (!enableClick)
            {
                timeCount += Time.deltaTime;
                if (timeCount > 0.5f)
                {
                    timeCount = 0;
                    enableClick = true;
                }
            }
        }

        /// <summary>
        /// 解説画像を表示する
        /// </summary>
        /// <param name="imgName"></param>
        private void ShowCenterImg(string imgName)
        {
            // Builds a sprite over the whole texture with a centered pivot. It is then shown at a
            // fixed 610 by 695 whatever the texture size, together with its backdrop.
            Texture2D t = TutorialController.getInstance().TutorialImgDic[imgName] as Texture2D;
            this.CenterImg.sprite2D = UnityEngine.Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            this.CenterImg.width = 610;
            this.CenterImg.height = 695;
            this.CenterImg.gameObject.SetActive(true);
            this.CenterBackGround.SetActive(true);
        }

        /// <summary>
        /// Signature for OnPageComplete: no arguments and no result.
        /// </summary>
        public delegate void OnPageComplelteCallBack();
    }
}
