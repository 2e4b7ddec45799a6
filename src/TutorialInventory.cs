/*
 * Runs the equipment part of the tutorial as a chain of page codes kept in
 * TutorialController.currentPage. Each MoveStep call runs the case for the current code: it shows
 * or hides the dialog, clones real inventory buttons onto this overlay and points at them, and
 * then stores the next code. canMoveStep blocks taps while a cloned button is waiting to be
 * pressed. The clone's TutorialButton callback sets canMoveStep again and often calls MoveStep
 * itself. ErrorPopupCallBack rewinds the page code after a failed action so the player can retry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game;
using Game.Scene;
using Game.Scene.Equipment;
using Game.Scene.Tutorial;
using Game.Scene.Common;
using GlobalData = Game.GlobalData;

public class TutorialInventory : MonoBehaviour {
	public delegate void DelayInvokeDelegate();
	/// <summary>
	/// Gates MoveStep. Steps that unlock a cloned button's collider clear it, so only that button
	/// can move the tutorial on.
	/// </summary>
	public bool canMoveStep = true;

	/// <summary>
	/// The step body queued by case 1485, which DelayInvoke runs half a second later.
	/// </summary>
	private DelayInvokeDelegate delayInvoke;
	public UI2DSprite CenterImg;
	public GameObject CenterBackGround;
	public GameObject tutorialMask;
	/// <summary>
	/// Set in Awake. The static ErrorPopupCallBack reaches this object through it.
	/// </summary>
	public static TutorialInventory Instance;

	private GameObject dialog;
	/// <summary>
	/// The cloned button the current step points at. Later steps enable its collider.
	/// </summary>
	private GameObject currentBtton;
	private UISprite background;

	/// <summary>
	/// The index into the list of producible weapons. It also picks the equipmentProduceItem_{n}
	/// and equipment_{n} objects, so all three must agree.
	/// </summary>
	public int equipmentProduceSelectIndex = 0;
	public int equipmentProduceId = 0;

	private GameObject pointer;
	/// <summary>
	/// Each creating method destroys the previous clone before making a new one, so at most one
	/// clone is tracked here at a time.
	/// </summary>
	private GameObject cloneObjet;

	private void Start() {
		this.background = this.transform.FindChild("TutorialBackground").GetComponent<UISprite>();
		// onClick takes a GameObject, so background taps bind to the private MoveStep overload and
		// play no sound effect.
		GetComponentInChildren<UIEventListener>().onClick = this.MoveStep;
		TutorialController.getInstance().currentPage = "I0510";
		ShowText();
		ShowCenterImg("80_Tutorial_SecondHalf_0510");

		// I0510 is shown at once here. Setting I0520 now makes the first tap run the I0520 case.
		TutorialController.getInstance().currentPage = "I0520";
		if (SceneController.sharedInstance != null) {
			SceneController.GetInstance().disableAndroidBack = true;
		}
	}

	void Awake() {
		Instance = this;
	}

	private void ShowText() {
		this.dialog = TutorialController.getInstance().showSecondDialg(TutorialController.getInstance().currentPage, gameObject);
	}

	private void HideText() {
		if (this.dialog != null) {
			this.dialog.SetActive(false);
		}
	}
	// アドベン装備作成用
	public void MoveStep() {
		// Plays the tap sound, then runs the step with no sender.
		new CriAtomSourceCreator().CreateSE ("SE_010001");
		this.MoveStep(null);
	}
	private void MoveStep(GameObject obc) {
		// When the flag is cleared, a tap does nothing, and the page code stays the same until
		// something sets the flag again.
		if (!canMoveStep) return;
		switch (TutorialController.getInstance().currentPage) {
		case "I0520":
			ShowCenterImg ("80_Tutorial_SecondHalf_0520");
			ShowText ();
			TutorialController.getInstance().currentPage = "I0521";
			break;
		case "I0521":
			TutorialController.getInstance().currentPage = "0320";
			// This callback only unlocks stepping. The next tap runs case 0320, which enables the
			// clone's collider.
			this.currentBtton = this.CloneButton(GameObject.Find("equipmentProduceBtn"), true, ()=>{
				canMoveStep = true;
			});
			this.ShowStepButton(this.currentBtton, false);
			// The clone keeps its collider disabled until the following step, so the player reads
			// the text before the button takes input.
			TutorialController.addPointer(new Vector3(0, -80), TutorialDirection.Up, this.currentBtton);
			ShowText();
			HideCenterImg ();
			break;
		case "0320":
			this.DisableMoveStep();
			this.HideText();
			this.currentBtton.GetComponent<BoxCollider>().enabled = true;
			TutorialController.getInstance().currentPage = "0340";
			break;
		case "0340":
			TutorialController.getInstance().currentPage = "0350";
			this.ShowText();
			gameObject.SetActive(true);
			break;
		case "0350":
			TutorialController.getInstance().currentPage = "0352";
			this.DisableMoveStep();
			this.HideText();
			// Swaps the overlay clone for a copy of the selected production item. That copy's
			// click hides the overlay and unlocks stepping.
			this.EquipmentGenerateList();
			break;
		case "0352":
			cloneObjet.SetActive(false);
			background.alpha = 0.01f;
			// The pointer is attached to this object and is kept so that case 0353 can destroy it.
			pointer = TutorialController.addPointer(new Vector3(0, 240), TutorialDirection.Down, gameObject);
			TutorialController.getInstance().currentPage = "0353";
			gameObject.SetActive(true);
			this.ShowText();
			break;
		case "0353":
			Destroy(pointer);
			TutorialController.getInstance().currentPage = "0354";
			ShowText();
			break;
		case "0354":
			TutorialController.getInstance().currentPage = "0355";
			ShowText();
			break;
		case "0355":
			background.alpha = 1f;
			TutorialController.getInstance().currentPage = "0360";
			ShowText();
			// Replaces the clone with a copy of the produce button, collider off, which case 0360
			// then enables.
			this.EquipmentGenerateButton();
			gameObject.SetActive(true);
			break;
		case "0360":
			TutorialController.getInstance().currentPage = "0361";
			this.DisableMoveStep();
			this.HideText();
			// If production fails, ErrorPopupCallBack rewinds 0361 to 0355 so that this button is
			// cloned again.
			this.cloneObjet.GetComponent<BoxCollider>().enabled = true;
			break;
		case "0361":
			TutorialController.getInstance().currentPage = "0382";
			Destroy(this.cloneObjet);
			ShowText();
			gameObject.SetActive(true);
			break;
		case "0382":
			GameObject footer = GameObject.Find("UIContainer/footer");
			// Returns to the inventory screen through the footer and shows the header and footer
			// again.
			footer.GetComponent<Footer>().OnInventryClicked();
			SceneController.GetInstance().HideHeaderAndFooter(false);
			TutorialController.getInstance().currentPage = "0384";
			this.HideText();
			background.alpha = 0.1f;
			break;
		case "0383":
			background.alpha = 0.01f;
			TutorialController.getInstance().currentPage = "1320";
			break;
		case "0384":
			TutorialController.getInstance().currentPage = "1320";
			break;
		case "1320":
			background.alpha = 1f;
			this.ShowText();
			this.currentBtton = this.CloneButton(GameObject.Find("equipmentEnhanceBtn"), true, ()=>{
				canMoveStep = true;
				MoveStep();
			});
			ShowStepButton(this.currentBtton, false);
			TutorialController.addPointer(new Vector3(0, -80), TutorialDirection.Up, this.currentBtton);
			TutorialController.getInstance().currentPage = "1330";
			break;
		case "1330":
			this.HideText();
			// Only the cloned enhance button can now advance. Its callback sets canMoveStep and
			// calls MoveStep for case 1340.
			this.currentBtton.collider.enabled = true;
			TutorialController.getInstance().currentPage = "1340";
			this.canMoveStep = false;
			break;
		case "1340":
			this.canMoveStep = false;
			// Ignores taps for half a second. The method name is passed as a string, so renaming
			// EnableMoveStep breaks this silently.
			this.Invoke("EnableMoveStep", 0.5f);
			this.ShowText();
			this.tutorialMask.GetComponent<UISprite>().alpha = 0.1f;
			TutorialController.getInstance().currentPage = "1350";
			break;
		case "1350":
			this.tutorialMask.GetComponent<UISprite>().alpha = 1f;
			this.HideText();
			// Uses the same selection index as production, which points at the equipment produced
			// earlier.
			this.currentBtton = CloneButton(GameObject.Find(String.Format("equipment_{0}", equipmentProduceSelectIndex)), true, ()=>{
				canMoveStep = true;
				MoveStep();
			});
			ShowStepButton(this.currentBtton, true);
			TutorialController.addPointer(new Vector3(0, -80), TutorialDirection.Up, this.currentBtton);
			this.canMoveStep = false;
			TutorialController.getInstance().currentPage = "1360";
			break;
		case "1360":
			ShowText();
			this.tutorialMask.GetComponent<UISprite>().alpha = 0.1f;
			TutorialController.getInstance().currentPage = "1380";
			break;
		case "1380":
			ShowText();
			TutorialController.getInstance().currentPage = "1390";
			break;
		case "1390":
			this.gameObject.SetActive (true);
			this.ShowText ();
			this.tutorialMask.GetComponent<UISprite> ().alpha = 1f;
			this.currentBtton = CloneButton(GameObject.Find("btnEnhance"), true, ()=>{
				gameObject.SetActive(false);
				canMoveStep = true;
			});
			this.ShowStepButton(this.currentBtton, false);
			TutorialController.addPointer(new Vector3(0, 80), TutorialDirection.Down, this.currentBtton);
			TutorialController.getInstance().currentPage = "1400";
			break;
		case "1400":
			this.currentBtton.collider.enabled = true;
			this.HideText();
			this.canMoveStep = false;
			TutorialController.getInstance().currentPage = "1431";
			break;
		case "1431":
			gameObject.SetActive(true);
			this.background.alpha = 0.01f;
			TutorialController.getInstance().currentPage = "1430";
			canMoveStep = true;
			break;
		case "1430":
			ShowText();
			canMoveStep = true;
			gameObject.SetActive(true);
			TutorialController.getInstance().currentPage = "1440";
			break;
		case "1440":
			this.background.alpha = 1f;
			this.ShowText();
			TutorialController.getInstance().currentPage = "1450";
			break;
		case "1450":
			GameObject footerObj = GameObject.Find("UIContainer/footer");
			footerObj.GetComponent<Footer>().OnInventryClicked();
			SceneController.GetInstance().HideHeaderAndFooter(false);
			this.background.alpha = 1f;
			TutorialController.getInstance().currentPage = "1470";
			break;
		case "1470":
			this.ShowText ();
			this.currentBtton = CloneButton(GameObject.Find("equipmentQualityUpBtn"), true, ()=>{
				canMoveStep = true;
				MoveStep();
			});
			ShowStepButton(this.currentBtton, false);
			// Sets x to 0 so the quality-up button is horizontally centred on this overlay, and
			// keeps its y and z.
			this.currentBtton.transform.localPosition = new Vector3 (0, this.currentBtton.transform.localPosition.y, this.currentBtton.transform.localPosition.z);
			TutorialController.addPointer(new Vector3(0, 80), TutorialDirection.Down, this.currentBtton);
			TutorialController.getInstance().currentPage = "1480";
			break;
		case "1480":
			this.currentBtton.collider.enabled = true;
			this.canMoveStep = false;
			this.HideText();
			TutorialController.getInstance().currentPage = "1485";
			break;
		case "1485":
			// The clone is made half a second later rather than now, and stepping stays locked
			// until then.
			this.delayInvoke = delegate() {
				this.currentBtton = CloneButton (GameObject.Find (String.Format ("equipment_{0}", equipmentProduceSelectIndex)), true, () => {
					this.canMoveStep = true;
					MoveStep ();
				});
				this.ShowStepButton (this.currentBtton, false);
				TutorialController.addPointer (new Vector3 (0, -80), TutorialDirection.Up, this.currentBtton);
				this.ShowText();
				this.canMoveStep = true;
			};
			// Invoke looks the method up by name, so this string must match DelayInvoke.
			this.Invoke("DelayInvoke", 0.5f);
			this.canMoveStep = false;
			TutorialController.getInstance().currentPage = "1490";
			break;
		case "1490":
			this.canMoveStep = false;
			this.HideText();
			this.currentBtton.collider.enabled = true;
			TutorialController.getInstance().currentPage = "1500";
			break;
		case "1500":
			this.pointer = TutorialController.addPointer (new Vector3 (0, 220), TutorialDirection.Down, gameObject);
			this.tutorialMask.GetComponent<UISprite>().alpha = 0.1f;
			this.ShowText();
			TutorialController.getInstance().currentPage = "1520";
			break;
		case "1520":
			this.ShowText();
			Destroy(this.pointer);
			TutorialController.getInstance().currentPage = "1530";
			EquipmentQualityUp eqComponent = (EquipmentQualityUp) GameObject.FindObjectOfType(typeof(EquipmentQualityUp));
			List<Game.BusinessEntities.BEEquipmentItem> list = Game.BusinessEntities.BEItemManager.GetAllQualityLevelUpItems (false);
			// Preselects the first quality-up item as material. This needs the list to be
			// non-empty.
			eqComponent.SetQualityUpItem(list[0]);
			TutorialConst.isEquipmentQualityUp = false;
			break;
		case "1530":
			this.gameObject.SetActive (true);
			this.ShowText ();
			this.tutorialMask.GetComponent<UISprite> ().alpha = 1f;
			// The original click handler is not copied, so the callback starts the quality-up with
			// a confirm result itself.
			this.currentBtton = CloneButton(GameObject.Find("btnNeedCoin"), false, ()=>{
				canMoveStep = true;
				EquipmentQualityUp eq = (EquipmentQualityUp) GameObject.FindObjectOfType(typeof(EquipmentQualityUp));
				eq.QualityUpStart(PopupButtonType.ButtonTypeConfirm);
				gameObject.SetActive(false);
			});
			this.ShowStepButton(this.currentBtton, false);
			TutorialController.addPointer(new Vector3(0, 80), TutorialDirection.Down, this.currentBtton);
			TutorialController.getInstance().currentPage = "1540";
			break;
		case "1540":
			this.HideText();
			this.currentBtton.collider.enabled = true;
			this.canMoveStep = false;
			TutorialController.getInstance().currentPage = "1570";
			break;
		case "1570":
			this.gameObject.SetActive (true);
			this.tutorialMask.GetComponent<UISprite> ().alpha = 0.01f;
			this.ShowText ();
			TutorialController.getInstance().currentPage = "1571";
			break;
		case "1571":
			this.ShowText ();
			TutorialController.getInstance().currentPage = "1572";
			break;
		case "1572":
			this.gameObject.SetActive (true);
			this.ShowText ();
			TutorialController.getInstance().currentPage = "1580";
			break;
		case "1580":
			if (SceneController.sharedInstance != null) {
				SceneController.GetInstance().disableAndroidBack = true;
			}
			GameObject footerObj1 = GameObject.Find("UIContainer/footer");
			footerObj1.GetComponent<Footer>().OnMypageClicked();
			SceneController.GetInstance().HideHeaderAndFooter(false);
			// Marks the item tutorial as cleared in the player data. The overlay then destroys
			// itself.
			GlobalData.PlayerData.playerSignInResponseData.play_tutorials.item_clear = true;
			Destroy (gameObject);
			break;
		}
	}
	
	private void DisableMoveStep() {
		canMoveStep = false;
	}
	
	private void EnableMoveStep() {
		canMoveStep = true;
	}
	
	/// <summary>
	/// Moves a clone under this overlay and sets its collider, either its own or the first
	/// BoxCollider among its children.
	/// </summary>
	private void ShowStepButton(GameObject go, bool enable = true) {
		go.transform.parent = this.transform;
		if (go.collider != null) {
			go.collider.enabled = enable;
		} else  {
			go.GetComponentInChildren<BoxCollider>().enabled = enable;
		}
		// Deactivating and reactivating runs the disable and enable callbacks again after the
		// reparent.
		go.SetActive(false);
		go.SetActive(true);
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null) {
			// Removes the clone's own UIPanel so that it draws under this overlay's panel.
			Destroy(panel);
		}
	}
	
	/// <summary>
	/// Copies obj at the same parent, scale and position. When cloneEvent is true, it also copies
	/// the original click handler onto the clone.
	/// </summary>
	private GameObject CloneButton(GameObject obj, bool cloneEvent = true, TutorialButton.ClickDelegate callback = null) {
		GameObject newGameObject = Instantiate(obj) as GameObject;
		newGameObject.transform.parent = obj.transform.parent;
		newGameObject.transform.transform.localScale = obj.transform.localScale;
		newGameObject.transform.transform.localPosition = obj.transform.localPosition;
		if (cloneEvent) {
			GameObject originObj = null;
			GameObject newObj = null;
			// When the root has no collider, the handler is looked for on the first child that has
			// one, in both the original and the clone.
			if (obj.collider == null) {
				originObj = obj.GetComponentInChildren<Collider>().gameObject;
				newObj = newGameObject.GetComponentInChildren<Collider>().gameObject;
			} else {
				originObj = obj;
				newObj = newGameObject;
			} 
			UIEventListener listener = originObj.GetComponent<UIEventListener>();
			UIEventTrigger eventTrigger = originObj.GetComponent<UIEventTrigger>();
			if (listener != null) {
				newObj.GetComponent<UIEventListener>().onClick = listener.onClick;
			} else if (eventTrigger != null) {
				newObj.GetComponent<UIEventTrigger>().onClick = eventTrigger.onClick;
			} 
			// Stops drags on the clone from scrolling the list it was copied from.
			Destroy(newObj.GetComponent<UIDragScrollView>());
		}
		
		MenuButtonNew btn = newGameObject.GetComponent<MenuButtonNew>();
		if (btn != null) {
			btn.RestartAnim();
		}
		
		// The callback runs through TutorialButton in addition to any copied handler.
		newGameObject.AddComponent<TutorialButton>().SetClickCallback(callback);
		
		return newGameObject;
	}
	
	private void AddBackLabel() {
		GameObject back = new GameObject("name");
		back.transform.parent = this.currentBtton.transform;
		back.transform.localScale = Vector3.one;
		back.transform.localPosition = Vector3.zero - new Vector3(0, 13.8f, 0);
	}
	// タイマー
	private void DelayInvoke() {
		if (this.delayInvoke != null) {
			this.delayInvoke();
		}
	}

	private void ShowCenterImg(string imgName) {
		// The image must already be loaded into TutorialImgDic under this name. The sprite covers
		// the whole texture, with its pivot at the centre.
		Texture2D texture = TutorialController.getInstance ().TutorialImgDic [imgName] as Texture2D; 
		CenterImg.sprite2D = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
		CenterImg.gameObject.SetActive (true);
		CenterBackGround.SetActive(true);
	}

	private void HideCenterImg() {
		// Clears the sprite and hides the backdrop. CenterImg itself stays active.
		CenterImg.sprite2D = null;
		CenterBackGround.SetActive(false);
	}

	// マイページから来る時のチュートリアル
	public void MypageFirst() {
		// Copies the normal inventory background onto the overlay, with a pointer. Its click hides
		// the overlay and unlocks stepping.
		GameObject go = GameObject.Find("inventryNormallBg");
		cloneObjet = (GameObject) Instantiate(go);
		cloneObjet.name = "tutorialInventryNormallBg";
		cloneObjet.transform.parent = go.transform.parent;
		cloneObjet.transform.localScale = Vector3.one;
		cloneObjet.transform.localPosition = go.transform.localPosition;
		// The position is set while the clone is under the original parent. Reparenting keeps its
		// world position, so it stays over the real background.
		cloneObjet.transform.parent = this.transform;
		UIEventListener.Get(cloneObjet).onClick = OnClickHide;

		TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down, cloneObjet);
		cloneObjet.GetComponent<BoxCollider>().enabled = false;
	}
	//インベントリのトップ
	public void invertoryTop() {
		// Clones the produce button, and its callback advances the tutorial with sound. Unlike
		// case I0521, the clone is not reparented or shown here.
		this.currentBtton = CloneButton(GameObject.Find("equipmentProduceBtn"), true, ()=>{
			canMoveStep = true;
			MoveStep();
		});
	}

	//アドベン装備作成選択
	public void EquipmentGenerateList() {
		Destroy (cloneObjet);
		GameObject go = GameObject.Find(String.Format("equipmentProduceItem_{0}", equipmentProduceSelectIndex));
		// If the selected item is not on screen, the overlay removes itself and the tutorial does
		// not continue here.
		if (go == null) {
			Destroy (gameObject);
			return;
		}
		// The list is filtered by the hero's weapon category and indexed with the same selection
		// as the on-screen item.
		List<Game.BusinessEntities.BEEquipment> list = Game.BusinessEntities.BEEquipmentDataManager.GetEquipmentToBeProducedByType (EquipmentType.EquipmentWeapon, GlobalData.PlayerData.playerSignInResponseData.hero_character.m_weapon_category_id, false);
		Game.BusinessEntities.BEEquipment equipment = list [equipmentProduceSelectIndex];
		cloneObjet = (GameObject) Instantiate(Resources.Load("prefab/equipmentGenerateItem"));
		cloneObjet.name = "equipmentProduceItem_Clone";
		cloneObjet.transform.parent = go.transform.parent;
		cloneObjet.transform.localScale = Vector3.one;
		cloneObjet.transform.localPosition = go.transform.localPosition;
		cloneObjet.transform.parent = this.transform;
		// Moves the clone to a fixed height of 258 on the overlay and keeps its x.
		cloneObjet.transform.localPosition = new Vector3(cloneObjet.transform.localPosition.x, 258f);
		TutorialController.addPointer (new Vector3 (0, -120), TutorialDirection.Up, cloneObjet);

		EquipmentGenerateItem item = cloneObjet.GetComponent<EquipmentGenerateItem>();
		item.isFirstLaunch = false; item.allowClick = true; item.isShowAllowProduceFlag = false;
		item.SetProduceValue(equipment, true);
		item.ShowNewAnmation(equipment.isNew);
		item.GetItem().allowClick = false;
        // The listener is added rather than replaced, so any click handler the prefab already has
        // still runs.
        UIEventListener.Get(cloneObjet).onClick += OnClickHide;
	}

	//アドベン装備作成ボタン
	public void EquipmentGenerateButton() {
		Destroy (this.cloneObjet);
		// Expects the material-select view to be open, because Find uses this path.
		GameObject go = GameObject.Find("EquipmentGenerateMaterialSelect/btnProduce");
		cloneObjet = (GameObject) Instantiate(go);
		cloneObjet.name = "btnProduceClone";
		cloneObjet.transform.parent = go.transform.parent;
		cloneObjet.transform.localScale = Vector3.one;
		cloneObjet.transform.localPosition = go.transform.localPosition;
		cloneObjet.transform.parent = this.transform;
		TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down, cloneObjet);
		// The collider stays off until case 0360 enables it.
		cloneObjet.GetComponent<BoxCollider>().enabled = false;
		UIEventListener.Get(cloneObjet).onClick += EquipmentGenerateButtonCallBack;
	}
	//アドベン装備ボタンコールバック
	private void EquipmentGenerateButtonCallBack(GameObject button) {
		// Unlocks stepping and hides the overlay so the real production can run underneath.
		this.canMoveStep = true;
		gameObject.SetActive (false);
	}

	//アドベン装備製作結果
	public void EquipmentGenerateResultButton() {
		// The OK button clone advances the tutorial with sound through OnClickStepOn.
		Destroy (this.cloneObjet);
		GameObject go = GameObject.Find("resultView/btnOK");
		cloneObjet = (GameObject) Instantiate(go);
		cloneObjet.name = "btnProduceresultViewClone";
		cloneObjet.transform.parent = go.transform.parent;
		cloneObjet.transform.localScale = Vector3.one;
		cloneObjet.transform.localPosition = go.transform.localPosition;
		cloneObjet.transform.parent = this.transform;
		TutorialController.addPointer (new Vector3 (0, -90), TutorialDirection.Up, cloneObjet);
		cloneObjet.GetComponent<BoxCollider>().enabled = false;
		UIEventListener.Get(cloneObjet).onClick += OnClickStepOn;
	}
	//ステップ進める
	private void OnClickStepOn(GameObject go) {
		this.canMoveStep = true;
		this.MoveStep();
	}
	private void OnEquipmentProduceBtn(GameObject go) {
		GameObject cloneGo= (GameObject) Instantiate(Resources.Load("prefab/equipmentGenerate"));
		cloneGo.name = "equipmentGenerateList";
		SceneController.GetInstance ().PushPrefabWithName (cloneGo, Game.Language.LanguageJP.EquipmentGenerate_Title, false);
		SceneController.GetInstance ().SetSelectdViewVisible(false);
		this.gameObject.SetActive (false);
	}
	//クリック消す
	private void OnClickHide(GameObject go) {
		this.canMoveStep = true;
		MyDebug.Log ("OnInventryNormallBgClick");
		this.gameObject.SetActive (false);
	}
	private void OnClickHide() {
		MyDebug.Log ("OnInventryNormallBgClick");
		this.gameObject.SetActive (false);
	}

	//アドベン装備製作エラーコールバック
	public static void ErrorPopupCallBack() {
		// Closes the error popup first. Only one rewind can apply, because none of the rewound
		// codes matches a later check.
		SceneController.GetInstance ().ClosePopup (false);
		// Each rewind goes back to the step that clones the action button again: 0355 for produce,
		// 1390 for enhance, 1530 for quality-up.
		if (TutorialController.getInstance ().currentPage == "0361") {
			TutorialController.getInstance ().currentPage = "0355";
		} 
		if (TutorialController.getInstance ().currentPage == "1431") {
			TutorialController.getInstance ().currentPage = "1390";
		}
		if (TutorialController.getInstance ().currentPage == "1570") {
			TutorialController.getInstance ().currentPage = "1530";
		}
		// Re-runs the rewound step on the overlay at once, and plays the tap sound.
		if (TutorialController.TutorialSecond (TutorialSecondPageType.InventoryTop)) {
		    Instance.MoveStep();
		}
	}
}
