/*
 * Shows the outcome of a character enhancement. Another screen calls SetResultCharacter with the
 * character before and after, the success grade and a portrait texture. That call fills the before
 * and after labels, picks the success texts, plays a jingle and a voice, and resets every animated
 * element to its start state. When the scene controller reports that this object has finished
 * moving in, the continue button fades in and starts a chain: the header slides in and the success
 * texts pop in one after another, while the lower panel fades and slides up and Update drains the
 * experience bar frame by frame. On a level-up the success panel is swapped for a looping level-up
 * text bounce, and pressing continue (after an optional cost-up popup) pops this screen and hands
 * the result character back to the enhance screens.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Game.Scene.Common;
using Game.BusinessEntities;
using Game.Language;

namespace Game.Scene.Unit
{
    public class CharacterEnhanceResult : MoveAble
    {
        // Use this for initialization
        void Start ()
        {
            // Header and footer stay hidden while this screen is up; UnitEnhanceContinue shows
            // them again.
            SceneController.GetInstance ().HideHeaderAndFooter (true);
            // Continue presses go to UnitEnhanceContinue, which CostUpContinue also reuses after
            // the cost-up popup is closed.
            UIEventListener.Get(continueBtn).onClick = UnitEnhanceContinue;
            AddMoveEventHandler();
        }

        #region ITouchable Members

        public void AddMoveEventHandler ()
        {
            // The controller raises these events for every view that moves, so both handlers
            // compare the passed GameObject with this one and ignore the rest.
            SceneController.GetInstance ().onMoveInStart += new SceneController.OnMoveInStart (onViewMoveInStart);
            SceneController.GetInstance ().onMoveInComplete += new SceneController.OnMoveInComplete (OnViewMoveInComplete);
        }

        public void RemoveMoveEventHandler ()
        {
            // Returns early when no shared controller exists, as can happen during teardown, so
            // OnDestroy does not go through GetInstance.
            if (SceneController.sharedInstance == null)
                return;

            // A freshly created delegate still removes the earlier subscription, because delegates
            // compare equal by target and method.
            SceneController.GetInstance ().onMoveInStart -= new SceneController.OnMoveInStart (onViewMoveInStart);
            SceneController.GetInstance ().onMoveInComplete -= new SceneController.OnMoveInComplete (OnViewMoveInComplete);
        }

        public void onViewMoveInStart (GameObject go)
        {
            if (go != this.gameObject) {
                return;
            }

            // Switches the shared background to the hero character image as soon as this view
            // starts moving in.
            SceneController.GetInstance ().SetMainBackgroundImageType (MainBackGroundImageType.HeroCharacterBg, false, 0);
        }

        public void OnViewMoveInComplete (GameObject go)
        {
            if (go != this.gameObject) {
                return;
            }

            // Starts the whole result animation chain, so nothing animates before the move-in has
            // finished.
            StartNextButtonAnimation ();
        }

        #endregion

        #region UI Object
        public UILabel unitName;
        public UILabel unitLackTitle;
        public UILabel unitLackExp;
        public UISlider unitExpBar;
        public UILabel unitLv;
        public UILabel unitLvAfter;
        public UILabel unitInt;
        public UILabel unitIntAfter;
        public UILabel unitHp;
        public UILabel unitHpAfter;
        public UILabel unitMen;
        public UILabel unitMenAfter;
        public UILabel unitVit;
        public UILabel unitVitAfter;
        public UILabel unitStr;
        public UILabel unitStrAfter;
        public GameObject continueBtn;
        public UI2DSprite lightImage;
        public UI2DSprite characterImage;
        public UnitEnhanceType enhanceType;

        public GameObject successPanel;
        public GameObject levelUpPanel;
        public GameObject topBg;
        public UISprite underBg;
        public GameObject underContent;
        public UISprite changedContent;

        /// <summary>
        /// Sub-text labels that SuccessTextAnimation reveals in list order; SetResultCharacter
        /// rebuilds the list for each success grade, and it stays empty for an unknown grade.
        /// </summary>
        List<GameObject> successSubTexts;

        #endregion

        #region Private Variables
        private BEPlayerCharacterInfo originalCharacter;
        private BEPlayerCharacterInfo resultCharacter;

        private UnitEnhanceSuccessType successType;

        private bool isLevelUp;
        /// <summary>
        /// Next entry of successSubTexts to reveal; it only grows, so the reveal runs once per
        /// screen.
        /// </summary>
        private int successTextIndex;
        /// <summary>
        /// Counts level-up texts that have finished jumping up; it goes back to zero when it
        /// reaches the child count, so the bounce can start over.
        /// </summary>
        private int levelUpTextIndex;

        /// <summary>
        /// Set by UnderContentMoveAnimation; while it is true, Update moves the experience bar one
        /// step per frame.
        /// </summary>
        private bool expAnimationShow;

        /// <summary>
        /// True only for non-NPC characters whose cost rose; the first continue press clears it, so
        /// the popup shows once.
        /// </summary>
        private bool isCostUp;
        private string heroName;

        private Texture largeTexture;
        #endregion

        #region Exp Animation Variable

        /// <summary>
        /// Levels already drained by the experience animation; Update compares it with the level
        /// difference to choose its branch.
        /// </summary>
        private int levelUpCount;
        private int expIncrease;
        /// <summary>
        /// Remaining experience shown in unitLackExp while animating; it counts down toward the
        /// result character's remaining experience.
        /// </summary>
        private int originalExpValue;

        #endregion

        #region Animation Variable

        /// <summary>
        /// Distance in local units that each level-up text jumps up and then falls back.
        /// </summary>
        private float levelUpJumpHight = 20;

        #endregion

        #region Animation

        private void InitAllChildForAnimation()
        { 
            // Every element starts hidden, offset or enlarged so that later tweens can bring it to
            // its final state: the header sits 640 to the side, the light at 10x, and each sub
            // text at 3x and transparent.
            continueBtn.GetComponent<UISprite>().alpha = 0;

            topBg.transform.localPosition = new Vector3(640, 414.5f, 0);
            underBg.alpha = 0;
            underContent.SetActive(false);
            changedContent.alpha = 0;
            characterImage.gameObject.SetActive(false);
            lightImage.transform.localScale = new Vector3(10, 10, 1);
            lightImage.gameObject.SetActive(false);

            foreach (GameObject go in successSubTexts)
            {
                go.transform.localScale = new Vector3(3, 3, 0);
                go.GetComponent<UILabel>().alpha = 0;
            }
        }

        private void StartNextButtonAnimation()
        { 
            HOTween.To (continueBtn.GetComponent<UISprite>(), 0.5f, new TweenParms ()
                    .Prop ("alpha", 1f)
                    .OnComplete (NextButtonAnimationCompleted));

        }

        private void NextButtonAnimationCompleted()
        {
            // The two delayed tweens run in parallel and fork the chain: the lower panel's fade
            // leads to the content slide and the experience countdown, and the header's slide
            // leads to the success texts.
            HOTween.To(underBg, 0.5f, new TweenParms ()
                    .Prop ("alpha", 1f)
                    .Delay (0.5f)
                    .OnComplete (UnderContentMoveAnimation));

            HOTween.To(topBg.transform, 0.5f, new TweenParms ()
                    .Prop ("localPosition", new Vector3 (0, 414.5f, 0))
                    .Delay(0.5f)
                    .OnComplete (SuccessTextAnimation));

            // The light shrinks from 10x to 2x in 0.25 s while the portrait shrinks from 5x to
            // normal size in 0.5 s; both start at once with no delay.
            lightImage.gameObject.SetActive(true);
            characterImage.transform.localScale = new Vector3(5, 5, 1);

            HOTween.To(lightImage.transform, 0.25f, new TweenParms ()
                    .Prop ("localScale", new Vector3 (2, 2, 1)));

            characterImage.gameObject.SetActive(true);
            HOTween.To(characterImage.transform, 0.5f, new TweenParms ()
                    .Prop ("localScale", Vector3.one));
        }

        private void SuccessTextAnimation()
        { 
            // Once all texts are shown, a level-up waits 2 seconds and then starts the level-up
            // bounce; otherwise the chain ends here.
            if (successTextIndex >= successSubTexts.Count)
            {
                if (isLevelUp)
                    Invoke("LevelUpTextAnimation", 2f);
                return;
            }
            GameObject text = successSubTexts[successTextIndex];
            // The index moves on before the tween starts, so the completion callback picks the
            // next text; with three texts the method re-enters three times and stops on the fourth
            // call.
            successTextIndex += 1;

            HOTween.To(text.transform, 0.5f, new TweenParms()
                    .Prop ("localScale", Vector3.one)
                    .OnComplete(SuccessTextAnimation));

            // The alpha tween runs alongside the scale tween for the same 0.5 s, so each text
            // shrinks from 3x and fades in at the same time.
            HOTween.To(text.GetComponent<UILabel>(), 0.5f, new TweenParms()
                    .Prop ("alpha", 1f));
        }

        private void LevelUpTextAnimation()
        { 
            // Replaces the success texts with the level-up texts; it runs again at each new bounce
            // cycle, when the panels are already swapped.
            successPanel.SetActive(false);
            levelUpPanel.SetActive(true);

            float delayTime = 0.2f;
            // Children are taken from last to first, and each jump waits a further 0.2 s: with
            // three children the last jumps at 2.0 s, the middle at 2.2 s and the first at 2.4 s,
            // which gives a wave.
            for (int i = 0; i < levelUpPanel.transform.childCount; i++)
            {
                GameObject text = levelUpPanel.transform.GetChild(levelUpPanel.transform.childCount - i  - 1).gameObject;
                // The text GameObject travels as the completion parameter, so
                // LevelUpTextBackAnimation knows which text to drop back down.
                HOTween.To(text.transform, 0.2f, new TweenParms()
                        .Prop ("localPosition", new Vector3 (text.transform.localPosition.x, text.transform.localPosition.y + levelUpJumpHight, 0))
                        .Delay(2 + (delayTime * i))
                        .OnComplete(LevelUpTextBackAnimation, text));
            }
        }

        private void LevelUpTextBackAnimation(TweenEvent e)
        {
            // HOTween hands OnComplete parameters over as an object array; its first entry is the
            // text passed in LevelUpTextAnimation.
            GameObject text = (e.parms as object[])[0] as GameObject;
            levelUpTextIndex += 1;
            // The last text to reach the top triggers the restart: its fall completes into
            // LevelUpTextAnimation, which schedules the wave again, so the bounce repeats for as
            // long as the screen exists.
            if (levelUpTextIndex == levelUpPanel.transform.childCount)
            {
                levelUpTextIndex = 0;
                HOTween.To(text.transform, 0.2f, new TweenParms()
                        .Prop ("localPosition", new Vector3 (text.transform.localPosition.x, text.transform.localPosition.y - levelUpJumpHight, 0))
                        .OnComplete(LevelUpTextAnimation));
            }
            else
            {
                HOTween.To(text.transform, 0.2f, new TweenParms()
                        .Prop ("localPosition", new Vector3 (text.transform.localPosition.x, text.transform.localPosition.y - levelUpJumpHight, 0)));
            }
        }

        private void UnderContentMoveAnimation()
        {
            // The experience countdown in Update begins as the content starts to slide, not after
            // it arrives.
            expAnimationShow = true;
            underContent.SetActive(true);
            HOTween.To(underContent.transform, 0.5f, new TweenParms ()
                    .Prop ("localPosition", new Vector3(0, 2.5f, 0))
                    .Delay(0.5f)
                    .OnComplete(ChangedContentFadeAnimation));
        }

        private void ChangedContentFadeAnimation()
        {
            // Fades in the changed-stats panel 0.5 s after the lower content is in place, which
            // ends this branch of the chain.
            HOTween.To(changedContent, 0.5f, new TweenParms()
                    .Prop ("alpha", 1)
                    .Delay(0.5f));
        }

        #endregion

        #region Private Method
        void OnDestroy ()
        {
            RemoveMoveEventHandler ();
            // The portrait texture passed to SetResultCharacter is unloaded here, so this screen
            // owns it once it is handed over.
            Resources.UnloadAsset (largeTexture);
            largeTexture = null;
        }

        /// <summary>
        /// Must be called before the move-in completes, because it builds successSubTexts and
        /// resets the elements that the animation chain and Update read.
        /// </summary>
        public void SetResultCharacter (BEPlayerCharacterInfo oc, BEPlayerCharacterInfo rc, UnitEnhanceSuccessType type, Texture texture)
        {
            originalCharacter = oc;
            resultCharacter = rc;
            successType = type;
            largeTexture = texture;

            // Computed first because SetCharacterNameAndStatus reads isLevelUp; NPCs never raise
            // the cost-up popup.
            isLevelUp = (originalCharacter.currentLv < resultCharacter.currentLv);
            isCostUp = !oc.isNPC && (originalCharacter.cost < resultCharacter.cost);
            heroName = resultCharacter.getHeadNameAndShortName();

            Color levelUpColor = new Color(223.0f / 255, 190.0f / 255, 16.0f / 255);
            Color statusUpColor = Color.red;

            SetCharacterNameAndStatus();
            // Reads largeTexture, so the texture must be assigned before this call.
            SetCharacterImage();

            // The list is reused on a repeat call, so stale sub texts from an earlier grade are
            // dropped.
            if (successSubTexts == null)
                successSubTexts = new List<GameObject>();
            else
                successSubTexts.Clear();
            switch (successType)
            {
                case UnitEnhanceSuccessType.NormalSuccess:
                    // A normal success hides the first sub text and moves the other two into its
                    // place, so only two texts animate.
                    new CriAtomSourceCreator ().CreateJINGLE ("JIN_CHARA_PRACTICE_SUCCESS1", false, true);
                    successPanel.transform.FindChild("subSuccess1").gameObject.SetActive(false);
                    successPanel.transform.FindChild("subSuccess2").localPosition = new Vector3(-98, 0, 0);
                    successPanel.transform.FindChild("subSuccess3").localPosition = new Vector3(0, 0, 0);
                    successSubTexts.Add(successPanel.transform.FindChild("subSuccess2").gameObject);
                    successSubTexts.Add(successPanel.transform.FindChild("subSuccess3").gameObject);
                    break;
                case UnitEnhanceSuccessType.BigSuccess:
                    new CriAtomSourceCreator ().CreateJINGLE ("JIN_CHARA_PRACTICE_SUCCESS2", false, true);
                    // Bigger grades show the first sub text with a grade title and animate all
                    // three in order.
                    successPanel.transform.FindChild("subSuccess1").gameObject.SetActive(true);
                    successPanel.transform.FindChild("subSuccess1").GetComponent<UILabel>().text = LanguageJP.EquipmentBigSucceed_Title;
                    successSubTexts.Add(successPanel.transform.FindChild("subSuccess1").gameObject);
                    successSubTexts.Add(successPanel.transform.FindChild("subSuccess2").gameObject);
                    successSubTexts.Add(successPanel.transform.FindChild("subSuccess3").gameObject);
                    break;
                case UnitEnhanceSuccessType.SuperSuccess:
                    new CriAtomSourceCreator ().CreateJINGLE ("JIN_CHARA_PRACTICE_SUCCESS3", false, true);
                    successPanel.transform.FindChild("subSuccess1").gameObject.SetActive(true);
                    successPanel.transform.FindChild("subSuccess1").GetComponent<UILabel>().text = LanguageJP.EquipmentSuperSucceed_Title;
                    successSubTexts.Add(successPanel.transform.FindChild("subSuccess1").gameObject);
                    successSubTexts.Add(successPanel.transform.FindChild("subSuccess2").gameObject);
                    successSubTexts.Add(successPanel.transform.FindChild("subSuccess3").gameObject);
                    break;
                // Unknown grades play no jingle and leave the list empty, so SuccessTextAnimation
                // ends at once.
                default:
                    break;
            }

            // Runs after the list is built because it hides and enlarges each listed text.
            InitAllChildForAnimation();

            PlayCharacterVoice();
        }

        private void PlayCharacterVoice()
        {
            // No voice plays when the character has no voice resource name.
            if (!String.IsNullOrEmpty(originalCharacter.character_voice_resource_name))
            {
                // The cue name is lowercased but the bank name keeps its case: for a resource name
                // "Abc" and a normal success the call is CreateVoice("abc_com_0005",
                // "VO_Abc_com").
                string jingleName = (originalCharacter.character_voice_resource_name + "_com").ToLower();
                string voiceBankName = "VO_" + originalCharacter.character_voice_resource_name + "_com";
                
                switch (successType)
                {
                    case UnitEnhanceSuccessType.NormalSuccess:
                        jingleName += "_0005";
                        break;
                    case UnitEnhanceSuccessType.BigSuccess:
                        jingleName += "_0006";
                        break;
                    case UnitEnhanceSuccessType.SuperSuccess:
                        jingleName += "_0007";
                        break;
                    // An unknown grade still plays a voice, using the cue name without a suffix.
                    default:
                        break;
                }

                new CriAtomSourceCreator ().CreateVoice (jingleName, voiceBankName);
            }
        }

        private void SetCharacterNameAndStatus()
        {
            unitName.text = resultCharacter.getHeadNameAndShortName();
            unitLv.text = TextFormatter.CommaSeperatedNumberFromInt(originalCharacter.currentLv);

            // Shows progress before the enhancement: at 200 of 1000 experience the bar starts at
            // 0.2 and the label shows 800 remaining.
            unitExpBar.value = (float)(originalCharacter.currentExp) / (float)(originalCharacter.nextLvExp);
            // Written with ToString rather than the comma formatter, so Int32.Parse below can read
            // it back.
            unitLackExp.text = (originalCharacter.nextLvExp - originalCharacter.currentExp).ToString();
            unitInt.text = TextFormatter.CommaSeperatedNumberFromInt(originalCharacter.GetINT());
            unitVit.text = TextFormatter.CommaSeperatedNumberFromInt(originalCharacter.GetVIT());
            unitStr.text = TextFormatter.CommaSeperatedNumberFromInt(originalCharacter.GetSTR());
            unitMen.text = TextFormatter.CommaSeperatedNumberFromInt(originalCharacter.GetMEN());
            unitHp.text = TextFormatter.CommaSeperatedNumberFromInt(originalCharacter.GetHp());

            // The after values use NGUI colour tags: a level-up shows them in one colour, and a
            // reached max level shows MAX in another.
            if (isLevelUp)
            {
                if (resultCharacter.currentLv == resultCharacter.maxLv)
                {
                    unitLvAfter.text = "[f90086]MAX[-]";
                }
                else
                {
                    unitLvAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.currentLv) + "[-]";
                }
                unitIntAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetINT()) + "[-]";
                unitVitAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetVIT()) + "[-]";
                unitStrAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetSTR()) + "[-]";
                unitMenAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetMEN()) + "[-]";
                unitHpAfter.text = "[00ffe4]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetHp()) + "[-]";
            }
            else
            {
                // Only the non-level-up path seeds the countdown here: originalExpValue starts at
                // the remaining experience just shown, and expIncrease sets the per-frame step in
                // Update.
                expIncrease = resultCharacter.currentExp - originalCharacter.currentExp;
                originalExpValue = Int32.Parse(unitLackExp.text);

                unitLvAfter.text = "[ffd800]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.currentLv) + "[-]";
                unitIntAfter.text = "[ffd800]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetINT()) + "[-]";
                unitVitAfter.text = "[ffd800]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetVIT()) + "[-]";
                unitStrAfter.text = "[ffd800]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetSTR()) + "[-]";
                unitMenAfter.text = "[ffd800]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetMEN()) + "[-]";
                unitHpAfter.text = "[ffd800]" + TextFormatter.CommaSeperatedNumberFromInt(resultCharacter.GetHp()) + "[-]";
            } 
        }

        private void SetCharacterImage()
        {
            // Wraps the whole texture in a sprite pivoted at its centre, then forces the widget to
            // a fixed 867 by 822 size whatever the texture's size.
            characterImage.sprite2D = Sprite.Create(largeTexture as Texture2D, new Rect(0, 0, largeTexture.width, largeTexture.height), new Vector2(0.5f, 0.5f));
            characterImage.SetDimensions (867, 822);
        }
        #endregion

        #region Touch Event
        public void UnitEnhanceContinue (GameObject button)
        {
            // With a cost rise, the first press only shows the popup and clears the flag; the
            // popup's OK comes back through CostUpContinue, which then runs the rest.
            if (isCostUp)
            {
                isCostUp = false;
                string msg = this.heroName + "\n" + LanguageJP.COST_UP_CONTENT;
                SceneController.GetInstance ().ShowMessagePopup (LanguageJP.COST_UP_TITLE, msg, "OK", CostUpContinue, false);
                return;
            }

            // Removes this screen and shows the header and footer again; each further PopPrefab(1)
            // returns the object whose components are read next.
            SceneController.GetInstance().PopPrefab(1);
            SceneController.GetInstance ().HideHeaderAndFooter (false);
            RemoveMoveEventHandler ();
            // Below max level, the enhance screen gets the result character as its new base and
            // reopens its popup. At max level, that screen's popup data goes to the base selection
            // screen behind it, which shows the max-level popup.
            if (resultCharacter.currentLv < resultCharacter.maxLv) {
                GameObject instance = SceneController.GetInstance ().PopPrefab (1);
                instance.GetComponent<UnitEnhance>().SetBaseUnit (resultCharacter);
                instance.GetComponent<UnitEnhance> ().MessagePopupshow ();
            } else {
                string title, msg;
                int bID;
                bool flag;
                GameObject instance = SceneController.GetInstance ().PopPrefab (1);
                instance.GetComponent<UnitEnhance> ().GetMessagePopupData (out title, out msg, out bID, out flag);
                GameObject baseSelectInstance = SceneController.GetInstance().PopPrefab(1);
                baseSelectInstance.GetComponent<UnitEnhanceBaseSelect>().UnitEnhanceMaxLvPopUp(title, msg, bID, flag);
            }
        }

        public void CostUpContinue(PopupButtonType type)
        {
            // The popup button type is ignored, so any press continues.
            UnitEnhanceContinue(null);
        }
        #endregion

        #region Update
        // Update is called once per frame
        void Update ()
        {
            // Runs once per frame while the lower content is shown, moving the countdown toward
            // its target, and stops by clearing expAnimationShow.
            if (expAnimationShow)
            {
                if (isLevelUp)
                {
                    // First level: drains the original level's requirement in steps of one
                    // thirtieth, about 30 frames; reaching zero fills the bar, refills the counter
                    // to a full level and counts one level gained.
                    if (levelUpCount == 0)
                    {
                        originalExpValue -= (int)(originalCharacter.nextLvExp / 30);
                        if (originalExpValue <= 0)
                        {
                            unitExpBar.value = 1;
                            unitLackExp.text = "0";
                            originalExpValue = originalCharacter.nextLvExp;
                            levelUpCount += 1;
                        }
                        else
                        {
                            unitExpBar.value = (float)(originalCharacter.nextLvExp - originalExpValue) / (float)originalCharacter.nextLvExp;
                            unitLackExp.text = originalExpValue.ToString();
                        }
                    }
                    else if (levelUpCount >= (resultCharacter.currentLv - originalCharacter.currentLv))
                    {
                        // Reached once every gained level has been drained, for example after
                        // levelUpCount hits 2 for levels 5 to 7. At max level the bar stops at
                        // once: it shows MAX for NPCs or when there is no next requirement, a full
                        // bar with 1 remaining when stored experience reaches the requirement, and
                        // the actual progress otherwise.
                        if (resultCharacter.currentLv == resultCharacter.maxLv)
                        {
                            expAnimationShow = false;
                            if (resultCharacter.isNPC)
                            {
                                unitLackTitle.gameObject.SetActive(false);
                                unitExpBar.value = 1;
                                unitLackExp.text = "MAX";
                            }
                            else if (resultCharacter.nextLvExp == 0)
                            {
                                unitLackTitle.gameObject.SetActive(false);
                                unitExpBar.value = 1;
                                unitLackExp.text = "MAX";
                            }
                            else if (resultCharacter.currentExp >= resultCharacter.nextLvExp)
                            {
                                unitExpBar.value = 1;
                                unitLackExp.text = "1";
                            }
                            else
                            {
                                unitExpBar.value = (float)resultCharacter.currentExp / (float)resultCharacter.nextLvExp;
                                unitLackExp.text = (resultCharacter.nextLvExp - resultCharacter.currentExp).ToString();
                            }
                        }
                        else
                        {
                            // Below max level, the last level drains in steps of a thirtieth of
                            // the new requirement until it reaches the result's remaining
                            // experience, then snaps to the exact value.
                            originalExpValue -= (int)(resultCharacter.nextLvExp / 30);
                            if (originalExpValue <= (resultCharacter.nextLvExp - resultCharacter.currentExp))
                            {
                                expAnimationShow = false;
                                unitExpBar.value = (float)resultCharacter.currentExp / (float)resultCharacter.nextLvExp;
                                unitLackExp.text = (resultCharacter.nextLvExp - resultCharacter.currentExp).ToString();
                            }
                            else
                            {
                                unitExpBar.value = (float)(resultCharacter.nextLvExp - originalExpValue) / (float)resultCharacter.nextLvExp;
                                unitLackExp.text = (originalExpValue).ToString();
                            }
                        }
                    }
                    else
                    {
                        // Intermediate levels repeat the first-level drain, still measured against
                        // the original character's requirement.
                        originalExpValue -= (int)(originalCharacter.nextLvExp / 30);
                        if (originalExpValue <= 0)
                        {
                            unitExpBar.value = 1;
                            unitLackExp.text = "0";
                            originalExpValue = originalCharacter.nextLvExp;
                            levelUpCount += 1;
                        }
                        else
                        {
                            unitExpBar.value = (float)(originalCharacter.nextLvExp - originalExpValue) / (float)originalCharacter.nextLvExp;
                            unitLackExp.text = originalExpValue.ToString();
                        }
                    }
                }
                else
                {
                    // Without a level-up the step is a thirtieth of the gain, at least 1: for 800
                    // remaining and a gain of 300 the label drops by 10 per frame and stops at 500
                    // after 30 frames.
                    originalExpValue -= Mathf.Max(1, (int)(expIncrease / 30));
                    if (originalExpValue <= (resultCharacter.nextLvExp - resultCharacter.currentExp))
                    {
                        expAnimationShow = false;
                        unitExpBar.value = (float)resultCharacter.currentExp / (float)resultCharacter.nextLvExp;
                        unitLackExp.text = (resultCharacter.nextLvExp - resultCharacter.currentExp).ToString();
                    }
                    else
                    {
                        unitExpBar.value = (float)(resultCharacter.nextLvExp - originalExpValue) / (float)resultCharacter.nextLvExp;
                        unitLackExp.text = (originalExpValue).ToString();
                    }
                }
            }
        }
        #endregion
    }
}
