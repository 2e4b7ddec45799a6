/*
 * Pushes the object along local x by the given distance after a 0.15 s delay, then tweens it back
 * and removes this component once it is home. Tweens are tracked so RestartAction can kill them
 * and restart from the position StartAction saved, so StartAction must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// クリティカルヒット時の移動
/// </summary>
public class CriticalKnockbackMovement : MonoBehaviour
{
    private List<Tweener> tweens = new List<Tweener>(); 
    private const float SPEED = 0.1f;
    private Vector3 original;

    public void StartAction(float distance)
    {
        original = transform.localPosition;
        Vector3 crit = original + new Vector3(distance, 0, 0);

        tweens.Add(HOTween.To(transform, SPEED, new TweenParms().Prop("localPosition", crit).OnComplete(ComeBack).Delay(0.15f)));
    }

    public void RestartAction(float distance)
    {
        Clean();
        transform.localPosition = original;
        StartAction(distance);
    }

    private void Clean()
    {
        foreach (var tween in tweens)
        {
            tween.Kill();
        }

        tweens.Clear();
    }

    private void ComeBack()
    {
        tweens.Add(HOTween.To(transform, SPEED, new TweenParms().Prop("localPosition", original).OnComplete(ActionComplete)));
    }

    void ActionComplete()
    {
        transform.localPosition = original;
        Destroy(this);
    }
}
