/*
 * Shows a native web view inside the screen rectangle marked by the Lb and Rt objects. Start
 * converts those markers to pixel margins and routes the Android back check to ClickedClose. The
 * first Update then initialises the view, loads requestUrl and applies the margins. Because of
 * that order, the margins are computed before anything loads. The title setters choose between a
 * text label and an info sprite.
 */
using UnityEngine;

namespace Game.Scene.Common
{
	public class WebViewPresenterScript : MonoBehaviour
	{
				
		public WebViewObject webview;
		public delegate void CloseCallBack();
		public CloseCallBack onCloseCallBack;
		[HideInInspector]
		public string requestUrl;
		public GameObject Lb;  //結果をだすための左上
		public GameObject Rt;  //結果をだすための右下
		
		public int leftMargin;
		public int rightMargin;
		public int topMargin;
		public int bottomMargin;
		private int DefaultWidth = 640;
		
		public UILabel title;
		public UISprite InfoTitle;

		public UILabel BtnTitleLable;
		public UILabel BtnTitleLable2;
		public bool isSelfClose = true;
		private int temp;
		private bool isFromMyPageView;
		public void ClickedClose()
		{

			// Runs in this order: the footer flag, then the popup close, then the caller's
			// callback.
			if(isFromMyPageView) {
				//マイページから開いたwebviewはcloseされたとき絶対にフッターを表示しているのでboolを切り替え
				SceneController.GetInstance().footerScript.hasClosePopUp = false;
			}
			if(isSelfClose) {
				SceneController.GetInstance().ClosePopupWithoutAnimation();
			}
			if(onCloseCallBack != null) {
				onCloseCallBack();
			}
		}
		private void Start()
		{
			// Only a null URL falls back to the server string. An empty one stays empty and
			// produces the warning in Update.
			if(requestUrl == null) {
				requestUrl = Constants.SERVER_STRING;	
			}
			

			var uiCamera = GameObject.Find("UICamera").camera;
			if(uiCamera == null) {
				// Camera.main is used when the object named UICamera has no camera.
				uiCamera = Camera.main;
			}
			var RtCoord = uiCamera.WorldToScreenPoint(Rt.transform.position);
			var LbCoord = uiCamera.WorldToScreenPoint(Lb.transform.position);
			
			leftMargin = Mathf.CeilToInt(LbCoord.x);
			// Screen coordinates start at the bottom left, so the right and top margins are
			// measured back from the screen edges. Example: a width of 640 with Rt at x 600 gives
			// a right margin of 40.
			rightMargin = Mathf.CeilToInt(Screen.width - RtCoord.x);
			topMargin = Mathf.CeilToInt(Screen.height - RtCoord.y);
			bottomMargin = Mathf.CeilToInt(LbCoord.y);

			var back = NGUITools.AddMissingComponent<AndroidPopupBackCheck>(this.gameObject);
			back.EventTriggerDleCallback = this.ClickedClose;
		}
		public void setFooterVarHasClosePopUp(bool isMyPageView)
		{
			isFromMyPageView = isMyPageView;
		}
		public void setTitleActive(string titleMessage)
		{
			// Only the gacha info title constant shows the sprite. Any other text goes into the
			// label.
			if(titleMessage != Game.Language.LanguageJP.WEB_GACHA_INFO_TITLE) {
				title.gameObject.SetActive(true);
				InfoTitle.gameObject.SetActive(false);
				title.text = titleMessage;
			} else {
				title.gameObject.SetActive(false);
				InfoTitle.gameObject.SetActive(true);
			}
		}
		public void setTitleActive(string titleMessage, string BtnTitle)
		{
			// An empty or null button title leaves both button labels unchanged.
			if(!string.IsNullOrEmpty(BtnTitle)) {
				BtnTitleLable2.text = BtnTitle;
				BtnTitleLable2.gameObject.SetActive(true);
				BtnTitleLable.gameObject.SetActive(false);
			}
			setTitleActive(titleMessage);
		}
		private void Update()
		{
			
			// temp counts frames, and loading happens only on the first counted frame.
			temp++;

			if(temp == 1) {
				webview.Init(null);
				if(requestUrl != null && requestUrl != "") {
					MyDebug.Log("webview loading: " + requestUrl);
					webview.LoadURL(requestUrl);
					webview.SetMargins(leftMargin, topMargin, rightMargin, bottomMargin);
					webview.SetVisibility(true);

				} else {
					MyDebug.Log("WARNING: WEBVIEW NOT LOADING ANYTHING");
				}
			}
		}
	}
}
