/*
 * Builds a vertically paged boss-battle map from a server response and keeps its input locked
 * while animations run. Init creates one BossBattleMap per map resource under a UIGrid and links
 * each stage to the NPC of the stage with the next quest order. It also starts a coroutine that
 * shows the boss portrait and a countdown. When the grid finishes repositioning, lines are drawn
 * and the marker is placed on the current NPC, or a clear animation plays first if a previously
 * cleared stage is present. The shared onClickStageLock flag blocks drags, page turns and stage
 * selection until a completion callback clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Game.Scene.Common;
using Game.Util;
using Game.Language;

public class BossBattleNpcMap : MonoBehaviour
{
    /// <summary>
    /// Set true in Init when the previously cleared stage is found, and false when the marker
    /// starts moving to the next stage; being static, it is shared by every instance and readable
    /// without a reference to this component.
    /// </summary>
    public static bool isPlayAnimation = false;

    public GameObject forefrontTarget;
    public GameObject nowSpriteFlg;

    /// <summary>
    /// Keyed by map resource order_num; filled by Init and used by every lookup from a stage to its
    /// map.
    /// </summary>
    public Dictionary<int, BossBattleMap> bossBattleMapDic;

    public UISprite bossNamebg_show;
    public UISprite bossNamebg_hide;

    public UILabel bossNameLabel;
    public UILabel bossLevelLabel;
    public UILabel bossDelayTimeLabel;

    public GameObject bossImage;

    public GameObject nextPageGO;
    public GameObject frontPageGO;

    public UIGrid mapGrid;
    public UISprite areaBossSprite;

    /// <summary>
    /// NPC of the stage whose quest id matches before_m_quest_id; when set, OnRepositionComplete
    /// plays the clear animation from it.
    /// </summary>
    private BossBattleNPC beforeBossNpc;
    /// <summary>
    /// NPC of the stage whose quest id matches current_m_quest_id; the marker ends up on it.
    /// </summary>
    private BossBattleNPC currentBossNpc;

    private bool isDrag = false;
    /// <summary>
    /// Grid position at the moment of press, restored when a drag is too short to turn a page.
    /// </summary>
    private Vector3 nowPosition;

    /// <summary>
    /// Drag offset measured on release and subtracted from the page target, so a page turn lands on
    /// the page boundary however far the grid was dragged.
    /// </summary>
    private Vector3 distance;

    /// <summary>
    /// Accumulated vertical drag since the last press or release; onMapPress resets it to 0 each
    /// time.
    /// </summary>
    public float delayY;

    /// <summary>
    /// Grid position saved before SelectStage zooms in, restored by ResetPos.
    /// </summary>
    private Vector3 defaultPos = Vector3.zero;

    private int frame = 0;

    /// <summary>
    /// 1-based page number, kept between 1 and the number of maps by NextPage and FrontPage.
    /// </summary>
    private int nowPageIndex = 1;

    private GameObject bossPartyItemSelectPanel;

    /// <summary>
    /// Server timestamp of the boss appearance; -1 means no countdown is running.
    /// </summary>
    private int bossAppearAt = -1;

    /// <summary>
    /// While true, dragging, arrow page turns and SelectStage are ignored.
    /// </summary>
    private bool onClickStageLock;


    // 开始
    void Awake()
    {
        // Created in Awake so the dictionary exists before Init or SetBonusStages runs.
        bossBattleMapDic = new Dictionary<int, BossBattleMap>();

        // Both arrows stay hidden unless Init finds more than one map.
        nextPageGO.SetActive(false);
        frontPageGO.SetActive(false);
    }
    // 初始化
    void Start()
    {
        // The grid gets its BoxCollider in Init, and NGUI needs a collider for these drag and
        // press events to reach the listener.
        UIEventListener.Get(mapGrid.gameObject).onDrag = onMapDrag;
        UIEventListener.Get(mapGrid.gameObject).onPress = onMapPress;
    }
    // 执行
    void Update()
    {
        // The countdown refreshes once every 11 frames: the counter counts up to 11, passes the
        // check, and restarts at 0.
        frame++;

        if (frame > 10)
        {
            UpdateTime();
            frame = 0;
        }
    }

    // 初始化
    public void Init(Game.BusinessEntities.BELHHTOPRespon bELHHTOPRespon)
    {
        // Input stays locked until OnRepositionComplete decides whether a clear animation must
        // play first.
        onClickStageLock = true;
        isPlayAnimation = false;
        // The coroutine runs on its own, so boss info is still filled in when the early returns
        // below skip map building.
        StartCoroutine(InitBossInfo(bELHHTOPRespon));

        if (bELHHTOPRespon.current_hunter_quest_sub_group == null ||
            bELHHTOPRespon.current_hunter_quest_sub_group.map_resources == null)
        {
            return;
        }

        if (bELHHTOPRespon.stages == null || bELHHTOPRespon.stages.Count <= 0)
        {
            return;
        }

        // 获取所有地图
        List<Game.Api.Model.PlayerSignIn.MapResource> mapList = bELHHTOPRespon.current_hunter_quest_sub_group.map_resources;

        int listCount = mapList.Count;

        // Each page is 1136 units tall, stacked downward from the origin; with 3 maps the center
        // is at y = -1136 and the size is 3408, spanning y from +568 down to -2840.
        mapGrid.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, -(listCount - 1) * 568, 0);
        mapGrid.GetComponent<BoxCollider>().size = new Vector3(640, listCount * 1136, 0);

        if (listCount > 1)
        {
            nextPageGO.SetActive(true);
            frontPageGO.SetActive(true);
        }

        // 获取地图容器
        GameObject bossBattleMapPrefab = Resources.Load("prefab/BossBattleMap") as GameObject;

        // 初始化背景
        for (int i = listCount - 1; i >= 0; i--)
        {
            // Maps are created from the last list entry to the first; Add below throws if two map
            // resources share an order_num.
            GameObject bossBattleMap_GO = Instantiate(bossBattleMapPrefab) as GameObject;
            bossBattleMap_GO.name = "BossBattleMap_" + mapList[i].order_num;
            bossBattleMap_GO.transform.parent = mapGrid.transform;
            bossBattleMap_GO.transform.localPosition = Vector3.zero;
            bossBattleMap_GO.transform.localScale = Vector3.one;

            BossBattleMap bossBattleMap = bossBattleMap_GO.GetComponent<BossBattleMap>();
            bossBattleMap.m_orderNum = mapList[i].order_num;
            // 背景初始化
            bossBattleMap.InitMapBg(mapList[i].image_resource_name);
            // 地图容器增加BossBattleMap
            bossBattleMapDic.Add(mapList[i].order_num, bossBattleMap);
        }

        // Stages indexed by quest_order so each stage can find its successor at quest_order + 1;
        // duplicate quest_order values make Add throw.
        Dictionary<int, Game.Api.Model.PlayerSignIn.Stage> stageDic = new Dictionary<int, Game.Api.Model.PlayerSignIn.Stage>();
        int maxStageOrder = 0;
        for (int i = 0; i < bELHHTOPRespon.stages.Count; i++)
        {
            if (bELHHTOPRespon.stages[i].quest_order > maxStageOrder)
            {
                maxStageOrder = bELHHTOPRespon.stages[i].quest_order;
            }
            stageDic.Add(bELHHTOPRespon.stages[i].quest_order, bELHHTOPRespon.stages[i]);
        }

        Game.Api.Model.PlayerSignIn.Stage prevStage = null;

        // 遍历npc，生成npc和线
        for (int i = 0; i < bELHHTOPRespon.stages.Count; i++)
        {
            Game.Api.Model.PlayerSignIn.Stage stage = bELHHTOPRespon.stages[i];
            // npc归属
            if (!bossBattleMapDic.ContainsKey(stage.m_hunter_quest_sub_group_map_resource_order_num))
            {
                continue;
            }

            BossBattleMap tmpBossBattleMap = bossBattleMapDic[stage.m_hunter_quest_sub_group_map_resource_order_num];
            // 设置当前npc
            if (prevStage == null && stage.m_quest_id == bELHHTOPRespon.current_hunter_quest_sub_group.current_m_quest_id)
            {
                currentBossNpc = tmpBossBattleMap.GetBossBattleNPC(stage.quest_order);
            }

            // Finding the cleared stage switches OnRepositionComplete onto the clear-animation
            // path.
            if (stage.m_quest_id == bELHHTOPRespon.current_hunter_quest_sub_group.before_m_quest_id)
            {
                beforeBossNpc = tmpBossBattleMap.GetBossBattleNPC(stage.quest_order); ;
                isPlayAnimation = true;
            }

            bool isLast = (maxStageOrder == stage.quest_order);
            // The successor may sit on a different map, so its NPC is fetched from its own map
            // rather than from tmpBossBattleMap.
            if (stageDic.ContainsKey(stage.quest_order + 1)
                && bossBattleMapDic.ContainsKey(stageDic[stage.quest_order + 1].m_hunter_quest_sub_group_map_resource_order_num))
            {
                Game.Api.Model.PlayerSignIn.Stage nextStage = stageDic[stage.quest_order + 1];
                // The next stage's map order number is checked above, like the current stage's.
                BossBattleMap nextBossBattleMap = bossBattleMapDic[nextStage.m_hunter_quest_sub_group_map_resource_order_num];
                tmpBossBattleMap.Init(stage, nextBossBattleMap.GetBossBattleNPC(nextStage.quest_order), isLast);
            }
            else
            {
                // No successor (the last stage, or a gap in quest_order) gives a null next NPC.
                tmpBossBattleMap.Init(stage, null, isLast);
            }
        }

        // 执行座标换算
        mapGrid.onReposition = OnRepositionComplete;
        // OnRepositionComplete is registered just above, so lines and the marker are placed only
        // after the grid has laid the maps out.
        mapGrid.Reposition();
    }

    public void SetBonusStages(Game.BusinessEntities.BELHHTOPRespon response)
    {
        // Needs Init to have filled bossBattleMapDic first; bonus stages get 1-based indexes in
        // list order, and stages on unknown maps are skipped.
        int bonusCount = response.bonus_stages.Count;
        for (int i = 0; i < bonusCount; i++)
        {
            Game.Api.Model.PlayerSignIn.Stage stage = response.bonus_stages[i];
            // npc归属
            if (!bossBattleMapDic.ContainsKey(stage.m_hunter_quest_sub_group_map_resource_order_num))
            {
                continue;
            }
            bossBattleMapDic[stage.m_hunter_quest_sub_group_map_resource_order_num].InitBonusStages(i + 1, stage);
        }
    }

    /// <summary>
    /// 将当前的页码返回
    /// </summary>
    /// <returns>The current page index.</returns>
    public int GetCurrentPageIndex
    {
        get
        {
            return nowPageIndex;
        }
    }

    // 容器重排列完成函数
    private void OnRepositionComplete()
    {
        foreach (KeyValuePair<int, BossBattleMap> kvp in bossBattleMapDic)
        {
            // Lines are drawn on every map now that the layout is final.
            kvp.Value.DrawLine();
        }

        // 判断是否有需要展示状态的BossBattleNPC
        if (beforeBossNpc != null)
        {
            // The marker starts on the cleared stage so it can later travel to the current one.
            SetCurrentStageState(beforeBossNpc);
            SetCurrentPage(beforeBossNpc);
            // SetCurrentPage runs NextPage(false), whose completion clears the lock, so the lock
            // is set again afterward to keep input blocked during the animation.
            onClickStageLock = true;
            SceneController.GetInstance().disableAndroidBack = true;
            // Invoked by method name, so renaming ClearAnimation breaks this call without a
            // compile error.
            Invoke("ClearAnimation", 0.5f);
        }
        else
        {
            SetCurrentStageState(currentBossNpc);
            SetCurrentPage(currentBossNpc);
            onClickStageLock = false;
            // 解锁android返回按钮
            SceneController.GetInstance().disableAndroidBack = false;
        }
    }

    // 地图滑动
    private void onMapDrag(GameObject go, Vector2 delta)
    {
        // The grid follows the finger only toward a side that has a page; dragging toward a hidden
        // arrow resets delayY to 0. For example, on page 1 the front arrow is hidden, so a
        // downward drag never builds up.
        if (!onClickStageLock)
        {

            delayY += delta.y;

            if (delayY < 0 && frontPageGO.activeSelf)
            {

                mapGrid.transform.localPosition += new Vector3(0, delta.y, 0);
                
                isDrag = true;
                
            }
            else if (delayY > 0 && nextPageGO.activeSelf)
            {
                
                mapGrid.transform.localPosition += new Vector3(0, delta.y, 0);
                
                isDrag = true;
                
            }
            else
            {
                delayY = 0;
            }
        }
    }

    /// <summary>
    /// On release, distance becomes the offset dragged since press, and the ±100 threshold picks a
    /// page turn or a snap back.
    /// </summary>
    private void onMapPress(GameObject go, bool isPress)
    {
        if (isPress)
        {
            nowPosition = mapGrid.transform.localPosition;
            distance = Vector3.zero;
        }
        else
        {
            distance = mapGrid.transform.localPosition - nowPosition;
        }

        // A page turn computes its target as current + 1130 - distance, which equals nowPosition +
        // 1130, so the grid lands exactly one page from where the press began.
        if (delayY < -100 && frontPageGO.activeSelf)
        {
            FrontPage();
        }
        else if (delayY > 100 && nextPageGO.activeSelf)
        {
            NextPage();
        }
        else if (!isPress && delayY > -100 && delayY < 100)
        {
            distance = Vector3.zero;
            mapGrid.transform.localPosition = nowPosition;
        }

        delayY = 0;
    }

    /// <summary>
    /// Loads the clear effect under the cleared NPC; when it finishes, GotoNextStageAnimation moves
    /// the marker on.
    /// </summary>
    private void ClearAnimation()
    {
        GameObject clearAnim = Resources.Load<GameObject>("prefab/ClearAnimation");
        clearAnim = Instantiate(clearAnim) as GameObject;
        clearAnim.transform.parent = beforeBossNpc.transform;
        clearAnim.transform.localPosition = new Vector3(0, -37.31f, 0);
        clearAnim.transform.localScale = Vector3.one;
        clearAnim.GetComponent<ClearAnimation>().animationFinish = GotoNextStageAnimation;
    }

    /// <summary>
    /// GotoNextStage returns a duration that is reused as the marker's travel time; the target is
    /// in grid space (NPC position plus its map position).
    /// </summary>
    private void GotoNextStageAnimation(GameObject gameObject)
    {
        isPlayAnimation = false;
        float time = beforeBossNpc.GotoNextStage();
        Vector3 pos = currentBossNpc.transform.localPosition
            + bossBattleMapDic[currentBossNpc.GetStage().m_hunter_quest_sub_group_map_resource_order_num].transform.localPosition;

        // The target position and the clear animation object are passed as tween parameters, and
        // the completion callback reads them back by index.
        SetNowSpriteFlgPos(pos, true, time, NowSpriteFlgPosAnimationOnComplete, pos, gameObject);

        
    }

    /// <summary>
    /// Pages run in reverse order to map order numbers: with 3 maps, an NPC on map 1 needs 3 - 1 =
    /// 2 steps and ends on page 3. This relies on nowPageIndex still being 1.
    /// </summary>
    private void SetCurrentPage(BossBattleNPC bossBattleNPC)
    {
        // Hidden first because NextPage(false) re-shows the front arrow only when at least one
        // step is taken.
        frontPageGO.SetActive(false);

        int distance = bossBattleMapDic.Count - bossBattleNPC.GetStage().m_hunter_quest_sub_group_map_resource_order_num;
        for (int i = 0; i < distance; i++)
        {
            NextPage(false);
        }
    }

    IEnumerator InitBossInfo(Game.BusinessEntities.BELHHTOPRespon bELHHTOPRespon)
    {
        if (bELHHTOPRespon.current_hunter_quest_sub_group == null)
        {
            yield break;
        }

        bossNameLabel.text = bELHHTOPRespon.current_hunter_quest_sub_group.boss_disp_name;
        bossLevelLabel.text = "Lv." + bELHHTOPRespon.current_hunter_quest_sub_group.order.ToString();

        AssetSpine assetSpine = gameObject.AddComponent<AssetSpine>();
        // Waits until AssetSpine has built the boss spine; int.Parse throws if the resource name
        // is not a number.
        yield return StartCoroutine(
            assetSpine.Create(
                0,
                int.Parse(bELHHTOPRespon.current_hunter_quest_sub_group.boss_disp_resurce_name)
                , false, 0, true, false, string.Empty, 0));

        GameObject spine = assetSpine.spine;
        SpineAsset spineAsset = spine.GetComponent<SpineAsset>();
        spine.GetComponent<BattlePlayerAnimation>().SetAnimationName(0, spineAsset.motionResourceName + "_ready", true);
        // Only the helper component is removed; the spine it built is kept and parented under
        // bossImage.
        Destroy(assetSpine);
        spine.transform.parent = bossImage.transform;
        spine.transform.localPosition = Vector3.zero;

        float scale = (float)bELHHTOPRespon.current_hunter_quest_sub_group.boss_disp_resource_size_rate;
        spine.transform.localScale = new Vector3(scale, scale, 1);
        spine.layer = 11;

        if (bELHHTOPRespon.boss_appear_at != null)
        {
            bossAppearAt = int.Parse(bELHHTOPRespon.boss_appear_at.ToString());
            // Seconds left until the boss appears, shown as h:mm; for example, 3725 s gives 3725 /
            // 3600 = 1 and 3725 % 3600 / 60 = 2, shown as "1:02".
            int deffTime = bossAppearAt - TimeStampController.getServerNowTime();

            bossDelayTimeLabel.text = (deffTime / 3600).ToString() + ":" + (deffTime % 3600 / 60).ToString("D2");

            bossNamebg_show.alpha = 1;
            bossNamebg_hide.alpha = 0;

            // A local push is scheduled for the appearance time only if more than a minute
            // remains, the event ends after the boss appears, and both texts are present.
            if (deffTime > 60 && int.Parse(bELHHTOPRespon.end_at.ToString()) > bossAppearAt && !string.IsNullOrEmpty(bELHHTOPRespon.boss_disp_name) && !string.IsNullOrEmpty(bELHHTOPRespon.boss_wait_description))
            {
                LocalNotificationManager.Instance().SendMessage(
                string.Format(
                LanguageJP.BossApperLocalPush,
                bELHHTOPRespon.boss_disp_name,
                bELHHTOPRespon.boss_wait_description)
                , deffTime, 1);
            }
            // While waiting, the boss portrait is hidden and the name background shows its waiting
            // style.
            bossImage.SetActive(false);
        }
        else
        {
            // 出现拍
            bossDelayTimeLabel.transform.parent.gameObject.SetActive(false);
            areaBossSprite.gameObject.SetActive(false);

            bossNamebg_show.alpha = 0;
            bossNamebg_hide.alpha = 1;
            bossImage.SetActive(true);
        }


    }

    private void UpdateTime()
    {
        // No countdown, or one already finished, shows a fixed zero time.
        if (bossAppearAt <= 0)
        {
            bossDelayTimeLabel.text = "00:00";
            return;
        }
        else
        {
            int deffTime = bossAppearAt - TimeStampController.getServerNowTime();
            // Once the time passes, bossAppearAt becomes -1, so later calls take the branch above.
            if (deffTime < 0)
            {
                bossAppearAt = -1;
                bossDelayTimeLabel.text = "0:00";
                return;
            }
            bossDelayTimeLabel.text = (deffTime / 3600).ToString() + ":" + (deffTime % 3600 / 60).ToString("D2");
        }
    }

    private void SetCurrentStageState(BossBattleNPC bossBattleNPC)
    {
        // Converts the NPC position into grid space by adding its map's local position.
        Vector3 pos = bossBattleNPC.transform.localPosition +
            bossBattleMapDic[bossBattleNPC.GetStage().m_hunter_quest_sub_group_map_resource_order_num].transform.localPosition;

        SetNowSpriteFlgPos(pos);
        SetForefrontTargetPos(pos);
    }

    private void SetNowSpriteFlgPos(Vector3 pos, bool isPlayAnimation = false, float time = 2,
        Holoville.HOTween.Core.TweenDelegate.TweenCallbackWParms p_function = null, params System.Object[] p_funcParms)
    {
        // Both markers are reparented to the grid so positions computed in grid space apply
        // directly.
        nowSpriteFlg.transform.parent = mapGrid.transform;
        // The marker sits 42 units above the NPC position.
        pos += new Vector3(0, 42, 0);
        if (isPlayAnimation)
        {
            // The child TweenPosition is paused during the move and re-enabled in
            // NowSpriteFlgPosAnimationOnComplete.
            nowSpriteFlg.GetComponentInChildren<TweenPosition>().enabled = false;

            nowSpriteFlg.GetComponent<NowSPriteFlg>().enabled = true;
            // 到达时间
            if (nowSpriteFlg.transform.localPosition.ToString() == pos.ToString())
            {
                HOTween.To(nowSpriteFlg.transform, 0.01f, new TweenParms().Prop("localPosition", pos)
                    .OnComplete(p_function, p_funcParms));

            }
            else
            {
                HOTween.To(nowSpriteFlg.transform, time, new TweenParms().Prop("localPosition", pos)
                .OnComplete(p_function, p_funcParms));
            }

        }
        else
        {
            nowSpriteFlg.transform.localPosition = pos;
        }

    }

    private void NowSpriteFlgPosAnimationOnComplete(TweenEvent e)
    {
        // The parameters arrive in the order they were passed: the target position first, then the
        // clear animation object.
        Vector3 pos = (Vector3)((System.Object[])e.parms)[0];
        GameObject gameObject = ((System.Object[])e.parms)[1] as GameObject;
        Destroy(gameObject);
        nowSpriteFlg.GetComponentInChildren<TweenPosition>().enabled = true;
        SetForefrontTargetPos(pos, true);
        // The lock stays set from OnRepositionComplete until the marker has arrived.
        onClickStageLock = false;
    }

    private void SetForefrontTargetPos(Vector3 pos, bool isPlayAnimation = false)
    {
        forefrontTarget.transform.parent = mapGrid.transform;
        forefrontTarget.transform.localPosition = pos;
        if (isPlayAnimation)
        {
            // From tweens the scale out of zero, so the target pops in over half a second.
            HOTween.From(forefrontTarget.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.zero));
        }
    }

    #region 地图翻页处理
    /// <summary>
    /// Arrow handler; ignored while locked.
    /// </summary>
    public void NextPage()
    {
        if (!onClickStageLock)
        {
            NextPage(true);
        }
    }

    private void NextPage(bool isAnimation)
    {
        // Already on the last page: nothing moves.
        if (nowPageIndex >= bossBattleMapDic.Count)
        {
            return;
        }

        if (!frontPageGO.activeSelf)
        {
            frontPageGO.SetActive(true);
        }

        // 箭头锁定
        nextPageGO.GetComponent<Collider>().enabled = false;
        frontPageGO.GetComponent<Collider>().enabled = false;
        // 地图锁定
        mapGrid.GetComponent<Collider>().enabled = false;

        // The next arrow hides when the step lands on the last page.
        if (nowPageIndex + 1 >= bossBattleMapDic.Count)
        {
            nextPageGO.SetActive(false);
        }

        nowPageIndex++;
        // Pages are 1130 units apart; distance removes any manual drag, so the target stays
        // aligned.
        Vector3 targetPos = mapGrid.transform.localPosition + new Vector3(0, 1130, 0) - distance;

        if (isAnimation)
        {
            TweenParms myTween = new TweenParms();
            myTween.Ease(EaseType.EaseOutCubic);
            HOTween.To(mapGrid.transform, 1, myTween.Prop("localPosition", targetPos)
                .OnComplete(PagePosAnimationOnComplete));

            SceneController.GetInstance().disableAndroidBack = true;
            onClickStageLock = true;
        }
        else
        {
            mapGrid.transform.localPosition = targetPos;
            // With no animation, the grid jumps and completion runs at once, which also clears
            // onClickStageLock.
            PagePosAnimationOnComplete();
        }

    }

    /// <summary>
    /// Mirror of NextPage, always animated; blocked on page 1 or while locked.
    /// </summary>
    public void FrontPage()
    {
        if (nowPageIndex <= 1 || onClickStageLock)
        {
            return;
        }

        if (!nextPageGO.activeSelf)
        {
            nextPageGO.SetActive(true);
        }

        // 箭头锁定
        nextPageGO.GetComponent<Collider>().enabled = false;
        frontPageGO.GetComponent<Collider>().enabled = false;
        // 地图锁定
        mapGrid.GetComponent<Collider>().enabled = false;

        if (nowPageIndex - 1 <= 1)
        {
            frontPageGO.SetActive(false);
        }

        nowPageIndex--;
        Vector3 targetPos = mapGrid.transform.localPosition - new Vector3(0, 1130, 0) - distance;

        TweenParms myTween = new TweenParms();
        myTween.Ease(EaseType.EaseOutCubic);
        HOTween.To(mapGrid.transform, 1, myTween.Prop("localPosition", targetPos)
            .OnComplete(PagePosAnimationOnComplete));

        SceneController.GetInstance().disableAndroidBack = true;
        onClickStageLock = true;
    }

    /// <summary>
    /// Same move as FrontPage, but it ignores onClickStageLock and does not set it, and it leaves
    /// the Android back button alone.
    /// </summary>
    public void FetchFrontPage()
    {
        if (nowPageIndex <= 1)
        {
            return;
        }

        if (!nextPageGO.activeSelf)
        {
            nextPageGO.SetActive(true);
        }

        // 箭头锁定
        nextPageGO.GetComponent<Collider>().enabled = false;
        frontPageGO.GetComponent<Collider>().enabled = false;
        // 地图锁定
        mapGrid.GetComponent<Collider>().enabled = false;

        if (nowPageIndex - 1 <= 1)
        {
            frontPageGO.SetActive(false);
        }

        nowPageIndex--;
        Vector3 targetPos = mapGrid.transform.localPosition - new Vector3(0, 1130, 0) - distance;

        TweenParms myTween = new TweenParms();
        myTween.Ease(EaseType.EaseOutCubic);
        HOTween.To(mapGrid.transform, 1, myTween.Prop("localPosition", targetPos)
            .OnComplete(FetchPagePosAnimationOnComplete));
    }

    /// <summary>
    /// Restores input only and resets the drag offset; the lock and back button are untouched.
    /// </summary>
    private void FetchPagePosAnimationOnComplete()
    {
        // 箭头解锁
        nextPageGO.GetComponent<Collider>().enabled = true;
        frontPageGO.GetComponent<Collider>().enabled = true;
        // 地图解锁
        mapGrid.GetComponent<Collider>().enabled = true;
        distance = Vector3.zero;
    }

    /// <summary>
    /// Ends every page move started by NextPage or FrontPage: it restores colliders and the back
    /// button, clears the lock, and resets the drag offset.
    /// </summary>
    private void PagePosAnimationOnComplete()
    {
        // 箭头解锁
        nextPageGO.GetComponent<Collider>().enabled = true;
        frontPageGO.GetComponent<Collider>().enabled = true;
        // 解锁android返回按钮
        SceneController.GetInstance().disableAndroidBack = false;
        // 地图解锁
        mapGrid.GetComponent<Collider>().enabled = true;
        onClickStageLock = false;
        distance = Vector3.zero;
    }

    #endregion

    /// <summary>
    /// The lock stays set through the whole selection until ResetPosOnComplete clears it.
    /// </summary>
    public void SelectStage(Game.Api.Model.PlayerSignIn.Stage stage, Vector3 nowFlgPos, Vector3 stagePos)
    {
        if (onClickStageLock)
        {
            return;
        }

        onClickStageLock = true;

        // 加锁
        GameObject header = GameObject.Find("header");
        header.GetComponent<Header>().btnImage.GetComponent<BoxCollider>().enabled = false;
        SceneController.GetInstance().disableAndroidBack = true;

        // 记录当前面积
        Game.Scene.Quest.QuestInfoCacheManager.m_quest_id = stage.m_quest_id;

        // 选择队长界面取得资源
        bossPartyItemSelectPanel = Instantiate(Resources.Load("prefab/BossPartyItemSelect")) as GameObject;
        bossPartyItemSelectPanel.name = "BossPartyItemSelect";
        bossPartyItemSelectPanel.GetComponent<BossPartyManage>().SetPartyItemDta(stage);
        // The panel is built hidden and shown only after the darkening fade completes.
        bossPartyItemSelectPanel.SetActive(false);

        // 禁用地图
        mapGrid.GetComponent<Collider>().enabled = false;

        // Saved before the move below so ResetPos can return to it.
        defaultPos = mapGrid.transform.localPosition;
        // 放大地图
        HOTween.To(mapGrid.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 2));
        // 移动地图
        HOTween.To(mapGrid.transform, 0.5f, new TweenParms().Prop("localPosition", mapGrid.transform.localPosition - stagePos));
        // 上方背景变暗
        UIPanel alphaPanel = GameObject.Find("UIContainer").GetComponent<UIPanel>();
        // The 1.5 s fade to 0.1 alpha runs longer than the zoom; its completion shows the panel.
        HOTween.To(alphaPanel, 1.5f, new TweenParms().
            Prop("alpha", 0.1f).OnComplete(AlphaOnComplete));
    }

    private void AlphaOnComplete()
    {
        bossPartyItemSelectPanel.SetActive(true);

        // Pushing the panel happens while the container is still dark; the fade back to full alpha
        // follows.
        SceneController.GetInstance().PushPrefabWithName(bossPartyItemSelectPanel, LanguageJP.BossBattleStageStatusName, Vector3.zero, Vector3.zero, 0.01f, true);
        SceneController.GetInstance().HideFooter(false);
        // 上方背景生成
        UIPanel alphaPanel = GameObject.Find("UIContainer").GetComponent<UIPanel>();
        TweenParms tween = new TweenParms().Prop("alpha", 1f).
             Ease(EaseType.EaseInCirc).OnComplete(ShowbossPartyItemSelectPanelAnimOnComplete);
        HOTween.To(alphaPanel, 1, tween);
        // The back button is re-enabled here, while the header button waits for the fade to
        // finish.
        SceneController.GetInstance().disableAndroidBack = false;
    }

    private void ShowbossPartyItemSelectPanelAnimOnComplete()
    {
        GameObject header = GameObject.Find("header");
        header.GetComponent<Header>().btnImage.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Reverses SelectStage's zoom and move over 0.5 s; input unlocks only in the completion
    /// callback.
    /// </summary>
    public void ResetPos()
    {
        HOTween.To(mapGrid.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one));
        HOTween.To(mapGrid.transform, 0.5f, new TweenParms().Prop("localPosition", defaultPos).OnComplete(ResetPosOnComplete));
    }

    private void ResetPosOnComplete()
    {
        GameObject header = GameObject.Find("header");
        header.GetComponent<Header>().btnImage.GetComponent<BoxCollider>().enabled = true;
        // Clears the lock set in SelectStage, so the map accepts drags and page turns again.
        onClickStageLock = false;

        mapGrid.collider.enabled = true;
        SceneController.GetInstance().disableAndroidBack = false;
    }
}
