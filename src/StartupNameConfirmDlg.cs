/*
 * Confirms the chosen player name. Confirming sends it through a BELPlayerEditLogic with an empty
 * comment and a loading view, and closes this popup only on success; cancelling replaces this
 * popup with a new name entry dialog.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Scene;
using Game.GlobalData;
using Game.Util;
using Game.BusinessEntities;
using Game.Language;
using Game.Network;

public class StartupNameConfirmDlg : MonoBehaviour {
	
	public GameObject confirmBtn;
	public GameObject cancelBtn;
	public UILabel name;

	private string nameValue;

	void Start()
	{
		UIEventListener.Get(confirmBtn).onClick = OnConfirmBtnClick;
		UIEventListener.Get(cancelBtn).onClick = OnCancelBtnClick;
	}

	public void SetName(string nameText)
	{
		nameValue=nameText;
		// The name is wrapped in NGUI colour markup for display, while nameValue keeps the plain
		// text that gets sent.
		name.text = string.Format("[ffd800]{0}[-]", nameValue);
	}
	
	void OnCancelBtnClick(GameObject button) {
		var info = Instantiate(Resources.Load("prefab/StartupNameFailedDlg")) as GameObject;
		SceneController.GetInstance().ClosePopup(false);
		SceneController.GetInstance().PushInWindowPopup(info, Vector3.zero , Vector2.one , null , false);
	}
	
	void OnConfirmBtnClick(GameObject button) {

		var be = gameObject.AddComponent<BELPlayerEditLogic>();

		be.name = nameValue;
		be.launch = true;
		be.display_comment = string.Empty;
		be.functionDel = NameEditCallback;
		
		be.needLoadingView = true;

	}
	
	public void NameEditCallback(bool succeed,object obj)
	{
		// A failed edit leaves the dialog open.
		if (succeed) {
			SceneController.GetInstance().ClosePopup(false);
		}
	}
	
	void Update()
	{
	}
}
