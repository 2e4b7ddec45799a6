/*
 * Runs a loading screen that shows a four-entry character carousel beside a progress bar. Start
 * makes sure the main theme is playing, fills characterList, records the image's resting position
 * and calls init, which builds the page dots and shows entry 0. The pre/next buttons and
 * horizontal swipes on the image share one path: the old dot turns white, currentIndex moves with
 * wraparound, colliders are disabled and the image tweens off screen. setData then loads the new
 * entry, and ButtonClickFlag picks which side the image tweens back in from before colliders are
 * re-enabled. upDateProgress is public and drives the bar and its percentage label.
 */
using System;
using UnityEngine;
using LitJson;
using Holoville.HOTween;
using Game.Util;
using Game.GlobalData;
using Game.Language;
using System.Collections.Generic;

namespace Game.Scene.Common
{
    public class dlcLoadingScript : MonoBehaviour
    {
        public GameObject male;
        public GameObject female;

        public UILabel characterName;
        public UILabel characterDescription;

        public UI2DSprite CharacterImage;
        public SpriteRenderer CharacterImage2;

        public GameObject nextBtn;
        public GameObject preBtn;
        public GameObject Character;

        public GameObject cacheCleanBtn;

        /// <summary>
        /// One dot per characterList entry, found by index under Character; dotsBlue marks
        /// currentIndex and all others stay dotsWhite.
        /// </summary>
        private List<UISprite> pointList;

        public UISprite ProgressSprite;
        public UISprite ProgressSprite2;
        public UILabel ProgressLable;

        /// <summary>
        /// Index into characterList and pointList of the entry on show; every change wraps, so it
        /// stays in 0..Count-1.
        /// </summary>
        private int currentIndex;

        private int count;

        /// <summary>
        /// Resting local position of CharacterImage, captured in Start before any tween; the
        /// slide-in tweens snap back to it so repeated moves don't drift.
        /// </summary>
        private Vector3 initImgPosition;

        /// <summary>
        /// Direction of the pending change, read by setData: 0 shows data with no slide-in (initial
        /// display), 1 slides in from the right after a next move, and any other value slides in
        /// from the left after a previous move.
        /// </summary>
        private int ButtonClickFlag;

        private List<JsonData> characterList;

        /// <summary>
        /// When false, roleOnPress ignores presses and clears isPress, so the image can't be
        /// dragged or swiped.
        /// </summary>
        public bool scrollEnabe = true;
        private bool isPress = false;
        /// <summary>
        /// Pointer positions captured at press time; the release position is compared with them to
        /// get the swipe distance.
        /// </summary>
        private Vector3 mousePos;
        private Vector2 touchPos;
        /// <summary>
        /// Signed swipe distance divided by 3; positive means the pointer moved right.
        /// </summary>
        private float delayX;

        private void Start()
        {
            CriAtomSource bgmSource = GameObject.Find("SoundContainer").transform.FindChild("BGM_Sound").GetComponent<CriAtomSource>();
            string curCue = bgmSource.cueName;
            // The main theme is only started when another cue is set and the sound bank file
            // exists, so an already playing main theme isn't restarted.
            if (curCue != "BGM_MAIN_THEME")
            {
                if (FileManage.Exists(FileManage.PathFormat("Data/sound/BGM.acb")))
                {
                    CriAtomSourceCreator bgmCreator = new CriAtomSourceCreator();
                    bgmCreator.CreateBGM("BGM_MAIN_THEME");
                }
            }
            // Entries are built in code with name/text/sex/img keys; img names the resource folder
            // used by setData, and sex picks the male or female marker.
            characterList = new List<JsonData>();

            JsonData test1 = new JsonData();
            test1["name"] = LanguageJP.DLCLoading_cha_10010550_Name;
            test1["text"] = LanguageJP.DLCLoading_cha_10010550_text;
            test1["sex"] = "male";
            test1["img"] = "10010550";

            JsonData test2 = new JsonData();
            test2["name"] = LanguageJP.DLCLoading_cha_10020350_Name;
            test2["text"] = LanguageJP.DLCLoading_cha_10020350_text;
            test2["img"] = "10020350";
            test2["sex"] = "female";

            JsonData test3 = new JsonData();
            test3["name"] = LanguageJP.DLCLoading_cha_20430250_Name;
            test3["text"] = LanguageJP.DLCLoading_cha_20430250_text;
            test3["img"] = "20430250";
            test3["sex"] = "female";

            JsonData test4 = new JsonData();
            test4["name"] = LanguageJP.DLCLoading_cha_30520250_Name;
            test4["text"] = LanguageJP.DLCLoading_cha_30520250_text;
            test4["img"] = "30520250";
            test4["sex"] = "female";

            characterList.Add(test1);
            characterList.Add(test2);
            characterList.Add(test3);
            characterList.Add(test4);

            // Must be read before init, because init calls setData and later slide-ins return the
            // image to this position.
            initImgPosition = CharacterImage.transform.localPosition;
            // init needs characterList filled first: it creates one dot per entry and shows entry
            // 0.
            init();

            UIEventListener.Get(preBtn).onClick = OnPreBtnClick;
            UIEventListener.Get(nextBtn).onClick = OnNextBtnClick;
            UIEventListener.Get(cacheCleanBtn).onClick = OnCacheCleaningClick;

            // Starts the bar and label at zero (0%).
            upDateProgress(0);
        }

        /// <summary>
        /// 進入可操作時的回調
        /// </summary>
        /// <param name="go"></param>
        public void ViewMoveInComplete(GameObject go)
        {
            // Ignores notifications for other views; for this one it unsubscribes itself so the
            // handler runs at most once per subscription.
            if (go != gameObject)
            {
                return;
            }
            SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
        }

        /// <summary>
        /// 初期化方法
        /// </summary>
        public void init()
        {
            // Press and drag handlers on the image provide the swipe navigation.
            UIEventListener.Get(CharacterImage.gameObject).onPress += roleOnPress;
            UIEventListener.Get(CharacterImage.gameObject).onDrag += roleOnDrag;
            MyDebug.Log(characterList.Count);
            pointList = new List<UISprite>();
            for (int i = 0; i < characterList.Count; ++i)
            {
                // Dots are looked up as pointerList/point0, point1 and so on, so the prefab must
                // hold at least as many dots as characterList has entries (four here).
                pointList.Add(Character.transform.FindChild(string.Format("pointerList/point{0}", i)).GetComponent<UISprite>());
                pointList[i].spriteName = "dotsWhite";

                pointList[currentIndex].MakePixelPerfect();
            }
            // Resetting the index and ButtonClickFlag to 0 makes setData show the first entry in
            // place, without a slide-in.
            currentIndex = 0;

            ButtonClickFlag = 0;
            setData();
        }

        /// <summary>
        /// 設置數據
        /// </summary>
        private void setData()
        {
            // Called once from init and as the OnComplete of every slide-out tween, after
            // currentIndex has already been moved.
            JsonData characterData = characterList[currentIndex];
            characterName.text = characterData["name"].ToString();
            characterDescription.text = characterData["text"].ToString();

            if (characterData["sex"].ToString() == "male")
            {
                male.SetActive(true);
                female.SetActive(false);
            }
            else
            {
                female.SetActive(true);
                male.SetActive(false);
            }

            int deviceType = UnityEngine.Random.Range(0, 4);

            // Loads the large image from Resources by the entry's img key, e.g. img 10010550 gives
            // images/ui_image/BgParts/dlcLoading/10010550/large.
            CharacterImage2.sprite = Resources.Load<UnityEngine.Sprite>(string.Format("images/ui_image/BgParts/dlcLoading/{0}/large", characterData["img"].ToString()));

            nextBtn.gameObject.SetActive(true);
            preBtn.SetActive(true);

            // Highlights the new entry's dot; the caller turned the old one white before changing
            // currentIndex.
            pointList[currentIndex].spriteName = "dotsBlue";

            pointList[currentIndex].MakePixelPerfect();

            // Chooses the slide-in that matches the slide-out which just finished; the slide-in
            // re-enables the colliders when it ends.
            if (ButtonClickFlag == 0)
            {
                return;
            }
            else if (ButtonClickFlag == 1)
            {
                NextMoveCompelet();
            }
            else
            {
                PreMoveCompelet();
            }
        }

        /// <summary>
        /// 按鈕被點擊時的處理
        /// </summary>
        /// <param name="go"></param>
        public void OnPreBtnClick(GameObject go)
        {
            CriAtomSourceCreator bgmCreator = new CriAtomSourceCreator();
            bgmCreator.CreateSE("SE_010005");

            // Colliders stay off until the slide-in ends, so a second click can't move
            // currentIndex during a transition.
            disableChangeBtn();
            pointList[currentIndex].spriteName = "dotsWhite";

            pointList[currentIndex].MakePixelPerfect();

            // Wraps below zero: from index 0 with four entries it goes to 3.
            currentIndex--;
            if (currentIndex == -1)
            {
                currentIndex = characterList.Count - 1;
            }
            ButtonClickFlag = 2;
            PreMoveStart();
        }

        /// <summary>
        /// 按鈕被點擊時的處理
        /// </summary>
        /// <param name="go"></param>
        public void OnNextBtnClick(GameObject go)
        {
            CriAtomSourceCreator bgmCreator = new CriAtomSourceCreator();
            bgmCreator.CreateSE("SE_010005");

            disableChangeBtn();
            pointList[currentIndex].spriteName = "dotsWhite";

            pointList[currentIndex].MakePixelPerfect();

            // Wraps at the end: from index 3 with four entries it goes back to 0.
            currentIndex++;
            if (currentIndex == characterList.Count)
            {
                currentIndex = 0;
            }
            ButtonClickFlag = 1;
            NextMoveStart();
        }

        /// <summary>
        /// 按鈕被點擊時的處理
        /// </summary>
        /// <param name="go"></param>
        public void OnCacheCleaningClick(GameObject go)
        {
            //ポップアップ作成
            GameObject popup = (GameObject)Instantiate(Resources.Load("prefab/CacheCleaningConfirmPopUp"));
            popup.name = "CacheCleaningConfirmPopUp";
            // SceneController takes over display of the popup; this script keeps no reference to
            // it.
            SceneController.GetInstance().PushInWindowPopup(popup, Vector3.zero, Vector3.one, "CacheCleaningConfirmPopUp");
        }

        /// <summary>
        /// 次の画像への移動
        /// </summary>
        private void NextMoveStart()
        {
            // Slides the image left to x = -700 in 0.3 s, keeping its y; setData then swaps the
            // content while it is off screen.
            HOTween.To(CharacterImage.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-700, CharacterImage.transform.localPosition.y, 0)).OnComplete(setData));
        }

        /// <summary>
        /// 次の画像への到達した時の処理
        /// </summary>
        private void NextMoveCompelet()
        {
            // Snaps back to the resting position first because HOTween.From animates from the
            // given value to the current one, so the image enters from x = 700, the side opposite
            // to where it left.
            CharacterImage.transform.localPosition = initImgPosition;
            HOTween.From(CharacterImage.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(700, CharacterImage.transform.localPosition.y, 0)).OnComplete(enableChangeBtn));
        }

        /// <summary>
        /// 前の画像への移動
        /// </summary>
        private void PreMoveStart()
        {
            // Mirror of NextMoveStart: the image exits to the right at x = 700.
            HOTween.To(CharacterImage.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(700, CharacterImage.transform.localPosition.y, 0)).OnComplete(setData));
        }

        /// <summary>
        /// 前の画像への到達した時の処理
        /// </summary>
        private void PreMoveCompelet()
        {
            CharacterImage.transform.localPosition = initImgPosition;
            // Enters from x = -700, the left side, after leaving to the right.
            HOTween.From(CharacterImage.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-700, CharacterImage.transform.localPosition.y, 0)).OnComplete(enableChangeBtn));
        }

        /// <summary>
        /// キャラクター変更ボタンの有効
        /// </summary>
        private void enableChangeBtn()
        {
            // Restores input after a slide-in; paired with disableChangeBtn, which all four
            // navigation paths call before tweening.
            preBtn.GetComponent<BoxCollider>().enabled = true;
            nextBtn.GetComponent<BoxCollider>().enabled = true;
            CharacterImage.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// キャラクター変更ボタンの無効
        /// </summary>
        private void disableChangeBtn()
        {
            preBtn.GetComponent<BoxCollider>().enabled = false;
            nextBtn.GetComponent<BoxCollider>().enabled = false;
            CharacterImage.GetComponent<BoxCollider>().enabled = false;
        }

        /// <summary>
        /// roleをOnDragの時の処理
        /// </summary>
        /// <param name="go"></param>
        /// <param name="delta"></param>
        private void roleOnDrag(GameObject go, Vector2 delta)
        {
            if (isPress)
            {
                // Moves the image horizontally by the pointer's distance from the press point,
                // measured with Input.mousePosition.
                float x = Input.mousePosition.x - mousePos.x;
                CharacterImage.gameObject.transform.localPosition = new Vector3(x, CharacterImage.gameObject.transform.localPosition.y, 0);
            }
        }

        /// <summary>
        /// roleをPressの時の処理
        /// </summary>
        /// <param name="go"></param>
        /// <param name="_isPress"></param>
        private void roleOnPress(GameObject go, bool _isPress)
        {
            // Stored before the scrollEnabe check so roleOnDrag follows the press state; when
            // scrolling is disabled it is forced back to false below.
            isPress = _isPress;
            if (scrollEnabe)
            {
                if (_isPress)
                {
                    if (Input.touchCount > 0)
                    {
                        touchPos = Input.GetTouch(0).position;
                    }

                    // The mouse start point is recorded only when the left button went down this
                    // frame.
                    if (Input.GetMouseButtonDown(0))
                    {
                        mousePos = Input.mousePosition;
                    }
                }
                else
                {
                    if (Input.touchCount > 0)
                    {
                        // The distance is (release - press) / 3 on x: a release 60 px left of a
                        // press at 500 gives (500 - 440) * -1 / 3 = -20. Touch positions are used
                        // whenever a touch is active, otherwise mouse positions.
                        delayX = (touchPos.x - Input.GetTouch(0).position.x) * -1 / 3;
                    }
                    else
                    {
                        delayX = (mousePos.x - Input.mousePosition.x) * -1 / 3;
                    }

                    //left
                    if (delayX < -10)
                    {
                        // A leftward swipe of more than 30 px (delayX < -10) plays the click sound
                        // and moves to the next entry.
                        CriAtomSourceCreator bgmCreator = new CriAtomSourceCreator();
                        bgmCreator.CreateSE("SE_010005");

                        nextDrag();
                    }
                    else if (delayX > 10)
                    {
                        // A rightward swipe of more than 30 px moves to the previous entry; swipes
                        // of 30 px or less change nothing.
                        CriAtomSourceCreator bgmCreator = new CriAtomSourceCreator();
                        bgmCreator.CreateSE("SE_010005");
                        frontDrag();
                    }
                }
            }
            else
            {
                isPress = false;
            }
        }

        /// <summary>
        /// 前ページ表示
        /// </summary>
        private void frontDrag()
        {
            // Same steps as OnPreBtnClick without the sound, which roleOnPress plays, and with the
            // PreMoveStart tween written inline.
            pointList[currentIndex].spriteName = "dotsWhite";

            pointList[currentIndex].MakePixelPerfect();

            currentIndex--;
            if (currentIndex == -1)
            {
                currentIndex = characterList.Count - 1;
            }
            disableChangeBtn();
            ButtonClickFlag = 2;

            HOTween.To(CharacterImage.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(700, CharacterImage.transform.localPosition.y, 0)).OnComplete(setData));
        }

        /// <summary>
        /// 次のページ表示
        /// </summary>
        private void nextDrag()
        {
            // Same steps as OnNextBtnClick without the sound, tweening left like NextMoveStart.
            pointList[currentIndex].spriteName = "dotsWhite";

            pointList[currentIndex].MakePixelPerfect();

            currentIndex++;
            if (currentIndex == characterList.Count)
            {
                currentIndex = 0;
            }
            ButtonClickFlag = 1;
            disableChangeBtn();

            HOTween.To(CharacterImage.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-700, CharacterImage.transform.localPosition.y, 0)).OnComplete(setData));
        }

        public void upDateProgress(float progress)
        {
            // Bar width is 478 times progress, so progress is expected in 0..1: 0.5 gives 239.
            int width = (int)(478 * progress);
            if (width >= 32)
            {
                // At 32 or more the sprite switches to Sliced once, and the end piece
                // ProgressSprite2 is placed width - 32 to the right of the bar's origin, e.g. 207
                // for width 239.
                if (ProgressSprite.type != UISprite.Type.Sliced)
                {
                    ProgressSprite.type = UISprite.Type.Sliced;
                    ProgressSprite.width = 32;
                }
                ProgressSprite2.transform.localPosition = ProgressSprite.transform.localPosition + new Vector3(width - 32, 0);
            }
            else
            {
                // Below 32 the end piece just takes the same width, e.g. 23 for progress 0.05.
                ProgressSprite2.width = width;
            }
            ProgressSprite.width = width;
            // The label shows whole percent: 0.5 gives 50% and 0.123 gives 12%.
            progress = Mathf.Round(progress * 100);
            ProgressLable.text = string.Format("{0}%", progress);
        }

        private void Update()
        {
            // Skips input handling when no SceneController exists; otherwise Escape closes all
            // popups.
            if (SceneController.sharedInstance == null) return;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneController.GetInstance().CloseAllPopup();
            }
        }
    }
}
