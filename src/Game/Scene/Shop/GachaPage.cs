/*
 * Drives the gacha screen as a horizontally paged carousel. InitGacha rebuilds the scroll view,
 * hides it and requests the gacha list, either from tutorial data or through BELGachaListLogic.
 * GetGaChaList then creates one detail item and one scroll cell per entity. Images load in two
 * stages, the shared images first and then each item's own set, before SetGachaImages shows the
 * view and unlocks it. Swipes and arrows move the SpringPanel target in 780-unit steps, and
 * showBgByStatus turns that target into the selected index default_gacha, which drives the
 * background, the panel fades and the dots.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Events;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.GlobalData;
using Game.Language;
using Holoville.HOTween;
using Game.Api;

namespace Game.Scene.Shop{
public class GachaPage : MoveAble
{
	/// <summary>
	/// Static, so the count is shared by every GachaPage instance; it is set from the fetched list
	/// length and bounds every per-item loop here.
	/// </summary>
	public static int gachaItemCount = 0;
	/// <summary>
	/// Index of the selected gacha, derived from the spring target in showBgByStatus and used for
	/// the background, panel alpha and dot colour.
	/// </summary>
	private int default_gacha = 0;
	private UIScrollView scrollView;
	private SpringPanel scrollSpring;
	private UIWrapContent scrollViewGrid;
	private GameObject scrollViewGameObject;
	/// <summary>
	/// Touch x recorded on press, compared with the release x in OnPress to decide the paging
	/// direction.
	/// </summary>
	private float lastX;
	/// <summary>
	/// Page offset in 780-unit steps; OnPress sets the spring target x to 780 times this value, so
	/// it may go negative or past the item count, and showBgByStatus wraps it by modulo.
	/// </summary>
	private int pageIndex = 0;
	public bool isDisable = false;
	public GameObject leftArrowBtn;
	public GameObject rightArrowBtn;
	public GameObject  leftArrowBtn2;
	  public GameObject rightArrowBtn2;
	public List<BELGachaEntity> gachaList;
	/// <summary>
	/// Rounded spring target x saved by showBgByStatus, so OnPress can tell whether a release
	/// landed on a different page.
	/// </summary>
	int springTargetRecord;
	private Game.BusinessEntities.BELGachaListLogic belGachaListLogic;
	private bool isFromFooter = false; 	
	public List<GameObject> gachaItemList;
	public List<GameObject> gachaItemScrollViewList;
	/// <summary>
	/// Countdown of per-item image loads: LoadCompleteHandler sets it to gachaItemCount, and
	/// LoadCompleteProgress calls SetGachaImages when it reaches zero.
	/// </summary>
	public int loadProgress;
	public List<GameObject>dotList;
	private Dictionary<string,Texture> gachaCommonImageSpriteList;
	/// <summary>
	/// Needs scrollView and scrollViewGrid from InitGacha and gachaItemCount set first; it replaces
	/// both item lists, and only InitGacha destroys the older items.
	/// </summary>
	public void StartInitGachaItem(){
		gachaItemList = new List<GameObject>();
		gachaItemScrollViewList = new List<GameObject>();
		//add GachaItemPrefab into scrollViewGrid
		for(int i = 0; i < gachaItemCount; i++) {
				// Detail items are children of this page, all at the same spot; only the selected
				// one shows, through its panel alpha.
				GameObject g = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/gachaItem"));
				g.transform.parent = gameObject.transform;
				g.name = "gachaItem" + i;
				float txtPosX = 24f;
				g.transform.localScale = Vector3.one;
				g.transform.localPosition = new Vector3(txtPosX, -260, 0f);

				gachaItemList.Add(g);

				// Scroll cells sit in the wrap grid 780 units apart, e.g. index 2 at x 1560,
				// matching the page step the spring uses.
				GameObject gachaS = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/gachaItemScrollView"));
				gachaS.transform.parent = scrollViewGrid.gameObject.transform;
				UIEventListener.Get(gachaS).onPress =  OnPress;
				gachaS.name = "gachaItemScrollView" + i;
				float gachaPosX = 780 * i;
				gachaS.transform.localScale = Vector3.one;
				gachaS.transform.localPosition = new Vector3(gachaPosX, 0f, 0f);

				gachaItemScrollViewList.Add(gachaS);
				// Each cell forwards drags to the scroll view, so a swipe on a cell moves the
				// whole carousel.
				gachaS.GetComponent<UIDragScrollView>().scrollView = scrollView;
			}
			// The wrap component is enabled only after all cells are parented, so it works on the
			// full set.
			scrollViewGrid.GetComponent<UIWrapContent>().enabled = true;

		DisableAll();
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
		SceneController.GetInstance().SetHeaderText(LanguageJP.Gacha_Title);
		// Removing before adding keeps a repeated initialisation from subscribing the handlers
		// twice.
		RemoveMoveEventHandler ();
		AddMoveEventHandler ();
		scrollSpring = scrollView.GetComponent<SpringPanel>();
		
		if (!scrollSpring){
			scrollSpring = scrollView.gameObject.AddComponent<SpringPanel>();
			scrollSpring.strength = 8;
		}

		// Only the selected item's panel starts opaque; the others start fully transparent until
		// showBgByStatus fades them.
		for(int j=0;j<gachaItemCount;j++){
			if(j == default_gacha)
			{
				gachaItemList[j].GetComponent<GachaItem>().gachaPanel.alpha = 1f;
			}
			else
			{
				gachaItemList[j].GetComponent<GachaItem>().gachaPanel.alpha = 0f;
			}
		}
		if(TutorialController.getInstance().isTutorialPlayer()){
			SceneController.GetInstance().disableAndroidBack = true;
		}
	
		// Selection and page offset restart at the first gacha for the new list.
		default_gacha = 0;
		pageIndex = 0;
		
	}
	
	public void SetIsFromFooter(bool fromFooter)
	{
		isFromFooter = fromFooter;
	}

	public override void AddMoveEventHandler ()
	{
		SceneController.GetInstance ().onMoveInStart += ViewMoveInStart;
		SceneController.GetInstance ().onMoveOutStart += ViewMoveOutStart;
		SceneController.GetInstance ().onMoveOutComplete += ViewMoveOutComplete;
		SceneController.GetInstance ().onMoveInComplete += ViewMoveInComplete;
		EngineEventManager.GetInstance().AddEventListener("PaymentHasDone",PaymentSuccess);
	}

	public override void RemoveMoveEventHandler ()
	{
		SceneController.GetInstance ().onMoveInStart -= ViewMoveInStart;
		SceneController.GetInstance ().onMoveOutStart -= ViewMoveOutStart;
		SceneController.GetInstance ().onMoveOutComplete -= ViewMoveOutComplete;
		SceneController.GetInstance ().onMoveInComplete -= ViewMoveInComplete;
		EngineEventManager.GetInstance().RemoveEventListener("PaymentHasDone",PaymentSuccess);
	}
	
	/// <summary>
	/// After a payment event, copies the player's current friend points or coins from the sign-in
	/// data into every gacha of that type; any other type only logs an error.
	/// </summary>
	public void PaymentSuccess (EngineEvent engineEvent)
	{
		for(int i = 0; i < gachaItemCount; i++) {
			switch (gachaList[i].type) {
			case GaChaType.FRIEDN_POINT:
				gachaList[i].having_num = Game.GlobalData.PlayerData.playerSignInResponseData.player.friend_point;
				break;
			case GaChaType.COIN:
				gachaList[i].having_num = Game.GlobalData.PlayerData.playerSignInResponseData.player.coin;
				break;
			default:
				MyDebug.LogError("gachaList type is error");
				break;
			}
		}
	}
	
	public void ViewMoveOutStart (GameObject go)
	{
		if (go != gameObject) {
			return;
		}
	}
	
	public void ViewMoveOutComplete (GameObject go)
	{
		if (go != gameObject) {
			return;
		}
		// Cleared on leaving, so the next entry counts as not from the footer unless
		// SetIsFromFooter is called again.
		isFromFooter = false;
	}

	public void ViewMoveInComplete (GameObject go)
	{
		if (go != gameObject) {
			return;
		}
		// Hides the shared popup background, if one exists, once the page has finished sliding in.
		if (SceneController.GetInstance().popupBg != null) {
			SceneController.GetInstance().popupBg.GetComponent<UISprite> ().alpha = 0;
			SceneController.GetInstance().popupBg.layer = 9;
		}
		
		
		TutorialController.isTutorialerMain(TutorialPageType.GachaTop);
		for(int i = 0; i < gachaItemCount; i++) {
			// Opens the official information page for at most one gacha per entry: the first one
			// with a nonzero id and info number whose "id-num" key, e.g. "12-3", differs from the
			// stored key. Because the key is stored first, the same notice is not shown again
			// while that key stays stored.
			if (gachaList[i].disp_gacha_id != 0 && gachaList[i].disp_gacha_official_information_num != 0 && PlayerPrefs.GetString ("disp_gacha_num") != gachaList[i].disp_gacha_id.ToString () + "-" + gachaList[i].disp_gacha_official_information_num.ToString ()) {
				PlayerPrefs.SetString ("disp_gacha_num", gachaList[i].disp_gacha_id.ToString () + "-" + gachaList[i].disp_gacha_official_information_num.ToString ());
				
				GameObject webViewPresenter = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/WebViewPresenter"));
				webViewPresenter.GetComponent<WebViewPresenterScript>().requestUrl = WebViewLinks.getWebViewBaseUrl() + gachaList[i].disp_gacha_official_information_url + WebViewLinks.getAccessToken(false);
				webViewPresenter.GetComponent<WebViewPresenterScript>().setTitleActive(LanguageJP.WEB_GACHA_INFO_TITLE);

				SceneController.GetInstance().PushInWindowPopupAtLayer(webViewPresenter, Vector3.zero, new Vector3(1f, 1f, 1f), null, true);
				break;
			}
		}
		// Dots are rebuilt on every entry, since the item count may differ from the last visit.
		InitDots ();
		
	}

	public void ViewMoveInStart (GameObject go)
	{
		if (go != gameObject) {
			return;
		}
		// Entering from the footer skips this refresh. Otherwise, a non-null background texture on
		// the selected cell shows that images were loaded before, so they are reloaded for the
		// current list.
		if (!isFromFooter) {
			if (gachaItemScrollViewList[default_gacha].GetComponent<GachaItemScrollView>().gachaBgTexture != null) {
				ReGetGaChaList();
			}
			SceneController.GetInstance().disableAndroidBack = false;
		}
	}

	void GachaDisabledPopupCallback(GameObject button) {
		SceneController.GetInstance().ClosePopup(false);
		GameObject footer = GameObject.Find("footer");
		footer.GetComponent<Footer>().OnUnitClicked();
	}
	
	/// <summary>
	/// Callback for BELGachaListLogic and for the tutorial path; on success obj must be a List of
	/// BELGachaEntity, and its count drives everything built afterwards. The footer's gacha state
	/// is forced whether or not the request succeeded.
	/// </summary>
	void GetGaChaList(bool success, object obj) {
		SceneController.GetInstance().footerScript.ForceGacha();
		if (success) {
			List<BELGachaEntity> gachaListEntity = obj as List<BELGachaEntity>;
			gachaList = gachaListEntity;
			//Initial gachaItem and gachaItemScrollView
			gachaItemCount = gachaListEntity.Count;
			StartInitGachaItem();
			ShowGacha();
			
		}
	}
	
	void ShowGacha() {
		for(int i = 0; i < gachaItemCount; i++) {

				GachaItem gachaItem = gachaItemList[i].GetComponent<GachaItem>();
				gachaItem.gachaEntity = gachaList[i];
				GachaItemScrollView gachaItemScrollView = gachaItemScrollViewList[i].GetComponent<GachaItemScrollView>();
				gachaItemScrollView.gachaEntity = gachaList[i];
			
		}
		InitGachaCommonImage();
	}

	/// <summary>
	/// Only destroys the dot objects; InitDots replaces the list right afterwards.
	/// </summary>
	private void ClearDots() {
		if (dotList != null && dotList.Count > 0) {
			for (int i = 0; i < dotList.Count; i++) {
				Destroy(dotList[i]);
			}
		}
	}
	
	// Create dotCount
	private void InitDots() {
		ClearDots();
		dotList = new List<GameObject>();
		// Centres the dots 34 units apart: with 3 items, lastPosX is -34 and the dots land at -34,
		// 0 and 34.
		float lastPosX = -(gachaItemCount - 1) * 17;
		for (int i = 0; i < gachaItemCount; i++) {
			GameObject dot = Instantiate(Resources.Load("prefab/GreenDot")) as GameObject;
			dotList.Add(dot);
			dot.transform.parent = this.transform.FindChild("dotContainer");
			dot.transform.localScale = Vector3.one;
			dot.transform.localPosition = new Vector3(lastPosX + 34 * i, 0f, 0f);
			
		}
		SetDot();
	}
	
	// set now stamp dot
	private void SetDot() {
		// The dot at default_gacha turns blue and all the others white.
		for (int i = 0; i < dotList.Count; i++) {
			if (i == default_gacha) {
				dotList[i].GetComponent<UISprite>().spriteName = "dotsBlue";
			} else {
				dotList[i].GetComponent<UISprite>().spriteName = "dotsWhite";
			}
		}
	}
	
	private void ChangeDotIndex(int change) {
		SetDot();
	}

	/// <summary>
	/// Same entity assignment as ShowGacha, run again on re-entry before all images are reloaded.
	/// </summary>
	private void ReGetGaChaList(){
		for(int i = 0; i < gachaItemCount; i++) {
			
			GachaItem gachaItem = gachaItemList[i].GetComponent<GachaItem>();
			gachaItem.gachaEntity = gachaList[i];
			GachaItemScrollView gachaItemScrollView = gachaItemScrollViewList[i].GetComponent<GachaItemScrollView>();
			gachaItemScrollView.gachaEntity = gachaList[i];
			
		}
		InitGachaCommonImage();
	}


	/// <summary>
	/// Called once per finished item load. On reaching zero it resets the counter to
	/// gachaItemCount, so a later reload can count down again, and then applies the images.
	/// </summary>
	public void LoadCompleteProgress()
	{
		loadProgress--;
		if(loadProgress == 0){
			loadProgress = gachaItemCount;
			SetGachaImages();
		}
	}
	
	/// <summary>
	/// First image stage: loads the shared images from "gacha/gacha". Each call adds a new
	/// ImageDataLoader component to this object.
	/// </summary>
	public void InitGachaCommonImage()
	{
		ImageDataLoader imageLoader = gameObject.AddComponent<ImageDataLoader>();
		imageLoader.sendLoadComplete += LoadCompleteHandler;
		imageLoader.SetImageNameList(GetGachaCommonImageNameList()  ,"gacha/gacha");
		imageLoader.Load();
	}

	/// <summary>
	/// These names are the keys LoadCompleteHandler reads back, so adding or renaming one needs the
	/// matching lookup changed too.
	/// </summary>
	public List<string> GetGachaCommonImageNameList(){
		List<string>gachaCommonImageNameList = new List<string>();
		gachaCommonImageNameList.Add("consumption_Registone");
		gachaCommonImageNameList.Add("consumption_scoutpoint");
		gachaCommonImageNameList.Add("novicegacha_countdown");
		gachaCommonImageNameList.Add("novicegacha_limittext");
		gachaCommonImageNameList.Add("soldout_text");
		gachaCommonImageNameList.Add("consumption_bonusmedal");
		return gachaCommonImageNameList;
	}


	public void LoadCompleteHandler(ImageDataLoader loader, Dictionary<string, Texture> spriteList)
	{
		// Unsubscribing stops this loader from starting the second stage again.
		loader.sendLoadComplete -= LoadCompleteHandler;
		gachaCommonImageSpriteList = spriteList;
		// The counter is set before any item load starts, so LoadCompleteProgress counts exactly
		// gachaItemCount completions.
		loadProgress = gachaItemCount;
		for(int i = 0; i < gachaItemCount; i++){
			GachaItem gachaItem = gachaItemList[i].GetComponent<GachaItem>();
			// Dictionary lookups throw if a name is missing from the loaded set.
			gachaItem.consumptionRegistoneTexture = spriteList["consumption_Registone"];
			gachaItem.consumptionScoutpointTexture = spriteList["consumption_scoutpoint"];
			gachaItem.novicegachaCountdownTexture = spriteList["novicegacha_countdown"];
			gachaItem.novicegachaLimittextTexture = spriteList["novicegacha_limittext"];
			gachaItem.soldoutTextTexture = spriteList["soldout_text"];
			gachaItem.consumptionBonusmedal = spriteList["consumption_bonusmedal"];
			
			// Second stage: each item gets its own loader for its sprite names under "gacha/" plus
			// its image_prefix, and that loader reports to the item's own handler.
			ImageDataLoader imageLoader = gameObject.AddComponent<ImageDataLoader>();
			imageLoader.sendLoadComplete += gachaItem.LoadCompleteHandler;
			imageLoader.SetImageNameList(gachaItem.GetGachaSpriteNameList()  ,"gacha/"+gachaItem.gachaEntity.image_prefix);
			imageLoader.Load();
		}
		
	}
	
	/// <summary>
	/// Runs once every item load has reported back; it casts each item's main top and bottom
	/// textures to Texture2D.
	/// </summary>
	private void SetGachaImages(){
		List<Sprite>mainBgTopList = new List<Sprite>();
		List<Sprite>mainBgBottomList = new List<Sprite>();
		for(int i = 0; i < gachaItemCount; i++){
			GachaItem gachaItem = gachaItemList[i].GetComponent<GachaItem>();
	
			gachaItem.SetGachaImages();
			GachaItemScrollView gachaItemScrollView = gachaItemScrollViewList[i].GetComponent<GachaItemScrollView>();
			
			gachaItemScrollView.SetGachaImages();
			// Sprites are built in list order, so index i of both lists belongs to gacha i, the
			// same index showBgByStatus passes as default_gacha.
			mainBgTopList.Add(Sprite.Create((gachaItem.gachaMainBgTopTexture as Texture2D),new Rect(0,0,gachaItem.gachaMainBgTopTexture.width,gachaItem.gachaMainBgTopTexture.height),new Vector2(0.5f,0.5f)));
			mainBgBottomList.Add(Sprite.Create((gachaItem.gachaMainBgBottomTexture as Texture2D),new Rect(0,0,gachaItem.gachaMainBgBottomTexture.width,gachaItem.gachaMainBgBottomTexture.height),new Vector2(0.5f,0.5f)));
		}
		// Then selects the page, refreshes item data, shows the view and unlocks it.
		SceneController.GetInstance().setGachaBg(mainBgTopList,mainBgBottomList);
		showBgByStatus();
		RefreshData();
		GachaViewControll(true);
		EnableAll();
		//when change from footer enter this view
		if(isFromFooter){
			// When the page was entered from the footer, the footer's current view is pushed once
			// everything is shown.
			SceneController.GetInstance().PushPrefabWithName(GameObject.Find("footer").gameObject.GetComponent<Footer>().GetCurrentView(),string.Empty ,false);
		}
	}
	
	void ErrorPopupCallBack() {
		SceneController.GetInstance().ClosePopup(false);
		
		// needResent comes from the list logic, and setting launch again asks it to repeat the
		// request; the player is sent to the footer's my page either way.
		if (belGachaListLogic.needResent) {
			belGachaListLogic.launch = true;		// retry
		}
		
		Footer footer = GameObject.Find("footer").GetComponent<Footer>();
		footer.OnMypageClicked();
		
	}
	
	void RefreshData(){
		for(int i=0; i<gachaItemCount; i++)
		{
			GachaItem gachaItem = gachaItemList[i].GetComponent<GachaItem>();
			gachaItem.RefreshData();
		}
		EnableAll();
	}
	/// <summary>
	/// Press handler for every scroll cell: pressing stores the first touch's x, and releasing
	/// compares against it.
	/// </summary>
	private void OnPress (GameObject go, bool isPress)
	{
		if(!isPress)
		{
			//pageIndex page = 1 for assign value + or - 780

			float x = 0;
			x = Input.GetTouch(0).position.x;
			
			// A movement under 2% of the screen width counts as a tap and leaves the page
			// unchanged; on a 1080-wide screen, for example, that is under 21.6 pixels.
			if(Mathf.Abs(x - lastX) < (Screen.width * 0.02))
			{
				pageIndex = pageIndex + (0);
			}
			else if(x > lastX)
			{
				// Moving right raises pageIndex, which moves the spring target 780 units to the
				// right.
				pageIndex++;
			}
			else if(x < lastX)
			{
				pageIndex--;
			}
			scrollSpring.target.x = 780 * pageIndex;
			scrollSpring.enabled = true;
			new CriAtomSourceCreator().CreateSE("SE_010005");
			// Pages moved since the last recorded target, modulo the item count. With 3 items and
			// a record of 0, a target of 780 gives -1, so the view updates; a target of 2340 gives
			// -3 % 3 = 0, and the same gacha stays selected.
			int remainValue = (springTargetRecord-Mathf.RoundToInt(scrollSpring.target.x)) / 780 % gachaItemCount;

			if(Mathf.RoundToInt(scrollSpring.target.x) != springTargetRecord && remainValue != 0)
			{
				DisableAll();
				showBgByStatus();
				ChangeDotIndex(remainValue);
			}
		}
		else
		{
			lastX = Input.GetTouch(0).position.x;
		}
	}
	
	/// <summary>
	/// Steps the opposite way to LeftArrowBtnClicked and lowers pageIndex together with the target,
	/// keeping the target equal to 780 times the page. Controls stay locked until the selected
	/// panel's fade completes.
	/// </summary>
	public void RightArrowBtnClicked()
	{
		DisableAll();
		new CriAtomSourceCreator().CreateSE("SE_010005");
		scrollSpring.target.x -= 780;
		pageIndex--;
		scrollSpring.enabled = true;
		showBgByStatus();
		ChangeDotIndex(1);
	}
	
	public void LeftArrowBtnClicked()
	{
		DisableAll();
		new CriAtomSourceCreator().CreateSE("SE_010005");
		scrollSpring.target.x += 780;
		pageIndex++;
		scrollSpring.enabled = true;
		showBgByStatus();
		ChangeDotIndex(-1);
	}
	
	/// <summary>
	/// Locks paging; EnableAll undoes it, and isDisable exposes the state.
	/// </summary>
	private void DisableAll()
	{
		leftArrowBtn.GetComponent<BoxCollider>().enabled = false;
		rightArrowBtn.GetComponent<BoxCollider>().enabled = false;
		scrollView.enabled = false;
		isDisable = true;
	}
	
	private void EnableAll()
	{
		leftArrowBtn.GetComponent<BoxCollider>().enabled = true;
		rightArrowBtn.GetComponent<BoxCollider>().enabled = true;
		scrollView.enabled = true;
		isDisable = false;
	}
	/// <summary>
	/// Entry point to build or rebuild the page. Old items and the scroll view are destroyed first;
	/// destroying the scroll view also removes its cells, which are children of its grid.
	/// </summary>
	public void InitGacha(){
		//destroy ever gachaItem
		if(gachaItemList.Count>0){
			for(int i = 0; i < gachaItemCount; i++) {
				UnityEngine.Object.Destroy(gachaItemList[i]);
			}
			UnityEngine.Object.Destroy (scrollViewGameObject);
		}
		// The scroll view sits at y 125, and the spring target y is set to the same value below so
		// the spring does not pull it elsewhere.
		scrollViewGameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefab/gachaScrollView"));
		scrollViewGameObject.name = "scrollView";
		scrollViewGameObject.transform.parent = gameObject.transform;
		scrollViewGameObject.transform.localPosition = new Vector3(0f, 125, 0f);
		scrollViewGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		scrollView = scrollViewGameObject.GetComponent<UIScrollView>();
		scrollViewGrid = scrollViewGameObject.GetComponentInChildren<UIWrapContent>();
		
		DisableAll();
		SceneController.GetInstance().SetHeaderStyle(HeaderStyle.ArcStyle);
		SceneController.GetInstance().SetHeaderText(LanguageJP.Gacha_Title);
		scrollSpring = scrollView.GetComponent<SpringPanel>();
		if (!scrollSpring){
			scrollSpring = scrollView.gameObject.AddComponent<SpringPanel>();
			scrollSpring.strength = 8;
		}
		
		// Everything stays hidden until SetGachaImages shows it after loading.
		GachaViewControll(false);

		// Tutorial players get local list data at once instead of a request.
		if(TutorialController.getInstance().isTutorialPlayer()){
			GetGaChaList(true, TutorialDataLoader.GetGachaListEntity());
		}else{
			// Reuses the logic component if one is present. Setting launch starts the request,
			// whose result arrives in GetGaChaList and whose errors go to ErrorPopupCallBack.
			belGachaListLogic = gameObject.GetComponent<BELGachaListLogic>();
			if(belGachaListLogic==null){
				belGachaListLogic = gameObject.AddComponent<BELGachaListLogic>();
			}
			belGachaListLogic.errorCallBack = new BELGeneralAPILogic.ErrorPopupCallBackFunc(ErrorPopupCallBack);	
			belGachaListLogic.functionDel = GetGaChaList;
			belGachaListLogic.launch = true;
		}
		
		if (scrollSpring != null) {
			scrollSpring.target.y = 125;
			scrollSpring.enabled = true;

		}
		
	}
	
	/// <summary>
	/// Turns the spring target into the selected index: positive targets count back from the end,
	/// others count forward. With 3 items, a target of 780 gives count 1 and index (3 - 1) % 3 = 2,
	/// a target of -1560 gives 2 % 3 = 2, and a target of 2340 gives index 0.
	/// </summary>
	private void showBgByStatus() {
		if(gachaList == null)
		{
			// Before a list is loaded there is nothing to select, so the page stays locked.
			DisableAll();
			return;
		}
		springTargetRecord = Mathf.RoundToInt(scrollSpring.target.x);
		// Integer division, then absolute value: -1560 / 780 gives -2, so count is 2.
		int count = Mathf.Abs(Mathf.RoundToInt(springTargetRecord / 780));
		if(springTargetRecord > 0)
		{
			default_gacha = (gachaItemCount - count %gachaItemCount)%gachaItemCount ;
		}
		else
		{
			default_gacha = count % gachaItemCount;
		}
		SceneController.GetInstance().SetMainBackgroundImageType(MainBackGroundImageType.GachaBg, true, default_gacha);
		for(int i=0;i< gachaItemCount;i++)
		{
			if(i == default_gacha)
			{
				// The selected panel fades in over one second after a 0.3 second delay and only
				// then re-enables input; the others fade out with no delay.
				HOTween.To(gachaItemList[i].GetComponent<GachaItem>().gachaPanel,1f,new TweenParms().Delay(0.3f).Prop("alpha",1).OnComplete(EnableAll));
			}
			else
			{
				HOTween.To(gachaItemList[i].GetComponent<GachaItem>().gachaPanel,1f,new TweenParms().Prop("alpha",0));
			}
		}
	}
	
	private void GachaViewControll(bool visible) {
		// gachaItemList may be null before the first build, but scrollView must already exist.
		if(gachaItemList != null)
		{
			for(int i = 0;i < gachaItemList.Count;i++)
			{
				gachaItemList[i].SetActive(visible);
			}
		}
		scrollView.gameObject.SetActive(visible);
		leftArrowBtn.SetActive(visible);
		rightArrowBtn.SetActive(visible);
		leftArrowBtn2.SetActive(visible);
		rightArrowBtn2.SetActive(visible);
	}	
	/// <summary>
	/// Unsubscribes from the scene controller and the event manager only while the controller
	/// instance still exists.
	/// </summary>
	private void OnDestroy() {
		if (SceneController.GetInstance() != null) {
			RemoveMoveEventHandler ();
		}
	}

}
}
