/*
 * Builds the unit menu. Start stacks one MenuButtonNew per feature in the scroll grid, and each
 * click handler instantiates the matching screen and pushes it through SceneController with its
 * title. The page listens to the controller's global move-in and move-out events, ignores any
 * event that names another scene object, and drops those subscriptions in OnDestroy. Move-in
 * complete arms the tutorial hooks, places a campaign label on the enhance button and another
 * label on the limit break button, and move-out hides both labels again. The limit break entry
 * exists only when SceneCommon.limitBreakShow is set, and the label code later checks the same
 * flag.
 */
using UnityEngine;
using Game.Scene.Common;
using Game.Effect.Sence;
using Game.Language;
using Game.Util;
using Game.Scene.Tutorial;
using Game.GlobalData;

namespace Game.Scene.Unit
{
    public class UnitTop : MoveAnimation
    {
		/// <summary>
		/// Stays false until this page's move-in completes; StopAinmCallBack only advances the
		/// tutorial once it is true.
		/// </summary>
		private bool startAinmation;
		/// <summary>
		/// Lets the campaign label's jump animation play on the first move-in only; later move-ins
		/// just show the label.
		/// </summary>
		private bool isFirstInPage = true;
		public UILabel enhanceEventLabel;
		public UILabel limitBreakLabel;
		public UIScrollView mScrollView;									// 滚动视图组件
		public GameObject grid;

		/// <summary>
		/// Kept in fields so ViewMoveInComplete can reparent enhanceEventLabel and limitBreakLabel
		/// onto these buttons; limitBreakBtn stays null when limit break is hidden.
		/// </summary>
		private GameObject enhanceBtn;
		private GameObject limitBreakBtn;

        #region 生命周期管理

        public void Start()
        {
			startAinmation = false;
			SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
			// 监听场景移入开始事件
			SceneController.GetInstance().onMoveInStart += ViewMoveInStart;
			// 监听场景移入完成事件
			SceneController.GetInstance().onMoveInComplete += ViewMoveInComplete;
			// 监听场景移出完成事件
			SceneController.GetInstance().onMoveOutComplete += ViewMoveOutComplete;

			// 0. 外框
			GameObject img = this.gameObject.transform.FindChild ("img").gameObject;
			// The frame is added to the same buttons list as the menu entries before
			// ContinueMoveAnimation runs.
			this.buttons.Add (img);

			MenuButtonNew buttonNew;
			// Row index for the next button; each entry sits at y = -125 * totalCount and then
			// increments it, so rows are 125 units apart with no gaps.
			int totalCount = 0;

			// 队长候补编成
			GameObject btn0 = Game.Scene.Common.InstantiateUtil.InstantiateObject("formationBtn", "prefab/MenuButtonNew", new Vector3(0, (float)(-125 * totalCount), 0), Vector3.one, this.grid.transform);
			totalCount++;
			buttonNew = btn0.GetComponent<MenuButtonNew> ();
			buttonNew.SetBtnTitle (LanguageJP.UnitTopMenu_Formation);
			buttonNew.SetBtnDepth (2);
			UIEventListener.Get(btn0).onClick = this.FormationBtnClicked;
			this.buttons.Add (btn0);

			// 仲間を見る
			GameObject btn1 = Game.Scene.Common.InstantiateUtil.InstantiateObject("listBtn", "prefab/MenuButtonNew", new Vector3(0, (float)(-125 * totalCount), 0), Vector3.one, this.grid.transform);
			totalCount++;
			buttonNew = btn1.GetComponent<MenuButtonNew> ();
			buttonNew.SetBtnTitle (LanguageJP.UnitTopMenu_List);
			buttonNew.SetBtnDepth (2);
			UIEventListener.Get(btn1).onClick = this.ListBtnClicked;
			this.buttons.Add (btn1);

			// 仲間の装備変更
			GameObject btn2 = Game.Scene.Common.InstantiateUtil.InstantiateObject("equChangeBtn", "prefab/MenuButtonNew", new Vector3(0, (float)(-125 * totalCount), 0), Vector3.one, this.grid.transform);
			totalCount++;
			buttonNew = btn2.GetComponent<MenuButtonNew> ();
			buttonNew.SetBtnTitle (LanguageJP.UnitTopMenu_EquipmentChange);
			buttonNew.SetBtnDepth (2);
			// When this button's top effect stops, equChangeStopAinmCallBack checks for the main
			// UnitTop tutorial page.
			buttonNew._topEffect.stopCallBack = equChangeStopAinmCallBack;
			UIEventListener.Get(btn2).onClick = this.EquChangeBtnClicked;
			this.buttons.Add (btn2);

			// 仲間の強カン
			enhanceBtn = Game.Scene.Common.InstantiateUtil.InstantiateObject("enhanceBtn", "prefab/MenuButtonNew", new Vector3(0, (float)(-125 * totalCount), 0), Vector3.one, this.grid.transform);
			totalCount++;
			buttonNew = enhanceBtn.GetComponent<MenuButtonNew> ();
			buttonNew.SetBtnTitle (LanguageJP.UnitTopMenu_Enhance);
			buttonNew.SetBtnDepth (2);
			UIEventListener.Get(enhanceBtn).onClick = this.EnhanceBtnClicked;
			this.buttons.Add (enhanceBtn);

			// 仲間の限界突破
			if(SceneCommon.limitBreakShow)
			{
				// Optional row. With it, compose lands at y = -625 and leave at -750; without it,
				// totalCount stays 4 here and those two move up to -500 and -625.
				limitBreakBtn = Game.Scene.Common.InstantiateUtil.InstantiateObject("limitBreakBtn", "prefab/MenuButtonNew", new Vector3(0, (float)(-125 * totalCount), 0), Vector3.one, this.grid.transform);
				totalCount++;
				buttonNew = limitBreakBtn.GetComponent<MenuButtonNew> ();
				buttonNew.SetBtnTitle (LanguageJP.UnitTopMenu_LimitBreak);
				buttonNew.SetBtnDepth (2);
				UIEventListener.Get(limitBreakBtn).onClick = this.LimitBreakBtnClicked;
				this.buttons.Add (limitBreakBtn);
			}

			// コンポーズ
			GameObject btn5 = Game.Scene.Common.InstantiateUtil.InstantiateObject("composeBtn", "prefab/MenuButtonNew", new Vector3(0, (float)(-125 * totalCount), 0), Vector3.one, this.grid.transform);
			totalCount++;
			buttonNew = btn5.GetComponent<MenuButtonNew> ();
			buttonNew.SetBtnTitle (LanguageJP.UnitTopMenu_Compose);
			buttonNew.SetBtnDepth (2);
			UIEventListener.Get(btn5).onClick = this.ComposeBtnClicked;
			// The compose button's top effect stopping drives StopAinmCallBack, which starts the
			// second UnitTop tutorial in the page "1140" case that ViewMoveInComplete leaves
			// pending.
			buttonNew._topEffect.stopCallBack = this.StopAinmCallBack;
			this.buttons.Add (btn5);

			// 編成から外して売却
			GameObject btn6 = Game.Scene.Common.InstantiateUtil.InstantiateObject("leaveBtn", "prefab/MenuButtonNew", new Vector3(0, (float)(-125 * totalCount), 0), Vector3.one, this.grid.transform);
			totalCount++;
			buttonNew = btn6.GetComponent<MenuButtonNew> ();
			buttonNew.SetBtnTitle (LanguageJP.UnitTopMenu_Leave);
			buttonNew.SetBtnDepth (2);
			UIEventListener.Get(btn6).onClick = this.LeaveBtnClicked;
			this.buttons.Add (btn6);

			// Called only after every row, including the optional one, is in the buttons list.
			ContinueMoveAnimation ();

			base.gameObject.AddComponent<SenceListButtonHelp>();
        }
        #endregion

		public void FormationBtnClicked(GameObject button)
		{		
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/PartyCompile"));
			go.name = "PartyCompile";

			// 监听移入动画开始事件
			SceneController.GetInstance().onMoveInStart += go.GetComponent<PartyCompile>().ViewMoveInStart;
			SceneController.GetInstance().PushPrefabWithName (go, LanguageJP.PartyCompile_Title);
		}

		public void LeaveBtnClicked(GameObject button)
		{
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
			go.name ="unitSellList";
			// The same UnitListNew prefab serves several screens, and the component added here
			// sets which list it becomes; the sell variant also resets its scroll view before
			// sorting and loading.
			UnitSellList list = go.AddComponent<UnitSellList>();
			list.Initialize();
			list.ResetSrollViewForUnitSell();
			list.SortType = SortType.Rarity;
			list.StartInitializeList();
			SceneController.GetInstance().PushPrefabWithName (go, LanguageJP.UnitSell_Title);
		}

		public void ListBtnClicked(GameObject button)
		{
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
			go.name ="unitList";
			UnitList list = go.AddComponent<UnitList>();
			// Each list follows the same order: Initialize, set SortType, StartInitializeList,
			// then push the object as a screen.
			list.Initialize();
			list.SortType = SortType.Rarity;
			list.StartInitializeList();
			SceneController.GetInstance().PushPrefabWithName (go, LanguageJP.UnitList_Tile);
		}

		public void EquChangeBtnClicked(GameObject button)
		{
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitEquipmentChangeList"));
			go.name ="unitEquipmentChangeList";
			SceneController.GetInstance().PushPrefabWithName (go, LanguageJP.UnitEquipmentChangeList_Title);
		}

		public void LimitBreakBtnClicked(GameObject button)
		{
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
			go.name ="unitLimitBreakBaseSelect";
			UnitLimitBreakBaseSelect list = go.AddComponent<UnitLimitBreakBaseSelect>();
			list.Initialize();
			list.SortType = SortType.Rarity;
			list.StartInitializeList();
			SceneController.GetInstance().PushPrefabWithName (go, LanguageJP.UnitLimitBreakBaseSelect_Title);
		}

		public void EnhanceBtnClicked(GameObject button)
		{
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
			go.name ="unitEnhanceBaseSelect";
			UnitEnhanceBaseSelect list = go.AddComponent<UnitEnhanceBaseSelect>();
			list.Initialize();
			list.SortType = SortType.Rarity;
			list.StartInitializeList();
			SceneController.GetInstance().PushPrefabWithName (go, LanguageJP.UnitEnhanceBaseSelect_Title);
		}

		public void ComposeBtnClicked(GameObject button)
		{
			GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("prefab/UnitListNew"));
			go.name ="unitComposeBaseSelect";
			UnitComposeBaseSelect list = go.AddComponent<UnitComposeBaseSelect>();
			list.Initialize();
			// Compose is the only list here sorted by WeaponLevel; the others use Rarity.
			list.SortType = SortType.WeaponLevel;
			list.StartInitializeList();
			SceneController.GetInstance().PushPrefabWithName (go, LanguageJP.UnitComposeBaseSelect_Title);
		}

		#region 动画管理

		public void ViewMoveInStart(GameObject go)
		{
			// 忽略非本场景“场景移入开始”
			if (go != this.gameObject) {
				return;
			}
			// 0. 标识页面开始动画
			this.startAinmation = false;
			// 2. 动态数据加载,改为异步模式，所有需要放在move in执行
			// 设置顶背景
			SceneController.GetInstance().SetMainBackgroundImageType (MainBackGroundImageType.CommonBg, false, 0);
		}

		private void StopAinmCallBack()
		{
			// Tutorial page "1140" is the one ViewMoveInComplete skips, so the second UnitTop
			// tutorial starts here when the compose button's effect stops, but only after move-in
			// has finished.
			if (this.startAinmation && TutorialController.getInstance ().currentPage == "1140") {
				TutorialController.TutorialSecond (TutorialSecondPageType.UnitTop);
			}
		}

		private void equChangeStopAinmCallBack()
		{
			TutorialController.isTutorialerMain (TutorialPageType.UnitTop);
		}


		public void ViewMoveInComplete(GameObject go)
		{
			// 忽略非本场景“场景移入完成”
			if (go != this.gameObject) {
				return;
			}
			// 1. 标识页面动画结束，防止动画过程中接受点击
			this.startAinmation = true;
			// Pages other than "1140" start the second UnitTop tutorial right away; page "1140"
			// waits for StopAinmCallBack.
			if (TutorialController.getInstance ().currentPage != "1140") {
				TutorialController.TutorialSecond (TutorialSecondPageType.UnitTop);
			}
			if(TutorialController.getInstance ().currentPage == "1140"){
				// On page "1140" the scroll panel is set to a fixed offset, with its position and
				// clip offset both at y = 100.
				mScrollView.GetComponent<UIPanel>().transform.localPosition=new Vector3(0,100,0);
				mScrollView.GetComponent<UIPanel>().clipOffset=new Vector2(0,100);
			}

			// The campaign label appears only when campaign info exists, the unit tutorial flag is
			// set, and server time in seconds lies within start_second..end_second inclusive; for
			// example, 150 qualifies in a 100 to 200 window.
			if (PlayerData.playerSignInResponseData.m_character_training_campaign_info != null && 
				PlayerData.playerSignInResponseData.play_tutorials.unit_clear) {
				int nowTimerNum = TimeStampController.getServerNowTime ();
				int startTimeNum = (int)PlayerData.playerSignInResponseData.m_character_training_campaign_info.start_second;
				int endTimeNum = (int)PlayerData.playerSignInResponseData.m_character_training_campaign_info.end_second;
				if (nowTimerNum >= startTimeNum && nowTimerNum <= endTimeNum) {
					// Parented under enhanceBtn so the label follows that button's row position.
					enhanceEventLabel.transform.parent = enhanceBtn.transform;
					enhanceEventLabel.transform.localPosition = new Vector3 (15f, 38, 0);
					// Shown one second later through Invoke by method name, so a rename of
					// setEnentLabelVisible is not caught by the compiler.
					Invoke ("setEnentLabelVisible", 1f);
					if (isFirstInPage) {
						CommonWordAnimation wordAni = enhanceEventLabel.GetComponent< CommonWordAnimation > ();
						wordAni.setWordString_jump (enhanceEventLabel, false, 10);
						isFirstInPage = false;
					}
				}
			}

			// limitBreakBtn only exists when this flag was set in Start, so the same check guards
			// the reparenting.
			if (SceneCommon.limitBreakShow) {
				limitBreakLabel.transform.parent = limitBreakBtn.transform;
				limitBreakLabel.transform.localPosition = new Vector3 (88f, 50, 0);
			}
		}

		public void ViewMoveOutComplete(GameObject go)
		{
			// 忽略非本场景“场景移出完成”
			if (go != this.gameObject) {
				return;
			}
			// Hides the labels on leaving; the campaign label is turned back on one second after
			// the next move-in if the campaign still applies.
			enhanceEventLabel.gameObject.SetActive (false);
			if (SceneCommon.limitBreakShow) {
				limitBreakLabel.gameObject.SetActive (false);
			}
		}

		private void setEnentLabelVisible()
		{
			enhanceEventLabel.gameObject.SetActive (true);
		}

		private void OnDestroy()
		{
			// Returns early when the controller's shared instance is already gone, so teardown
			// does not reach GetInstance.
			if (SceneController.sharedInstance == null) {
				return;
			}

			// 解除场景移入开始事件
			SceneController.GetInstance().onMoveInStart -= ViewMoveInStart;
			// 解除场景移入完成事件
			SceneController.GetInstance().onMoveInComplete -= ViewMoveInComplete;
			// 解除场景移出完成事件
			SceneController.GetInstance().onMoveOutComplete -= ViewMoveOutComplete;
		}

		#endregion
    }
}
