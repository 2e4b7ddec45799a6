/*
 * Scrolls a marquee label across a banner image. Start loads the Navi prefab under img and builds
 * a looping HOTween sequence that slides the label in from the right, out to the left, and then
 * swaps its text. On the Mypage category the text comes from the sign-in header messages;
 * otherwise it comes from master marquee entries whose category matches viewCategory, with viewId
 * keeping the position between calls. SceneController move events restart the sequence when this
 * object moves in and pause it when it moves out.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;
using Game.MasterEntities;
using Game.GlobalData;
    
namespace Game.Scene.Common
{
    public class NaviScript : MoveAble
    {
        /// <summary>
        /// Built once in Start. The move-out handler uses it without a null check, and the move-in
        /// handler checks for null first.
        /// </summary>
        private Sequence mySequence;
        public GameObject img;
        /// <summary>
        /// Shared by both text sources: it is an index into header_message_list for Mypage, and
        /// otherwise the ID of the marquee entry last shown.
        /// </summary>
        private int viewId;
        private UILabel label;
        public Carouselcategory viewCategory;
        private void Start()
        {
            GameObject s = (GameObject)GameObject.Instantiate(Resources.Load("prefab/Navi"));
            s.transform.parent = img.transform;
            s.transform.localPosition = new Vector3(222.6f, 47f, 0f);
            s.transform.localScale = Vector3.one;

            // The label must be found before UpdatCarouselText runs below, because that method
            // writes to it.
            label = s.transform.FindChild("Label").GetComponent<UILabel>();
            MyDebug.Log(label.text);

            mySequence = new Sequence(new SequenceParms().Loops(10000, LoopType.Restart));
            viewId = 0;
            UpdatCarouselText();
            float time = 8f;
            // The label starts off to the right. With 8 seconds per leg, it reaches x 0 at 8 s and
            // x -740 at 16 s, and then the appended callback loads the next text.
            label.transform.localPosition = new Vector3(900, 2, 0);
            //滚动
            mySequence.Append(HOTween.To(label.transform, time, new TweenParms().Prop("localPosition", new Vector3(0, 2, 0)).Ease(EaseType.Linear)));
            mySequence.Insert(time, HOTween.To(label.transform, 8f, new TweenParms().Prop("localPosition", new Vector3(-740, 2, 0)).Ease(EaseType.Linear)));
            mySequence.AppendCallback(onLableMoveOutComplet);
            mySequence.Play();
            this.AddMoveEventHandler();
        }

        /// <summary>
        /// Runs at the end of each pass of the loop, so every scroll shows fresh text.
        /// </summary>
        void onLableMoveOutComplet()
        {
            UpdatCarouselText();
        }

        public override void AddMoveEventHandler()
        {
            // Subscribed only after the sequence exists, so a restart always has something to
            // play.
            SceneController.GetInstance().onMoveInStart += new SceneController.OnMoveInStart(onMoveInComplete);
            SceneController.GetInstance().onMoveOutComplete += new SceneController.OnMoveOutComplete(onMoveOutComplete);
        }

        public override void RemoveMoveEventHandler()
        {
            SceneController.GetInstance().onMoveInStart -= new SceneController.OnMoveInStart(onMoveInComplete);
            SceneController.GetInstance().onMoveOutComplete -= new SceneController.OnMoveOutComplete(onMoveOutComplete);
        }

        void onMoveInComplete(GameObject go)
        {
            if (go != gameObject)
            {
                return;
            }
            if (mySequence != null)
            {
                mySequence.Restart();
            }
        }

        //onMoveOut
        void onMoveOutComplete(GameObject go)
        {
            if (go != gameObject)
            {
                return;
            }
            // Pauses rather than kills, so the move-in handler can restart the same sequence.
            mySequence.Pause();
        }

        void UpdatCarouselText()
        {
            string disp_text = string.Empty;
            if (viewCategory == Carouselcategory.Mypage)
            {
                if (PlayerData.playerSignInResponseData.header_message_list.Count > 0)
                {
                    //数据
                    disp_text = PlayerData.playerSignInResponseData.header_message_list[viewId];
                    // For example, with 3 messages and viewId 2, message [2] is shown and viewId
                    // wraps to 0.
                    viewId = (++viewId) % PlayerData.playerSignInResponseData.header_message_list.Count;
                }
            }
            // Also reached when Mypage has no messages; viewId then serves as an ID threshold.
            if (string.IsNullOrEmpty(disp_text))
            {
                //枚举
                List<MHeaderMarQuee> headerMarQuees = new List<MHeaderMarQuee>();
                foreach (System.Collections.DictionaryEntry m in MasterData.headerMarQueeHb)
                {
                    MHeaderMarQuee headerMarQuee = m.Value as MHeaderMarQuee;
                    if (headerMarQuee.view_category_id == (int)viewCategory)
                    {
                        headerMarQuees.Add(headerMarQuee);
                        // Takes the first matching entry met during enumeration whose ID is above
                        // the last one shown.
                        if (viewId < headerMarQuee.ID)
                        {
                            viewId = headerMarQuee.ID;
                            disp_text = headerMarQuee.disp_text;
                            break;
                        }
                    }
                }
                // If no higher ID was found, wraps to the first match collected. With no match at
                // all, the label is set to an empty string.
                if (string.IsNullOrEmpty(disp_text) && headerMarQuees.Count > 0)
                {
                    viewId = headerMarQuees[0].ID;
                    disp_text = headerMarQuees[0].disp_text;
                }
            }
            label.text = disp_text;
        }
        void Update()
        {

        }
    }
}
