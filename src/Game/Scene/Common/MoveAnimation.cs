/*
*    描述：动画移动效果控制
*/
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace Game.Scene.Common
{
    /// <summary>
    /// Slides the currently active entries of buttons horizontally in or out with staggered HOTween
    /// tweens, calling a caller's start callback when the first tween starts and its complete
    /// callback when the last tween finishes. The move-in methods record the direction and
    /// callbacks so ContinueMoveAnimation can replay the last move-in. The move-out methods
    /// snapshot activeButtons, and each finished tween puts its button back at its original
    /// position and hides it. The last one to finish then runs the completion callback, the
    /// optional destroy callback and, unless isSingle, re-shows the snapshot. Each stored callback
    /// is cleared once it has fired, so it runs only once.
    /// </summary>
    public class MoveAnimation : MoveAble
    {
        public enum MoveType
        {
            MoveInFromLeft = 0,
            MoveInFromRight,
            MoveOutToLeft,
            MoveOutToRight,
        }

        public delegate void OnMoveInComplete(GameObject go);
        public delegate void OnMoveInStart(GameObject go);
        public delegate void OnMoveOutComplete(GameObject go);
        public delegate void OnMoveOutStart(GameObject go);
        public delegate void OnNeedDestroyPrefab(GameObject go);
        private OnMoveInComplete onMoveInComplete;
        private OnMoveInStart onMoveInStart;
        private OnMoveOutStart onMoveOutStart;
        private OnMoveOutComplete onMoveOutComplete;
        private OnNeedDestroyPrefab onNeedDestroyPrefab;
        public List<GameObject> buttons = new List<GameObject>();               //按钮按照从上到下排列显示，显示的顺序必须与此list一样
        private List<GameObject> activeButtons = new List<GameObject>();         //存储动态显示按钮
        protected GameObject scrollBar;
        protected GameObject scrollView;
        private MoveType moveType;
        /// <summary>
        /// When true, buttons hidden by a move-out stay inactive instead of being re-shown after
        /// the last tween completes.
        /// </summary>
        protected bool isSingle = false;
        /// <summary>
        /// Static, so all instances share these timings: each tween runs 0.1 s, and each later
        /// button starts 0.05 s after the one before it.
        /// </summary>
        private static float moveDuration = 0.1f;
        private static float moveDelay = 0.05f;

        public virtual void Start()
        {
        }

        /// <summary>
        /// Replays the last recorded move-in with whatever callbacks are still stored, which are
        /// null once they have fired. A move-out records no direction, so this repeats the previous
        /// move-in, or slides in from the left (enum value 0) if none has run.
        /// </summary>
        protected void ContinueMoveAnimation()
        {
            switch (moveType)
            {
                case MoveType.MoveInFromLeft:
                    MoveInAnimationFromLeft(gameObject, onMoveInComplete, onMoveInStart);
                    break;
                case MoveType.MoveInFromRight:
                    MoveInAnimationFromRight(gameObject, onMoveInComplete, onMoveInStart);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the snapshot in list order, keeping only buttons that are active themselves.
        /// Move-out hides these buttons and later re-shows them from this snapshot, so it must not
        /// be rebuilt before the last move-out tween completes.
        /// </summary>
        public void GetAllActiveButtons()
        {
            activeButtons.Clear();
            foreach (GameObject go in buttons)
            {
                if (go.activeSelf)
                    activeButtons.Add(go);
            }
        }

        public void MoveInAnimationFromLeft(GameObject go, OnMoveInComplete moveInComplete, OnMoveInStart moveInStart)
        {
            // Calls meant for any other object return without doing anything, and the tween
            // callbacks check this again.
            if (go != gameObject) return;
            gameObject.SetActive(true);
            moveType = MoveType.MoveInFromLeft;
            onMoveInComplete = moveInComplete;
            onMoveInStart = moveInStart;
            // The callbacks are stored before this check, so with an empty list, or with no active
            // buttons, the object is shown but no callback ever fires.
            if (buttons.Count == 0) return;
            GetAllActiveButtons();
            for (int i = 0; i < activeButtons.Count; i++)
            {
                GameObject temp = activeButtons[i];
                Vector3 oldPosition = temp.transform.localPosition;
                // From tweens from this point back to the current localPosition, so each button
                // enters from two screen widths to its left in local units, with z set to 0.
                Vector3 newPosition = new Vector3(oldPosition.x - Screen.width * 2, oldPosition.y, 0f);
                if (activeButtons.Count > 1)
                {
                    // Example with 3 active buttons: the delays are 0.2, 0.25 and 0.3 s, and the
                    // last button lands at 0.4 s. The start callback is attached only to index 0
                    // and the complete callback only to the last index.
                    float delay = 0.2f + i * moveDelay;
                    if (i == 0)
                        HOTween.From(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnStart(MoveInStart, go));
                    else if (i == activeButtons.Count - 1)
                        HOTween.From(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnComplete(MoveInComplete, go));
                    else
                        HOTween.From(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay));
                }
                else
                    HOTween.From(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(moveDelay + 0.3f).OnComplete(MoveInComplete, go).OnStart(MoveInStart, go));
            }
        }

        /// <summary>
        /// Mirror of the move from the left: buttons start two screen widths to the right, with the
        /// same timing and callback placement.
        /// </summary>
        public void MoveInAnimationFromRight(GameObject go, OnMoveInComplete moveInComplete, OnMoveInStart moveInStart)
        {
            if (go != gameObject) return;
            gameObject.SetActive(true);
            moveType = MoveType.MoveInFromRight;
            onMoveInComplete = moveInComplete;
            onMoveInStart = moveInStart;
            if (buttons.Count == 0) return;
            GetAllActiveButtons();
            for (int i = 0; i < activeButtons.Count; i++)
            {
                GameObject temp = activeButtons[i];
                Vector3 oldPosition = temp.transform.localPosition;
                Vector3 newPosition = new Vector3(oldPosition.x + Screen.width * 2, oldPosition.y, 0f);
                if (activeButtons.Count > 1)
                {
                    float delay = 0.2f + i * moveDelay;
                    if (i == 0)
                        HOTween.From(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnStart(MoveInStart, go));
                    else if (i == activeButtons.Count - 1)
                        HOTween.From(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnComplete(MoveInComplete, go));
                    else
                        HOTween.From(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay));
                }
                else
                    HOTween.From(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(moveDelay + 0.3f).OnComplete(MoveInComplete, go).OnStart(MoveInStart, go));
            }
        }

        /// <summary>
        /// Unlike move-in, this neither activates the object nor records a direction. Each tween
        /// hands MoveOutComplete the owner, an is-last flag, the button and its starting position.
        /// </summary>
        public void MoveOutAnimationToRight(GameObject go, OnMoveOutComplete moveOutComplete, OnMoveOutStart moveOutStart, OnNeedDestroyPrefab needDestroyPrefab)
        {
            if (go != gameObject) return;
            onMoveOutComplete = moveOutComplete;
            onMoveOutStart = moveOutStart;
            onNeedDestroyPrefab = needDestroyPrefab;
            GetAllActiveButtons();
            for (int i = 0; i < activeButtons.Count; i++)
            {
                GameObject temp = activeButtons[i];
                Vector3 oldPosition = temp.transform.localPosition;
                Vector3 newPosition = new Vector3(oldPosition.x + Screen.width * 2, oldPosition.y, 0f);
                if (activeButtons.Count > 1)
                {
                    // Example with 3 buttons: the delays are 0.1, 0.15 and 0.2 s. Only index 0
                    // carries the start callback, and only the last index carries true.
                    float delay = 0.1f + i * moveDelay;
                    if (i == 0)
                        HOTween.To(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnComplete(MoveOutComplete, go, false, temp, oldPosition).OnStart(MoveOutStart, go));
                    else if (i == activeButtons.Count - 1)
                        HOTween.To(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnComplete(MoveOutComplete, go, true, temp, oldPosition));
                    else
                        HOTween.To(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnComplete(MoveOutComplete, go, false, temp, oldPosition));
                }
                else
                    HOTween.To(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(moveDelay + 0.2f).OnComplete(MoveOutComplete, go, true, temp, oldPosition).OnStart(MoveOutStart, go));
            }
        }

        /// <summary>
        /// Same as the move to the right but toward negative x, and the destroy callback may be
        /// omitted.
        /// </summary>
        public void MoveOutAnimationToLeft(GameObject go, OnMoveOutComplete moveOutComplete, OnMoveOutStart moveOutStart, OnNeedDestroyPrefab needDestroyPrefab = null)
        {
            if (go != gameObject) return;
            onMoveOutComplete = moveOutComplete;
            onMoveOutStart = moveOutStart;
            onNeedDestroyPrefab = needDestroyPrefab;
            GetAllActiveButtons();
            for (int i = 0; i < activeButtons.Count; i++)
            {
                GameObject temp = activeButtons[i];
                Vector3 oldPosition = temp.transform.localPosition;
                Vector3 newPosition = new Vector3(oldPosition.x - Screen.width * 2, oldPosition.y, 0f);
                if (activeButtons.Count > 1)
                {
                    float delay = 0.1f + i * moveDelay;
                    if (i == 0)
                        HOTween.To(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnComplete(MoveOutComplete, go, false, temp, oldPosition).OnStart(MoveOutStart, go));
                    else if (i == activeButtons.Count - 1)
                        HOTween.To(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnComplete(MoveOutComplete, go, true, temp, oldPosition));
                    else
                        HOTween.To(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(delay).OnComplete(MoveOutComplete, go, false, temp, oldPosition));
                }
                else
                    HOTween.To(temp.transform, moveDuration, new TweenParms().Prop("localPosition", newPosition).Delay(moveDelay + 0.2f).OnComplete(MoveOutComplete, go, true, temp, oldPosition).OnStart(MoveOutStart, go));
            }
        }

        private void MoveInStart(TweenEvent e)
        {
            // parms is the object array given to OnStart or OnComplete, and index 0 is always the
            // owning object.
            GameObject go = ((object[])e.parms)[0] as GameObject;
            if (go != gameObject) return;
            // The scroll bar appears as the first button starts to enter, and MoveOutStart hides
            // it again as the first button starts to leave.
            if (scrollBar != null)
                scrollBar.SetActive(true);
            if (onMoveInStart != null)
                onMoveInStart(go);
            // Cleared so a later replay or a second tween cannot call the same callback again.
            onMoveInStart = null;
        }

        private void MoveInComplete(TweenEvent e)
        {
            GameObject go = ((object[])e.parms)[0] as GameObject;
            if (go != gameObject) return;
            if (onMoveInComplete != null)
                onMoveInComplete(go);
            onMoveInComplete = null;
        }

        private void MoveOutStart(TweenEvent e)
        {
            GameObject go = ((object[])e.parms)[0] as GameObject;
            if (go != gameObject) return;
            if (scrollBar != null)
                scrollBar.SetActive(false);
            if (onMoveOutStart != null)
                onMoveOutStart(go);
            onMoveOutStart = null;
        }

        private void MoveOutComplete(TweenEvent e)
        {
            GameObject go = ((object[])e.parms)[0] as GameObject;
            if (go != gameObject) return;

            // Indices 2 and 3 are the button and its position from before the tween, restored so
            // the next move-in starts from the original layout.
            GameObject temp = ((object[])e.parms)[2] as GameObject;
            Vector3 position = (Vector3)((object[])e.parms)[3];
            temp.transform.localPosition = position;
            temp.SetActive(false);

            // Index 1 is true only for the last button's tween, so the steps below run once per
            // move-out.
            if ((bool)((object[])e.parms)[1])
            {
                if (onMoveOutComplete != null)
                    onMoveOutComplete(go);
                if (onNeedDestroyPrefab != null)
                {
                    // Emptying buttons before the destroy callback makes later move-ins return
                    // early without starting any tweens.
                    buttons.Clear();
                    onNeedDestroyPrefab(go);
                }
                if (!isSingle)
                {
                    foreach (GameObject obj in activeButtons)
                        obj.SetActive(true);
                }
                activeButtons.Clear();
                onMoveOutComplete = null;
                onNeedDestroyPrefab = null;
            }
        }
    }
}
