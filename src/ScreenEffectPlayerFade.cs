using System;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 画面にフェードをかける
/// </summary>
public class ScreenEffectPlayerFade : IScreenEffectPlayer
{
    /// <summary> 時間 </summary>
    public float time;

	/// <summary> 開始時の透明度 </summary>
    public float beginAlpha;

	/// <summary> 終端の透明度(指定なしなら1) </summary>
    public float endAlpha = 1f;

	/// <summary> 色(指定なしなら白) </summary>
    public Color color = new Color(1f, 1f, 1f);

	/// <summary> 表示する深度 </summary>
    public int depth;

	/// <summary>
    /// 初期化
    /// </summary>
    /// <param name="target">対象</param>
    public void Init(GameObject target)
    {
        // Starts fully transparent; Play sets colour, start alpha and depth before fading.
        var sprite = target.AddComponent<UISprite>();
        sprite.atlas = Resources.Load<UIAtlas>("images/battleImage");
        sprite.spriteName = "TextBox";
        sprite.width = 5000;
        sprite.height = 5000;
        sprite.alpha = 0f;
    }

    /// <summary>
    /// 再生
    /// </summary>
    /// <param name="target">対象</param>
    /// <param name="onFinish">再生し終わった時の処理</param>
    public void Play(GameObject target, Action onFinish)
    {
        var uisprite = target.GetComponent<UISprite>();
        uisprite.color = color;
        uisprite.alpha = beginAlpha;
        uisprite.depth = depth;

        // Fades alpha from beginAlpha to endAlpha over time seconds, then calls onFinish if given;
        // Stop sets alpha to 0 but does not kill this tween.
        HOTween.To(uisprite, time, new TweenParms().Prop("alpha", endAlpha).OnComplete(() =>
            {
                if (onFinish != null)
                {
                    onFinish();
                }
            }));
    }

    /// <summary>
    /// 停止
    /// </summary>
    /// <param name="target">対象</param>
    public void Stop(GameObject target)
    {
        target.GetComponent<UISprite>().alpha = 0f;
    }
}
