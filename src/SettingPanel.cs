/*
 * Lists the selectable server hosts as rows and shows the chosen one, enabling the connect button
 * only when it differs from the host in use. Start builds one row per entry in
 * SERVER_HOST_OPTIONS.SERVER_STRING, each wired to OnItemClick, and records the current host.
 * Closing calls backFun with true.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Common;
using Game;

public class SettingPanel : MonoBehaviour {

	public UILabel showLabel;
	public GameObject connectBtn;
	public BELGeneralAPILogic.FunctionDel backFun;
	private List<GameObject> itemList = new List<GameObject>();
	/// <summary>
	/// The host in use at Start; a choice is compared against it.
	/// </summary>
	private string nowHost = string.Empty;

	// Use this for initialization
	void Start () {
		CreateItemList();
		setBtnEnable(false);
		showLabel.text = Game.Api.APIs.SERVER_HOST;
		nowHost = Game.Api.APIs.SERVER_HOST;
	}

	public void OnCloseBtnClick(){
		if(backFun != null){
			backFun(true, null);
		}
	}

	/**
	 * 生成Item
	 */ 
	private void CreateItemList(){
		for(int i = 0;i < Game.Api.SERVER_HOST_OPTIONS.SERVER_STRING.Length;i++){
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/serverSelectItem"));
			go.transform.parent = gameObject.transform;
			go.transform.localScale = Vector3.one;
			// Rows stack downward 150 apart: i=0 at y 287, i=1 at 137, i=2 at -13.
			go.transform.localPosition = new Vector3(0, 287f - i * 150f, 0);
			go.GetComponent<ServerSelectItem>().setData(Game.Api.SERVER_HOST_OPTIONS.SERVER_STRING[i]);
			go.GetComponent<UIEventListener>().onClick += OnItemClick;
			itemList.Add(go);
		}
	}

	public void OnItemClick(GameObject go){
		showLabel.text = go.GetComponent<ServerSelectItem>().urlLabel.text;
		// Picking the current host again greys the button out.
		if(showLabel.text != nowHost){
			setBtnEnable(true);
		}else{
			setBtnEnable(false);
		}
	}

	private void setBtnEnable(bool value){
		if(value == true){
			connectBtn.GetComponent<UISprite>().color = Color.white;
		}else{
			connectBtn.GetComponent<UISprite>().color = Color.gray;
		}
		// Turning off the collider stops clicks, and the grey tint marks the button as disabled.
		connectBtn.GetComponent<BoxCollider>().enabled = value;
	}

	public void OnConnectBtnClick(){
	}

	/**
	 * 销毁所有ui元素
	 */ 
	private void Destroy(){
		// Each row is unsubscribed before it is destroyed.
		while(itemList.Count > 0){
			GameObject item = itemList[0];
			itemList.RemoveAt(0);
			item.GetComponent<UIEventListener>().onClick -= OnItemClick;
			GameObject.Destroy(item);
		}
	}
}
