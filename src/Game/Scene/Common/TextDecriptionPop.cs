/*
 * Popup that shows a title and description and closes through SceneController. Start hides buttons
 * according to buttonCount, builds the text and subscribes to onMoveInComplete. The button
 * handlers and the Escape key close the popup. Cancel and confirm then report to
 * popupClickedEvent.
 */
using UnityEngine;
using Game.Language;


namespace Game.Scene.Common
{
	/// <summary>
	/// 説明文ポップアップ画面
	/// </summary>
	public class TextDecriptionPop : MonoBehaviour {
		public delegate void ButtonClickedCallback (PopupButtonType buttonType);
		//ボタンの扱い　１：Closeボタン　２：キャンセルまたはOKボタン
		public int buttonCount = 1;
		
		public UILabel lblDescription;
		public UILabel lblTitle;
		public UILabel lblSecondTitle;

		[HideInInspector]
		public ButtonClickedCallback popupClickedEvent;

		public UIScrollView scrollView;
		public GameObject close;
		public GameObject cancle;
		public GameObject confirm;
		
		public string descriptStr = string.Empty;
		public string titleStr = string.Empty;
		public bool needEndWord = true;

		void Awake(){
		}

		// Use this for initialization
		public void Start () {
			scrollView.gameObject.layer = gameObject.layer;

			// With 1 only Close is left; with 2 only Cancel and Confirm are left; any other value
			// hides nothing.
			if (this.buttonCount == 1){
				cancle.SetActive(false);
				confirm.SetActive(false);
				} else if (this.buttonCount == 2){
					close.SetActive(false);
				}

			//arrange output string.
			string str = string.Empty;
			str = this.descriptStr;
			if (needEndWord) {
				// Drops the last two characters of descriptStr, so it needs at least two. Then it
				// adds a new line indented by 58 spaces and the localized closing text.
				str = this.descriptStr.Substring (0, this.descriptStr.Length - 2);
				str += "\n";
				for (int i = 0; i < 58; i++){
					str += " ";
				}
				str += LanguageJP.ShopPurchase_Description_Body;
			}

			lblDescription.GetComponent<UILabel>().text = str;
			lblTitle.GetComponent<UILabel>().text = this.titleStr;

			SceneController.GetInstance().onMoveInComplete += this.MoveInComplete;
			return;

		}
		
		// Update is called once per frame
		private void Update () {
			// エスケープキーによるキャンセル処理
			if( Input.GetKeyDown( KeyCode.Escape ) && this.buttonCount == 2 ) 
			{
				this.OnBtnCancleClicked();
			}
			else if( Input.GetKeyDown( KeyCode.Escape ) && this.buttonCount == 1 ) 
			{
				this.OnBtnCloseClicked();
			}
		}
		/// <summary>
		/// Close does not invoke popupClickedEvent; only cancel and confirm do, and only after the
		/// popup is closed.
		/// </summary>
		public void OnBtnCloseClicked(){
			SceneController.GetInstance().ClosePopupWithOpenPrevious(false);
			
		}
		
		public void OnBtnCancleClicked(){
			SceneController.GetInstance().ClosePopupWithOpenPrevious(false);
			
			if (this.popupClickedEvent != null){
				this.popupClickedEvent (PopupButtonType.ButtonTypeCancel);
			}
		}

		public void OnBtnConfirmClicked(){
			SceneController.GetInstance().ClosePopupWithOpenPrevious(false);
			if (this.popupClickedEvent != null){
				this.popupClickedEvent (PopupButtonType.ButtonTypeConfirm);
			}
		}
		/// <summary>
		/// Removes itself from onMoveInComplete, so it runs on the first completion only.
		/// </summary>
		private void MoveInComplete(GameObject go) {
			SceneController.GetInstance().onMoveInComplete -= this.MoveInComplete;
		}
	}
}
