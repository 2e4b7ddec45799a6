/*
 * Runs the boss battle event page. The public Init stores the server response and its BGM names.
 * When the page first becomes visible, the private Init fills the rank and end-time labels, sets
 * up the NPC map and clouds, and starts a chain of tap-dismissed effects: new map, all clear,
 * relock and bonus stages. A static texture cache, filled by InitImage and read through
 * GetTexture, is shared with other components. Buttons open the ranking, rule and reward pages.
 * ReturnPrefab fades the page out and back in when the party screen closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Game;
using Game.Api;
using Game.Api.Model;
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Util;
using Object = UnityEngine.Object;

public class BossBattlePage : MonoBehaviour {
    public UILabel eventOpenTimeLabel;
    public UILabel rankLabel;
    public UILabel noRankLabel;

    public BossBattleNpcMap bossBattleNpcMap;

    public CloudManager cloudManager;

    /// <summary>
    /// Set only by the public Init; until then the private Init does nothing and the rule and
    /// reward buttons return early.
    /// </summary>
    private BELHHTOPRespon m_bELHHTOPRespon;

    /// <summary>
    /// Static, so every instance and CloudManager read the same textures. Null means not loaded;
    /// DestroyBossBattleImages returns it to null.
    /// </summary>
    private static Dictionary<string, Texture> ImagesList;

    //新しいマップが公開される演出時に使用するエフェクト
    private List<GameObject> effectObjs;
    /// <summary>
    /// Step pointer for the effect chain. NextEffectStep advances it by one enum value, so steps
    /// play in BossEffect's numeric order.
    /// </summary>
    private BossEffect currentEffect = BossEffect.NewMap;


    /// <summary>
    /// Set once the private Init passes its guards, so later visibility changes don't rebuild the
    /// page.
    /// </summary>
    private bool isInitFinish;

    #region ボス出現演出用
    /// <summary>
    /// Held between CreateMonster and the white-flash callbacks, which destroy these objects.
    /// </summary>
    private GameObject beforeBoss;
    private GameObject lightMask;
    #endregion

    /// <summary>
    /// Copied in the public Init and played in Start only if non-empty, so Init must run before
    /// Start for the map BGM to start.
    /// </summary>
    private string map_bgm;
    /// <summary>
    /// Marks that bonus stages are placed, so the tap handler and the delayed unlock don't both
    /// place them.
    /// </summary>
    private bool bsInited;

    /// <summary>
    /// Redirects the resource atlas to SceneCommon.BOSS_BATTLE_ATLAS through NGUI's replacement, so
    /// widgets that reference it draw from that atlas.
    /// </summary>
    private void Awake() {
        UIAtlas tempTexture = Resources.Load<UIAtlas>("images/ui_image/BossBattle/BossBattleMap");
        tempTexture.replacement = SceneCommon.BOSS_BATTLE_ATLAS;
    }

    private void Start() {
        SceneController.GetInstance().HideFooter(true);
        SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
        // effectObjs is created here; effect callbacks that add to it assume Start has already
        // run.
        effectObjs = new List<GameObject>();
        if (!String.IsNullOrEmpty(map_bgm)) {
            new CriAtomSourceCreator().CreateBGM(map_bgm);
            SceneController.GetInstance().setCanChangeBMG(false);
        }

    }

    private void Update() {


    }

    /// <summary>
    /// Unity calls this when a renderer on this object becomes visible to a camera. Each call
    /// retries Init until a call passes Init's guards and sets isInitFinish.
    /// </summary>
    private void OnBecameVisible() {
        if (isInitFinish) {
            return;
        }
        Init();
    }

    /// <summary>
    /// Only stores data. The BGM names go into BattleData for the battle scene, and display work
    /// waits for the private Init.
    /// </summary>
    public void Init(BELHHTOPRespon bELHHTOPRespon) {
        m_bELHHTOPRespon = bELHHTOPRespon;
        Game.GlobalData.BattleData.bgm_resource_name = m_bELHHTOPRespon.bgm_resource_name;
        Game.GlobalData.BattleData.boss_bgm_resource_name = m_bELHHTOPRespon.boss_bgm_resource_name;

        map_bgm = m_bELHHTOPRespon.current_hunter_quest_sub_group.map_bgm_resource_name;
    }

    void Init() {
        // Returns without setting isInitFinish, so a later OnBecameVisible can try again.
        if (m_bELHHTOPRespon == null || !gameObject.activeSelf) {
            return;
        }
        isInitFinish = true;
        if (m_bELHHTOPRespon.player_ranking != null) {
            //ランキング外
            if (m_bELHHTOPRespon.player_ranking.rank == -1) {
                // A rank of -1 means outside the ranking, shown as text. Other ranks use "N0"
                // grouping, so 12345 shows as 12,345 in a comma-grouping culture.
                noRankLabel.gameObject.SetActive(true);
                noRankLabel.text = Game.Language.LanguageJP.RankingOut;
                rankLabel.gameObject.SetActive(false);
            } else {
                noRankLabel.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = m_bELHHTOPRespon.player_ranking.rank.ToString("N0");
            }
        }

        if (m_bELHHTOPRespon.end_at != null) {
            // end_at is converted through its string form and shown as month/day hour:minute.
            DateTime dateTime = TimeStampController.GetTime(m_bELHHTOPRespon.end_at.ToString());
            eventOpenTimeLabel.text = "" + dateTime.ToString("MM/dd HH:mm");
        }

        if (m_bELHHTOPRespon.stages != null) {
            bossBattleNpcMap.Init(m_bELHHTOPRespon);
        }

        // The chain always restarts from the first step, and each step skips itself when its flag
        // doesn't apply.
        currentEffect = BossEffect.NewMap;
        CheckEffect();

        // The clouds read textures from ImagesList, so InitImage must have finished, or GetTexture
        // logs and returns null.
        cloudManager.Init();
    }

    #region NewMap表示演出

    //次の演出へ. 
    private void NextEffectStep() {
        // With currentEffect at value n, it tries n + 1. If that isn't a defined BossEffect, the
        // chain ends without playing anything.
        var temp = (int)currentEffect + 1;
        if (Enum.IsDefined(typeof(BossEffect), temp)) {
            currentEffect = (BossEffect)temp;
            CheckEffect();
        }
    }

    /// <summary>
    /// Each case either plays its effect, whose tap handler calls NextEffectStep, or skips straight
    /// to the next step.
    /// </summary>
    private void CheckEffect() {
        switch (currentEffect) {
            //マップ解放
            case BossEffect.NewMap:
                // The new-map effect plays only when the boss changed and the event isn't fully
                // cleared.
                if (m_bELHHTOPRespon.is_change_boss && !m_bELHHTOPRespon.is_all_clear) {
                    ShowNewMap();
                } else {
                    NextEffectStep();
                }
                break;
            //討伐成功
            case BossEffect.AllClear:
                if (m_bELHHTOPRespon.is_all_clear) {
                    ShowAllClear();
                } else {
                    NextEffectStep();
                }
                break;
            //封印
            case BossEffect.Relock:
                if (m_bELHHTOPRespon.is_relock) {
                    DisplayerRelock();
                } else {
                    NextEffectStep();
                }
                break;
            // Stage bonus is the final step: it never calls NextEffectStep, and with a null list
            // nothing happens.
            case BossEffect.StageBonus:
                if (m_bELHHTOPRespon.bonus_stages != null) {
                    ShowBonusStages();
                }
                break;
        }
    }

    private void ShowBonusStages() {

        //スペシャルクエスト解放演出
        if (m_bELHHTOPRespon.is_bonus_start) {
            // index is the target map page and temp the list position, both taken from the first
            // bonus stage whose quest id matches bonus_start_quest_id.
            var index = -1;
            float x_Temp, y_temp;
            int temp = 1;
            for (int i = 0; i < m_bELHHTOPRespon.bonus_stages.Count; i++) {
                if (m_bELHHTOPRespon.bonus_start_quest_id == m_bELHHTOPRespon.bonus_stages[i].m_quest_id) {
                    index = m_bELHHTOPRespon.bonus_stages[i].m_hunter_quest_sub_group_map_resource_order_num;
                    temp = i;
                    break;
                }
            }
            // If no stage matches or the page isn't in the map, no animation plays and the bonus
            // stages aren't placed.
            if (bossBattleNpcMap.bossBattleMapDic.ContainsKey(index)) {
                x_Temp = (float)m_bELHHTOPRespon.bonus_stages[temp].place_image_disp_address_x_rate;
                y_temp = (float)m_bELHHTOPRespon.bonus_stages[temp].place_image_disp_address_y_rate;
                StartCoroutine(BonusStageEmergence(x_Temp, y_temp, index));
            }
        }
        //即時表示
        else {
            // Without a start animation, the stages are placed at once.
            bossBattleNpcMap.SetBonusStages(m_bELHHTOPRespon);
            bsInited = true;
        }
    }

    private IEnumerator BonusStageEmergence(float x_coordinate, float y_coordinate, int dispaly_map) {
        int current_page = bossBattleNpcMap.GetCurrentPageIndex;

        // Converts the map's page index into the bonus stage's page numbering, counting from the
        // other end. With 5 maps and current page 2 this gives 4, so target 5 moves one page with
        // FetchFrontPage and target 2 moves two with NextPage.
        int converted_current_page = bossBattleNpcMap.bossBattleMapDic.Count - current_page + 1;

        // The camera's near clip plane is saved and set to -100 for the effect. Only the tap
        // handler restores it.
        var nearClipIndex = GameObject.Find("Uniswf Camera").camera.nearClipPlane;
        GameObject.Find("Uniswf Camera").camera.nearClipPlane = -100.0f;
        // Tapping cancels the animation at any point, including the 1.5-second unlock delay. It
        // places the stages if the delay hadn't yet, restores the clip plane, removes effects and
        // does not advance the chain.
        Utils.CreateGameObjectClickClose(() => {
            StopAllCoroutines();
            if (!bsInited) {
                bossBattleNpcMap.SetBonusStages(m_bELHHTOPRespon);
                bsInited = true;
            }
            GameObject.Find("Uniswf Camera").camera.nearClipPlane = nearClipIndex;
            ClearEffect();
        });

        if (dispaly_map > converted_current_page) {
            int moving_num = dispaly_map - converted_current_page;

            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(GetToBonusStageAnimationPage(moving_num, true));
        } else if (converted_current_page > dispaly_map) {
            int moving_num = converted_current_page - dispaly_map;

            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(GetToBonusStageAnimationPage(moving_num, false));
        }

        // The unlock effect plays at the stage's own coordinates. Its load callback starts the
        // delayed placement, so that timing counts from when the effect exists.
        EffectManager.Instance.InstantiateEffect("efyui_3021", new Vector3(x_coordinate, y_coordinate, 0), Vector3.one, gameObject.transform, x => {
            Utils.SetGameObjLayer(x.transform, 12);
            effectObjs.Add(x);
            StartCoroutine(ShowBonusQuestUnlockEffect());
        });
    }

    /// <summary>
    /// After 1.5 seconds it places the bonus stages and then plays a second effect at the page's
    /// fixed point.
    /// </summary>
    private IEnumerator ShowBonusQuestUnlockEffect() {
        yield return new WaitForSeconds(1.5f);
        bossBattleNpcMap.SetBonusStages(m_bELHHTOPRespon);
        bsInited = true;
        EffectManager.Instance.InstantiateEffect("efyui_3022", new Vector3(0, 56, 0), Vector3.one, gameObject.transform, x => {
            Utils.SetGameObjLayer(x.transform, 12);
            effectObjs.Add(x);
        });
    }

    /// <summary>
    /// Turns one page per iteration, 0.6 seconds apart, so moving 3 pages takes 1.8 seconds.
    /// </summary>
    private IEnumerator GetToBonusStageAnimationPage(int num, bool front) {
        for (int i = 0; i < num; i++) {
            if (front) {
                bossBattleNpcMap.FetchFrontPage();
            } else {
                bossBattleNpcMap.NextPage();
            }
            yield return new WaitForSeconds(0.6f);
        }
    }

    /// <summary>
    /// Plays the relock effect and sound; the tap clears them and moves to the next step.
    /// </summary>
    private void DisplayerRelock() {
        EffectManager.Instance.InstantiateEffect("efyui_3013", new Vector3(0, 56, 0), Vector3.one, gameObject.transform, x => {
            Utils.SetGameObjLayer(x.transform, 12);
            effectObjs.Add(x);
        });
        new CriAtomSourceCreator().CreateSE("SE_010063");
        Utils.CreateGameObjectClickClose(() => {
            StopAllCoroutines();
            ClearEffect();
            NextEffectStep();
        });
    }

    void ShowAllClear() {
        EffectManager.Instance.InstantiateEffect("efyui_3024", new Vector3(0, 56, 0), Vector3.one, gameObject.transform, x => {
            Utils.SetGameObjLayer(x.transform, 12);
            effectObjs.Add(x);
        });
        Utils.CreateGameObjectClickClose(() => {
            StopAllCoroutines();
            ClearEffect();
            NextEffectStep();
        });
    }

    /// <summary>
    /// The boss image is shrunk to 0.001 scale while the new-map effect plays, and the tap restores
    /// it to full size before moving on.
    /// </summary>
    private void ShowNewMap() {
        EffectManager.Instance.InstantiateEffect("efyui_3020", new Vector3(0, 56, 0), Vector3.one, gameObject.transform, x => {
            Utils.SetGameObjLayer(x.transform, 12);
            effectObjs.Add(x);
        });
        bossBattleNpcMap.bossImage.transform.localScale = Vector3.one * 0.001f;

        Utils.CreateGameObjectClickClose(() => {
            StopAllCoroutines();
            ClearEffect();
            bossBattleNpcMap.bossImage.transform.localScale = Vector3.one;
            NextEffectStep();
        });
    }

    /// <summary>
    /// Destroyed objects compare equal to null in Unity, so entries already gone are skipped before
    /// the list is emptied.
    /// </summary>
    private void ClearEffect() {
        for (int i = 0; i < effectObjs.Count; i++) {
            if (effectObjs[i] != null) {
                Destroy(effectObjs[i]);
            }
        }
        effectObjs.Clear();
    }

    #endregion

    #region ボス出現演出

    /// <summary>
    /// Loads the monster's Spine object for the given id and parents it under the page. A nonzero
    /// destroyTime plays the ready pose, then a white flash that replaces the monster. Zero plays
    /// an attack followed by a looping ready pose.
    /// </summary>
    private IEnumerator CreateMonster(int id, float destroyTime = 0) {
        AssetSpine assetSpine = gameObject.AddComponent<AssetSpine>();
        yield return StartCoroutine(assetSpine.Create(id, id, false));
        GameObject go = assetSpine.spine;
        Object.Destroy(assetSpine);
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0f, -87f, 0f);
        go.transform.localScale = Vector3.one;
        Utils.SetGameObjLayer(go.transform, 12);

        SpineAsset spineAsset = go.GetComponent<SpineAsset>();
        BattlePlayerAnimation bpa = go.GetComponent<BattlePlayerAnimation>();
        effectObjs.Add(go);

        if (destroyTime != 0) {
            beforeBoss = go;
            bpa.SetAnimationName(0, spineAsset.motionResourceName + "_ready", false);

            yield return new WaitForSeconds(destroyTime);


            // The mask starts at alpha 0.3 and tweens to 1 over 0.6 seconds. 1.2 seconds after
            // that starts, OnWhiteLight removes the monster.
            GameObject mask = Instantiate(Resources.Load("prefab/effectMask")) as GameObject;
            mask.transform.parent = transform;
            mask.transform.localPosition = Vector3.zero;
            mask.transform.localScale = Vector3.one;
            mask.GetComponentInChildren<UISprite>().color = Color.white;
            mask.GetComponent<UIPanel>().alpha = 0.3f;
            effectObjs.Add(mask);
            Utils.SetGameObjLayer(mask.transform, 12);

            HOTween.To(mask.GetComponent<UIPanel>(), 0.6f, new TweenParms().Prop("alpha", 1));

            lightMask = mask;

            yield return new WaitForSeconds(1.2f);

            OnWhiteLight();
        } else {
            bpa.AddAnimationName(0, spineAsset.motionResourceName + "_attack", false, 0.3f);
            bpa.AddAnimationName(0, spineAsset.motionResourceName + "_ready", true, 0);
        }
    }

    private void OnWhiteLight() {
        Destroy(beforeBoss);

        // Fades the mask back to 0.3 over 0.8 seconds, and its completion callback destroys the
        // mask.
        HOTween.To(lightMask.GetComponent<UIPanel>(), 0.8f, new TweenParms().Prop("alpha", 0.3f).OnComplete(OnWhiteLightDisp));
    }

    private void OnWhiteLightDisp() {
        Destroy(lightMask);
    }
    #endregion

    /// <summary>
    /// Opens the ranking panel for this event group as a pushed page and keeps the footer hidden.
    /// </summary>
    public void RankBtnClick() {
        var prefab = Instantiate(Resources.Load("prefab/rankingPanel")) as GameObject;
        prefab.GetComponent<RankPanel>().SetGroupId(m_bELHHTOPRespon.m_hunter_quest_group_id);
        SceneController.GetInstance().PushPrefabWithName(prefab, Game.Language.LanguageJP.RankingTitle, true);

        SceneController.GetInstance().HideFooter(true);
    }

    public void RuleBtnClick() {
        if (m_bELHHTOPRespon == null) {
            return;
        }

        GameObject webView = (GameObject)Instantiate(Resources.Load("prefab/WebViewPresenter"));
        // The URL is the web view base, the rule path from the response, and an access token. The
        // reward page below passes true instead of false when building the token.
        webView.GetComponent<WebViewPresenterScript>().requestUrl = WebViewLinks.getWebViewBaseUrl() + m_bELHHTOPRespon.description_url + WebViewLinks.getAccessToken(false);

        webView.GetComponent<WebViewPresenterScript>().setTitleActive(Game.Language.LanguageJP.WEB_Rule_TITLE);
        SceneController.GetInstance().PushInWindowPopupAtLayer(webView, Vector3.zero, new Vector3(1, 1, 1), null, false);
    }

    public void RewardListClick() {
        if (m_bELHHTOPRespon == null) {
            return;
        }

        GameObject webView = (GameObject)Instantiate(Resources.Load("prefab/WebViewPresenter"));

        webView.GetComponent<WebViewPresenterScript>().requestUrl = WebViewLinks.getWebViewBaseUrl() + m_bELHHTOPRespon.reward_list_url + WebViewLinks.getAccessToken(true);
        webView.GetComponent<WebViewPresenterScript>().setTitleActive(Game.Language.LanguageJP.WEB_REWORD_TITLE);
        SceneController.GetInstance().PushInWindowPopupAtLayer(webView, Vector3.zero, new Vector3(1, 1, 1), null, false);
    }

    /// <summary>
    /// パーティ編成ページ返却
    /// </summary>
    /// <param name="currentPrefab"></param>
    public void ReturnPrefab(GameObject currentPrefab) {
        // Anything other than the party page is simply destroyed. The party page is removed only
        // after UIContainer fades to 0.1 over one second, with the prefab passed through to the
        // completion callback.
        if (currentPrefab.GetComponent<BossPartyManage>() == null) {
            Destroy(currentPrefab);
            return;
        }

        GameObject.Find("header").GetComponent<Header>().btnImage.GetComponent<BoxCollider>().enabled = false;
        //透明度：0.1
        UIPanel uiPanel = GameObject.Find("UIContainer").GetComponent<UIPanel>();
        var tweenParms = new TweenParms().Prop("alpha", 0.1f);
        tweenParms.Ease(EaseType.EaseInCirc);
        HOTween.To(uiPanel, 1, tweenParms.OnComplete(AlphaOnComplete, currentPrefab));

        // Android back is disabled at the start of this fade.
        SceneController.GetInstance().disableAndroidBack = true;
    }

    private void AlphaOnComplete(object obj) {
        //bosspage削除。
        GameObject.Find("header").GetComponent<Header>().btnImage.GetComponent<BoxCollider>().enabled = false;
        SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
        var tweenEvent = obj as TweenEvent;
        // The prefab passed to OnComplete comes back as the first element of TweenEvent.parms.
        GameObject currentPrfeb = (tweenEvent.parms as object[])[0] as GameObject;

        Object.Destroy(currentPrfeb);

        //透明度：1
        UIPanel uiPanel = GameObject.Find("UIContainer").GetComponent<UIPanel>();
        var tweenParms = new TweenParms().Prop("alpha", 1f);
        HOTween.To(uiPanel, 1, tweenParms.OnComplete(AlphaOnComplete1));

        // Reactivates this page while UIContainer fades back to full alpha over one second.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs when the fade-in ends and resets the map's position.
    /// </summary>
    void AlphaOnComplete1() {
        GameObject.Find("header").GetComponent<Header>().btnImage.GetComponent<BoxCollider>().enabled = false;
        bossBattleNpcMap.ResetPos();
    }

    public static void InitImage() {
        // Returns when images are already loaded. Otherwise an ImageDataLoader on UIContainer
        // loads the boss battle image bundle and delivers a name-to-texture dictionary to the
        // handler.
        if (ImagesList != null) {
            return;
        }
        var temp = GameObject.Find("UIContainer").AddComponent<ImageDataLoader>();
        temp.sendLoadComplete += BossBattleLoadCompleteHandler;
        temp.SetImageNameList(null, "bossBattle/BossBattleImages");
        temp.LoadAssetBundleForBossBattle();
    }

    /// <summary>
    /// Unsubscribes and removes the loader component before storing the dictionary, so ImagesList
    /// is non-null only after a complete load.
    /// </summary>
    private static void BossBattleLoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Texture> imageTempList) {
        loader.sendLoadComplete -= BossBattleLoadCompleteHandler;
        Destroy(loader);
        ImagesList = imageTempList;
    }

    /// <summary>
    /// Returns null and logs when the images aren't loaded yet or the key is absent, so callers get
    /// a blank texture rather than an exception.
    /// </summary>
    public static Texture GetTexture(string key) {
        if (ImagesList != null && ImagesList.ContainsKey(key)) {
            return ImagesList[key];
        }
        MyDebug.LogError("no find image . imageName = " + key);
        return null;
    }

    public static void DestroyBossBattleImages() {
        if (ImagesList == null) {
            return;
        }
        foreach (var pair in ImagesList) {
            // Unloads each texture, then clears and nulls the cache so the next InitImage loads it
            // again.
            Resources.UnloadAsset(pair.Value);
        }

        ImagesList.Clear();
        ImagesList = null;
    }

    private void OnEnable() {
        SceneController.GetInstance().HideFooter(true);
        // The header style is applied one frame later; yield return 1 only waits a frame.
        StartCoroutine(SetHeader());
        SceneController.GetInstance().headerScript.gameObject.transform.localPosition = new Vector3(0, 485, 1);

        EnableCollider(false);
        // The footer buttons stay disabled for one second. The re-enable coroutine runs on Main,
        // so it still finishes if this object is disabled or destroyed first, which is why
        // EnableCollider checks this != null.
        Main.sharedMain.StartCoroutine(EnableButtons());
    }

    IEnumerator SetHeader() {
        yield return 1;
        SceneController.GetInstance().SetHeaderStyle(HeaderStyle.OnlyReturnStyle);
    }

    private IEnumerator EnableButtons() {
        yield return new WaitForSeconds(1f);
        EnableCollider(true);
    }

    private void EnableCollider(bool isEnabled) {
        // Does nothing when the page is destroyed or has no BossBattleFooter child; otherwise it
        // toggles every BoxCollider under that child.
        if (this != null && transform.Find("BossBattleFooter") != null) {
            var boxColliders = transform.Find("BossBattleFooter").GetComponentsInChildren<BoxCollider>();
            foreach (var boxCollider in boxColliders) {
                boxCollider.enabled = isEnabled;
            }
        }

    }
    /// <summary>
    /// Stops coroutines started on this component; EnableButtons runs on Main and is unaffected.
    /// </summary>
    private void OnDestroy() {
        StopAllCoroutines();
    }
}
