/*
 * Runs the top header bar. It shows the player's level, experience gauge, AP gauge with an
 * over-max mode, coin and money totals, and the AP recovery timer, and it handles the return
 * button and the Escape key. Start must cache the two AP gauge sprites before UpdatePlayerData,
 * which swaps their sprite names. Style changes are deferred: SetHeaderStytle only arms a frame
 * counter, and Update applies the style a few frames later by tweening the return button and
 * resizing the return collider. deltaAP is a gauge offset that Update drains each frame, and
 * Update refreshes all displayed data while that offset is draining.
 */
using System.Collections.Generic;

using Game.BusinessEntities;
using Game.Scene.Tutorial;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Game.Scene.Common
{
    public class Header : MonoBehaviour
    {
        public GameObject apLabel;
        public GameObject background;
        public UISlider exp;
        public UISlider op;

        /// <summary>
        /// Found in Start under the op slider's "Background" and "Foreground" children;
        /// UpdatePlayerData switches them between the normal and over-max gauge sprites.
        /// </summary>
        private UISprite opBackgroundUiSprite;
        private UISprite opForegroundUiSprite;

        public UISprite levelMaxIcon;
        public UILabel lblLevel;
        public UILabel lblTitle;
        public GameObject btnReturn;
        public GameObject btnImage;
        public UILabel lblCoin;
        public UILabel lblGold;
        public UILabel txtStatus;
        public UILabel txtPlayerId;

        public List<BEPlayerCharacterInfo> partyCharacters;
        public delegate void HeaderHPDelegate();

        public GameObject backShadow;

        /// <summary>
        /// Update calls this once deltaAP has drained to zero, then clears it, so each assignment
        /// fires at most once.
        /// </summary>
        public Header.HeaderHPDelegate delegateFunction;
        
        public UILabel opDetail;
        public UILabel xpDetail;
        public GameObject expDetailView;
        public UILabel txtTime;
        public UILabel maxTime;
        public UILabel txtTimeWarning;
        public UILabel txtExp;
        public UILabel txtCarousel;
        public GameObject goCarousel;
        public GameObject apActivity;
        private HeaderStyle headerStyle;
        /// <summary>
        /// Real-time start of the current FPS sample window; used only for debug players, together
        /// with frameCount and updateInterval (0.5 s).
        /// </summary>
        float lastInterval;
        float updateInterval = 0.5f;
        int frameCount;
        /// <summary>
        /// Deferred style change: SetHeaderStytle arms isSettingHeader, and Update counts frames in
        /// settingHeaderTime before applying the new style.
        /// </summary>
        bool isSettingHeader;
        int settingHeaderTime;
        bool expDetailVisible;
        /// <summary>
        /// Extra fraction added on top of the AP gauge fill; Update lowers it by deltaAPSpeed every
        /// frame until it reaches zero.
        /// </summary>
        double deltaAP = 0.0;
        double deltaAPSpeed;

        /// <summary>
        /// Deducts point from the stored hp at once and adds point/maxHp to deltaAP, so the gauge
        /// starts that much higher and slides down to the real value. deltaAPSpeed is a thirtieth
        /// of the whole remaining offset, so a drain takes about 30 frames; a second call during a
        /// drain restarts that count. Example: maxHp 100, point 20 gives deltaAP 0.2 and about
        /// 0.0067 per frame.
        /// </summary>
        public void ReduceHPWithAnimationByPoint(int point)
        {
            var playerInfo = BEPlayerInfoManager.GetPlayerInfo();
            deltaAP += (float)point / (float)playerInfo.maxHp;
            deltaAPSpeed = deltaAP / 30;
            GlobalData.PlayerData.playerSignInResponseData.player.hp_info.hp -= point;
        }


		/// <summary>
		/// Starts in ArcStyle and applies it right away, not through the deferred path. The gauge
		/// sprites are cached before UpdatePlayerData because that method writes their sprite
		/// names.
		/// </summary>
		public void Start()
		{
            goCarousel.SetActive(false);
            headerStyle = HeaderStyle.ArcStyle;
			lastInterval = Time.realtimeSinceStartup;
			frameCount = 0;
            UpdateHeaderStyle();
            opBackgroundUiSprite = op.transform.FindChild ("Background").gameObject.GetComponent<UISprite> ();
            opForegroundUiSprite = op.transform.FindChild ("Foreground").gameObject.GetComponent<UISprite> ();

            UpdatePlayerData();
            CampaignRateSetup();

            var playerInfo = BEPlayerInfoManager.GetPlayerInfo();
            if (GlobalData.PlayerData.is_debug_player)
            {
                txtPlayerId.text = playerInfo.id.ToString();
            }
		}

		/// <summary>
		/// Nothing happens when the style is unchanged, or when NormalStyle is requested while
		/// QuestChapterStyle is current. Otherwise the style is recorded and the frame counter is
		/// reset, so if several calls arrive close together the last one wins.
		/// </summary>
		public void SetHeaderStytle(HeaderStyle style)
		{
            if (headerStyle == style)
            {
                return;
            }
            if (headerStyle == HeaderStyle.QuestChapterStyle && style == HeaderStyle.NormalStyle)
            {
                return;
            }
            if (headerStyle == HeaderStyle.ArcStyle &&  style == HeaderStyle.ArcStyle)
            {
                return;
            }

            headerStyle = style;
            settingHeaderTime = 0;
            isSettingHeader = true;

		}

        /// <summary>
        /// For every style except ArcStyle, the return button first tweens to y 100 over 0.2 s and
        /// then runs UpdateHeaderStyle on completion. That method brings the button down to y
        /// -87.9, so the button slides out and back in. ArcStyle calls UpdateHeaderStyle directly.
        /// </summary>
        void PerformHeaderStyleUpdate()
        {
            if (headerStyle == HeaderStyle.ArcStyle)
            {
                UpdateHeaderStyle();
            }
            else if (headerStyle == HeaderStyle.NormalStyle)
            {
                HOTween.To(btnReturn.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-266.7f, 100, 0)).OnComplete((TweenDelegate.TweenCallback)UpdateHeaderStyle));
            }
            else if (headerStyle == HeaderStyle.OnlyReturnStyle)
            {
                HOTween.To(btnReturn.transform, 0.2f,new TweenParms().Prop("localPosition", new Vector3(-266.7f, 100, 0)).OnComplete((TweenDelegate.TweenCallback)UpdateHeaderStyle));
			}
            else if (headerStyle == HeaderStyle.QuestChapterStyle)
            {
                HOTween.To(btnReturn.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-266.7f, 100, 0)).OnComplete((TweenDelegate.TweenCallback)UpdateHeaderStyle));
            }
        }

        /// <summary>
        /// Sets the final button position and the return collider for the current style. ArcStyle
        /// keeps the button at y 100 with a unit collider and does not touch the title or shadow.
        /// NormalStyle shows the title and shadow and widens the collider to 540 wide with its
        /// centre moved 217 to the right. OnlyReturnStyle and QuestChapterStyle hide both and use a
        /// 95-wide collider.
        /// </summary>
        void UpdateHeaderStyle()
        {
            if (headerStyle == HeaderStyle.ArcStyle)
            {
                HOTween.To(btnReturn.transform, 0.2f, new TweenParms().Prop("localPosition",new Vector3(-266.7f, 100, 0)).OnComplete((TweenDelegate.TweenCallback)UpdateHeaderStyleComplete));
                btnImage.GetComponent<BoxCollider>().center = Vector3.zero;
                btnImage.GetComponent<BoxCollider>().size = Vector3.one;
            }
            else if (headerStyle == HeaderStyle.NormalStyle)
			{
				lblTitle.gameObject.SetActive(true);
                backShadow.SetActive(true);
				HOTween.To(btnReturn.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-266.7f, -87.9f, 0)).OnComplete((TweenDelegate.TweenCallback)UpdateHeaderStyleComplete));
                btnImage.GetComponent<BoxCollider>().center = new Vector3(217.0f, 0.0f, 0.0f);
				btnImage.GetComponent<BoxCollider>().size = new Vector3(540, 88.3f, 0);
			}
			else if(headerStyle == HeaderStyle.OnlyReturnStyle)
			{
                lblTitle.gameObject.SetActive(false);
                backShadow.SetActive(false);
				HOTween.To(btnReturn.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-266.7f, -87.9f, 0)).OnComplete((TweenDelegate.TweenCallback) UpdateHeaderStyleComplete));
                btnImage.GetComponent<BoxCollider>().center = Vector3.zero;
                btnImage.GetComponent<BoxCollider>().size = new Vector3(95f, 88.3f, 0);
			}
            else if (headerStyle == HeaderStyle.QuestChapterStyle)
            {
                lblTitle.gameObject.SetActive(false);
                backShadow.SetActive(false);
                HOTween.To(btnReturn.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-266.7f, -87.9f, 0)).OnComplete((TweenDelegate.TweenCallback)UpdateHeaderStyleComplete));
                btnImage.GetComponent<BoxCollider>().center = Vector3.zero;
                btnImage.GetComponent<BoxCollider>().size = new Vector3(95f, 88.3f, 0);
            }	
		}

		public void UpdateHeaderStyleComplete()
        {

        }

        public void SetTitle(string strTitle)
		{
			lblTitle.text = strTitle;
		}

        /// <summary>
        /// Both colliders are switched off before the style check, so this happens in every style,
        /// including ArcStyle, which then returns. Nothing here turns them back on.
        /// </summary>
        public void OnReturnButtonClicked()
        {
            btnImage.GetComponent<BoxCollider>().enabled = false;
            SceneController.GetInstance().SetCurrentPanelCollider(false);

            if (headerStyle == HeaderStyle.ArcStyle)
            {
                return;
            }

            // A registered viewWillDisappearCallback takes over the return entirely, and no prefab
            // is popped here.
            if (SceneController.GetInstance().viewWillDisappearCallback != null)
            {
                SceneController.GetInstance().viewWillDisappearCallback(CommonReturnType.HeaderReturn);
                return;
            }

            // After popping one prefab, a stack still deeper than one stays in NormalStyle.
            // Otherwise the header goes back to ArcStyle and the selected view is shown again.
            SceneController.GetInstance().PopPrefab(1);
            if (SceneController.GetInstance().GetPresentingStackCount() > 1)
            {
                SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);
            }
            else
            {
                SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
                SceneController.GetInstance().SetSelectdViewVisible(true);
            }
        }

        /// <summary>
        /// The detail popup opens to the right of the left-hand bar (x 147.9), while
        /// ClickedExpBarRight places it at x -146.
        /// </summary>
        public void ClickedExpBar()
        {
            SetExpDetailVisible(true);
            expDetailView.transform.localPosition = new Vector3(147.9f, 18.3f);
        }

        public void ClickedExpBarRight()
        {
            SetExpDetailVisible(true);
            expDetailView.transform.localPosition = new Vector3(-146.0f, 18.3f);
        }

        public void ClickedExpDetail()
        {
            SetExpDetailVisible(false);
        }

        void SetExpDetailVisible(bool visible)
        {
            expDetailVisible = visible;
            expDetailView.SetActive(visible);
        }

        /// <summary>
        /// Splits the per-point recovery seconds into whole minutes and leftover seconds; for
        /// example, 125 gives 2 and 5. Hours are not removed from minutes, so 3725 gives 62 minutes
        /// and 5 seconds. The detail text is always updated. The countdown and warning labels show
        /// only while actual hp is below maxHp; otherwise the max label replaces them.
        /// </summary>
        void UpdateOPRecoverTime()
        {
            var playerInfo = BEPlayerInfoManager.GetPlayerInfo();
            var secondsPerAPRecovery = playerInfo.SecondsPerHpToRecoverHP(playerInfo.GetActualHP());
            int minutes = secondsPerAPRecovery >= 60 ? secondsPerAPRecovery / 60 : 0;
            int hours = secondsPerAPRecovery >= 3600 ? secondsPerAPRecovery/ 3600 : 0;
            secondsPerAPRecovery = secondsPerAPRecovery >= 60 ? secondsPerAPRecovery % 60 : secondsPerAPRecovery;
            opDetail.text = string.Format(Language.LanguageJP.Header_Detail_OP_Text, minutes, secondsPerAPRecovery);
            if (playerInfo.GetActualHP() >= playerInfo.maxHp)
            {
                txtTime.gameObject.SetActive(false);
                txtTimeWarning.gameObject.SetActive(false);
                maxTime.gameObject.SetActive(true);
            }
            else
            {
                txtTime.text = TextFormatter.TimeFromSecondsAndMins(minutes,secondsPerAPRecovery);
                txtTime.gameObject.SetActive(true);
                txtTimeWarning.gameObject.SetActive(true);
                maxTime.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The campaign badge is shown only for a rate above 1, and its sprite name is built by
        /// appending the rate. It is never hidden here.
        /// </summary>
        public void CampaignRateSetup (){
            var player = GlobalData.PlayerData.playerSignInResponseData.player;
            if (player.hp_info.campaign_rate_num > 1)
            {
                apActivity.SetActive(true);
                UISprite uisprite = apActivity.GetComponent<UISprite>();
                uisprite.spriteName = "apupText_" + player.hp_info.campaign_rate_num;
            }
        }

        /// <summary>
        /// Redraws every header value from the current player info. Example: exp 300 and
        /// next_lv_exp 1200 give a gauge of 0.25 and a remaining label of 900. At max rank the
        /// gauge is full and the label reads "1".
        /// </summary>
        public void UpdatePlayerData()
        {
            var playerInfo = BEPlayerInfoManager.GetPlayerInfo();
            if (playerInfo.level < BEPlayerInfo.GetMaxRank())
            {
                levelMaxIcon.gameObject.SetActive(false);
                exp.value = (float)playerInfo.exp / (float)playerInfo.next_lv_exp;
                txtExp.text = TextFormatter.CommaSeperatedNumberFromInt(playerInfo.next_lv_exp - playerInfo.exp);
            }
            else
            {
                levelMaxIcon.gameObject.SetActive(true);
                exp.value = 1.0f;
                txtExp.text = "1";
            }

            int actualHp = playerInfo.GetActualHP();
            // Above maxHp the gauge shows only the excess in the over-max sprites: actual 130 with
            // max 100 fills 0.3. Otherwise 80 of 100 fills 0.8. In both cases deltaAP is added on
            // top.
            if (actualHp > playerInfo.maxHp)
            {
                // ExAP
                opBackgroundUiSprite.spriteName = "header_ex_ap_gauge_over";
                opForegroundUiSprite.spriteName = "header_Ap_Gauge_over";
                op.value = (float)(actualHp - playerInfo.maxHp)/ (float)playerInfo.maxHp + (float)deltaAP;
            }
            else
            {
                // Normal 
                opBackgroundUiSprite.spriteName = "header_ex_ap_gauge";
                opForegroundUiSprite.spriteName = "header_Ap_Gauge";
                op.value = (float)actualHp / (float)playerInfo.maxHp + (float)deltaAP;
            }
            apLabel.GetComponent<UILabel>().text = actualHp.ToString()+"/"+playerInfo.maxHp.ToString();
            lblCoin.text = TextFormatter.CommaSeperatedNumberFromInt(playerInfo.coin);
            lblGold.text = TextFormatter.CommaSeperatedNumberFromInt(playerInfo.money);
			// Pads the level to three digits: 7 becomes "007", 42 becomes "042", and 100 or more
			// is shown as is.
			if(playerInfo.level < 10){
				lblLevel.text = "00"+playerInfo.level.ToString();
			}
			else if(playerInfo.level < 100){
				lblLevel.text = "0"+playerInfo.level.ToString();
			}
			else{
				lblLevel.text = playerInfo.level.ToString();
			}
            UpdateOPRecoverTime();
            xpDetail.text = string.Format(Language.LanguageJP.Header_Detail_XP_Text, TextFormatter.CommaSeperatedNumberFromInt(playerInfo.exp), TextFormatter.CommaSeperatedNumberFromInt(playerInfo.next_lv_exp - playerInfo.exp));
        }

        /// <summary>
        /// Seconds since the last handled Escape press; it gates repeats to one every 0.2 s.
        /// </summary>
        float _timeSpan;

        /// <summary>
        /// Countdown to the next once-per-second data refresh.
        /// </summary>
        float timeleft; 
        void Update()
        {
            // deltaAP can end slightly below zero after its last subtraction. The next frame
            // clamps it to 0 and fires delegateFunction.
            if (deltaAP > 0)
            {
                deltaAP -= deltaAPSpeed;
            }
            else
            {
                deltaAP = 0;
                if (delegateFunction != null)
                {
                    delegateFunction();
                    delegateFunction = null;
                }
            }
            timeleft -= Time.deltaTime;
            // Refreshes once a second, or on every frame while deltaAP is still draining, so the
            // gauge moves smoothly.
            if (timeleft <= 0 || deltaAP > 0)
            {
                timeleft = 1.0f;
                UpdateOPRecoverTime();
                UpdatePlayerData();
            }

            if (GlobalData.PlayerData.is_debug_player)
            {
                frameCount++;
                if (Time.realtimeSinceStartup > lastInterval + updateInterval)
                {
                    string strFPS = string.Empty;
                    
                    // Frames divided by elapsed real time; for example, 30 frames over 0.5 s shows
                    // 60.
                    strFPS = string.Format("FPS:{0}", frameCount / (Time.realtimeSinceStartup - lastInterval));

                    frameCount = 0;
                    lastInterval = Time.realtimeSinceStartup;
                    txtStatus.text = strFPS;
                }
            }

            if (isSettingHeader)
            {
                settingHeaderTime++;
                // The deferred style is applied on the sixth frame after arming.
                if (settingHeaderTime > 5)
                {
                    isSettingHeader = false;
                    settingHeaderTime = 0;
                    PerformHeaderStyleUpdate();
                }
            }

			_timeSpan += Time.deltaTime;
			if (Input.GetKeyDown(KeyCode.Escape) && _timeSpan >= 0.2f && !TutorialController.getInstance().isTutorialPlayer() && GameObject.Find("UICamera").GetComponent<UICamera>().enabled) {
				// CloseWebView runs first and closes any open web views; it returns false when it
				// found any, so that press does nothing else. The remaining checks need a popup
				// check to pass, the quest_clear tutorial flag to be set and back handling not to
				// be disabled.
				if (this.CloseWebView () && SceneController.GetInstance ().CheckHasPopup () && GlobalData.PlayerData.playerSignInResponseData.play_tutorials.quest_clear && !SceneController.GetInstance().disableAndroidBack) {
					_timeSpan = 0.0f;
					// The first AndroidTopBackCheck under the parent takes the press. Otherwise,
					// with header and footer visible and a style other than ArcStyle, the press
					// acts like the return button.
					var lists = transform.parent.GetComponentsInChildren<AndroidTopBackCheck>();
					if(lists != null && lists.Length > 0) {
						lists[0].ChangeStatus();
                    } else if (SceneController.GetInstance().footerHeaderVisible) {
                        if (headerStyle != HeaderStyle.ArcStyle)
                        {
                            OnReturnButtonClicked();
                        }
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the parent has no WebViewPresenterScript children.
		/// </summary>
		bool CloseWebView()
		{
			var panels = this.gameObject.transform.parent.GetComponentsInChildren<WebViewPresenterScript>();
			if (panels != null && panels.Length > 0) {
				foreach(WebViewPresenterScript item in panels)
				{
					item.ClickedClose();
				}
				return false;
			} else {
				return true;
			}
		}
	}
}
