/*
 * Runs the tutorial page where the player enters a name. The name is limited to ten characters,
 * and pressing the confirm button or Return runs checkWord. checkWord rejects a name that is
 * empty, that starts or ends with a half-width or full-width space, or that contains any entry of
 * the forbidden_word resource. A rejected name opens an animated popup; an accepted one is stored
 * in TutorialController's step data, and the controller moves on from page "0060". Each check
 * clears enableClick, and Update sets it back after more than a second, so repeated submits in
 * that window are ignored.
 */
using UnityEngine;
using Game.Util;
using Game.Language;
using Holoville.HOTween;
using Holoville.HOTween.Core;
namespace Game.Scene.Tutorial{
	public class TutorialName :  TutorialUnitBase {

		public delegate void OnClickCallBack();
		[HideInInspector]
		public OnClickCallBack OnClick;
		public GameObject confirmBtn;
		public UIInput nameInput;
		public UILabel textCount;

		public GameObject Popup;
		public GameObject PopupMask;
		public GameObject PopupConfirmBtn;

		/// <summary>
		/// Null until the first check that passes the space tests, then loaded once and reused by
		/// every later check.
		/// </summary>
		string[] arrCheckWord = null;
		bool enableClick;
		float timeCount=0f;
	
		// Use this for initialization
		void Start () {
			enableClick=true;
	
			this.currentPage = "0060";
			Init();

			pointList.SetActive(false);
			
			nameInput.characterLimit = 10;

			//按鈕監聽
			UIEventListener.Get(confirmBtn).onClick = onConfirmBtnClick;
			nameInput.onValidate = onInputValidate;
			//設定初始文字
			this.dialogTitle.text = Game.Language.LanguageJP.TutorialBattleStep_GALDETRA;
			this.description.text = Game.Language.LanguageJP.TutorialInputName_Text;
			//Popup
			UIEventListener.Get(PopupConfirmBtn).onClick = popUpCallBack;

			// Counter shown as length/limit, e.g. "0/10" for an empty field.
			textCount.text = string.Format("{0}/{1}", nameInput.value.Length, nameInput.characterLimit); 
		}		
		/// <summary>
		/// A typed newline is never inserted into the name; it only takes focus away from the
		/// field.
		/// </summary>
		char onInputValidate(string text, int index, char addChar){
			// 不允許輸入換行符號
			if(addChar == '\n'){
				nameInput.isSelected = false;
				return '\0';
			}
			return addChar;
		}
		//送出回報
		public void onConfirmBtnClick(GameObject button)
		{
			if(!enableClick)
				return;

			checkWord();
		}
		//若按下換行則觸發，在 inspector 內的 UIInput 設定
		// 透過插件抓取
		void Update()
		{
			if ( Input.GetKeyDown(KeyCode.Return) && nameInput.enabled && enableClick)
				checkWord();

			if(!enableClick)
			{
				// Example at 60 fps: about 61 frames of roughly 0.0167 s pass before timeCount
				// exceeds 1.0 and submits are accepted again.
				timeCount += Time.deltaTime;
				if(timeCount > 1.0f)
				{
					timeCount = 0.0f;
					enableClick = true;
				}
			}
		}
		//Input trigger
		public void onValueChange()
		{
			textCount.text = string.Format("{0}/{1}", nameInput.value.Length, nameInput.characterLimit); 
			if ( Input.GetKeyDown(KeyCode.Return) )
				checkWord();
		}
		//檢查字串是否有符合條件
		public void checkWord()
		{
			// Cleared before the checks so that a second submit from the button or from Return
			// during the next second is dropped.
			enableClick = false;

			bool isPass= true;
				
			if(string.IsNullOrEmpty(nameInput.value) ||	
			   nameInput.value.StartsWith(" ") ||
			   nameInput.value.StartsWith("　") ||
			   nameInput.value.EndsWith(" ") ||
			   nameInput.value.EndsWith("　")
			   )
			{
				isPass = false;
			}
			else	
			{
				// 讀取禁字表
				if(arrCheckWord == null)
				{
					var ws = Resources.Load("forbidden_word");
					arrCheckWord = ws.ToString().Split('\r');
				}
				
				nameInput.value.Replace('\r','\0');
				nameInput.value.Replace('\n','\0');
				
				foreach( var word in arrCheckWord)
				{
					// Substring match, so a name is rejected whenever any entry appears anywhere
					// inside it, not only as the whole name.
					if(nameInput.value.IndexOf(word) >= 0)
					{
						isPass = false;
						break;
					}
				}
			}
			nameInput.isSelected = false;

			
			if ( !isPass )
			{
				popUpMessage();
			}
			else
			{
				TutorialController.getInstance()._stepData.name = nameInput.value;
				TutorialController.getInstance().NextPage(this.currentPage, this.gameObject);
			}
		}
	
		void popUpMessage()
		{
			PopupMask.SetActive(true);
			Popup.SetActive(true);
			//Init
			Popup.transform.localScale = Vector3.zero;
			PopupMask.GetComponent<UISprite>().alpha = 0.75f;

			HOTween.From(PopupMask.GetComponent<UISprite>(),0.25f,new TweenParms().Prop("alpha",0));
			HOTween.To(Popup.transform,0.25f,new TweenParms().Prop("localScale",Vector3.one));
		}
		public void popUpCallBack(GameObject go)
		{
			HOTween.To(PopupMask.GetComponent<UISprite>(),0.25f,new TweenParms().Prop("alpha",0f));
			HOTween.To(Popup.transform,0.25f,new TweenParms().Prop("localScale",Vector3.zero)
			                           .OnStart(hidePopup));

		}

		void hidePopup()
		{
		}

		//特殊符號的判斷
		private bool CheckSpecialCharacter(char c) {
			//特殊標點符號
			int charCode = (int) c;  
			
			// Returns true when the UTF-16 code unit falls inside any of these inclusive ranges;
			// e.g. 'é' (233) lies in 160–255 and returns true, while 'A' (65) returns false.
			if (charCode >= 34112 && charCode <= 34974) {
				return true;
			}
			//特殊符號&objects
			if (charCode >= 60224 && charCode <= 61436) {
				return true;
			}		    
			if (charCode >= 61504 && charCode <= 65535) {
				return true;
			}
			//Latin-1 Supplement(100)
			if (charCode >= 160 && charCode <= 255) {
				return true;
			}
			return false;
		}
	}

}//end of namespace
