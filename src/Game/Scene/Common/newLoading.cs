/*
 * Animates a loading indicator: Awake sets the tip label text, Start hides three dots, and Update
 * advances a step every 25 frames, showing the dots one at a time and then hiding all three before
 * the cycle repeats.
 */
using UnityEngine;
using Game.MasterEntities;
using Game.Util;
using Game.GlobalData;
using Game.Language;

namespace Game.Scene.Common
{
    public class newLoading : MonoBehaviour
    {
        public UILabel tipsDescrption;
        public UILabel Dot1;
        public UILabel Dot2;
        public UILabel Dot3;

        private int stepIndex;

        private int waitTimeCounter = 0;

        void Awake()
        {
            tipsDescrption.text = LanguageJP.Loading_Desp;
        }

        public void Start()
        {
            stepIndex = 0;
            waitTimeCounter = 0;
            Dot1.gameObject.SetActive(false);
            Dot2.gameObject.SetActive(false);
            Dot3.gameObject.SetActive(false);
        }

        public void Update()
        {
            // Counts frames, not time, so the step rate depends on frame rate: at 60 fps a
            // 25-frame step lasts about 0.42 s.
            waitTimeCounter++;
            if (waitTimeCounter >= 25)
            {
                waitTimeCounter = 0;
                stepIndex++;

                // Steps run 1, 2, 3, 4 and then wrap to 1; step 4 clears all dots.
                if (stepIndex >= 5)
                    stepIndex = 1;
                switch (stepIndex)
                {
                    case 1:
                        Dot1.gameObject.SetActive(true);
                        break;
                    case 2:
                        Dot2.gameObject.SetActive(true);
                        break;
                    case 3:
                        Dot3.gameObject.SetActive(true);
                        break;
                    case 4:
                        Dot1.gameObject.SetActive(false);
                        Dot2.gameObject.SetActive(false);
                        Dot3.gameObject.SetActive(false);
                        break;
                }
            }
        }
    }
}
