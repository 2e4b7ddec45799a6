/*
 * Builds a vertical list of menu rows when the component starts, then routes each row's click to a
 * different screen, popup or external page. Each row is a copy of one shared button prefab placed
 * one grid cell below the previous row, then titled, given panel depth 3, wired to a handler and
 * collected in the buttons list that the grid component receives. Handlers push full screens or
 * window popups through the SceneController singleton, open external pages through SDKTool, or,
 * for the purchase log, wait for a balance request before showing a dialog. The move-in listener
 * added in Start is removed in OnDestroy, and it only acts when the view moving in is this object.
 */
using UnityEngine;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Language;
using Game.Api;
using System;
using System.Timers;
using Game.Scene.Battle;
using Game.Scene.Unit;
using Game.Scene.Quest;


namespace Game.Scene.Menu
{
    public class menuTop : MoveAnimation
    {
		public UIGrid grid;

		/// <summary>
		/// Row counter for Start. Row n is placed at y = -cellHeight * n, so with a cellHeight of
		/// 100 the fourth button (index 3) sits at -300.
		/// </summary>
		private int index;

		/// <summary>
		/// Holds the panel opened by garrirexBtnClick, so that a repeated click can destroy the
		/// earlier instance before creating a new one.
		/// </summary>
		private GameObject settingPanel;

		public override void Start ()
		{
			// The grid is found by its path under this object. Every row below is parented to it
			// and spaced by its cellHeight, so it must exist before any row is created.
			grid = transform.Find("Scroll View/Grid").GetComponent<UIGrid>();

			// Starting at 0 places the first row at y = 0 and each later row one cell lower.
			index = 0;
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);

			// Paired with the unsubscribe in OnDestroy, so the long-lived controller stops calling
			// into this menu once the menu is gone.
			SceneController.GetInstance().onMoveInStart += ViewMoveInStart;


#region newsDlg
			// Every region repeats the same six steps. Inserting, removing or reordering a region
			// shifts every later row by one cellHeight, because position depends only on the
			// running index.
			GameObject newsDlgBtn = InstantiateUtil.InstantiateObject("newsDlgBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew newsDlgbtnNew = newsDlgBtn.GetComponent<MenuButtonNew>();
			newsDlgbtnNew.SetBtnTitle(LanguageJP.MenuTop_NewsDlg_Title);
			newsDlgBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get (newsDlgBtn).onClick = newsDlgBtnOnClick;
			buttons.Add(newsDlgBtn);
			index += 1;
#endregion

#region giftList
			GameObject giftListBtn = InstantiateUtil.InstantiateObject("giftListBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew giftListbtnNew = giftListBtn.GetComponent<MenuButtonNew>();
			giftListbtnNew.SetBtnTitle(LanguageJP.MenuTop_GiftList_Title);
			giftListBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(giftListBtn).onClick = giftListBtnOnClick;
			buttons.Add(giftListBtn);
			index += 1;

#endregion

#region PROFILE
			GameObject profileBtn = InstantiateUtil.InstantiateObject("profileBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew profilebtnNew = profileBtn.GetComponent<MenuButtonNew>();
			profilebtnNew.SetBtnTitle(LanguageJP.MenuTop_Profile_Title);
			profileBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(profileBtn).onClick = profileBtnOnClick;
			buttons.Add(profileBtn);
			index += 1;

#endregion


#region SETTING
			GameObject settingBtn = InstantiateUtil.InstantiateObject("settingBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew settingbtnNew = settingBtn.GetComponent<MenuButtonNew>();
			settingbtnNew.SetBtnTitle(LanguageJP.MenuTop_Setting_Title);
			settingBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get (settingBtn).onClick = settingBtnOnClick;
			buttons.Add(settingBtn);
			index += 1;
#endregion

#region Migration
			GameObject migrationBtn = InstantiateUtil.InstantiateObject("migrationBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew migrationbtnNew = migrationBtn.GetComponent<MenuButtonNew>();
			migrationbtnNew.SetBtnTitle(LanguageJP.MenuTop_Migration_Title);
			migrationBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get (migrationBtn).onClick = migrationBtnOnClick;
			buttons.Add(migrationBtn);
			index += 1;
#endregion

#region ユーザーズガイド
			GameObject helpBtn = InstantiateUtil.InstantiateObject("helpBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew helpbtnNew = helpBtn.GetComponent<MenuButtonNew>();
			helpbtnNew.SetBtnTitle(LanguageJP.MenuTop_Help_Title);
			helpBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get (helpBtn).onClick = helpBtnOnClick;
			buttons.Add(helpBtn);
			index += 1;
#endregion

#region PURCHASE_LOG_DLG
			GameObject purchaseLogDlgBtn = InstantiateUtil.InstantiateObject("purchaseLogDlgBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew purchaseLogDlgbtnNew = purchaseLogDlgBtn.GetComponent<MenuButtonNew>();
			purchaseLogDlgbtnNew.SetBtnTitle(LanguageJP.MenuTop_PurchaseLogDlg_Title);
			purchaseLogDlgBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(purchaseLogDlgBtn).onClick = purchaseLogDlgBtnOnClick;
			buttons.Add(purchaseLogDlgBtn);
			index += 1;
#endregion

#region Credits
			GameObject creditsBtn = InstantiateUtil.InstantiateObject("creditsBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew creditsbtnNew = creditsBtn.GetComponent<MenuButtonNew>();
			creditsbtnNew.SetBtnTitle(LanguageJP.MenuTop_Credits_Title);
			creditsBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(creditsBtn).onClick = creditsBtnClick;
			buttons.Add(creditsBtn);
			index += 1;
#endregion

#region OfficialPage
			GameObject officialBtn = InstantiateUtil.InstantiateObject("officialBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew officialbtnNew = officialBtn.GetComponent<MenuButtonNew>();
			officialbtnNew.SetBtnTitle(LanguageJP.MenuTop_Official_Title);
			// Only the official, bind and strategy rows get the contact icon. These are the three
			// rows whose handlers open an external page.
			officialbtnNew.setContactIcon();
			officialBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(officialBtn).onClick = officialBtnClick;
			buttons.Add(officialBtn);
			index += 1;
#endregion

#region BindButton
			GameObject bindBtn = InstantiateUtil.InstantiateObject("bindBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew bindbtnNew = bindBtn.GetComponent<MenuButtonNew>();
			bindbtnNew.SetBtnTitle(LanguageJP.MenuTop_Bind_Title);
			bindbtnNew.setContactIcon();
			bindBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(bindBtn).onClick = bindBtnClick;
			buttons.Add(bindBtn);
			index += 1;
#endregion

#region 攻略Button
			GameObject strategyBtn = InstantiateUtil.InstantiateObject("strategyBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew strategybtnNew = strategyBtn.GetComponent<MenuButtonNew>();
			strategybtnNew.SetBtnTitle(LanguageJP.MenuTop_Strategy_Title);
			strategybtnNew.setContactIcon();
			strategyBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(strategyBtn).onClick = strategyClick;
			buttons.Add(strategyBtn);
			index += 1;
#endregion

#region 返却Button
			GameObject returnBtn = InstantiateUtil.InstantiateObject("returnBtn", "prefab/MenuButtonNew", new Vector3(0, -grid.cellHeight * index, 0), Vector3.one, grid.transform, false);
			MenuButtonNew returnbtnNew = returnBtn.GetComponent<MenuButtonNew>();
			returnbtnNew.SetBtnTitle(LanguageJP.MenuTop_Return_Title);
			returnBtn.GetComponent<UIPanel>().depth = 3;
			UIEventListener.Get(returnBtn).onClick = returnBtnClick;
			buttons.Add(returnBtn);
			index += 1;
#endregion
			// Runs after the last buttons.Add, so the grid component receives every row in display
			// order.
			grid.GetComponent<GALDETRAGrid>().MChildren = buttons;

			// Called only after every row has been created and registered.
			ContinueMoveAnimation();

			gameObject.AddComponent<SenceListButtonHelp>();
		}

		/// <summary>
		/// 页面迁移
		/// </summary>
		public void newsDlgBtnOnClick(GameObject go)
		{
			// The web view is shown as a layered window popup rather than pushed as a full screen.
			GameObject nextScene = (GameObject)Instantiate(Resources.Load("prefab/WebViewPresenter"));
			// The URL is built from the base URL, the notification path and the access token,
			// concatenated in that order with no separator added here.
			nextScene.GetComponent<WebViewPresenterScript>().requestUrl = WebViewLinks.getWebViewBaseUrl ()  + WebViewLinks.WEB_NOTIFICATION_URL + WebViewLinks.getAccessToken ();
			//window型popup表示
			SceneController.GetInstance().PushInWindowPopupAtLayer(nextScene, Vector3.zero, new Vector3(1f, 1f, 1f), null);
		}
		/// <summary>
		/// 页面迁移
		/// </summary>

		public void giftListBtnOnClick(GameObject go)
		{

			GameObject nextScene = (GameObject)Instantiate(Resources.Load("prefab/MyPageGiftList"));
			// Instantiate gives the copy a "(Clone)" suffix. Resetting the name keeps it equal to
			// the prefab name, and the other pushed screens follow the same pattern.
			nextScene.name = "MyPageGiftList";
			SceneController.GetInstance().PushPrefabWithName(nextScene, LanguageJP.MyPage_Gift_List_Title);
			// Submenus hide the selected view and switch to the shadowed background.
			// ViewMoveInStart puts back the plain background when this menu moves in again.
			SceneController.GetInstance().SetSelectdViewVisible(false);
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);
		}

		public void profileBtnOnClick(GameObject go)
		{
			GameObject nextScene = (GameObject)Instantiate(Resources.Load("prefab/UnitCategoryChange"));
			nextScene.name = "UnitCategoryChange";
			UnitCategoryChange scene = nextScene.GetComponent<UnitCategoryChange>();

			SceneController.GetInstance().PushPrefabWithName(nextScene, LanguageJP.MenuTop_Profile_Title);
			SceneController.GetInstance().SetSelectdViewVisible(false);
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);

		}

		/// <summary>
		/// 页面迁移
		/// </summary>
		public void settingBtnOnClick(GameObject go)
		{

			GameObject settingTop = (GameObject)Instantiate(Resources.Load("prefab/MenuSetting"));
			settingTop.name ="MenuSetting";
			// The pushed screen's title comes from the setting-top string, not from the button's
			// own title.
			SceneController.GetInstance().PushPrefabWithName(settingTop, LanguageJP.MenuTop_Setting_Top_Title);
			SceneController.GetInstance().SetSelectdViewVisible(false);
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBgWithShadow);

		}

		public void migrationBtnOnClick(GameObject go)
		{
			// Shown as a window popup without a layer argument, unlike the news popup.
			GameObject scene = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/menuMigration"));
			scene.name = "menuMigration";
			//窗体popup表示
			SceneController.GetInstance().PushInWindowPopup(scene, Vector3.zero, Vector3.one, null);
		}

		public void inviteCodeBtnOnClick(GameObject go)
		{
			SDKTool.OpenURL( APIs.SERVER_HOST + WebViewLinks.WEB_SERIAL_CODE_URL + WebViewLinks.getAccessToken(true));
		}


		/// <summary>
		/// 用户指南
		/// </summary>
		public void helpBtnOnClick(GameObject go)
		{

			// Reuses the menuTop prefab as a shell, renames it and adds HelpLargeCategory. The
			// background type is left unchanged here.
			GameObject nextScene = (GameObject)Instantiate(Resources.Load("prefab/menuTop"));
			nextScene.name = "helpTop";
			nextScene.AddComponent<HelpLargeCategory>();
			SceneController.GetInstance().PushPrefabWithName(nextScene, LanguageJP.MenuTop_Help_Title);
			SceneController.GetInstance().SetSelectdViewVisible(false);

		}

		public void purchaseLogDlgBtnOnClick(GameObject go)
		{
			// The callback is assigned before launch is set, so the request component already
			// knows whom to call when it starts.
			BELChargeBalanceLogic chargeBalanceLogic = gameObject.AddComponent<BELChargeBalanceLogic>();
			chargeBalanceLogic.functionDel = OnChargeBalanceCallback;
			chargeBalanceLogic.launch = true;
		}

		public void OnChargeBalanceCallback(bool succeed, object obj)
		{
			// The request component is removed before the result is checked. Success and failure
			// both clear it, so the next click adds a fresh one.
			BELChargeBalanceLogic chargeBalanceLogic = this.gameObject.GetComponent <BELChargeBalanceLogic>();
			if (chargeBalanceLogic != null)
			{
				DestroyObject(chargeBalanceLogic);
			}				
			// On failure nothing is shown and the menu stays as it was.
			if (succeed)
			{
				GameObject prefab = (GameObject)Instantiate(Resources.Load("prefab/UpgradePurchaseLogDlg"));
				Game.Scene.Shop.UpgradePurchaseLogDlg dlg = prefab.GetComponent<Game.Scene.Shop.UpgradePurchaseLogDlg>();
				BELChargeBalanceResponse response = obj as BELChargeBalanceResponse;
				// The paid and free coin counts from the response are passed to the dialog before
				// it is pushed.
				dlg.SetValue(response.paid_coin, response.free_coin);
				SceneController.GetInstance().PushInWindowPopup(prefab, new Vector3(0, 0, 0), new Vector3(1, 1, 1), null);
				SceneController.GetInstance().SetSelectdViewVisible (false);
			}

		}

		public void creditsBtnClick(GameObject go)
		{
			// Same shell pattern as help: the menuTop prefab is reused, renamed and given the
			// creditsTop component.
			GameObject nextScene = (GameObject)Instantiate(Resources.Load("prefab/menuTop"));
			nextScene.name = "creditsTop";
			nextScene.AddComponent<creditsTop>();
			SceneController.GetInstance().PushPrefabWithName(nextScene, LanguageJP.MenuTop_Credits_Title);
			SceneController.GetInstance().SetSelectdViewVisible(false);
		}


		/// <summary>
		/// OpenURL
		/// </summary>
		public void bindBtnClick(GameObject go)
		{
			// Leaves the app for an external page through SDKTool, and no in-app screen is pushed.
			// The strategy and official handlers work the same way.
			SDKTool.OpenURL("https://community.example/community/index?id=9750");
		}

		public void strategyClick(GameObject go)
		{
			SDKTool.OpenURL("http://guide.example/sp/kouryaku_crg/");
		}

		/// <summary>
		/// APP返却
		/// </summary>
		public void returnBtnClick(GameObject go)
		{

			// Nothing is reset here. The confirm popup hands the user's choice to
			// AppReturnCallBack.
			SceneController.GetInstance().ShowMessagePopup(PopupType.PopupTypeConfirm,LanguageJP.MenuTop_ReturnPop_Title,
			                                               LanguageJP.MenuTop_ReturnPop_Message,AppReturnCallBack);
		}

		private void AppReturnCallBack(PopupButtonType buttonType)
		{
			// The popup is closed before the button is checked, so a non-confirm choice only
			// dismisses it.
			SceneController.GetInstance().ClosePopup();
			// Only confirm clears the scene controller and then restarts the app, in that order.
			if (buttonType == PopupButtonType.ButtonTypeConfirm)
			{
				//清理Scene
				SceneController.Reset();
				//重启
				SceneController.GetInstance().RestartApp();
			}

		}

		/// <summary>
		/// 公式网页
		/// </summary>
		public void officialBtnClick(GameObject go)
		{
			SDKTool.OpenURL("http://official.example/sp/");
		}

		public void garrirexBtnClick(GameObject go)
		{

			// Destroys the panel from an earlier call, so only one instance is held.
			if (settingPanel != null)
			{
				Destroy(settingPanel);
			}

			settingPanel = (GameObject)Instantiate(Resources.Load("prefab/SettingPanel"));
			settingPanel.transform.localScale = Vector3.one;
			settingPanel.transform.localPosition = Vector3.zero;
			// The panel's close action calls settingPanelClose, which closes the popup.
			settingPanel.GetComponent<SettingPanel>().backFun = settingPanelClose;

			SceneController.GetInstance().PushInWindowPopup(settingPanel, Vector3.zero, Vector3.one, null);
		}

		public void settingPanelClose (bool success, object obj)
		{
			// Closes the popup only if a panel was opened through garrirexBtnClick.
			if (settingPanel != null)
			{
				SceneController.GetInstance().ClosePopup();
			}
		}
		/// <summary>
		/// 移动开始事件监听
		/// </summary>
		public void ViewMoveInStart(GameObject go)
		{
			// The event fires for any view that moves in, so views other than this menu's object
			// are ignored.
			if (go != this.gameObject)
				return;

			// Restores the plain background that the submenus replaced with CommonBgWithShadow.
			SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.CommonBg);
		}
		private void OnDestroy()
		{
			// Reads sharedInstance directly instead of calling GetInstance, and skips the
			// unsubscribe when the controller is already gone.
			if (SceneController.sharedInstance == null)
				return;

			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
		}
	}
}
