/*
 * Starts an NGUI TweenScale that pulses an icon between normal size and 1.2 times in X and Y.
 */
using UnityEngine;
namespace Game.Scene.Common
{
    public class NewIconTweenDrive : MonoBehaviour
    {
        //动画
        public static void DriveNewIconTweenAnimation(GameObject newIcon)
        {
            // Reuses an existing TweenScale, so repeated calls reconfigure one component instead
            // of adding more.
            TweenScale myTween = newIcon.GetComponent<TweenScale>();
            //校验添加
            if (myTween == null)
            {
                myTween = newIcon.AddComponent<TweenScale>();
            }
            //设置动画属性
            myTween.from = Vector3.one;
            myTween.to = new Vector3(1.2f, 1.2f, 1.0f);
            myTween.style = UITweener.Style.PingPong;
            myTween.duration = 0.8f;
            myTween.enabled = true;
        }
    }
}
