/*
 * Runs the main tutorial overlay as a state machine keyed by TutorialController's currentPage
 * string. Each StepOn call moves that page to its successor and then shows a dialog, highlights a
 * widget or clears the highlight. To highlight, the overlay clones a scene widget found by name,
 * places the copy over the original under this overlay, adds a pointer arrow and sets a click
 * handler, which usually hides the overlay. cloneObjet holds the one current copy, and each Select
 * method destroys the previous copy first. Clicks are debounced: a step closes the enableClick
 * gate and Update reopens it after 0.5 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Scene.Common;
using Game.GlobalData;
using Game.Language;

namespace Game.Scene.Tutorial{
	public class TutorialMain : MoveAnimation {

		/// <summary>
		/// Gate that StepOn checks. It is written only through enableClick so that the timer is
		/// reset with it.
		/// </summary>
		private bool _enableClick = false;

		/// <summary>
		/// Seconds since the gate last changed. Update counts it up while the gate is closed.
		/// </summary>
		private float timeCount = 0;

		[HideInInspector]
		public GameObject cloneObjet;

		[HideInInspector]
		public GameObject dialog;

		private UISprite background;

		/// <summary>
		/// The setter resets timeCount, so the 0.5 second pause in Update is measured from the
		/// moment the gate closes.
		/// </summary>
		private bool enableClick
		{
			get
			{
				return _enableClick;
			}
			set
			{
				timeCount = 0f;
				_enableClick = value;
			}
		}

		void Awake () {
			enableClick = true;
            // The scene controller is touched only when sharedInstance is already set. OnDestroy
            // clears the same flag.
            if (SceneController.sharedInstance != null)
            {
                SceneController.GetInstance().disableAndroidBack = true;
            }
            	
		}

		void Start () {
			enableClick = true;
			background  = this.transform.FindChild("TutorialBackground").GetComponent<UISprite>();
			// Background clicks go to OnBackGroundClick, which decides per page whether they
			// advance the tutorial.
			UIEventListener.Get (background.gameObject).onClick = OnBackGroundClick;
		}

        void OnDestroy()
        {
            if (SceneController.sharedInstance != null)
            {
                SceneController.GetInstance().disableAndroidBack = false;
            }
        }

		void ShowDialog (){
			// The dialog is chosen by currentPage, so StepOn sets the new page before it calls
			// this.
			dialog = TutorialController.getInstance().showMainDialg(TutorialController.getInstance().currentPage,this.gameObject);
		}

		void HideDialog (){
			if (dialog != null) {
				dialog.SetActive(false);
			}
		}

		/// <summary>
		/// Each accepted call advances exactly one page. For example, "0611" becomes "0620",
		/// enables the current copy's collider and hides the dialog. A second call within 0.5
		/// seconds is dropped by the gate.
		/// </summary>
		public void StepOn(){
			if (!enableClick) {
				return;
			}
			enableClick = false;
			switch (TutorialController.getInstance().currentPage) {
				case "0470":
				case "0511":
				case "0605":
					// StepOn can run before Start has looked up the background, for example
					// through init, so the lookup is repeated here.
					if(background == null){
						background = this.transform.FindChild("TutorialBackground").GetComponent<UISprite>();
					}
					// Pages "0470", "0511" and "0605" all lead to "0611" and highlight the gacha
					// button.
					background.alpha = 1;
					TutorialController.getInstance().currentPage = "0611";
					SelectGachaBtn ();
					ShowDialog();
					break;
				case "0611":
					TutorialController.getInstance().currentPage = "0620";
					cloneObjet.GetComponent<BoxCollider> ().enabled = true;
					HideDialog ();
					break;
				case "0620":
					// At 0.01 the background is almost transparent but still in place. The
					// highlighted copy is removed at this step.
					background.alpha = 0.01f;
					TutorialController.getInstance().currentPage = "0630";
					UnityEngine.Object.Destroy(cloneObjet);
					break;
				case "0630":
					background.alpha = 1;
					TutorialController.getInstance().currentPage = "0631";
					SelectGachaConfirmBtn ();
					break;
				case "0631":
					// The gacha confirm copy is removed and the dialog for "0650" is shown.
					Object.Destroy(cloneObjet);
					TutorialController.getInstance().currentPage = "0650";
					ShowDialog();
					break;
				case "0650":
					TutorialController.getInstance().currentPage = "0651";
					GameObject resultGameObj = GameObject.Find("GachaResult");
					if(resultGameObj != null){
						// The result screen is found by name, and its handler is removed only when
						// that screen exists.
						resultGameObj.GetComponent<Game.Scene.Shop.GachaResult>().RemoveMoveEventHandler();//处理移动事件
					}
					ShowDialog();
					break;
				case "0651":
					TutorialController.getInstance().currentPage = "0652";
					ShowDialog();
					break;
				case "0652":
					TutorialController.getInstance().currentPage = "0653";
					ShowDialog();
					break;
				case "0653":
					// The last step jumps to "0585", dims the scene and calls ShowEndConfirm half
					// a second later. Invoke finds the method by its name string, so renaming
					// ShowEndConfirm stops this call.
					TutorialController.getInstance().currentPage = "0585";
					dialog.SetActive(false);
					SceneController.GetInstance().DimDownTheScene();
					Invoke ("ShowEndConfirm",0.5f);
					break;
				// Other pages do nothing here, but the gate has already closed, so clicks pause
				// for 0.5 seconds.
				default:
					break;
			}
		}

		/// <summary>
		/// Hides the header and footer, makes this panel almost transparent and re-enables the
		/// background collider before the tutorial reloads.
		/// </summary>
		private void ShowEndConfirm(){
			SceneController.GetInstance().HideHeaderAndFooter (true);
			this.GetComponent<UIPanel> ().alpha = 0.01f;
			this.transform.FindChild ("TutorialBackground").gameObject.GetComponent<BoxCollider>().enabled = true;
			TutorialController.ReLoadMain ();
		}

		/// <summary>
		/// The gate is reopened first so that the StepOn below is not rejected. The old dialog and
		/// copy are destroyed before the current page's step runs.
		/// </summary>
		public void init(){
			enableClick = true;
			Dispose ();
			StepOn ();
		}

		private void Dispose(){
			if (dialog != null) {	
				Object.Destroy(dialog);
			}
			if (cloneObjet != null) {	
				Object.Destroy(cloneObjet);
			}

		}

		/// <summary>
		/// Every background click plays a sound, but only the pages listed below advance. Pages
		/// such as "0620" and "0631" are not advanced from here. Listed pages that StepOn has no
		/// case for, such as "0310", only start the 0.5 second pause.
		/// </summary>
		public void OnBackGroundClick(GameObject go){
			new CriAtomSourceCreator ().CreateSE ("SE_010001");
			switch (TutorialController.getInstance().currentPage) {
			case "0310":
			case "0311":
			case "0380":
			case "0390":
			case "0400":
			case "e0401":
			case "e0402":
			case "e0403":
			case "e0420":
			case "e0421":
			case "e0440":
			case "e0460":
			case "e0461":
			case "0600":
			case "0611":
			case "0650":
			case "0610":
			case "0630":
			case "0651":
			case "0652":
			case "0653":
				StepOn ();
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// The copy's collider starts disabled, so its click handler cannot fire until a later step
		/// enables it, as StepOn does at "0611".
		/// </summary>
		public void MypageFirst(){
			GameObject inventryNormallBgObj = GameObject.Find("inventryNormallBg");
			cloneObjet = Instantiate (inventryNormallBgObj) as GameObject;
			cloneObjet.name = "tutorialInventryNormallBg";
			// The copy is first parented like the original so that the copied localPosition means
			// the same place. Unity keeps the world position on the later reparent, so the copy
			// stays over the original while moving under the overlay.
			cloneObjet.transform.parent = inventryNormallBgObj.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = inventryNormallBgObj.transform.localPosition;
			cloneObjet.transform.parent = transform;
			UIEventListener.Get(cloneObjet).onClick = OnClickHide;
			TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down,cloneObjet);
			cloneObjet.GetComponent<BoxCollider>().enabled = false;
		}

		public void invertoryTop(){
			Object.Destroy (cloneObjet);
			GameObject inventryNormallBgObj = GameObject.Find("equipmentProduceBtn");
			cloneObjet = Instantiate (inventryNormallBgObj) as GameObject;
			cloneObjet.name = "equipmentProduceBtnClone";
			cloneObjet.transform.parent = inventryNormallBgObj.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = inventryNormallBgObj.transform.localPosition;
			cloneObjet.transform.parent = transform;
			// Raising the panel depth draws the copy above the overlay. Its collider is on, so the
			// click opens the equipment produce screen.
			cloneObjet.GetComponent<UIPanel>().depth = 203;
			cloneObjet.GetComponent<BoxCollider>().enabled = true;
			TutorialController.addPointer (new Vector3 (0, -90), TutorialDirection.Up, cloneObjet);
			UIEventListener.Get(cloneObjet).onClick = OnEquipmentProduceBtn;
		}

		public void EquipmentGenerateList(){
			Object.Destroy (cloneObjet);
			GameObject generate0 = GameObject.Find ("equipmentProduceItem_0");
			// Index 0 is the first item waiting to be produced. An empty list throws here.
			List<Game.BusinessEntities.BEEquipment> productList = Game.BusinessEntities.BEEquipmentDataManager.GetEquipmentToBeProduced ();
			Game.BusinessEntities.BEEquipment temp = productList [0];
			// This highlight is built fresh from a prefab rather than copied, then filled with
			// that item through SetProduceValue.
			cloneObjet = (GameObject)Instantiate(Resources.Load("prefab/equipmentGenerateItem"));
			cloneObjet.name = "equipmentProduceItem_Clone";
			cloneObjet.transform.parent = generate0.transform.parent;
            cloneObjet.transform.localScale = UnityEngine.Vector3.one;
			cloneObjet.transform.localPosition = generate0.transform.localPosition;
			cloneObjet.transform.parent = transform;
			TutorialController.addPointer (new Vector3 (0, -120), TutorialDirection.Up, cloneObjet);
			Game.Scene.Equipment.EquipmentGenerateItem temp3 = cloneObjet.GetComponent<Game.Scene.Equipment.EquipmentGenerateItem>();
			temp3.isFirstLaunch = false;
			temp3.allowClick = true;
			temp3.isShowAllowProduceFlag = true;
			temp3.SetProduceValue(temp,true);
			temp3.ShowNewAnmation(false);//任务引导界面不显示该特效
			// The inner item's own click is turned off, so a click on the copy only runs the
			// OnClickHide handler added below.
			temp3.GetItem ().allowClick = false;
			UIEventListener.Get (cloneObjet).onClick += OnClickHide;
		}

		public void EquipmentGenerateButton(){
			Object.Destroy (cloneObjet);
			GameObject btnProduceObj = GameObject.Find ("EquipmentGenerateMaterialSelect/btnProduce");
			cloneObjet = Instantiate (btnProduceObj) as GameObject;
			cloneObjet.name = "btnProduceClone";
			cloneObjet.transform.parent = btnProduceObj.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = btnProduceObj.transform.localPosition;
			cloneObjet.transform.parent = transform;
			TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down, cloneObjet);
			cloneObjet.GetComponent<BoxCollider>().enabled = true;
			// += adds the handler to any onClick already on the copy instead of replacing it.
			UIEventListener.Get (cloneObjet).onClick += EquipmentGenerateButtonCallBack;
		}
		
		private void EquipmentGenerateButtonCallBack(GameObject button)
		{
			 gameObject.SetActive(false);
		}


		/// <summary>
		/// Reopens the gate before stepping, so this path skips the 0.5 second pause.
		/// </summary>
		private void OnClickStepOn(GameObject go){
			enableClick = true;
			StepOn ();
		}

		/// <summary>
		/// Opens the equipment generate screen through the scene controller, hides its selected
		/// view and then hides this overlay.
		/// </summary>
		private void OnEquipmentProduceBtn(GameObject go){
			GameObject obj = (GameObject)Instantiate (Resources.Load ("prefab/equipmentGenerate"));
			obj.name = "equipmentGenerateList";
			SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.EquipmentGenerate_Title,false);
			SceneController.GetInstance().SetSelectdViewVisible(false);
			gameObject.SetActive (false);
		}

		/// <summary>
		/// This overload has the signature UIEventListener needs. The parameterless overload below
		/// is the one onWeaponClick calls.
		/// </summary>
		private void OnClickHide(GameObject go){
			MyDebug.Log ("OnInventryNormallBgClick");
			gameObject.SetActive (false);
		}

		private void OnClickHide(){
			MyDebug.Log ("OnInventryNormallBgClick");
			gameObject.SetActive (false);
		}

		public void SelectUnit(){
			Object.Destroy (cloneObjet);
			GameObject unitNormallBgObj = GameObject.Find("unitNormallBg");
			cloneObjet = Instantiate (unitNormallBgObj) as GameObject;
			cloneObjet.name = "tutorialUnitNormallBg";
			cloneObjet.transform.parent = unitNormallBgObj.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = unitNormallBgObj.transform.localPosition;
			cloneObjet.transform.parent = transform;
			UIEventListener.Get(cloneObjet).onClick = OnClickHide;
			TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down, cloneObjet);
			cloneObjet.GetComponent<BoxCollider>().enabled = false;
		}

		public void SelectEquChangeBtn(){
			Object.Destroy (cloneObjet);
			GameObject equChangeBtn = GameObject.Find("equChangeBtn");
			cloneObjet = Instantiate (equChangeBtn) as GameObject;
			cloneObjet.name = "equChangeBtnClone";
			cloneObjet.transform.parent = equChangeBtn.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = equChangeBtn.transform.localPosition;
			cloneObjet.transform.parent = transform;
			cloneObjet.GetComponent<UIPanel>().depth = 206;
			// The click opens the equipment change list and hides the overlay, but the collider
			// stays off until a later step enables it.
			UIEventListener.Get(cloneObjet).onClick =  EquChangeBtnClicked;
			TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down, cloneObjet);
			cloneObjet.GetComponent<BoxCollider>().enabled = false;
		}
		
		public  void EquChangeBtnClicked(GameObject button)
		{
			GameObject obj = (GameObject)Instantiate (Resources.Load ("prefab/UnitEquipmentChangeList"));
			obj.name = "unitEquipmentChangeList";
			SceneController.GetInstance().PushPrefabWithName(obj, LanguageJP.UnitEquipmentChangeList_Title,false);
			gameObject.SetActive (false);
		}


		private void SelectWeapon(){
			Object.Destroy (cloneObjet);
			GameObject weaponBtn = GameObject.Find ("playerCharacter/weapon");
			cloneObjet = Instantiate (weaponBtn) as GameObject;
			cloneObjet.name = "playerCharacter_weapon";
			cloneObjet.transform.parent = weaponBtn.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = weaponBtn.transform.localPosition;
			cloneObjet.transform.parent = transform;
			TutorialController.addPointer (new Vector3 (0, -90), TutorialDirection.Up, cloneObjet);
			// EventDelegate binds by the method name string, so renaming onWeaponClick breaks this
			// binding without a compile error.
			cloneObjet.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate(this,"onWeaponClick"));
			cloneObjet.GetComponent<BoxCollider>().enabled = false;
		}
		
		private void onWeaponClick(){
			OnClickHide ();
			GameObject grid = GameObject.Find("grid/playerCharacter");
			// The copy is not the real item, so the click is forwarded to the real
			// UnitEquipmentChangeItem found in the grid.
			grid.GetComponent<Game.Scene.Unit.UnitEquipmentChangeItem> ().OnWeaponClick ();
		}

		private void SelectEquipment(){
			Object.Destroy (cloneObjet);
			GameObject equipmentBtn = GameObject.Find ("grid/equipment_0");
			cloneObjet = Instantiate (equipmentBtn) as GameObject;
			cloneObjet.name = "playerCharacter_equipment_0";
			cloneObjet.transform.parent = equipmentBtn.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = equipmentBtn.transform.localPosition;
			cloneObjet.transform.parent = transform;
			cloneObjet.GetComponent<UIEventTrigger>().onClick.Add (new EventDelegate(this,"onSelectEquimentClick"));
			TutorialController.addPointer (new Vector3 (0, -90), TutorialDirection.Up, cloneObjet);
			cloneObjet.GetComponent<BoxCollider>().enabled = false;
		}

		private void onSelectEquimentClick(){
			gameObject.SetActive (false);
			GameObject equipmentBtn = GameObject.Find ("grid/equipment_0");
			// The real list item found in the scene handles the selection, not the copy.
			equipmentBtn.GetComponent<ListItem> ().ItemOnClicked ();
		}

		private void SelectChangeBtn(){
			Object.Destroy (cloneObjet);
			GameObject changeBtn = GameObject.Find ("equipmentSelectConfirm/changeBtn");
			// The parent is read from the original before any cloning, because the copy is moved
			// under the overlay.
			GameObject equipmentSelectConfirmObj = changeBtn.transform.parent.gameObject;
			cloneObjet = Instantiate (changeBtn) as GameObject;
			cloneObjet.name = "playerCharacter_changeBtn";
			cloneObjet.transform.parent = changeBtn.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = changeBtn.transform.localPosition;
			cloneObjet.transform.parent = transform;
			TutorialController.addPointer (new Vector3 (0, -90), TutorialDirection.Up, cloneObjet);
			// The first line replaces any copied handler with the real confirm handler, and the +=
			// line then adds the tutorial step, so the confirm handler runs first. Swapping the
			// two lines would drop StepOn.
			UIEventListener.Get(cloneObjet).onClick = equipmentSelectConfirmObj.GetComponent<Game.Scene.Unit.UnitEquipmentSelectConfirm>().OnChangeBtnClicked;
			UIEventListener.Get(cloneObjet).onClick += OnChangeBtnClicked;
			cloneObjet.GetComponent<BoxCollider>().enabled = true;
		}

		void OnChangeBtnClicked(GameObject go){
			StepOn ();
		}

		public void MypageSecond(){
			GameObject gachaNormallBg = GameObject.Find("gachaNormallBg");
			cloneObjet = Instantiate (gachaNormallBg) as GameObject;
			cloneObjet.name = "tutorialGachaNormallBg";
			cloneObjet.transform.parent = gachaNormallBg.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = gachaNormallBg.transform.localPosition;
			cloneObjet.transform.parent = transform;
			TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down, cloneObjet);
			UIEventListener.Get(cloneObjet).onClick = OnClickHide;
			cloneObjet.GetComponent<BoxCollider>().enabled = true;
		}

		private void SelectGachaBtn(){
			Object.Destroy (cloneObjet);
			GameObject gachaBtn = GameObject.Find("gachaItem0/gacha/gachaBtn1");
			cloneObjet = Instantiate (gachaBtn) as GameObject;
			cloneObjet.name = "RareGacha_rareGachaBtn";
			cloneObjet.transform.parent = gachaBtn.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = gachaBtn.transform.localPosition;
			cloneObjet.transform.parent = transform;
			// X is set to 0 after reparenting, which centres the copy horizontally in the overlay
			// and keeps its height.
			cloneObjet.transform.localPosition = new Vector3(0,cloneObjet.transform.localPosition.y,0);
			TutorialController.addPointer (new Vector3 (0, 30), TutorialDirection.Down, cloneObjet);
			UIEventListener.Get(cloneObjet).onClick = OnClickHide;
			cloneObjet.GetComponent<BoxCollider>().enabled = false;
		}

		private void SelectGachaConfirmBtn(){
			Object.Destroy (cloneObjet);
			GameObject btnConfirm = GameObject.Find ("gachaConfirm/btnConfirm");
			cloneObjet = Instantiate (btnConfirm) as GameObject;
			cloneObjet.name = "RareGacha_btnConfirm";
			cloneObjet.transform.parent = btnConfirm.transform.parent;
			cloneObjet.transform.localScale = Vector3.one;
			cloneObjet.transform.localPosition = btnConfirm.transform.localPosition;
			cloneObjet.transform.parent = transform;
			TutorialController.addPointer (new Vector3 (0, 90), TutorialDirection.Down, cloneObjet);
			UIEventListener.Get(cloneObjet).onClick = OnClickHide;
			cloneObjet.GetComponent<BoxCollider>().enabled = true;
		}

		/// <summary>
		/// At 60 frames per second deltaTime is about 0.0167, so the gate reopens after about 31
		/// frames, once the total passes 0.5.
		/// </summary>
		void Update(){
			if(!enableClick){
				timeCount += Time.deltaTime;
				if(timeCount > .5f){
					timeCount = 0;
					enableClick = true;
				}
			}
		}
	}
}
