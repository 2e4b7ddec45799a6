/*
 * Collects and checks a player name before passing it to the confirmation dialog. Typing is
 * filtered character by character, and the confirm button or the Return key runs checkWord. A
 * rejected name shows an error popup whose callback replaces this dialog with a fresh copy of
 * itself. An accepted name opens StartupNameConfirmDlg with the text and closes this popup.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Scene;
using Game.Util;
using Game.GlobalData;
using Game.Language;

public class StartupNameFailedDlg : MonoBehaviour {
	public delegate void OnClickCallBack ();
	[HideInInspector]
	public StartupNameFailedDlg.OnClickCallBack OnClick;

	public GameObject confirmBtn;
	public UIInput nameInput;
	public UILabel textCount;
	
	string[] arrCheckWord;


	void Start () {
		nameInput.characterLimit = 10;
		UIEventListener.Get(confirmBtn).onClick = onConfirmBtnClick;
		nameInput.onValidate = onInputValidate;
	}

	/// <summary>
	/// Returning '\0' drops the typed character; a newline also deselects the input, which ends
	/// editing without inserting it.
	/// </summary>
	char onInputValidate(string text,int index,char addChar)
	{
		if (CheckSpecialCharacter(addChar))
			return '\0';
		
		if (addChar == '\n')
		{
			nameInput.isSelected = false;
			return '\0';
		}
		return addChar;
	}


	public void onConfirmBtnClick (GameObject button)
	{	
		checkWord();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Return))
		{				
			checkWord ();
		}
	}

	public void onValueChange()
	{
		// Shows the length over the limit, for example "3/10" after three characters.
		textCount.text = string.Format ("{0}/{1}", nameInput.value.Length, nameInput.characterLimit);
		if (Input.GetKeyDown (KeyCode.Return)) {			
			checkWord ();
		}
	}

	public void checkWord()
	{
		bool isCheck = true;

		// Rejects empty names and names that start or end with a half-width or full-width space.
		if (string.IsNullOrEmpty (nameInput.value) || nameInput.value.StartsWith (" ") || nameInput.value.StartsWith ("　") || nameInput.value.EndsWith (" ") || nameInput.value.EndsWith ("　")) {
			isCheck = false;

		} else {			
			
			// The forbidden word list is loaded from Resources once and split on carriage returns;
			// any entry found anywhere in the name rejects it.
			if(arrCheckWord == null)
			{
				var obj = Resources.Load("forbidden_word");
				arrCheckWord = obj.ToString ().Split ('\r');
			}
			nameInput.value.Replace ('\r', '\0');
			nameInput.value.Replace ('\n', '\0');

			for (int i = 0; i < arrCheckWord.Length; i++) {				
				
				if (nameInput.value.IndexOf (arrCheckWord [i]) >= 0) {
					isCheck = false;
					break;
				}			
			}	
		}

		nameInput.isSelected = false;
		if (isCheck == false) {
			SceneController.GetInstance().ShowMessagePopup (PopupType.PopupOK,
			                                               LanguageJP.TutorialNameCheckError_Title, 
			                                               LanguageJP.TutorialNameCheckError_Text,popUpCallBack);
		} else {				
			var info = Instantiate(Resources.Load("prefab/StartupNameConfirmDlg")) as GameObject;

			info.GetComponent<StartupNameConfirmDlg>().SetName(nameInput.value);
			SceneController.GetInstance().ClosePopup(false);
			SceneController.GetInstance().PushInWindowPopup(info, Vector3.zero , Vector3.one , null , false);
		}
	}

	public void popUpCallBack(PopupButtonType button)
	{
		var info = Instantiate(Resources.Load("prefab/StartupNameFailedDlg")) as GameObject;
		SceneController.GetInstance().ClosePopup(false);
		SceneController.GetInstance().PushInWindowPopup(info, Vector3.zero , (Vector3)Vector2.one , null , false);
	}

	/// <summary>
	/// Flags a character whose code lies in any of four fixed ranges; for example 0x00E9 falls in
	/// 0xA0–0xFF and is rejected, while 'A' (0x41) passes all four.
	/// </summary>
	bool CheckSpecialCharacter(char c)
	{
		int ret =(int)c;
		if (ret >= 0x8540 && ret <= 0x889e) {
			return true;
		}
		
		if (ret >= 0xeb40 && ret <= 0xeffc) {
			return true;
		}
		
		if (ret >= 0xf040 && ret <= 0xffff) {
			return true;
		}
		
		if (ret >= 0xa0 && ret <= 0xff) {
			return true;
		}
		return false;
	}

}
