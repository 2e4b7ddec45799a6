/*
 * Animated touch marker. Show fades it in and scales it up, then HideEffect fades it out and
 * DestroyEffect removes it, about one second in all: 0.25 s fade in, a 0.25 s delay and a 0.5 s
 * fade out. A first marker also spawns one follow-up marker at the same spot after 0.25 s.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TouchEffect : MonoBehaviour
{
    private Transform parent;
    private Vector3 position;

    public void Show(Vector3 vector3, Transform p, bool isFirst = false)
    {
        position = gameObject.transform.localPosition = vector3;
        parent = p;

        gameObject.GetComponent<UISprite>().alpha = 0;

        HOTween.To(gameObject.GetComponent<UISprite>(), 0.25f, new TweenParms().Prop("alpha", 1).OnComplete(this.HideEffect));
        HOTween.To(gameObject.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1.25f, 1.25f, 1.0f)));

        if ( isFirst )
        {
            TweenRotation twRotation = gameObject.GetComponent<TweenRotation>();
            twRotation.from = new Vector3(0, 0, 45f);
            twRotation.to = new Vector3(0, 0, -45f);
            // Tweens the position to its current value, so nothing moves; the tween only acts as a
            // 0.25 s timer for ShowEffect.
            HOTween.To(gameObject.transform, 0.25f, new TweenParms().Prop("localPosition", gameObject.transform.localPosition ).OnComplete( this.ShowEffect ));
        }

    }

    private void HideEffect()
    {
        HOTween.To(gameObject.GetComponent<UISprite>(), 0.5f, new TweenParms().Prop("alpha", 0).Delay(0.25f).OnComplete(this.DestroyEffect));
    }

    private void DestroyEffect()
    {
        Destroy(gameObject);
    }

    private void ShowEffect()
    {
        GameObject effect = Game.Scene.Common.InstantiateUtil.InstantiateObject("TouchEffect", "effects/touch_effect", Vector3.zero, Vector3.one, parent, false);
        if (gameObject != null)
        {
            effect.layer = 13;
            // The follow-up is shown with isFirst false, so it spawns no further marker.
            effect.GetComponent<TouchEffect>().Show(position, parent);
        }
    }
}
