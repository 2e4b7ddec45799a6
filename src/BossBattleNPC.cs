/*
 * Represents one boss stage node on the map and the line joining it to the next node. Init
 * positions and activates the node, sets its lock icon, tint, boss flag and countdown, and stores
 * the next node. DrawLine must run after both ends are initialized, because it reads their
 * positions and stages. The black line is drawn toward any next node, while the active line
 * appears only when both stages are unlocked. It is drawn instantly, or animated with HOTween from
 * GotoNextStage, whose completion brightens the next node. Update refreshes the countdown every 11
 * frames, and a tap shows the unlock popup or selects the stage on the parent BossBattleNpcMap.
 */
using System;
using Game.Api.Model.PlayerSignIn;
using Game.Util;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Game.Language;
using Game.Scene.Common;
using Game.Scene;

public class BossBattleNPC : MonoBehaviour
{
    /// <summary>
    /// 線のbase
    /// </summary>
    public UISprite blackLineBgSprite;

    public UISprite lineActiveSprite;
    
    /// <summary>
    /// NPCの背景
    /// </summary>
    public UITexture npcBaseSprite;
    
    public UISprite lockSprite;

    public UISprite bossFlgSprite;
    
    /// <summary>
    /// 残り時間UI
    /// </summary>
    public UISprite timeSprite;

    /// <summary>
    /// 残り時間ラベル
    /// </summary>
	public UILabel timeLabel;

    /// <summary>
    /// ステージ情報
    /// </summary>
    protected Stage m_stage;

    /// <summary>
    /// The next node along the route, or null for the last one, in which case neither line is
    /// drawn.
    /// </summary>
    private BossBattleNPC m_nextStageBase;

    private int frame = 0;

    /// <summary>
    /// End time from lock_at. Values at or below zero mean no countdown is running.
    /// </summary>
    private long lockTime = -1;
    
    /// <summary>
    /// Defaults for a node that is never initialized: lock shown, grey tint, no boss flag, and
    /// hidden. Init overrides each of these.
    /// </summary>
    void Awake()
    {
        this.SetIsBoss(false);
        this.SetLock(true);
        this.SetBossState(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        this.frame++;
        if(this.frame > 10) {
        	this.frame = 0;
            UpdateTime();
        }
    }

    /// <summary>
    /// 初期化します
    /// </summary>
    public void Init(Stage stage, BossBattleNPC nextStageBase, bool isBoss)
    {
        this.transform.localPosition = new Vector3((float)(stage.place_image_disp_address_x_rate), (float)(stage.place_image_disp_address_y_rate), 0.0f);
        gameObject.SetActive(true);
        this.m_stage = stage;
        this.SetLock(stage.is_lock);
        // A newly unlocked stage stays grey while the map animation is pending.
        // DrawlineActiveOnComplete brightens it when the incoming line finishes.
        if (BossBattleNpcMap.isPlayAnimation && stage.is_new && !stage.is_lock) {
            SetBossState(true);
        } else {
            this.SetBossState (stage.is_lock);
        }
       
        this.m_nextStageBase = nextStageBase;
        this.SetBeseSprite (stage.place_image_resource_name);
        this.SetIsBoss (isBoss);
       
        // Runs last so the countdown reads the stored stage.
        this.SetTime(this.m_stage);
    }

    /// <summary>
    /// 次との線を引く
    /// </summary>
    public void DrawLine()
    {
        this.DrawBlackLine(this, this.m_nextStageBase);
        this.DrawlineActive (this, this.m_nextStageBase, this.m_stage);
    }

    /// <summary>
    /// 鍵表示を設定
    /// </summary>
    /// <param name="isLock"></param>
    private void SetLock(bool isLock)
    {
        lockSprite.gameObject.SetActive(isLock);
    }

    /// <summary>
    /// ボス表示を設定
    /// </summary>
    /// <param name="isLock"></param>
    public void SetBossState(bool isLock)
    {
        // Only the tint changes, 81/255 grey when true. The collider is enabled in both cases so
        // locked nodes still get taps for the unlock popup.
        if (isLock)
        {
            this.npcBaseSprite.color = new Color( 81f / 255f, 81f / 255f, 81f / 255f);
            npcBaseSprite.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.npcBaseSprite.color = Color.white;
            npcBaseSprite.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// ボス表示を設定
    /// </summary>
    /// <param name="isBoss"></param>
    private void SetIsBoss(bool isBoss)
    {
        bossFlgSprite.gameObject.SetActive(isBoss);
    }

    /// <summary>
    /// 残り時間を表示する
    /// </summary>
    /// <param name="stage">Stage.</param>
    private void SetTime(Stage stage)
    {
        // Hidden by default. A countdown appears only for an unlocked stage with lock_at, and only
        // then is lockTime set, which lets UpdateTime run.
        this.timeSprite.gameObject.SetActive(false);
        if(stage.is_lock == false && stage.lock_at != null)
        {
            this.timeSprite.gameObject.SetActive(true);
         
            this.lockTime = Int64.Parse(stage.lock_at.ToString());
            var time = this.lockTime - TimeStampController.getServerNowTime();
            // Hours and minutes from the remaining time: 3660 gives 3660/3600 = 1 and
            // (3660%3600)/60 = 1, shown as "1:01".
            this.timeLabel.text = string.Format("{0}:{1}", (time / (60 * 60)).ToString(), ((time % (60 * 60)) / 60).ToString("D2"));
        }
    }

    /// <summary>
    /// 時間を更新します
    /// </summary>
    private void UpdateTime()
    {
        if (this.lockTime <= 0)
        {
            return;
        }

        var time = this.lockTime - TimeStampController.getServerNowTime();
        // After the end time, the label is fixed at 0:00 and lockTime is reset so later calls
        // return early.
        if (time < 0)
        {
            this.lockTime = -1;
            this.timeLabel.text = "0:00";
            return;
        }

        this.timeLabel.text = string.Format("{0}:{1}", (time / (60 * 60)).ToString(), ((time % (60 * 60)) / 60).ToString("D2"));
    }
    
    /// <summary>
    /// ステージ画像表示を設定
    /// </summary>
    /// <param name="imageName"></param>
    private void SetBeseSprite(string imageName)
    {
        npcBaseSprite.mainTexture = BossBattlePage.GetTexture (imageName);
    }

    /// <summary>
    /// 次のステージの線
    /// </summary>
    /// <param name="startGO"></param>
    /// <param name="endGO"></param>
    private void DrawBlackLine(BossBattleNPC startGO, BossBattleNPC endGO)
    {
        if (startGO == null || endGO == null)
        {
            return;
        }
        // Both vectors are measured from the start node, and middle works out to half of diff.
        Vector3 diff = endGO.transform.localPosition - startGO.transform.localPosition;

        Vector3 middle = ((endGO.transform.localPosition + startGO.transform.localPosition) / 2f) - startGO.transform.localPosition;

        // When the two nodes have different grandparents, the offset between those grandparents is
        // added so the line spans both.
        if (startGO.transform.parent.parent != endGO.transform.parent.parent) {
            diff += endGO.transform.parent.parent.localPosition - startGO.transform.parent.parent.localPosition;
            middle += ((endGO.transform.parent.parent.localPosition + startGO.transform.parent.parent.localPosition) / 2f) - startGO.transform.parent.parent.localPosition;
        }

        Quaternion rotation = new Quaternion();
        // Atan2 gives the direction in degrees, and 90 is subtracted because the sprite's length
        // runs along its height. For example, diff (0,100) gives 0 degrees and diff (100,0) gives
        // -90.
        rotation.eulerAngles = new Vector3 (blackLineBgSprite.transform.localRotation.eulerAngles.x, blackLineBgSprite.transform.localRotation.eulerAngles.y, (float)(Math.Atan2 (diff.y, diff.x) / (Math.PI / 180)) - 90f);

        blackLineBgSprite.transform.localRotation = rotation;
        blackLineBgSprite.transform.localPosition = middle;

        // Length is truncated to whole units, so a magnitude of 141.4 gives a height of 141.
        int height = (int)diff.magnitude;
        this.blackLineBgSprite.height = height;
    }

    private float DrawlineActive(BossBattleNPC startGO, BossBattleNPC endGO, Stage stage, bool isPlayAnimation = false)
    {
        // Returns -1 when nothing is drawn. This stage must be unlocked and not new, and a next
        // node must exist.
        if (startGO == null || endGO == null || stage.is_lock || stage.is_new)
        {
            return -1;
        }

        var nextStage = startGO.GetNextStage();
        if (nextStage == null || nextStage.is_lock) {
            return -1;
        }

        // While the map animation is pending, a new next stage waits for GotoNextStage, which
        // clears is_new before calling here.
        if (BossBattleNpcMap.isPlayAnimation && nextStage.is_new) {
            return -1;
        }

        Vector3 diff = endGO.transform.localPosition - startGO.transform.localPosition;
        Vector3 middle = ((endGO.transform.localPosition + startGO.transform.localPosition) / 2f) - startGO.transform.localPosition;

        if (startGO.transform.parent.parent != endGO.transform.parent.parent) {
            diff += endGO.transform.parent.parent.localPosition - startGO.transform.parent.parent.localPosition;
            middle += ((endGO.transform.parent.parent.localPosition + startGO.transform.parent.parent.localPosition) / 2f) - startGO.transform.parent.parent.localPosition;
        }

        Quaternion rotation = new Quaternion();
        // Built from the black line's x and y angles, so both lines share one orientation.
        rotation.eulerAngles = new Vector3 (blackLineBgSprite.transform.localRotation.eulerAngles.x, blackLineBgSprite.transform.localRotation.eulerAngles.y, (float)(Math.Atan2 (diff.y, diff.x) / (Math.PI / 180)) - 90f);

        lineActiveSprite.transform.localRotation = rotation;

        int height = (int)diff.magnitude;

        // Duration grows with length at 250 units per second, so a height of 500 gives 2 seconds.
        var time = height / 500f * 2f;
        if (isPlayAnimation) {
            
            
            // Height and position tween over the same duration. Only the position tween calls back
            // on completion.
            HOTween.To (lineActiveSprite, (float)time, 
                            new TweenParms().Prop("height", height)                
            );
            
            HOTween.To (lineActiveSprite.transform, (float)time, 
                            new TweenParms().Prop("localPosition",  middle)
                                .OnComplete(DrawlineActiveOnComplete)
                        );

        }
        else {
            lineActiveSprite.transform.localPosition = middle;
            lineActiveSprite.height = height;
        }
        // Callers get the duration, or -1 when no line was drawn, to time what follows.
        return (float)time;
    }
    
    //アニメーション終わりに実行する
    private void DrawlineActiveOnComplete()
    {
        // m_nextStageBase is non-null here, because DrawlineActive returns before animating when
        // the end node is null.
        m_nextStageBase.SetBossState (false);
    }

	public float GotoNextStage(){
        if (GetNextStage() != null) {
            // Clearing is_new on the next stage lets the checks in DrawlineActive pass, so the
            // animated line is drawn.
            GetNextStage().is_new = false;
        }
		return this.DrawlineActive(this, m_nextStageBase, m_stage, true);
	}
	public Stage GetNextStage(){
        if (m_nextStageBase != null) {
            return m_nextStageBase.m_stage;
        }
        return null;
	}

    public Stage GetStage()
    {
        return this.m_stage;
    }

    /// <summary>
    /// ステージタップ
    /// </summary>
	public void OnClickStage()
	{
        // Locked nodes only show the unlock description, if there is one, and never select the
        // stage.
        if(this.m_stage.is_lock)
        {
            if(this.m_stage.unlock_description != null)
            {
                SceneController.GetInstance().ShowMessagePopup(LanguageJP.BossBattleStageUnlockConditionPopUpTitle, this.m_stage.unlock_description, LanguageJP.MyPage_Gift_Detail_OK);
            }

            return;
        }

        OnClickStageCallBack();
    }

    public void OnClickStageCallBack()
    {
        BossBattleNpcMap parent = gameObject.GetComponentInParent<BossBattleNpcMap>() as BossBattleNpcMap;

        // The node sits one level deeper than a bonus stage, so its grandparent's position is
        // added. The second point is the local position scaled by 1.5 from that same origin.
        parent.SelectStage (m_stage, transform.localPosition + transform.parent.parent.localPosition , transform.localPosition * 1.5f + transform.parent.parent.localPosition);

        MyDebug.Log(gameObject.name);
    }
}
