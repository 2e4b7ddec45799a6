/*
 * Bobs a sprite 10 units up and back once, starting one second after Start with two half-second
 * yoyo loops, and lets callers set the object's UIPanel depth.
 */
using UnityEngine;
using Holoville.HOTween;

namespace Game.Scene.Common
{
    public class MoveText : MonoBehaviour
    {
        public UISprite sprite;

        void Start()
        {
            float  moveTime = 0.5f;
            HOTween.To(sprite.transform, moveTime, new TweenParms()
                .Ease(EaseType.EaseInQuart).Delay(1).Prop("localPosition", new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y + 10f, 0))
                .Loops(2, LoopType.Yoyo));
        }

        public void SetBtnDepth(int depth)
        {
            // Requires a UIPanel on this same object.
            gameObject.GetComponent<UIPanel>().depth = depth;
        }

        public void SetLabel(string moveText)
        {
        }
    }
}
