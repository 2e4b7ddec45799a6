/*
 * Shows one bonus stage on the boss battle map. Init places it from the stage's position rates and
 * loads its image. A locked stage gets a lock icon and a grey tint; an unlocked one gets a
 * countdown to its lock_at time. Update refreshes that countdown every 11 frames through
 * UpdateTime, which stops once the time has passed. A tap either opens the unlock-condition popup
 * for a locked stage or hands the stage and two positions to the parent BossBattleNpcMap.
 */
using System;
using Game.Util;
using Game.Scene.Common;
using Game.Language;
using Game.Api.Model.PlayerSignIn;
using Game.Scene;
using UnityEngine;

public class BossBattleBonusStage : MonoBehaviour {

    /// <summary>
    /// UI参照フィールド
    /// </summary>
    public UITexture baseTexture;
    public UISprite lockSprite;
    public UISprite timeSprite;
    public UILabel timeLabel;

    private Stage stage;
    private int frame;
    /// <summary>
    /// End time taken from lock_at, in the same units as getServerNowTime. Any value at or below
    /// zero means no countdown is running, which UpdateTime checks first.
    /// </summary>
    private long lockTime = -1;
    
    /// <summary>
    /// 初期処理
    /// </summary>
    void Awake()
    {
        // Hidden until Init runs, so an instance that is never initialized stays invisible.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        frame++;
        // frame counts from 1 to 11, so the label is refreshed on every 11th Update rather than
        // every frame.
        if(frame > 10)
        {
            frame = 0;
            UpdateTime();
        }
    }

    /// <summary>
    /// ボスバトルステージを初期化します
    /// </summary>
    /// <param name="stage"></param>
	public void Init (Stage stage)
    {
        this.stage = stage;

        // The stage's x and y rates are used directly as local coordinates inside the parent
        // transform.
        this.transform.localPosition = new Vector3((float)stage.place_image_disp_address_x_rate, (float)stage.place_image_disp_address_y_rate, 0f);

        gameObject.SetActive(true);

        baseTexture.mainTexture = BossBattlePage.GetTexture(this.stage.place_image_resource_name);

        if(this.stage.is_lock == true)
        {
            lockSprite.atlas = SceneCommon.BOSS_BATTLE_ATLAS;
            lockSprite.spriteName = "lock_condition_not_met";
            lockSprite.gameObject.SetActive(true);

            timeSprite.gameObject.SetActive(false);

            SetBaseState(true);
        } 
        else
        {
            timeSprite.gameObject.SetActive(true);

            this.SetTime();
            
            lockSprite.gameObject.SetActive(false);
            SetBaseState(false);
        }
    }

    /// <summary>
    /// Sets the bace state.
    /// </summary>
    /// <param name="isLock">If set to <c>true</c> is lock.</param>
    private void SetBaseState(bool isLock)
    {
        // Only the tint differs between the two states, 81/255 grey when locked. The collider
        // stays enabled either way, so a locked stage still receives taps, which OnClickStage
        // turns into the unlock popup.
        if (isLock)
        {
            this.baseTexture.color = new Color(81f / 255f, 81f / 255f, 81f / 255f);
            baseTexture.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.baseTexture.color = Color.white;
            baseTexture.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// 残り時間を表示します
    /// </summary>
    private void SetTime()
    {
        if(this.stage.lock_at != null)
        {
            this.timeSprite.atlas = SceneCommon.BOSS_BATTLE_ATLAS;
            this.timeSprite.spriteName = "time_remaining";
            // lock_at is parsed from its string form, and the gap to server time is shown as
            // hours:minutes. For example, 5400 gives 5400/3600 = 1 and (5400%3600)/60 = 30, so the
            // label reads "1:30".
            this.lockTime = Int64.Parse(stage.lock_at.ToString());
            var time = this.lockTime - TimeStampController.getServerNowTime();
            this.timeLabel.text = string.Format("{0}:{1}", (time / (60 * 60)).ToString(), ((time % (60 * 60)) / 60).ToString("D2"));
        }
        else
        {
            // Without lock_at, lockTime stays -1, so UpdateTime never touches the label.
            this.timeSprite.gameObject.SetActive(false);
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
        // Once the end time passes, the label is pinned to 0:00 and lockTime is reset to -1, so
        // later calls return early.
        if (time < 0)
        {
            this.lockTime = -1;
            this.timeLabel.text = "0:00";
            return;
        }

        this.timeLabel.text = string.Format("{0}:{1}", (time / (60 * 60)).ToString(), ((time % (60 * 60)) / 60).ToString("D2"));
    }

    /// <summary>
    /// ステージタップ
    /// </summary>
    public void OnClickStage()
    {
        if(this.stage.is_lock)
        {
            if(this.stage.unlock_description != null)
            {
                SceneController.GetInstance().ShowMessagePopup(LanguageJP.BossBattleStageUnlockConditionPopUpTitle, this.stage.unlock_description, LanguageJP.MyPage_Gift_Detail_OK);
            }

            return;
        }

        OnClickStageCallBack();
    }

    public void OnClickStageCallBack()
    {
        BossBattleNpcMap parent = gameObject.GetComponentInParent<BossBattleNpcMap>() as BossBattleNpcMap;

        // InitBonusStages instantiates this object directly under the map, so adding the parent's
        // position gives its place in map space. The second point is the local position scaled by
        // 1.5 from that same origin.
        parent.SelectStage (stage, transform.localPosition + transform.parent.localPosition , transform.localPosition * 1.5f + transform.parent.localPosition);

        MyDebug.Log(gameObject.name);
    }
}
