using System;
using UnityEngine;

/// <summary>
/// スクリーンに色を表示する
/// </summary>
public class ScreenEffectPlayerColor : IScreenEffectPlayer
{
    /// <summary> 透明度 </summary>
    public float alpha = 1f;

	/// <summary> 色(指定なしなら白) </summary>
    public Color color = new Color(1f, 1f, 1f);

	/// <summary>
    /// 初期化
    /// </summary>
    /// <param name="target">対象</param>
    public void Init(GameObject target)
    {
        // An oversized, fully transparent sprite is added so Play only needs to set colour and
        // alpha to cover the screen.
        var sprite = target.AddComponent<UISprite>();
        sprite.atlas = Resources.Load<UIAtlas>("images/battleImage");
        sprite.spriteName = "TextBox";
        sprite.width = 2000;
        sprite.height = 2000;
        sprite.alpha = 0f;
    }

    /// <summary>
    /// 再生
    /// </summary>
    /// <param name="target">対象</param>
    /// <param name="onFinish">再生し終わった時の処理</param>
    public void Play(GameObject target, Action onFinish)
    {
        // Shows the colour at once and never calls onFinish; the overlay stays until Stop.
        var uisprite = target.GetComponent<UISprite>();
        uisprite.alpha = alpha;
        uisprite.color = color;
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
