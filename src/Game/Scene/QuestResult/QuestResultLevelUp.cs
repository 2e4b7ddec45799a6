/*
 * Runs the player level-up popup. setData writes the new level and stat gains, gathers the rows to
 * show into moveList, plays a jingle, animates the header and slides the rows in from the right
 * one after another. Taps go through ClickedOnLevelUp and two flags. canNext turns true once every
 * row is in place, and skip marks that the entry was cut short or the exit has begun. A tap during
 * entry snaps the rows into place. A tap when ready slides everything out to the left, then closes
 * the popup and calls callBack with true. If the entry was snapped, that tap closes at once
 * instead.
 */
using System.Collections.Generic;
using Game.Api.Model;
using Game.BusinessEntities;
using Game.Scene.Common;

using Holoville.HOTween;
using UnityEngine;

namespace Game.Scene.QuestResult
{
    public class QuestResultLevelUp : MonoBehaviour
    {
        public UILabel levelLable;
        public UILabel typeLabel;

        public GameObject item_0;
        public GameObject item_1;
        public GameObject item_2;
        public GameObject item_3;
        public GameObject item_4;
        public GameObject item_5;
        public GameObject item_6;
        public UILabel headLabel;
        /// <summary>
        /// Invoked with true and this popup after the popup closes.
        /// </summary>
        public BELGeneralAPILogic.FunctionDel callBack;

        /// <summary>
        /// Rows in display order, and a row's slot comes from its index here.
        /// </summary>
        List<GameObject> moveList;
        private bool skip;
        BattlePauseManager battlePauseManager;
        /// <summary>
        /// Set once all rows rest in place; cleared by the tap that uses it.
        /// </summary>
        bool canNext;

        public UILabel staminaLabel;
        public UILabel friendsLabel;
        public UILabel costLabel;

        void Start()
        {
        }

        void Update()
        {

        }

        private void getPauseManager()
        {
            if (battlePauseManager == null)
            {
                battlePauseManager = gameObject.GetComponent<BattlePauseManager>();
                if (battlePauseManager == null)
                {
                    battlePauseManager = gameObject.AddComponent<BattlePauseManager>();
                }

            }
        }


        public void setData(BELBattleFinishedLevelUpPlayer value)
        {
            // Rebuilt on each call. Rows 0 and 1 are always shown, and the others only when their
            // gain is positive or their flag is set.
            moveList = new List<GameObject>();

            levelLable.text = value.lv_after + "";

            moveList.Add(item_0);
            moveList.Add(item_1);

            // E.g. stamina and cost rising but not friends gives item_0, item_1, item_2, item_4,
            // so item_4 takes the fourth slot.
            if (value.up_max_stamina_num > 0)
            {
                moveList.Add(item_2);
                staminaLabel.text = value.up_max_stamina_num + "";
            }

            if (value.up_max_friends_num > 0)
            {
                moveList.Add(item_3);
                friendsLabel.text = value.up_max_friends_num + "";
            }

            if (value.up_max_cost_num > 0)
            {
                costLabel.text = value.up_max_cost_num + "";
                moveList.Add(item_4);
            }
            if (value.is_add_equipment_receipt)
            {
                moveList.Add(item_5);
            }
            if (value.is_add_dish_receipt)
            {
                moveList.Add(item_6);
            }

            new CriAtomSourceCreator().CreateJINGLE ("JIN_RANK_UP", false, true);

            CommonWordAnimation script = gameObject.AddComponent<CommonWordAnimation>();
            script.gapWidth = 35;
            script.setWordString_changeScale(headLabel, 5, 0.2f);
            itemMove();

        }

        /// <summary>
        /// 掉出動畫
        /// </summary>
        private void itemMove()
        {
            // If skip is already set, the rows go straight to their final slots and are marked
            // ready without tweening.
            if (skip)
            {
                for (int i = 0; i < moveList.Count; i++)
                {
                    // Slots start at y 240 and step down by 70: index 0 sits at 240, index 3 at
                    // 30.
                    moveList[i].transform.localPosition = new Vector3(-240, 240 - i * 70, 0);
                }
                lastItemMoveComplete();


            }
            else
            {

                for (int i = 0; i < moveList.Count; i++)
                {
                    // Each row starts off to the right at x 500 and tweens for 1 second to x -240.
                    // Starts are staggered by 0.4 s, so index 3 begins after 1.2 s.
                    moveList[i].transform.localPosition = new Vector3(500, 240 - i * 70, 0);


                    // Only the last row reports completion. It starts last and all rows last the
                    // same time, so it also finishes last.
                    if (i != moveList.Count - 1)
                    {
                        HOTween.To(moveList[i].transform, 1, new TweenParms().Prop("localPosition", new Vector3(-240, moveList[i].transform.localPosition.y, 0)).Delay(i * 0.4f));
                    }
                    else
                    {
                        HOTween.To(moveList[i].transform, 1, new TweenParms()
				                .Prop("localPosition", new Vector3(-240, moveList[i].transform.localPosition.y, 0))
				                .Delay(i * 0.4f)
				                .OnComplete(lastItemMoveComplete));
                    }
                }
            }
        }

        private void lastItemMoveComplete()
        {
            canNext = true;
        }


        /// <summary>
        /// 掉落掉出動畫
        /// </summary>
        private void itemMoveOut()
        {
            // The header leaves after 0.4 s. Row i follows after 0.4(i+1) s, so every row trails
            // the header.
            HOTween.To(headLabel.transform, 1, new TweenParms()
				.Prop("localPosition", new Vector3(-1000, headLabel.transform.localPosition.y, 0))
				.Delay(0.4f)
				.OnComplete(ItemMoveOutComplete, headLabel.gameObject)
			);
            for (int i = 0; i < moveList.Count; i++)
            {

                // The last row's completion also closes the popup. Earlier rows only hide
                // themselves.
                if (i != moveList.Count - 1)
                {
                    HOTween.To(moveList[i].transform, 1, new TweenParms()
					.Prop("localPosition", new Vector3(-1000, moveList[i].transform.localPosition.y, 0))
					.Delay(i * 0.4f + 0.4f)
					.OnComplete(ItemMoveOutComplete, moveList[i])
					);
                }
                else
                {
                    HOTween.To(moveList[i].transform, 1, new TweenParms()
					.Prop("localPosition", new Vector3(-1000, moveList[i].transform.localPosition.y, 0))
					.Delay(i * 0.4f + 0.4f)
					.OnComplete(lastItemMoveOutComplete, moveList[i])
					);
                }
            }
        }

        /// <summary>
        /// e.parms[0] is the GameObject passed to OnComplete. The tween is killed and that object
        /// hidden.
        /// </summary>
        private void ItemMoveOutComplete(TweenEvent e)
        {
            e.tween.Kill();
            GameObject mo = (e.parms[0]) as GameObject;
            mo.SetActive(false);

        }

        private void lastItemMoveOutComplete(TweenEvent e)
        {
            // e is null when called straight from ClickedOnLevelUp, which has no tween to kill.
            if (e != null)
            {
                e.tween.Kill();
                GameObject mo = (e.parms[0]) as GameObject;
                mo.SetActive(false);
            }
            // The popup closes before the callback runs.
            SceneController.GetInstance().ClosePopup(false);
            if (callBack != null)//回调
            {
                callBack(true, this);
            }
        }


        public void ClickedOnLevelUp()
        {
            // A ready tap slides the rows out, or closes at once if the entry was skipped. Taps
            // during the exit are ignored, since canNext stays false and skip is true.
            if (canNext)
            {
                canNext = false;
                if (skip)
                {
                    lastItemMoveOutComplete(null);
                }
                else
                {
                    skip = true;
                    itemMoveOut();
                }

            }
            else
            {
                // A tap during entry calls HOTween.Complete(), which completes every running
                // HOTween tween and not only this popup's. SkipToEnd then makes the next tap count
                // as ready.
                if (skip == false)
                {
                    HOTween.Complete();
                    skip = true;
                    SkipToEnd();
                }
            }

        }

        /// <summary>
        /// Puts rows in the same slots the entry tweens end at, then sets canNext.
        /// </summary>
        private void SkipToEnd()
        {
            for (int i = 0; i < moveList.Count; i++)
            {
                moveList[i].transform.localPosition = new Vector3(-240, 240 - i * 70, 0);
            }
            lastItemMoveComplete();
        }

    }
}
