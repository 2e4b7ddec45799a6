/*
 * Plays an enhancement animation clip and reacts to four named events that it dispatches, after
 * Init has stored the success rate and registered the listeners on rootMc. The "thumb" handler
 * draws the texture last given to SetLargeTexture into a child clip, chosen by a phase counter
 * that moves forward on each call. So a new image must be set before the thumb event that should
 * show it. The "serif" handler picks a sound and a frame of the "txt" clip from the stored rate,
 * and the other two handlers only play sounds.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using Game.Scene.Common;

/// <summary>
/// 強化アニメーション用SWFプレイヤースクリプト
/// 武器の装備画像を差し替える機能を追加しています
/// </summary>
public class EquipmentEnhanceUniswf : MonoBehaviour
{
    public MovieClip rootMc;

    /// <summary>
    /// 装備の画像差し替えの進行度を0オリジンとした段階番号
    /// </summary>
    private int phase;

    /// <summary>
    /// 差し替える装備画像テクスチャ
    /// </summary>
    public Texture texture;

    /// <summary>
    /// 成功率
    /// </summary>
    private float rate;

    /// <summary>
    /// rootMc must already be assigned, because the four listeners are attached to it here and
    /// nothing reacts to the clip's events before this call.
    /// </summary>
    public void Init(float successRate)
    {
        rate = successRate;

        rootMc.addEventListener("thumb", thumbFnc);
        rootMc.addEventListener("serif", SerifFnc);
        rootMc.addEventListener("SEcallback_1", SEcallbackFnc1);
        rootMc.addEventListener("SEcallback_2", SEcallbackFnc2);
    }

    /// <summary>
    /// 次に差し替える装備画像をセットします
    /// </summary>
    /// <param name="tex">
    /// テクスチャ
    /// </param>
    public void SetLargeTexture(Texture tex)
    {
        texture = tex;
    }

    /// <summary>
    /// 装備の画像差し替え
    /// </summary>
    /// <param name="e">
    /// イベント引数
    /// </param>
    private void thumbFnc(CEvent e)
    {
        MovieClip targetMc = e.currentTarget as MovieClip;

        MovieClip swapMc;
        MovieClip baseMc;

        // phase is never reset. Event one uses "thumb_equip01" directly under the target, event
        // two uses the one under "thumb_equip_parent", event three goes direct again, and every
        // later event uses "thumb_equip_blur".
        if (phase == 0)
        {
            // 成功率が面来るまでは、aniタグをまたぐ度に予め用意したテクスチャ1を差し替える
            phase++;
            swapMc = targetMc.getChildByName("thumb_equip01") as MovieClip;
        }
        else if (phase == 1)
        {
            // 面来ると大きな装備画像になり、テクスチャ2の画像になるので予め変えておく
            phase++;
            MovieClip equipParentMc = targetMc.getChildByName("thumb_equip_parent") as MovieClip;
            swapMc = equipParentMc.getChildByName("thumb_equip01") as MovieClip;
        }
        else if (phase == 2)
        {
            // 強化成功を表す衝撃波が装備に重なるタイミングで、適用する画像を次に進むためのテクスチャ3にしておく
            phase++;
            swapMc = targetMc.getChildByName("thumb_equip01") as MovieClip;
        }
        else
        {
            // 追跡しているaniタグは一概には言えないが、phase==3の処理が二階呼ばれることはない
            phase++;
            swapMc = targetMc.getChildByName("thumb_equip_blur") as MovieClip;
        }

        // Each chosen clip must contain a child named "thumb_equip01_base", or the as-cast yields
        // null and the draw call throws.
        baseMc = swapMc.getChildByName("thumb_equip01_base") as MovieClip;
        // The whole texture (UV 0 to 1) is drawn into a 640 by 602 rectangle at the clip's origin.
        baseMc.graphics.drawRectUV(
            texture,
            new Rect(0.0f, 0.0f, 1.0f, 1.0f),
            new Rect(0.0f, 0.0f, 640.0f, 602.0f));
    }

    private void SerifFnc(CEvent e)
    {
        MovieClip Serif = rootMc.getChildByName("txt") as MovieClip;
        // A rate below 0.5 gives frame 2, 0.5 up to below 0.8 gives frame 4, and 0.8 or more gives
        // frame 3. For example, 0.65 plays SE_010045 and stops on frame 4.
        if (rate < 0.5f) {
            new CriAtomSourceCreator().CreateSE("SE_010046");
            Serif.gotoAndStop(2);
        } else if (rate >= 0.5f && rate < 0.8f) {
            new CriAtomSourceCreator().CreateSE("SE_010045");
            Serif.gotoAndStop(4);
        } else {
            new CriAtomSourceCreator().CreateSE("SE_010047");
            Serif.gotoAndStop(3);
        }
    }

    private void SEcallbackFnc1(CEvent e)
    {
        new CriAtomSourceCreator().CreateSE("SE_010042");
    }

    private void SEcallbackFnc2(CEvent e)
    {
        new CriAtomSourceCreator().CreateJINGLE("JIN_EQUIP_RESULT", false, false);
    }
}
