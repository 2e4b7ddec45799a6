/*
 * Runs a step-by-step tutorial over the unit enhance and compose screens, moving one page per
 * accepted StepOn call. The page code lives on the shared TutorialController, so it outlives this
 * object and is also read by the static ErrorPopupCallBack. Background clicks advance plain dialog
 * pages. On action pages the code copies a live button or list item onto this object, points at
 * it, and routes its click to a handler that opens the real screen. A half-second lockout, set by
 * the enableClick setter and cleared in Update, stops rapid clicks from skipping pages.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.BusinessEntities;
using LitJson;
using Game.Scene.Battle;
using Game.Scene.Unit;

namespace Game.Scene.Tutorial
{
	/// <summary>
	/// tutorialのユニットのプレハブにスクリプト
	/// </summary>
	public class TutorialUnit : MonoBehaviour
	{
		/// <summary>
		/// When true, background clicks are ignored; the code here only ever sets it to false.
		/// </summary>
		private bool isHide = false;
		private bool _enableClick = false;
		/// <summary>
		/// Seconds elapsed since clicks were last locked; Update unlocks once this passes 0.5.
		/// </summary>
		private float timeCount = 0;

		/// <summary>
		/// The setter also zeroes timeCount, so every lock or unlock starts a fresh half-second
		/// count.
		/// </summary>
		private bool enableClick {
			get{return _enableClick;}
			set{
				timeCount = 0;
				_enableClick = value;
			}
		}
		[HideInInspector]
		public string currentPage{
			get{return TutorialController.getInstance().currentPage;}
			set{TutorialController.getInstance().currentPage = value;}
		}
		public delegate void OnPageComplelteCallBack();
		[HideInInspector]
		public TutorialUnit.OnPageComplelteCallBack OnPageComplete;

		[HideInInspector]
		public GameObject cloneObjet1,cloneObjet2;
		[HideInInspector]
		public GameObject dialog;
		public UI2DSprite CenterImg;
		public GameObject CenterBackground;
		private UISprite background;
		/// <summary>
		/// Blocks the Android back key for the whole tutorial; the last page and OnDestroy restore
		/// it.
		/// </summary>
		void Awake ()
		{
			if(SceneController.sharedInstance != null)SceneController.GetInstance().disableAndroidBack = true;
			isHide = false;
			enableClick = true;
			background = transform.FindChild("TutorialBackground").GetComponent<UISprite>();
			UIEventListener.Get(background.gameObject).onClick = OnBackGroundClick;
			// "UnitStart" is the entry page, so the StepOn in Start moves it to "0790".
			currentPage = "UnitStart";
		}

		/// <summary>
		/// Because Awake left clicks enabled, this StepOn is accepted immediately.
		/// </summary>
		void Start ()
		{
			if(OnPageComplete != null)
			{
				OnPageComplete();
			}

			StepOn();
		}

		/// <summary>
		/// A status of 1 makes the background opaque; any other value leaves it at 0.01 alpha,
		/// nearly transparent but still present.
		/// </summary>
		public void ChangeBackgroundStatus(int status)
		{
			if(status == 1)
			{
				background.alpha = 1f;
			}
			else
			{
				background.alpha = 0.01f;
			}
		}
		/// <summary>
		/// The sound plays on every unhidden click, even on pages where the click does nothing.
		/// Listed pages are dialog-only and advance on any click, while other pages wait for a
		/// click on the cloned control. "0191" fires the completion callback and clears clones
		/// without changing the page.
		/// </summary>
		public void OnBackGroundClick(GameObject go)
		{
			if(isHide)return;
			new CriAtomSourceCreator().CreateSE("SE_010001");
			switch(currentPage)
			{
				case "0790": 
				case "0800":
				case "0801":
				case "0802":
				case "1010":
				case "1030":
				case "1050":
				case "1060":
				case "1070":
				case "1110":
				case "1120":
				case "1130":
				case "1150":
				case "1170":
				case "1190":
				case "1200":
				case "1240":
				case "1250":StepOn();break;
				case "0191":if(OnPageComplete != null)OnPageComplete();DestroyCloneObject();break;
			}
		}

		private void ShowDlg()
		{
			// The dialog is chosen by currentPage, so StepOn always updates the page before
			// calling this.
			dialog = TutorialController.getInstance().showSecondDialg(currentPage,gameObject);
			dialog.SetActive(true);
		}

		private void ShowCenterImg(string imgName)
		{
			Texture2D tex = TutorialController.getInstance().TutorialImgDic[imgName] as Texture2D;
			// Builds a sprite over the whole texture with a centred pivot, 100 pixels per unit and
			// a full-rect mesh.
			CenterImg.sprite2D = Sprite.Create(tex,new Rect(0,0,tex.width,tex.height),new Vector2(0.5f,0.5f),100,0, SpriteMeshType.FullRect);
			CenterImg.gameObject.SetActive(true);
			CenterBackground.SetActive(true);
		}

		private void HideCenterImg()
		{
			CenterBackground.SetActive(false);
			CenterImg.gameObject.SetActive(false);
		}
		private void HideDlg()
		{
			TutorialController.getInstance().hideBattleDilg(dialog);
		}

		/// <summary>
		/// Each accepted call relocks clicks for half a second. For example, on "1040" it sets
		/// "1050", shows that dialog and dims the background; a second click within 0.5 s returns
		/// at the guard.
		/// </summary>
		public void StepOn()
		{
			if(!enableClick)return;

			enableClick = false;
			switch(currentPage)
			{
				case "UnitStart":
					currentPage = "0790";
					ChangeBackgroundStatus(0);ShowDlg();HideCenterImg();break;

				case "0790":currentPage = "0800";ShowCenterImg("80_Tutorial_SecondHalf_0800");
					ShowDlg();break;

				case "0800":currentPage = "0801";
					ShowCenterImg("80_Tutorial_SecondHalf_0801");
					ShowDlg();break;

				case "0801":currentPage = "0802";ShowCenterImg("80_Tutorial_SecondHalf_0802");
					ShowDlg();break;

				// The centre image from the "080x" pages is hidden before the "1010" dialog
				// appears.
				case "0802":HideCenterImg();currentPage = "1010";ShowDlg();break;

				case "1010":
					HideDlg();
					currentPage = "1020";
					ChangeBackgroundStatus(1);
					UnitTop();
					break;

				case "1020":
					DestroyCloneObject();
					currentPage = "1030";
					ShowDlg();break;

				case "1030":
					HideDlg();
					currentPage = "1040";
					UnitBaseSelect();
					break;

				case "1040":currentPage = "1050";
					ShowDlg();
					ChangeBackgroundStatus(0);
					break;

				case "1050":
					HideDlg();
					currentPage = "1060";
					break;

				case "1060":
					ChangeBackgroundStatus(1);
					currentPage = "1070";
					ShowDlg();
					unitEnhance();
					break;

				case "1070":currentPage = "1080";
					HideDlg();
					// The clone made by unitEnhance starts with its collider off, so it only
					// becomes clickable once this dialog is closed.
					cloneObjet1.GetComponent<BoxCollider>().enabled = true;
					break;

				case "1080":
					currentPage = "1090";
					unitEnhanceConfirm();
					break;

				case "1090":currentPage = "1110";
					ShowDlg();
					ChangeBackgroundStatus(0);
					break;

				case "1110":currentPage = "1120";
					ChangeBackgroundStatus(1);
					ShowDlg();break;

				case "1120":currentPage = "1140";

					// Switches to the unit screen through the footer's own handler before the next
					// page clones its compose button.
					GameObject foot = GameObject.Find("UIContainer/footer");
					//重装
					foot.GetComponent<Game.Scene.Common.Footer>().OnUnitClicked();
					SceneController.GetInstance().HideHeaderAndFooter(false);
					HideDlg();break;

				case "1140":currentPage = "1150";
					
					ShowDlg();
					UnitTopWeapon();break;

				case "1150":currentPage = "1160";
					HideDlg();
					cloneObjet1.GetComponent<BoxCollider>().enabled = true;
					break;

				case "1160":currentPage = "1170";
					ShowDlg();
					ChangeBackgroundStatus(0);
					break;

				case "1170":currentPage = "1180";
					ChangeBackgroundStatus(1);
					HideDlg();UnitComposeBaseSelect();break;

				case "1180":currentPage = "1190";
					ShowDlg();
					ChangeBackgroundStatus(0);break;

				case "1190":
					ChangeBackgroundStatus(1);
					currentPage = "1200";
					unitCompose();
					ShowDlg();
					break;

				case "1200":
					// Object.Destroy leaves the field pointing at a destroyed object, which
					// Unity's null check treats as null. So this branch runs when unitCompose
					// found no button and returned early, skipping straight to page "1240".
					if(cloneObjet1 == null){currentPage = "1240";ShowDlg();break;}
					currentPage = "1210";
					HideDlg();
					cloneObjet1.GetComponent<BoxCollider>().enabled = true;
					break;

				case "1210":currentPage = "1211";
					unitComposeConfirm();
					break;

				case "1211":currentPage = "1240";ShowDlg();break;
				case "1240":currentPage = "1250";ShowDlg();break;
				// Final page: returns to my page, re-enables the back key and destroys this
				// tutorial object.
				case "1250":
					currentPage = "1251";
					GameObject foot1 = GameObject.Find("UIContainer/footer");
					foot1.GetComponent<Footer>().OnMypageClicked();
					SceneController.GetInstance().HideHeaderAndFooter(false);

					if(SceneController.sharedInstance != null)SceneController.GetInstance().disableAndroidBack = false;
					Object.Destroy(gameObject);
					break;
				// Pages with no case of their own end up here; the object is deactivated rather
				// than destroyed.
				default:	
					
					if(OnPageComplete != null)
						OnPageComplete();
					
					gameObject.SetActive(false);break;
			}

		}

		private void DestroyCloneObject()
		{
			if(cloneObjet1 != null)
			{
				Object.Destroy(cloneObjet1);
			}
			if(cloneObjet2 != null)
			{
				Object.Destroy(cloneObjet2);
			}
		}
		/// <summary>
		/// Resets this object for reuse and then advances from whatever page the controller holds.
		/// For example, a stored "1060" moves on to "1070".
		/// </summary>
		public void Init()
		{
			GetComponent<UIPanel>().alpha = 1;
			enableClick = true;
			isHide = false;
			CenterImg.gameObject.SetActive(false);

			DestroyCloneObject();
			HideDlg();
			StepOn();
		}

		/// <summary>
		/// 重装top
		/// </summary>
		public void UnitTop()
		{
			Object.Destroy(cloneObjet1);
			GameObject enhance = GameObject.Find("enhanceBtn");
			cloneObjet1 = (GameObject)Object.Instantiate(enhance);
			cloneObjet1.name = "enhanceBtnClone";
			cloneObjet1.transform.parent = enhance.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = enhance.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			cloneObjet1.GetComponent<UIPanel>().depth = 203;
			cloneObjet1.GetComponent<BoxCollider>().enabled = true;
			cloneObjet1.GetComponent<Common.MenuButtonNew>().RestartAnim();
			TutorialController.addPointer(new Vector3(0,90),TutorialDirection.Down,cloneObjet1);
			Object.Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
			UIEventListener.Get(cloneObjet1).onClick = EnhanceBtnClicked;
		}

		/// <summary>
		/// Opens the enhance base-select list. The sort type is set after Initialize but before
		/// StartInitializeList builds the list, so the list comes up sorted by rarity.
		/// </summary>
		public void EnhanceBtnClicked(GameObject button)
		{
			if(cloneObjet1 != null){
				cloneObjet1.SetActive(false);
			}

			//重装画面
			GameObject t2 = (GameObject)Instantiate(Resources.Load("prefab/UnitListNew"));
			t2.name = "unitEnhanceBaseSelect";
			UnitEnhanceBaseSelect unitEnhanceBaseSelect = t2.AddComponent<UnitEnhanceBaseSelect>();
			unitEnhanceBaseSelect.Initialize();
			unitEnhanceBaseSelect.SortType = SortType.Rarity;
			unitEnhanceBaseSelect.StartInitializeList();

			SceneController.GetInstance().PushPrefabWithName(t2,Game.Language.LanguageJP.UnitEnhanceBaseSelect_Title,false);
		}

		/// <summary>
		/// Copies the first player character item and gives the clone the source's itemObject, so a
		/// click on it carries the same unit data to OnItemClickCallback.
		/// </summary>
		private void UnitBaseSelect()
		{
			Object.Destroy(cloneObjet1);
			GameObject src = GameObject.Find("grid/playerCharacter");
			cloneObjet1 = (GameObject)Object.Instantiate(src);
			cloneObjet1.name = "enhanceBtnClone";
			cloneObjet1.transform.parent = src.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = src.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			cloneObjet1.GetComponent<BoxCollider>().enabled = true;

			TutorialController.addPointer(new Vector3(0,-90),TutorialDirection.Up,cloneObjet1);
			cloneObjet1.GetComponent<ListItem>().itemObject = src.GetComponent<ListItem>().itemObject;
			cloneObjet1.GetComponent<ListItem>().itemClickFunc = OnItemClickCallback;
			Object.Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
		}

		private void OnItemClickCallback(ListItem item)
		{
			if(cloneObjet1 != null){
				cloneObjet1.SetActive(false);
			}

			GameObject t1 = (GameObject)Instantiate(Resources.Load("prefab/UnitEnhanceSpecial"));
			t1.name = "unitEnhance";
			// The "as" cast gives null if the item is not a BEPlayerCharacterInfo.
			t1.GetComponent<UnitEnhance>().SetBaseUnit(item.itemObject as BEPlayerCharacterInfo);

			//チュートリアル：天装石の位置をレベル上げボタンの上にする
			t1.GetComponent<UnitEnhance>().SetStonelablePostion();

			SceneController.GetInstance().PushPrefabWithName(t1,Game.Language.LanguageJP.UnitEnhance_Title,false);
		}

		/// <summary>
		/// The copy's collider stays off until page "1070" enables it after its dialog.
		/// </summary>
		private void unitEnhance()
		{
			Object.Destroy(cloneObjet1);
			GameObject src = GameObject.Find("unitEnhance/enhanceBtn");
			cloneObjet1 = (GameObject)Object.Instantiate(src);
			cloneObjet1.name = "enhanceBtnClone";
			cloneObjet1.transform.parent = src.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = src.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			cloneObjet1.GetComponent<BoxCollider>().enabled = false;


			TutorialController.addPointer(new Vector3(0,90),TutorialDirection.Down,cloneObjet1);
		}

		/// <summary>
		/// Clicking the copied confirm button deactivates the whole tutorial, which also halts
		/// Update. The page stays at "1090", the case ErrorPopupCallBack rewinds to "1060".
		/// </summary>
		private void unitEnhanceConfirm()
		{

			Object.Destroy(cloneObjet1);
			GameObject src = GameObject.Find("composeConfirm/btnSell");
			cloneObjet1 = (GameObject)Object.Instantiate(src);
			cloneObjet1.name = "btnSellClone";
			cloneObjet1.transform.parent = src.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = src.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			Object.Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
			cloneObjet1.GetComponent<BoxCollider>().enabled = true;

			TutorialController.addPointer(new Vector3(0,-90),TutorialDirection.Up,cloneObjet1);
			UIEventListener.Get(cloneObjet1).onClick = unitEnhanceConfirmCallBack;
		}

		private void unitEnhanceConfirmCallBack(GameObject go)
		{
			gameObject.SetActive(false);
		}
		/// <summary>
		/// Copies the return button with its collider off; a click on the copy deactivates the
		/// tutorial.
		/// </summary>
		private void BackButton()
		{
			Object.Destroy(cloneObjet1);
			GameObject src = GameObject.Find("btnReturn/buttonImage");
			cloneObjet1 = (GameObject)Object.Instantiate(src);
			cloneObjet1.name = "btnSellClone";
			cloneObjet1.transform.parent = src.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = src.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			Object.Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
			cloneObjet1.GetComponent<BoxCollider>().enabled = false;

			TutorialController.addPointer(new Vector3(0,-90),TutorialDirection.Up,cloneObjet1);
			UIEventListener.Get(cloneObjet1).onClick = OnBackClickCallBack;
		}

		private void OnBackClickCallBack(GameObject go)
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Like UnitTop, but for the compose button; its collider stays off until page "1150".
		/// </summary>
		public void UnitTopWeapon()
		{
			Object.Destroy(cloneObjet1);
			GameObject src = GameObject.Find("composeBtn");
			cloneObjet1 = (GameObject)Object.Instantiate(src);
			cloneObjet1.name = "UnitTopComposeBtnClone";
			cloneObjet1.transform.parent = src.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = src.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			cloneObjet1.GetComponent<UIPanel>().depth = 203;
			cloneObjet1.GetComponent<BoxCollider>().enabled = false;
			cloneObjet1.GetComponent<Common.MenuButtonNew>().RestartAnim();
			TutorialController.addPointer(new Vector3(0,90),TutorialDirection.Down,cloneObjet1);
			Object.Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
			UIEventListener.Get(cloneObjet1).onClick = ComposeBtnClicked;
		}

		/// <summary>
		/// Opens the compose base-select list sorted by weapon level. Its object name
		/// "unitComposeBaseSelect" is what OnItemClickComposeCallback later looks up.
		/// </summary>
		public void ComposeBtnClicked(GameObject button)
		{
			if(cloneObjet1 != null){
				cloneObjet1.SetActive(false);
			}

			//合成画面
			GameObject t2 = (GameObject)Instantiate(Resources.Load("prefab/UnitListNew"));
			t2.name = "unitComposeBaseSelect";
			UnitComposeBaseSelect unitComposeBaseSelect = t2.AddComponent<UnitComposeBaseSelect>();
			unitComposeBaseSelect.Initialize();
			unitComposeBaseSelect.SortType = SortType.WeaponLevel;
			unitComposeBaseSelect.StartInitializeList();

			SceneController.GetInstance().PushPrefabWithName(t2,Game.Language.LanguageJP.UnitComposeBaseSelect_Title,false);
		}

		private void UnitComposeBaseSelect()
		{
			Object.Destroy(cloneObjet1);
			GameObject src = GameObject.Find("grid/playerCharacter");
			cloneObjet1 = (GameObject)Object.Instantiate(src);
			cloneObjet1.name = "enhanceBtnClone";
			cloneObjet1.transform.parent = src.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = src.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			cloneObjet1.GetComponent<BoxCollider>().enabled = true;	

			TutorialController.addPointer(new Vector3(0,-90),TutorialDirection.Up,cloneObjet1);
			cloneObjet1.GetComponent<ListItem>().itemObject = src.GetComponent<ListItem>().itemObject;
			cloneObjet1.GetComponent<ListItem>().itemClickFunc = OnItemClickComposeCallback;
			Object.Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
		}

		/// <summary>
		/// Records the chosen unit id on the list screen found by name, so ComposeBtnClicked must
		/// have created that screen first.
		/// </summary>
		private void OnItemClickComposeCallback(ListItem item)
		{
			GameObject t11 = GameObject.Find("unitComposeBaseSelect");
			t11.GetComponent<UnitComposeBaseSelect>().selectedBaseId = item.itemObject.id;


			//巻物重装画面
			GameObject t1 = (GameObject)Instantiate(Resources.Load("prefab/UnitCompose"));
			t1.name = "unitCompose";
			t1.GetComponent<UnitCompose>().SetBaseUnit(item.itemObject as BEPlayerCharacterInfo);
			SceneController.GetInstance().PushPrefabWithName(t1,Game.Language.LanguageJP.UnitCompose_Title,false);
		}

		private void unitCompose()
		{
			Object.Destroy(cloneObjet1);

			GameObject src = GameObject.Find("unitCompose/enhanceBtn");

			//チュートリアル：巻物は天装石を持たないため、表示bugを防ぐ
			if(src == null)
			{
				return;
			}

			cloneObjet1 = (GameObject)Object.Instantiate(src);
			cloneObjet1.name = "enhanceBtnClone";
			cloneObjet1.transform.parent = src.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = src.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			// The copied button is repainted with a fixed sprite and a white tint before the
			// pointer is attached.
			cloneObjet1.GetComponent<UISprite>().spriteName = "commonBtnsmall_left";
			cloneObjet1.GetComponent<UISprite>().color = Color.white;
			cloneObjet1.GetComponent<BoxCollider>().enabled = false;
			Object.Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
			TutorialController.addPointer(new Vector3(0,90),TutorialDirection.Down,cloneObjet1);
		}

		/// <summary>
		/// Reuses the enhance confirm callback, so clicking this copy also deactivates the
		/// tutorial, leaving the page at "1211".
		/// </summary>
		private void unitComposeConfirm()
		{
			Object.Destroy(cloneObjet1);
			GameObject src = GameObject.Find("composeConfirm/btnSell");
			cloneObjet1 = (GameObject)Object.Instantiate(src);
			cloneObjet1.name = "btnSellClone";
			cloneObjet1.transform.parent = src.transform.parent;
			cloneObjet1.transform.localScale = Vector3.one;
			cloneObjet1.transform.localPosition = src.transform.localPosition;
			cloneObjet1.transform.parent = transform;
			cloneObjet1.GetComponent<BoxCollider>().enabled = true;

			TutorialController.addPointer(new Vector3(0,-90),TutorialDirection.Up,cloneObjet1);
			Object.Destroy(cloneObjet1.GetComponent<UIDragScrollView>());
			UIEventListener.Get(cloneObjet1).onClick = unitEnhanceConfirmCallBack;
		}

		/// <summary>
		/// Destroys the current dialog and any clones.
		/// </summary>
		private void Dispose()
		{
			if(dialog != null)
			{
				Object.Destroy(dialog);
			}

			DestroyCloneObject();
		}

		/// <summary>
		/// Restores the back key however this object is destroyed, not just on the final page.
		/// </summary>
		void OnDestroy()
		{
			if(SceneController.sharedInstance != null)SceneController.GetInstance().disableAndroidBack = false;
		}

		/// <summary>
		/// At a steady 0.016 s per frame, 32 frames (0.512 s) pass before clicks unlock, since 31
		/// frames give only 0.496 s.
		/// </summary>
		void Update ()
		{
			if(!enableClick)
			{
				timeCount += Time.deltaTime;
				if(timeCount > 0.5f)
				{
					timeCount = 0;
					enableClick = true;
				}
			}
		}

		/// <summary>
		/// Closes the popup and rewinds the tutorial. From "1090" it goes back to "1060" to repeat
		/// the enhance steps; any other page goes to "1190" on the compose path. Both cases restart
		/// through the UnitEnhance page type.
		/// </summary>
		public static void ErrorPopupCallBack()
		{
			SceneController.GetInstance().ClosePopup(false);

			if(TutorialController.getInstance().currentPage == "1090")
			{
				TutorialController.getInstance().currentPage = "1060";
			}
			else
			{
				TutorialController.getInstance().currentPage = "1190";
			}
			TutorialController.TutorialSecond(TutorialSecondPageType.UnitEnhance);
		}
	}
}
