/*
 * Animates a loading indicator by lighting three dot labels one after another and then clearing
 * them. Each step lasts a fixed number of frames. Start blocks the Android back action while this
 * screen is up. It also dims the background sprites, and shows the server host and app version
 * only for debug players. Update sends Escape presses to the scene controller's popup check,
 * unless the version check popup is open.
 */
using UnityEngine;
using Game.Scene;
using Holoville.HOTween;

namespace Game.Scene.Common
{
	public class Loading : MonoBehaviour
	{
		public  UILabel lblDot1;
		public  UILabel lblDot2;
		public  UILabel lblDot3;
        public  UILabel serverName;
        public  UILabel versionStr;
        public UI2DSprite backgroundTop;
        public UI2DSprite backgroundTopBottom;

		/// <summary>
		/// Cycles 1 to 4. Steps 1 to 3 show one more dot each, and step 4 hides all three.
		/// </summary>
		private int stepIndex = 0;
		/// <summary>
		/// Counts frames, not seconds, so the speed of the animation depends on frame rate.
		/// </summary>
		private int waitTimeCounter = 0;

		public void Start()
		{
            // The back-action flag is set only when a scene controller instance already exists.
            if (SceneController.sharedInstance != null)
			    SceneController.GetInstance().disableAndroidBack = true;

            if (null != backgroundTop && null != backgroundTopBottom)
            {
                backgroundTop.alpha = 0.4f;
                backgroundTopBottom.alpha = 0.4f;
            }

			lblDot1.gameObject.SetActive(false);
			lblDot2.gameObject.SetActive(false);
			lblDot3.gameObject.SetActive(false);

            serverName.text = getHostStr();
            versionStr.text = Constants.appVersion;

            serverName.gameObject.SetActive(Game.GlobalData.PlayerData.is_debug_player);
            versionStr.gameObject.SetActive(Game.GlobalData.PlayerData.is_debug_player);
		}

        private string getHostStr()
        {
                return Game.Api.APIs.SERVER_HOST;
        }

		public void Update()
		{
			// After 25 frames, the step advances. For example, at 60 fps a dot appears about every
			// 0.42 s, and a full cycle takes 100 frames.
			waitTimeCounter++;
			if (waitTimeCounter >= 25)
			{
				waitTimeCounter = 0;
				stepIndex++;
				
				// Index 5 wraps to 1. After the first pass, the index never returns to 0.
				if (stepIndex >= 5)
				{
					stepIndex = 1;
				}

				switch (stepIndex)
				{
					case 1:
						lblDot1.gameObject.SetActive(true);
						break;
					case 2:
						lblDot2.gameObject.SetActive(true);
						break;
					case 3:
						lblDot3.gameObject.SetActive(true);
						break;
					case 4:
						lblDot1.gameObject.SetActive(false);
						lblDot2.gameObject.SetActive(false);
						lblDot3.gameObject.SetActive(false);
						break;
				}
			}

            // Escape is passed on only on frames where the counter is a multiple of 3, and only
            // when no VersionCheckPopup object is found.
            if (Input.GetKeyDown(KeyCode.Escape) && waitTimeCounter % 3 == 0 && GameObject.Find("VersionCheckPopup") == null)
                SceneController.GetInstance().CheckHasPopup();
		}
	}
}
