/*
 * Shows the result of a gacha draw, or of a quest reward character, on an NGUI screen. On the draw
 * path (isQuestResult false), Start plays a rarity-specific effect around the last character in
 * characters. When that effect ends or is clicked, a single character goes on to the detail view
 * and several go to a list panel. The detail view loads the large art, star sprites, stats and
 * skills, then loads the rarity backgrounds and runs a HOTween chain: the name slides in, the art
 * moves, the stars pulse one by one, the bottom panel appears, and a looping NEW banner plays for
 * new characters. Closing pops the prefab from SceneController or, on the quest path, destroys
 * this object so that OnDestroy fires callBackFun. playerCharacter and stars must be set through
 * SetCharacter before any of these steps read them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using Game.Scene.Common;
using Game.MasterEntities;
using Game.Scene.Quest;
using Game.BusinessEntities;
using Holoville.HOTween;
using Game.GlobalData;
using Game.Language;
using Game.Api.Model.PlayerSignIn;
using Game.Scene.Tutorial;

namespace Game.Scene.Shop
{

    /// <summary>
    /// 顺序：500->89->1->2->3->77
    /// BG:
    /// 3,2,1:gacha\rareBg_3_2_1_top/bottom
    /// 4:gacha\rareBg_4_top/bottom
    /// 5:gacha\rareBg_5_top/bottom
    /// particle//3.2.1的粒子效果 图片使用gacha\rareCharaBg_particle
    /// </summary>
    public class GachaResult : Game.Scene.Common.MoveAnimation
    {

        //角色立绘
        public UI2DSprite roleImage;
        public UI2DSprite rareCharaBg;
        //角色信息
        public UILabel nameLabel;
        /// <summary>
        /// Gets the sprite icon_element_{elemental ID}, e.g. element ID 2 gives icon_element_2.
        /// </summary>
        public UISprite styleIcon;

        /// <summary>
        /// Gets the sprite charaType_0 followed by npcCharacterTypeId, e.g. type 3 gives
        /// charaType_03.
        /// </summary>
        public UISprite characterTypeIcon;



        /// <summary>
        /// Stat values are written through TextFormatter.CommaSeperatedNumberFromInt; only the
        /// level label is written as a plain number.
        /// </summary>
        public UILabel hpLabel;

        public UILabel intLabel;

        public UILabel lvLabel;

        public UILabel strLabel;

        public UILabel vitLabel;

        public UILabel menLabel;

        /// <summary>
        /// Shadow twins of the six stat labels above; LoadCharacter writes the same strings into
        /// both sets, so a change to one format must be repeated for the other.
        /// </summary>
        public UILabel hpShadLabel;

        public UILabel intShadLabel;

        public UILabel lvShadLabel;

        public UILabel strShadLabel;

        public UILabel vitShadLabel;

        public UILabel menShadLabel;


        //稀有度星星背景
        public UI2DSprite rareCharaBgParticle;

        //数据
        [HideInInspector]
        public List<BEPlayerCharacterInfo> characters;//获得的角色集合
        /// <summary>
        /// Read by gachaCallBack and ShowBonus; gachaCallBack shows messages only for one or two
        /// entries, and ShowBonus shows only the first entry.
        /// </summary>
        [HideInInspector]
        public List<PlayerMail> bonuses = null;//关注礼包

        //分配的技能
        public GameObject unitSkill;

        //角色出现完成
        private bool characterMoveInComplete = false;

        /// <summary>
        /// Star objects created by LoadCharacter; SetCharacter allocates a fresh list, so
        /// SetCharacter must run before LoadCharacter adds to it.
        /// </summary>
        private List<GameObject> stars;

        /// <summary>
        /// Character whose detail is shown; it is set only through SetCharacter and setData and is
        /// read by most methods, including Destroy on teardown.
        /// </summary>
        private BEPlayerCharacterInfo playerCharacter;
        /// <summary>
        /// Seconds since the last star-animation frame change; Update adds to it and resets it.
        /// </summary>
        private float timeCount = 0;
        /// <summary>
        /// List panel created by showGachaList for multi-character results; gachaCallBack hides it
        /// before showing bonus popups.
        /// </summary>
        private GameObject itemListPanel;

        /// <summary>
        /// Atlas holding the rarity star-animation frames; it is loaded in LoadCharacter and
        /// assigned to the sprite again on each Update while the animation runs.
        /// </summary>
        private UIAtlas atlas32;

        /// <summary>
        /// Texture of the loaded character art, copied from the AssetSprite after loading and
        /// cleared in Destroy.
        /// </summary>
        private Texture texture;

        //关注礼包
        [HideInInspector]
        public PlayerMail bonus = null;
        //礼包动画结束后的回调函数和参数
        /// <summary>
        /// 登录点击回路
        /// </summary>
        public BELGeneralAPILogic.FunctionDel callBackFun = null;
        /// <summary>
        /// Selects the quest path: Start skips the effect and loads the detail view at once, Hide
        /// destroys this object instead of popping the prefab, and Destroy then calls callBackFun
        /// and clears this flag so the callback runs once.
        /// </summary>
        public bool isQuestResult = false;

        /// <summary>
        /// Textures returned by ImageDataLoader, keyed by image name; ShowGachaResult looks up
        /// exactly the names that InitData requested.
        /// </summary>
        private Dictionary<string, Texture> spriteDictionary = null;

        private GameObject go;

        /// <summary>
        /// Current frame number (1 to 4) of the star animation driven by Update; frame 1 is held
        /// longest.
        /// </summary>
        private int index = 1;

        IEnumerator Start()
        {
            if (SceneController.sharedInstance != null) SceneController.GetInstance().disableAndroidBack = true;
            // The header and footer stay hidden while this screen is up; Hide and the list
            // callbacks show them again.
            SceneController.GetInstance().HideHeaderAndFooter(true);
            // Plain background until ShowGachaResult swaps in the rarity background.
            SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg, false, 0);

            // On the draw path the effect is set up before move events are hooked; on the quest
            // path the detail view loads at once, so playerCharacter must already be set by the
            // caller.
            if (!isQuestResult)
            {
                yield return StartCoroutine(ShowAnimation());
                AddMoveEventHandler();
            }
            else
            {
                yield return StartCoroutine(LoadCharacter());
                InitData();
            }

            //ガチャ一覧取得用の画面遷移
            buttons.Add(this.gameObject);

            // buttons and ContinueMoveAnimation are inherited from MoveAnimation and run after
            // whichever branch above has finished its coroutine.
            ContinueMoveAnimation();

        }

        //ガチャ一覧の表示
        private void showGachaList()
        {
            // Raises the shared popup background to 0.85 alpha on layer 11 for the list;
            // ViewMoveOutComplete puts it back to alpha 0 on layer 9.
            if (SceneController.GetInstance().popupBg != null)
            {
                SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0.85f;
                SceneController.GetInstance().popupBg.layer = 11;
            }
            // Reuses the quest item panel prefab in gacha mode, parented under this object so it
            // goes away with this screen; its callback returns to gachaCallBack.
            itemListPanel = (GameObject)Instantiate(Resources.Load("prefab/questItemGetPanel"));
            itemListPanel.transform.parent = this.gameObject.transform;
            itemListPanel.transform.localPosition = Vector3.zero;
            itemListPanel.transform.localScale = Vector3.one;
            itemListPanel.GetComponent<QuestItemGetPanelScript>().showGachaResult = true;
            itemListPanel.GetComponent<QuestItemGetPanelScript>().setIconImage("charaIcon");
            itemListPanel.GetComponent<QuestItemGetPanelScript>().questresultMain = this.gameObject;
            itemListPanel.GetComponent<QuestItemGetPanelScript>().callBack = gachaCallBack;
            itemListPanel.GetComponent<QuestItemGetPanelScript>().setGachaData(characters, LanguageJP.QuestResultGetCard);
        }

        /// <summary>
        /// Called by the list panel when it closes. With one or two bonuses, their reward messages
        /// appear in one popup whose OK closes the screen; with null, zero, or three or more
        /// bonuses the screen closes at once. E.g. two bonuses produce message 1, a newline,
        /// message 2, a blank line, then the common bonus text.
        /// </summary>
        private void gachaCallBack(bool success, object obj)
        {
            if (bonuses != null)
            {
                itemListPanel.gameObject.SetActive(false);
                if (bonuses.Count == 1)
                {
                    SceneController.GetInstance().ShowMessagePopup(
                        LanguageJP.Gacha_Bonus_Title,
                        TextFormatter.ReplaceDlgText(bonuses[0].reward_message + "\n\n" + LanguageJP.Gacha_Bonus_Message),
                        LanguageJP.MyPage_Gift_Detail_OK,
                        GachaListCloseCallBack,
                        false);
                }
                else if (bonuses.Count == 2)
                {
                    SceneController.GetInstance().ShowMessagePopup(
                        LanguageJP.Gacha_Bonus_Title,
                        TextFormatter.ReplaceDlgText(bonuses[0].reward_message + "\n" + bonuses[1].reward_message + "\n\n" + LanguageJP.Gacha_Bonus_Message),
                        LanguageJP.MyPage_Gift_Detail_OK,
                        GachaListCloseCallBack,
                        false);
                }
                else
                {
                    SceneController.GetInstance().PopPrefab(1);
                    SceneController.GetInstance().HideHeaderAndFooter(false);
                }
                
                
                
            }
            else
            {
                SceneController.GetInstance().PopPrefab(1);
                SceneController.GetInstance().HideHeaderAndFooter(false);
            }
            
        }

        /// <summary>
        /// ガチャ一覧の閉じるを押した後の処理
        /// </summary>
        /// <param name="button"></param>
        public void GachaListCloseCallBack(PopupButtonType button)
        {
            // Same closing steps as the non-quest branch of Hide: remove one prefab and bring back
            // the header and footer.
            SceneController.GetInstance().PopPrefab(1);
            SceneController.GetInstance().HideHeaderAndFooter(false);
        }

        /// <summary>
        /// Builds the detail view for playerCharacter: loads the large art, creates hidden star
        /// sprites, fills in the labels and fills the skill slots. The stars stay inactive until
        /// ShowStars turns them on one at a time.
        /// </summary>
        private IEnumerator LoadCharacter()
        {
            AssetSprite charaAsset = this.gameObject.AddComponent<AssetSprite>();
            // Waits for the asset to finish loading into roleImage, because the size and texture
            // are read right after.
            yield return StartCoroutine(charaAsset.Create(playerCharacter.avatar_resource_name, AssetResourceType.large.ToString(), ResourceType.character, AssetResourceType.large, roleImage));
            roleImage.SetDimensions(867, 822);
            texture = charaAsset.texture2D;
            UIAtlas atlas = Resources.Load("images/UIImage_New", typeof(UIAtlas)) as UIAtlas;
            Transform infoPanel = this.gameObject.transform.FindChild("resultPanel").FindChild("infoPanel");

            // Characters with a base rarity get base plus awakened stars; the others get one star
            // per point of rarity. E.g. base 3 with awaked 1 makes four stars at x -59, -29, 1 and
            // 31, the fourth drawn as star_awake.
            if (playerCharacter.base_rarity_num != 0)
            {
                for (int i = 0; i < playerCharacter.base_rarity_num + playerCharacter.awaked_num; i++)
                {
                    GameObject star = new GameObject();
                    UISprite starSprite = star.AddComponent<UISprite>();
                    // Rarity+i is the name ShowStars looks up, so the index here must match the
                    // index used there.
                    star.name = "Rarity" + i;
                    starSprite.atlas = atlas;
                    starSprite.gameObject.SetActive(false);
                    if (i < playerCharacter.base_rarity_num)
                    {
                        starSprite.spriteName = "Rarity";
                    }
                    else
                    {
                        starSprite.spriteName = "star_awake";
                    }
                    star.transform.parent = infoPanel;
                    // Spaced 30 apart from -59, the same positions as the placeholders made in
                    // InitBaseStars.
                    star.transform.localPosition = new Vector3(-59 + 30 * i, -13, 0);
                    starSprite.depth = 7;
                    starSprite.MakePixelPerfect();
                    star.transform.localScale = new Vector3(1, 1, 1);
                    stars.Add(star);
                }
            }
            else
            {
                // Without a base rarity the row starts at x -37 and y -12, e.g. rarity 3 places
                // stars at x -37, -7 and 23.
                for (int i = 0; i < playerCharacter.rarity; i++)
                {
                    GameObject star = new GameObject();
                    UISprite starSprite = star.AddComponent<UISprite>();
                    star.name = "Rarity" + i;
                    starSprite.atlas = atlas;
                    starSprite.gameObject.SetActive(false);
                    starSprite.spriteName = "Rarity";
                    star.transform.parent = infoPanel;
                    star.transform.localPosition = new Vector3(-37 + 30 * i, -12, 0);
                    starSprite.depth = 7;
                    starSprite.MakePixelPerfect();
                    star.transform.localScale = new Vector3(1, 1, 1);
                    stars.Add(star);
                }
            }

            atlas32 = Resources.Load("images/UIImage32", typeof(UIAtlas)) as UIAtlas;
            transform.FindChild("resultPanel").FindChild("starAnimation").gameObject.GetComponent<UISprite>().atlas = atlas32;
            // Rarity below 3 gets one still sprite named after the rarity; rarity 3 and above
            // starts on frame 1 of the loop that Update plays, e.g. rarity 4 starts at 4anim_1.
            if (playerCharacter.rarity < 3)
            {
                transform.FindChild("resultPanel").FindChild("starAnimation").gameObject.GetComponent<UISprite>().spriteName = playerCharacter.rarity.ToString();
            }
            else
            {
                transform.FindChild("resultPanel").FindChild("starAnimation").gameObject.GetComponent<UISprite>().spriteName = playerCharacter.rarity + "anim_1";
            }

            nameLabel.text = playerCharacter.getHeadNameAndShortName();
            styleIcon.spriteName = string.Format("icon_element_{0}", playerCharacter.elemental.ID);
            characterTypeIcon.spriteName = string.Format("charaType_0" + playerCharacter.npcCharacterTypeId);
            hpLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetHp());
            lvLabel.text = string.Format("{0}", playerCharacter.currentLv);
            intLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetINT());
            vitLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetVIT());
            strLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetSTR());
            menLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetMEN());
            hpLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetHp());

            lvShadLabel.text = string.Format("{0}", playerCharacter.currentLv);
            intShadLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetINT());
            vitShadLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetVIT());
            strShadLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetSTR());
            menShadLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetMEN());
            hpShadLabel.text = TextFormatter.CommaSeperatedNumberFromInt(playerCharacter.GetHp());


            // The next prompt starts invisible; StarsInComplete fades it to full alpha at the end
            // of the star sequence.
            transform.FindChild("resultPanel").transform.FindChild("bottomPanel").transform.FindChild("nextBg").GetComponent<UISprite>().alpha = 0f;



            // Clears all three skill slot names first, so slots without a skill show no name.
            for (int i = 0; i < 3; i++)
            {
                GameObject go = unitSkill.transform.FindChild("skill" + (i + 1)).gameObject;
                go.transform.FindChild("name").GetComponent<UILabel>().text = string.Empty;
            }
            

            // Skill i goes into the slot named skill(i+1); the slot objects are named skill1 to
            // skill3.
            if (playerCharacter.unitSkills != null && playerCharacter.unitSkills.Count > 0)
            {
                for (int i = 0; i < playerCharacter.unitSkills.Count; i++)
                {

                    MUnitSkill mUnitSkill = playerCharacter.unitSkills[i];
                    

                    int unitSkillIndex; unitSkillIndex = i + 1;
                    unitSkill.transform.FindChild("skill" + unitSkillIndex).gameObject.transform.FindChild("name").GetComponent<UILabel>().text = mUnitSkill.name;
                    unitSkill.transform.FindChild("skill" + unitSkillIndex).transform.FindChild("des").GetComponent<UILabel>().text = mUnitSkill.description;

                    unitSkill.transform.FindChild("skill" + unitSkillIndex).transform.FindChild("type").GetComponent<UISprite>().atlas = atlas;

                    unitSkill.transform.FindChild("skill" + unitSkillIndex).transform.FindChild("type").GetComponent<UISprite>().spriteName = mUnitSkill.image_resource_name;
                }
            }

            int skillCount = playerCharacter.unitSkills != null ? playerCharacter.unitSkills.Count : 0;
            // Marks empty slots from the top down: 0 skills marks slots 3, 2 and 1; 1 skill marks
            // 3 and 2; 2 skills mark 3 only; 3 skills mark none.
            for (int i = 3; i > skillCount; i--)
            {
                //count 0:3롤 // 1:2롤 //2:1롤
                unitSkill.transform.FindChild("skill" + i).gameObject.transform.FindChild("noSkill").gameObject.SetActive(true);

            }
        }

        /// <summary>
        /// Intro for the draw path: takes the last drawn character as playerCharacter, loads its
        /// art, plays the start jingle and spawns the rarity effect with the art inside it. The
        /// effect ends either through its timer event or through a click, and both routes reach
        /// RemoveGachaEffectHandler.
        /// </summary>
        private IEnumerator ShowAnimation()
        {
            // SetCharacter also resets stars, which LoadCharacter later fills.
            SetCharacter(characters[characters.Count - 1]);

            AssetSprite charaAsset = this.gameObject.AddComponent<AssetSprite>();
            yield return StartCoroutine(charaAsset.Create(playerCharacter.avatar_resource_name, AssetResourceType.large.ToString(), ResourceType.character, AssetResourceType.large, roleImage));
            roleImage.SetDimensions(867, 822);

            texture = charaAsset.texture2D;

            // play scout start jingle.
            CriAtomSourceCreator criSrcCreator = new CriAtomSourceCreator();
            criSrcCreator.CreateJINGLE("JIN_SCOUT_START", false, false);

            // Set main camera clipping planes.
            this.SetUniswfCameraClippingPlanes(-10000, 20000);
            // The effect is chosen by rarity and placed 36 units up under this object; the
            // callback receives the spawned effect object.
            EffectManager.Instance.InstantiateEffect(this.GetGachaEffectNameByRarity(playerCharacter.rarity), new Vector3(0, 36, 0), Vector3.one, gameObject.transform,
            (GameObject x        ) =>
            {
                // Set the show image.
                SpriteRenderer spriteRenderer = x.transform.Find("efyui_3015_charactor/illust").GetComponent<SpriteRenderer>();
                // The art loaded above is copied into the effect's illust sprite, so the load must
                // complete before the effect is spawned.
                spriteRenderer.sprite = this.roleImage.sprite2D;

                // Change the game object layer.
                Utils.SetGameObjLayer(x.transform, 11);

                // Set the event handler.
                x.GetComponent<RemoveTimeEffect>().sendRemoveTimeEffect += new RemoveTimeEffect.SendRemoveTimeEffect(this.RemoveGachaEffectHandler);
                // Set the click close method.
                Utils.CreateGameObjectClickClose(() => { this.RemoveGachaEffectHandler(x); Destroy(x); });
            });
        }

        /// <summary>
        /// Returns the rarities of characters in ascending order, e.g. rarities 4, 2, 5 give [2, 4,
        /// 5].
        /// </summary>
        private int[] GetRarity()
        {
            var rarityRst = from items in characters orderby items.rarity select items;
            int[] rarityArr = new int[characters.Count];
            BEPlayerCharacterInfo[] sortedItems = rarityRst.ToArray();
            for (int i = 0; i < sortedItems.Length; i++)
            {
                rarityArr[i] = sortedItems[i].rarity;
            }

            return rarityArr;
        }

        /// <summary>
        /// Ends the intro effect. It is reached from the effect's timer event or from the
        /// click-close action (which also destroys the effect). It unloads the effect texture,
        /// restores the camera, unhooks itself, then moves on to the detail view or the list.
        /// </summary>
        private void RemoveGachaEffectHandler(GameObject effectObject)
        {
            // Destroy the effect.
            EffectResourceLoader.Instance.UnloadUniqueEffectTextureByEffectName(this.GetGachaEffectNameByRarity(playerCharacter.rarity));
            // Restores the -10 to 10 clipping planes after the -10000 to 20000 range that
            // ShowAnimation set for the effect.
            this.SetUniswfCameraClippingPlanes(-10, 10);

            if (effectObject != null)
            {
                // Removing the subscription keeps the timer event from reaching this handler again
                // after a click has already run it.
                effectObject.GetComponent<RemoveTimeEffect>().sendRemoveTimeEffect -= new RemoveTimeEffect.SendRemoveTimeEffect(this.RemoveGachaEffectHandler);
            }

            Utils.CloseGameObjectClickClose();

            // Exactly one character goes straight to its detail view; two or more are listed in
            // the panel, and this path shows no detail view.
            if (characters.Count == 1)
            {
                StartCoroutine(showData());
            }
            else
            {
                showGachaList();
            }

            // stop scout start jingle.
            CriAtomSourceCreator criSrcCreator = new CriAtomSourceCreator();
            // Stops the jingle started in ShowAnimation; the detail path plays its own rarity
            // jingle in ShowGachaResult.
            criSrcCreator.StopJINGLE();
        }

        /// <summary>
        /// Same loading steps as the quest branch of Start, run here after the effect.
        /// </summary>
        private IEnumerator showData()
        {
            yield return StartCoroutine(LoadCharacter());
            InitData();
        }

        /// <summary>
        /// Teardown called from OnDestroy. Unless the player is a tutorial player, it releases the
        /// character art bundle with Unload(false), so objects already created from the bundle
        /// stay, and removes the bundle from the pool. On the quest path it fires callBackFun(true,
        /// null) and clears isQuestResult so the callback runs once.
        /// </summary>
        public void Destroy()
        {
            texture = null;
            SpineResource spine = new SpineResource();
            SpineResourceName spineName = spine.GetResourceName(false, playerCharacter.masterId, playerCharacter.weaponCategoryId, string.Empty);
            if (!TutorialController.getInstance().isTutorialPlayer())
            {
                AssetBundle ab = AssetPool.Get(ResourceType.character, playerCharacter.avatar_resource_name);
                if (ab != null)
                {
                    ab.Unload(false);
                }
                AssetPool.Remove(ResourceType.character, playerCharacter.avatar_resource_name);
            }

            if (isQuestResult)
            {
                isQuestResult = false;
                if (callBackFun != null)
                {
                    callBackFun(true, null);
                }
            }

        }

        /// <summary>
        /// Chooses the three images for the character's rarity and starts loading them;
        /// ShowGachaResult runs only when ImageDataLoadCompleteHandler receives them. Rarity 3 or
        /// below uses the 3_2_1 pair, rarity 4 uses its own pair, and anything higher (5, 6, 7)
        /// uses the 5 pair.
        /// </summary>
        private void InitData()
        {
            List<String> imageNameList = new List<string>() { "rareCharaBg_particle" };

            if (playerCharacter.rarity <= 3)
            {
                imageNameList.Add("rareBg_3_2_1_top");
                imageNameList.Add("rareBg_3_2_1_bottom");

            }
            else if (playerCharacter.rarity == 4)
            {
                imageNameList.Add("rareBg_4_top");
                imageNameList.Add("rareBg_4_bottom");

            }
            else
            {
                imageNameList.Add("rareBg_5_top");
                imageNameList.Add("rareBg_5_bottom");
            }

            ImageDataLoader imageLoader = this.gameObject.AddComponent<ImageDataLoader>();
            // The handler is hooked before Load is called, so a completion raised during Load is
            // still received.
            imageLoader.sendLoadComplete += new ImageDataLoader.SendLoadComplete(this.ImageDataLoadCompleteHandler);
            imageLoader.SetImageNameList(imageNameList, "gacha/gacha");
            imageLoader.Load();
        }

        private void ImageDataLoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Texture> spriteList)
        {
            // Unhooks before continuing, so this loader leads into ShowGachaResult only once.
            loader.sendLoadComplete -= new ImageDataLoader.SendLoadComplete(this.ImageDataLoadCompleteHandler);
            this.spriteDictionary = spriteList;
            ShowGachaResult();
        }

        /// <summary>
        /// Entry point for callers choosing the character; it replaces the star list so that stars
        /// belonging to an earlier character are not reused.
        /// </summary>
        public void SetCharacter(BEPlayerCharacterInfo character)
        {
            stars = new List<GameObject>();
            setData(character);
        }

        private void setData(BEPlayerCharacterInfo character)
        {
            this.playerCharacter = character;
        }

        public void CloseCallBack(PopupButtonType button)
        {
            //角色詳細表示後の遷移を行なう
            ReturnBack();
        }


        public void ReturnBack()
        {
            //戻る処理
            Hide();
        }

        /// <summary>
        /// Shows only the first bonus message and turns off the collider of the next button so it
        /// cannot be tapped while the popup is up; OK leads through CloseCallBack to Hide. With no
        /// bonuses the screen hides at once.
        /// </summary>
        public void ShowBonus()
        {
            if (bonuses != null && bonuses.Count > 0)
            {
                SceneController.GetInstance().ShowMessagePopup(
                    LanguageJP.Gacha_Bonus_Title,
                    TextFormatter.ReplaceDlgText(bonuses[0].reward_message + "\n\n" + LanguageJP.Gacha_Bonus_Message),
                    LanguageJP.MyPage_Gift_Detail_OK,
                    CloseCallBack,
                    false);

                transform.FindChild("resultPanel").FindChild("bottomPanel").FindChild("nextBg").GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Closes the screen; for a tutorial player it does nothing. On the quest path,
        /// Destroy(this.gameObject) resolves to UnityEngine.Object.Destroy, whose teardown runs
        /// OnDestroy and then this class's parameterless Destroy, which fires callBackFun.
        /// </summary>
        private void Hide()
        {
            //谷歌测试员专用
            if (TutorialController.getInstance().isTutorialPlayer())
            {
                return;
            }
            if (isQuestResult)
            {
                Destroy(this.gameObject);
            }
            else
            {
                SceneController.GetInstance().PopPrefab(1);

                SceneController.GetInstance().HideHeaderAndFooter(false);
            }
        }

        public void setBonus(PlayerMail bonus)
        {
            this.bonus = bonus;
        }

        /// <summary>
        /// Drives the star animation once the name and art have moved in, and only for rarity above
        /// 2. Frame 1 is held for 3 seconds, then frames 2, 3 and 4 last 0.05 seconds each: at t=3
        /// the index becomes 2, then 3 and 4 follow, and the next step turns 5 back into 1 and
        /// restarts the 3-second wait.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
            }

            timeCount += Time.deltaTime;

            if (characterMoveInComplete && playerCharacter.rarity > 2)
            {
                UISprite animSprite = transform.FindChild("resultPanel").FindChild("starAnimation").gameObject.GetComponent<UISprite>();
                animSprite.atlas = atlas32;
                if (index != 1 && timeCount >= 0.05f)
                {
                    index++;
                    if (index == 5)
                    {
                        index = 1;
                    }
                    animSprite.spriteName = playerCharacter.rarity + "anim_" + index;
                    timeCount = 0;
                }


                // Checked after the fast block, so a wrap back to 1, which also resets timeCount,
                // cannot advance again in the same frame.
                if (index == 1 && timeCount >= 3)
                {
                    index++;
                    animSprite.spriteName = playerCharacter.rarity + "anim_" + index;

                    timeCount = 0;
                }

            }
        }

        /// <summary>
        /// 画面遷移のイベントハンドラ追加
        /// </summary>
        public override void AddMoveEventHandler()
        {
            // Hooked only on the draw path in Start; RemoveMoveEventHandler unhooks the same two
            // methods.
            SceneController.GetInstance().onMoveOutComplete += this.ViewMoveOutComplete;
            SceneController.GetInstance().onMoveInComplete += this.ViewMoveInComplete;
        }

        /// <summary>
        /// 画面遷移のイベントハンドラ解除
        /// </summary>
        public override void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveOutComplete -= this.ViewMoveOutComplete;
            SceneController.GetInstance().onMoveInComplete -= this.ViewMoveInComplete;
        }

        /// <summary>
        /// 画面遷移IN完了通知ハンドラ
        /// </summary>
        /// <param name="go"></param>
        public void ViewMoveInComplete(GameObject go)
        {
            // Ignores move-in events for other screens; nothing further is done for this one.
            if (go != this.gameObject)
            {
                return;
            }

        }

        /// <summary>
        /// Shows the detail view once the backgrounds have loaded: plays the rarity jingle, sets
        /// the particle and rarity backgrounds, starts the name slide that begins the animation
        /// chain, plays the character voice and places the empty star placeholders.
        /// </summary>
        public void ShowGachaResult()
        {
            // play rarity jingle.
            string rarityJingleMsg = "JIN_SCOUT_RARITY" + this.playerCharacter.rarity;
            // Jingles exist per rarity up to 5 and higher rarities reuse 5, e.g. rarity 7 plays
            // JIN_SCOUT_RARITY5.
            if (this.playerCharacter.rarity >= 5)
            {
                rarityJingleMsg = "JIN_SCOUT_RARITY5";
            }
            CriAtomSourceCreator criSrcCreator = new CriAtomSourceCreator();
            criSrcCreator.CreateJINGLE(rarityJingleMsg, false, true);

            // 表示
            transform.FindChild("resultPanel").gameObject.SetActive(true);

            #region paricle

            //设置背景图
            Texture texture = spriteDictionary["rareCharaBg_particle"];
            // The sprite covers the whole texture, is pivoted at its center and uses 100 pixels
            // per unit.
            rareCharaBgParticle.sprite2D = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight); ;

            #endregion End paricle



            // Same rarity split as InitData, so each branch finds its keys in spriteDictionary.
            if (playerCharacter.rarity <= 3)
            {
                texture = spriteDictionary["rareBg_3_2_1_top"];
                Texture texture2 = spriteDictionary["rareBg_3_2_1_bottom"];
                SceneController.GetInstance().setGachaRstBg(Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight),
                    Sprite.Create(texture2 as Texture2D, new Rect(0, 0, texture2.width, texture2.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight));
                SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.RareBg_3_2_1);

            }
            else if (playerCharacter.rarity == 4)
            {
                texture = spriteDictionary["rareBg_4_top"];
                Texture texture2 = spriteDictionary["rareBg_4_bottom"];
                SceneController.GetInstance().setGachaRstBg(Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight),
                   Sprite.Create(texture2 as Texture2D, new Rect(0, 0, texture2.width, texture2.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight));
                SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.RareBg_4);


            }
            else
            {
                texture = spriteDictionary["rareBg_5_top"];
                Texture texture2 = spriteDictionary["rareBg_5_bottom"];
                SceneController.GetInstance().setGachaRstBg(Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight),
                   Sprite.Create(texture2 as Texture2D, new Rect(0, 0, texture2.width, texture2.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight));
                SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.RareBg_5);

            }

            

            //谷歌测试员专用加载角色图片消息
            if (TutorialController.getInstance().isTutorialPlayer())
            {

                // Starts the tutorial step 2 seconds later, by method name, so renaming
                // StartTutorial would silently stop this call.
                Invoke("StartTutorial", 2.0f);
            }
            #region name
            GameObject namePanel = transform.FindChild("resultPanel").transform.FindChild("infoPanel").transform.FindChild("namePanel").gameObject;

            // The name panel moves to x 300 over 0.8 s, then back to 0 over 0.2 s; the 0 passed to
            // OnComplete becomes the first star index for ShowStars.
            Sequence nameSequence = new Sequence(new SequenceParms());

            nameSequence.Append(HOTween.To(namePanel.transform, 0.8f,
                 new TweenParms()
                 .Ease(EaseType.EaseInQuart)
                 .Prop("localPosition", new Vector3(300, 0, 0))));
            nameSequence.Append(HOTween.To(namePanel.transform, 0.2f,
                 new TweenParms()
                 .Ease(EaseType.EaseInQuart)
                 .Prop("localPosition", new Vector3(0, 0, 0))
                 .OnComplete(NameInComplete, 0)));

            nameSequence.PlayForward();
            #endregion

            // play voice.
            if (!string.IsNullOrEmpty(this.playerCharacter.character_voice_resource_name))
            {
                // The voice cue is the lowercased voice name plus a suffix, while the bank name
                // keeps the original case: voice Abc with no gacha voice gives cue abc_com_0008 in
                // bank VO_Abc_com.
                string subFixName = string.IsNullOrEmpty(this.playerCharacter.gacha_voice_resource_name) ? "_com_0008" : "_" + this.playerCharacter.gacha_voice_resource_name;
                string cueName = this.playerCharacter.character_voice_resource_name.ToLower() + subFixName;
                string acbName = "VO_" + this.playerCharacter.character_voice_resource_name + "_com";
                criSrcCreator.CreateVoice(cueName, acbName);
            }


            // Placeholders are created now, about a second before NameInComplete calls ShowStars,
            // which looks them up by name.
            InitBaseStars();
        }

       



		/// <summary>
		/// Creates one empty star placeholder named Sprite+i for each of the max_rarity_num slots,
		/// at the same spacing as the real stars and one depth above them; this is why ShowStars
		/// must hide each placeholder when its real star appears.
		/// </summary>
		private void InitBaseStars()
		{
			// #### 必要ないけど　今後　順番ないにもし徐々点灯したら使えるかな
			//  未[0]スター表示
			GameObject infoPanel = transform.FindChild("resultPanel").transform.FindChild("infoPanel").gameObject;
			UIAtlas atlas;
			atlas = Resources.Load("images/UIImage_New", typeof(UIAtlas)) as UIAtlas;
			for (int i = 0; i < MasterData.mCharacterAwakeCommon.max_rarity_num; ++i)
			{
				//生成
				GameObject starPanel = new GameObject("Sprite" + i);
				starPanel.transform.parent = infoPanel.transform;
				starPanel.transform.localPosition = new Vector3(-59 + i*30 , -13);
				starPanel.transform.localScale = Vector3.one;
				UISprite sprite = starPanel.AddComponent<UISprite>();
				sprite.atlas = atlas;
                sprite.spriteName = "Rarity_empty";
				sprite.MakePixelPerfect();
				sprite.depth = 8;
			}
			// ####
		}

        /// <summary>
        /// 谷歌测试员专用消息
        /// </summary>
        private void StartTutorial()
        {
            // Only the draw path triggers the GachaResult tutorial page.
            if (!isQuestResult)
            {
                TutorialController.isTutorialerMain(TutorialPageType.GachaResult);
            }

        }

        /// <summary>
        /// Runs when the name slide ends: the art moves to (-100, 120) and then settles at (0,
        /// 120), the stars start pulsing from index 0, and the star animation in Update is enabled.
        /// </summary>
        private void NameInComplete(TweenEvent e)
        {
            Sequence roleSquence = new Sequence(new SequenceParms());
            roleSquence.Append(HOTween.To(roleImage.transform, 0.4f,
             new TweenParms()
             .Ease(EaseType.EaseInQuart)
             .Prop("localPosition", new Vector3(-100, 120, 0))));
            roleSquence.Append(HOTween.To(roleImage.transform, 0.8f,
                  new TweenParms()
                  .Ease(EaseType.EaseInQuart)
                  .Prop("localPosition", new Vector3(0, 120, 0))));
            roleSquence.PlayForward();

            ShowStars(e);



            characterMoveInComplete = true;
        }

        /// <summary>
        /// Reveals star i and chains to the next one. Each star swaps its placeholder for the real
        /// sprite and pulses to 5x scale and back, then calls ShowStars(i + 1) until the last
        /// index, whose completion goes to StarsInComplete. E.g. rarity 3 with no base rarity:
        /// stars 0 and 1 chain onward and star 2 ends the chain.
        /// </summary>
        private void ShowStars(TweenEvent e)
        {
            int i = System.Convert.ToInt32(e.parms[0]);

            transform.FindChild("resultPanel").FindChild("infoPanel").transform.FindChild("Sprite" + i).gameObject.SetActive(false);
            transform.FindChild("resultPanel").FindChild("infoPanel").transform.FindChild("Rarity" + i).gameObject.SetActive(true);
            // The last index here must match the count that LoadCharacter created using the same
            // branch test.
            if (playerCharacter.base_rarity_num == 0)
            {
                if (i < playerCharacter.rarity - 1)
                {
                    HOTween.To(transform.FindChild("resultPanel").FindChild("infoPanel").transform.FindChild("Rarity" + i).transform, 0.3f,
                        new TweenParms()
                        .Ease(EaseType.EaseInQuart)
                        .Loops(2, LoopType.Yoyo)
                        .Prop("localScale", new Vector3(5, 5, 1))
                        .OnComplete(ShowStars, i + 1));
                }
                else
                {
                    HOTween.To(transform.FindChild("resultPanel").FindChild("infoPanel").transform.FindChild("Rarity" + i).transform, 0.3f,
                        new TweenParms()
                        .Ease(EaseType.EaseInQuart)
                        .Loops(2, LoopType.Yoyo)
                        .Prop("localScale", new Vector3(5, 5, 1))
                        .OnComplete(StarsInComplete));
                }
            }
            else
            {
                if (i < playerCharacter.base_rarity_num + playerCharacter.awaked_num - 1)
                {

                    HOTween.To(transform.FindChild("resultPanel").FindChild("infoPanel").transform.FindChild("Rarity" + i).transform, 0.3f,
                    new TweenParms()
                    .Ease(EaseType.EaseInQuart)
                    .Loops(2, LoopType.Yoyo)
                    .Prop("localScale", new Vector3(5, 5, 1))
                    .OnComplete(ShowStars, i + 1));
                }
                else
                {
                    HOTween.To(transform.FindChild("resultPanel").FindChild("infoPanel").transform.FindChild("Rarity" + i).transform, 0.3f,
                        new TweenParms()
                        .Ease(EaseType.EaseInQuart)
                        .Loops(2, LoopType.Yoyo)
                        .Prop("localScale", new Vector3(5, 5, 1))
                        .OnComplete(StarsInComplete));
                }
            }
        }

        /// <summary>
        /// Fades in the next prompt and slides the bottom panel to the origin at the same time, 0.3
        /// s each; only the slide continues the chain.
        /// </summary>
        private void StarsInComplete()
        {


            HOTween.To(transform.FindChild("resultPanel").FindChild("bottomPanel").transform.FindChild("nextBg").GetComponent<UISprite>(), 0.3f,
                   new TweenParms()
                   .Prop("alpha", 1f));

            
            
            HOTween.To(transform.FindChild("resultPanel").FindChild("bottomPanel").transform, 0.3f,
              new TweenParms()
              .Ease(EaseType.EaseInQuart)
              .Prop("localPosition", new Vector3(0, 0, 0))
              .OnComplete(BottomInComplete));
        }
    
        /// <summary>
        /// Moves the star animation sprite to its final spot and, only for new characters, starts
        /// the NEW letters.
        /// </summary>
        private void BottomInComplete()
        {
            HOTween.To(transform.FindChild("resultPanel").FindChild("starAnimation").transform, 0.2f,

          new TweenParms()
          .Ease(EaseType.EaseInQuart)
          .Prop("localPosition", new Vector3(214, 465, 0)));

            if (playerCharacter.is_new)
            {
                ShowNew();
            }
        }

        private void ShowNew()
        {
            transform.FindChild("newPanel").gameObject.SetActive(true);
            ShowN();
        }

        /// <summary>
        /// The letters N, E and W pulse in turn and W calls back to N, so the loop has no end
        /// condition in this class.
        /// </summary>
        private void ShowN()
        {
            HOTween.To(transform.FindChild("newPanel").FindChild("n").transform, 0.2f,
              new TweenParms()
              .Ease(EaseType.EaseInQuart)
              .Loops(2, LoopType.Yoyo)
              .Prop("localScale", new Vector3(3, 4, 1))
              .OnComplete(ShowE));
        }

        private void ShowE()
        {
            HOTween.To(transform.FindChild("newPanel").FindChild("e").transform, 0.2f,
                new TweenParms()
                .Ease(EaseType.EaseInQuart)
                .Loops(2, LoopType.Yoyo)
                .Prop("localScale", new Vector3(3, 4, 1))
                .OnComplete(ShowW));
        }

        private void ShowW()
        {
            HOTween.To(transform.FindChild("newPanel").FindChild("w").transform, 0.2f,
                new TweenParms()
                .Ease(EaseType.EaseInQuart)
                .Loops(2, LoopType.Yoyo)
                .Prop("localScale", new Vector3(3, 4, 1))
                .OnComplete(ShowN));
        }

        /// <summary>
        /// 画面遷移開始通知ハンドラ
        /// </summary>
        /// <param name="go"></param>
        public void ViewMoveOutComplete(GameObject go)
        {
            if (go != this.gameObject)
            {
                return;
            }

            if (SceneController.GetInstance().popupBg != null)
            {
                SceneController.GetInstance().popupBg.GetComponent<UISprite>().alpha = 0;
                SceneController.GetInstance().popupBg.layer = 9;
            }

        }

        /// <summary>
        /// Unity calls this on destruction, so Hide's quest path also reaches the parameterless
        /// Destroy above.
        /// </summary>
        void OnDestroy()
        {
            Destroy();
        }

        #region Helper
        /// <summary>
        /// Rarities 0 to 3 share one effect, 4 to 7 each have their own, and any other value falls
        /// back to the 0-3 effect, e.g. 9 returns efyui_3015.
        /// </summary>
        private string GetGachaEffectNameByRarity(int rarity)
        {
            string effectName = "efyui_3015";
            switch (rarity)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    effectName = "efyui_3015";
                    break;
                case 4:
                    effectName = "efyui_3016";
                    break;
                case 5:
                    effectName = "efyui_3017";
                    break;
                case 6:
                    effectName = "efyui_3018";
                    break;
                case 7:
                    effectName = "efyui_3019";
                    break;
                default:
                    break;
            }

            return effectName;
        }

        /// <summary>
        /// Looks the camera up by object name on each call; if the object or its Camera is missing,
        /// the call does nothing.
        /// </summary>
        private void SetUniswfCameraClippingPlanes(float near, float far)
        {
            GameObject uiCameraObj = GameObject.Find("Uniswf Camera");

            if (uiCameraObj != null)
            {
                Camera cam = uiCameraObj.GetComponent<Camera>();

                if (cam != null)
                {
                    cam.nearClipPlane = near;
                    cam.farClipPlane = far;
                }
            }
        }
        #endregion
    }
}
