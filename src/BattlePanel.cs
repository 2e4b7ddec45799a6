/*
 * Runs the battle footer: one button per party member, the item tray, the skill gauges and the
 * swap between the item and log footers, and it turns touches on the member buttons into actions.
 * PlayerOnPressHandler and Update share the press state: Update counts how long the finger stays
 * down and, after half a second, shows which skills the member can afford; the release measures
 * vertical travel and calls PlayerOnClickHandler for a normal attack or CheckSkill for a sword
 * skill (upward) or a unit skill (downward). Each accepted action greys the button, marks it as
 * acted and is reported through the sendBattlePanelSkillPlayer event. While an item is chosen
 * (isUseItem), the same taps apply the item to the tapped member instead. Init must run before
 * CreateItemList, and AddEventHandler (through Reset) re-arms the members and attaches the touch
 * listeners for each turn. AutoAction sends presses and releases down the same path with preset
 * timing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Api.Model.BattleResponse;
using Game.Api.Model.BattleResponse.Battle;
using Game.Api.Model.BattleResponse.Player;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Game.GlobalData;
using Game.Scene;
using Game.Scene.Battle;
using Game.Manager;
using Game.Scene.Common;
using Game.Scene.Tutorial;

public class BattlePanel : MonoBehaviour
{
	/// <summary>
	/// Vertical travel threshold, in delayY units (screen pixels divided by 3), above which a
	/// release counts as an upward swipe for the sword skill; a delayY of 21 triggers it and 20
	/// does not.
	/// </summary>
	public const int up = 20;
	/// <summary>
	/// Matching downward threshold for the unit skill: delayY must fall below -20, so the finger
	/// has to move more than 60 pixels down.
	/// </summary>
	private const int down = -20;
	///
	/// event class
	///
	// 当用户放技能module的时候返回的内容
	public delegate void SendBattlePanelSkillPlayer (BattlePlayer battlePlayer, BattleCheckUseSkillObject battleCheckUseSkillObject);
	
	/// <summary>
	/// Raised for every accepted action (normal attack, sword skill, unit skill) with the acting
	/// member and an object describing the action. It is invoked directly with no null check, so a
	/// handler has to be subscribed before the first action.
	/// </summary>
	public event SendBattlePanelSkillPlayer sendBattlePanelSkillPlayer;
	// 当用户使用道具的时候返回的内容
	public delegate void SendBattlePanelUseItem (int id);
	
	public event SendBattlePanelUseItem sendBattlePanelUserItem;
	
	
	///
	/// variable
	/// 
	private BattleDataManager battleDataManager;
	/// <summary>
	/// Fixed button slots indexed by party position. CreatePlayersList fills one slot per member
	/// and CleanPlayerItemBtn blanks every slot.
	/// </summary>
	public GameObject[] playersArray;
	/// <summary>
	/// Only the occupied slots, in the order of the list given to CreatePlayersList; most
	/// per-member loops walk this list rather than playersArray.
	/// </summary>
	public List<GameObject> playersList;
	/// <summary>
	/// Tray objects built by CreateItemList. The list is created in Init, so Init has to run before
	/// any item method.
	/// </summary>
	private List<GameObject> itemList;
	public GameObject footerItemPanel;
	public GameObject itemButton;
	public GameObject logButton;
	
	public GameObject itemGrid;
	public GameObject itemInfoPanel;
	public UILabel  itemCountLabel;
	public UILabel itemInfoLabel;
	public UISprite itemImage;
	public GameObject debugBtn;
	
	/// <summary>
	/// Lets CreatePlayersList build the buttons only on its first call; later calls do nothing.
	/// </summary>
	bool isInit = true;
	/// <summary>
	/// Set by OnItemClickCallback and cleared by DismissItemInfoPanel. While it is set, taps on
	/// member buttons apply the item instead of attacking, and long presses show no skill preview.
	/// </summary>
	bool isUseItem = false;
	/// <summary>
	/// The tray entry currently chosen; null when no item is pending.
	/// </summary>
	BattleItemScript battleItem;
	GameObject debugPanel;
	/// <summary>
	/// Seconds the current press has lasted. Update adds to it while isPress holds, and the release
	/// compares it with timeDelay before the next frame clears it.
	/// </summary>
	float time;// 用以判断长按是触发滑动还是怎么样
	/// <summary>
	/// Long-press threshold in seconds: a press of 0.5 s or more shows the skill preview and is no
	/// longer treated as a plain tap.
	/// </summary>
	float timeDelay = 0.5f;
	/// <summary>
	/// Also forced back to false when a press must not start long-press tracking: during
	/// reinforcements, on members that have already acted, on paralysed or confused members, and on
	/// members that are not ready.
	/// </summary>
	public bool isPress = false;//用以控制每个按钮当手指 点击后 抬起的时候会触发release
	/// <summary>
	/// Button whose long press is being tracked. It is set only for ready members and is cleared,
	/// with its preview hidden, on release.
	/// </summary>
	public GameObject curGo;
	/// <summary>
	/// Keeps Update from showing the skill preview again on every frame after the threshold; it is
	/// cleared once the press ends.
	/// </summary>
	bool  isShowDrag = false;
	/// <summary>
	/// Set by PlayerOnDragHandler during a press; any drag event keeps the release from being
	/// treated as a short plain tap.
	/// </summary>
	bool isDrag = false; // 是否触发滑动出现滑动栏
	
	// 滑动的时候作判断
	Vector3 mousePos;
	/// <summary>
	/// Position where the press started, taken from the first touch or from the mouse; the release
	/// measures against it to get delayY.
	/// </summary>
	Vector2 touchPos;
	/// <summary>
	/// Overlay tint for greyed buttons (black at 200/255 opacity). shadowOriginalColor is fully
	/// transparent and is used for active buttons.
	/// </summary>
	Color shadowColor;
	Color shadowOriginalColor;
	private Color disableColor;
	/// <summary>
	/// Positive for upward movement, computed as (release y - press y) / 3. For example, 90 pixels
	/// up gives 30, which is past the +20 threshold.
	/// </summary>
	public float delayY; // 滑动后手指离开的时候 屏幕position 的差值
	/// <summary>
	/// When set, keybroadHandle fires the sword skill; ctrl does the same for the unit skill.
	/// </summary>
	bool shift = false;
	bool ctrl = false;
	
	
	/// 是否上下调节
	bool BtnisDown = false;
	// 已经选中Item
	GameObject oldSelectItem;
	/// <summary>
	/// Together with oldSelectItem, marks a press that landed on a member who has already acted, so
	/// the matching release is swallowed instead of treated as a tap. BtnisDown stays true from
	/// press to release and blocks events from other buttons.
	/// </summary>
	bool selectedDown;
	
	// Footer 的切换
	private bool isItemPanelShow = true;
	/// <summary>
	/// The first ChangeFooter call only hides the item button and sets this flag; the panels slide
	/// only from the second call on.
	/// </summary>
	private bool needFooterMove = false;
	
	/// <summary>
	/// Member who last received an item while the info panel is open. The voice line plays only
	/// when this changes, and ShowItemInfoPanel clears it.
	/// </summary>
	private BattlePlayer lastUseItemPlayer;
	
	
	//-------------------------------------------------------
	//	自动测试AI
	//	
	//-------------------------------------------------------
	public PlayerTacticsAI playerTacticsAI;
	
	
	/// <summary>
	/// Resting local y of a button for each colIndex row; a pressed button sits 6 lower, so a
	/// button in row 1 moves from -115 to -121.
	/// </summary>
	int[] colValue = {18, -115, -246};
	/// <summary>
	/// Shows the debug button only for debug players.
	/// </summary>
	void Start()
	{
		// 开启和关闭界面
		if (PlayerData.is_debug_player) {
			debugBtn.SetActive(true);
		}
		else {
			debugBtn.SetActive(false);
		}
	}
	/// <summary>
	/// Caches the battle data singleton, creates the test AI, creates itemList and sets the tint
	/// colours. Every later item or button-state call depends on these.
	/// </summary>
	public void Init ()
	{
		battleDataManager = BattleDataManager.GetInstance ();
		
		
		///
		/// auto test skiil
		///
		playerTacticsAI = new PlayerTacticsAI();
		playerTacticsAI.Init();
		
		itemList = new List<GameObject> ();
		//按钮效果写死，收集时统一修改
		shadowColor = new Color (0, 0, 0, 200 / 255f);
		shadowOriginalColor = new Color (0, 0, 0, 0);
		disableColor = new Color (0.25f, 0.25f, 0.25f);
	}
	
	/// <summary>
	/// Times the current press each frame. The release handler reads time before the next Update
	/// clears it, which is how a tap is told apart from a long press.
	/// </summary>
	void Update ()
	{			
		
		
		if (isPress)
		{
			time += Time.deltaTime;
			// Once the press reaches timeDelay, the preview for a living tracked member is shown a
			// single time per press, guarded by isShowDrag.
			if (time >= timeDelay && isShowDrag == false)//长按像上下 出现滑动栏
			{
				isShowDrag = true;
				if (curGo && !curGo.GetComponent<BattlePanelPlayer> ().hasDead)
				{
					CheckShowDragPanel ();
				}
			}
		}
		else
		{
			// With no press held, the timer, the once-per-press guard and the tracked button's
			// preview are all reset.
			time = 0;// 这个是相当于是用来判断现在是长按还是短按
			isShowDrag = false;
			if (curGo != null)
			{
				ShowSkillPreviewIcon (curGo, BattleEnabledSkillType.Default);
				curGo = null;
			}
		}
	}
	
	// 作为tutorial 触发的时候
	private void keybroadHandle (int index)
	{
		// Picks the slot by party index. Empty slots and members who have already acted are
		// ignored, and shift or ctrl select a skill in place of a normal attack.
		GameObject go = playersArray [index];
		BattlePlayer tmpPlayer = go.GetComponent<BattlePanelPlayer> ().battlePlayer;
		if (tmpPlayer == null)
		{
			return;
		}
		if (go.GetComponent<BattlePanelPlayer> ().isSelected)
		{
			return;
		}
		if (shift)
		{
			testSendSwordSkill (go);
		}
		else if (ctrl)
		{
			testSendUnitSkill (go);
		}
		else
		{
			PlayerOnClickHandler (go);
		}
	}
	
	/// <summary>
	/// Fires the sword skill directly, with no swipe, sound or gunsight record; a silenced member
	/// falls back to a normal attack. It needs at least one enemy and enough sword skill points.
	/// </summary>
	private void testSendSwordSkill (GameObject go)
	{
		BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);
		//------------------------------------------
		//if this player is silence,attact normally
		//------------------------------------------
		if (battlePlayer.CheckIfSilence ())
		{
			PlayerOnClickHandler (go);
			ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
			delayY = 0;
			return;
		}
		//------------------------------------------
		if (battleDataManager.EnemiesList.Count > 0)
		{
			if (SkillPointManager.getInstance ().isCanUseSwordSkill (battlePlayer))
			{
				battlePlayer.attackCount ++;
				SkillPointManager.getInstance ().UseSwordSkill (battlePlayer);
				SetBattlePanelPlayerDisable (go);
				sendBattlePanelSkillPlayer (battlePlayer, SkillPointManager.getInstance ().swordSkillCheckUseReBack);
				ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
			}
		}
	}
	
	/// <summary>
	/// Unit-skill counterpart of testSendSwordSkill; the event is raised inside
	/// unitSkillPointChange after the gauge is redrawn.
	/// </summary>
	private void testSendUnitSkill (GameObject go)
	{
		BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);
		//------------------------------------------
		//if this player is silence,attact normally
		//------------------------------------------
		if (battlePlayer.CheckIfSilence ())
		{
			PlayerOnClickHandler (go);
			ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
			delayY = 0;
			return;
		}
		//------------------------------------------
		
		if (battleDataManager.EnemiesList.Count > 0)
		{
			if (SkillPointManager.getInstance ().isCanUseUnitSkill (battlePlayer))
			{
				SkillPointManager.getInstance ().UseUnitSkill (battlePlayer);
				SetBattlePanelPlayerDisable (go);
				unitSkillPointChange (SkillPointManager.getInstance ().battleCheckUseSkill);
				ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
			}
		}
	}
	
	/// <summary>
	/// Chooses the preview from the skills the tracked member can afford: both, only one, or none.
	/// Silenced members get no preview, and in item mode the icon is left as it is.
	/// </summary>
	private void CheckShowDragPanel ()
	{
		BattlePlayer battlePlayer = GetBattlePlayer (curGo);

		if (battlePlayer.additionalEffectType == AdditionalEffectType.Silence)
		{
			ShowSkillPreviewIcon (curGo, BattleEnabledSkillType.Default);
			return;
		}
		if (isUseItem) {
			return;
		}
		bool hasSwordSkill = SkillPointManager.getInstance ().isCanUseSwordSkill (battlePlayer);
		bool hasUnitSkill = SkillPointManager.getInstance ().isCanUseUnitSkill (battlePlayer);
		if (hasSwordSkill && hasUnitSkill) {
			ShowSkillPreviewIcon (curGo, BattleEnabledSkillType.BothSkills);
		}
		else if (!hasSwordSkill && hasUnitSkill) {
			ShowSkillPreviewIcon (curGo, BattleEnabledSkillType.UnitSkill);
		}
		else if (hasSwordSkill && !hasUnitSkill) {
			ShowSkillPreviewIcon (curGo, BattleEnabledSkillType.SwordSkill);
		}
		else {
			ShowSkillPreviewIcon (curGo, BattleEnabledSkillType.Default);
			return;
		}
	}
	
	/// <summary>
	/// Hides the preview and detaches this panel's drag listener; the press listener is removed
	/// separately in RemoveAllEventHandler.
	/// </summary>
	private void RemoveGameObjectDragHandler (GameObject go)
	{
		ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
		if (UIEventListener.Get (go).onDrag != null)
		{
			UIEventListener.Get (go).onDrag -= this.PlayerOnDragHandler;
		}
	}
	
	// 当对方召唤出版battle 孔
	public void CreatePlayersList (List<BattlePlayer> battlePlayerList)
	{
		// Each member is placed in the playersArray slot at its party position and linked both
		// ways (button to player and player to button), which GetBattlePlayer and
		// GetBattlePanelPlayer rely on. The slot is then labelled with current/total HP, name and
		// element icon.
		if (isInit)
		{
			// Every slot is blanked first, so slots with no member show as empty.
			CleanPlayerItemBtn ();			
			playersList = new List<GameObject> ();
			for (int i = 0; i < battlePlayerList.Count; i++)
			{
				int partyPosition = battlePlayerList [i].battlePropertyObject.partyPosition;
				GameObject buttonData = playersArray [partyPosition];
				playersList.Add (buttonData);
				
				int attribute = battlePlayerList [i].battlePropertyObject.elementalID;
				
				buttonData.GetComponent<BattlePanelPlayer> ().show ();

				buttonData.GetComponent<BattlePanelPlayer> ().myPlayer = battlePlayerList [i];
				buttonData.GetComponent<BattlePanelPlayer> ().battlePlayer = battlePlayerList [i];
				// Back link read by GetBattlePanelPlayer for HP, gauge and enable/disable updates.
				battlePlayerList [i].battlePanelButton = buttonData;
				buttonData.GetComponent<BattlePanelPlayer> ().attribute = attribute;
				
				string tmpHPLabel = TextFormatter.CommaSeperatedNumberFromInt (battlePlayerList [i].battlePropertyObject.currentOfHp) + "/" + TextFormatter.CommaSeperatedNumberFromInt (battlePlayerList [i].battlePropertyObject.totalOfHp);
				buttonData.transform.FindChild ("hpLabel").GetComponent<UILabel> ().text = tmpHPLabel;
				buttonData.transform.FindChild ("hpLabel/shadow").GetComponent<UILabel> ().text = tmpHPLabel;
				buttonData.transform.FindChild ("nameLabel").GetComponent<UILabel> ().text = battlePlayerList [i].battlePropertyObject.name;
				buttonData.transform.FindChild ("attribute").GetComponent<UISprite> ().spriteName = "icon_element_" + attribute;
				buttonData.transform.FindChild ("down").GetComponent<UILabel> ().text = string.Empty;
				buttonData.transform.FindChild ("down").GetComponent<UILabel> ().enabled = false;
				
				buttonData.GetComponent<BattlePanelPlayer> ().playerBg.GetComponent<UISprite> ().spriteName = "battle_charaBtn_frame";
				
				UI2DSprite picture = buttonData.transform.FindChild ("playerImage").GetComponent<UI2DSprite> ();
				
				//独自コードで非表示になっていた為表示に変更
				ShowButton (buttonData);

				string unitName = battlePlayerList [i].gameObject.GetComponent<SpineAsset> ().avatarResourceName;
				picture.sprite2D = battlePlayerList [i].GetComponent<AssetResourceGetter> ().panel;
				picture.MakePixelPerfect ();
			}
			// Gauge visibility is set only after all members are linked, because it looks each
			// member up through its button.
			initUintSkillBarVisible ();
			isInit = false;
		}
	}
	
	/// <summary>
	/// Resets each slot to the empty frame: texts and picture cleared, the empty DOWN label
	/// enabled, and the slot hidden.
	/// </summary>
	private void CleanPlayerItemBtn ()
	{
		int count = playersArray.Length;
		for (int i = 0; i < count; i++)
		{
			playersArray [i].transform.FindChild ("down").GetComponent<UILabel> ().text = string.Empty;
			playersArray [i].GetComponent<BattlePanelPlayer> ().playerBg.GetComponent<UISprite> ().spriteName = "battleEmptyBtn";
			playersArray [i].transform.FindChild ("down").GetComponent<UILabel> ().enabled = true;
			
			UI2DSprite picture = playersArray [i].transform.FindChild ("playerImage").GetComponent<UI2DSprite> ();
			picture.sprite2D = null;
			//空の場合は何も表示しない	
			playersArray [i].transform.FindChild ("hpLabel").GetComponent<UILabel> ().text = string.Empty;
			playersArray [i].transform.FindChild ("hpLabel/shadow").GetComponent<UILabel> ().text = string.Empty;
			playersArray [i].transform.FindChild ("nameLabel").GetComponent<UILabel> ().text = string.Empty;
			playersArray [i].GetComponent<BattlePanelPlayer> ().hide ();
		}
	}
	//------------------
	// 道具相关代码开始
	//------------------
	public void CreateItemList ()
	{
		// Rebuilds the tray: old objects are destroyed, one prefab is made for each item with a
		// positive count, and the tray starts disabled.
		for (int i = 0; i < itemList.Count; i++)
		{
			GameObject item = itemList [i];
			Destroy (item);
		}
		itemList.Clear ();

		List<BattleItem> battleItems = BattleData.GetAllBattleItems ();
		for (int i = 0; i < battleItems.Count; i++)
		{
			BattleItem battleItem = battleItems [i];
			if (battleItem != null && battleItem.count > 0)
			{
				GameObject battleItemObj = (GameObject)Instantiate (Resources.Load ("prefab/BattleItem", typeof(GameObject)));
				
				// Names use the index in the full item list, so skipped zero-count items leave
				// gaps, for example item_0 followed by item_2.
				battleItemObj.name = string.Format ("item_{0}", i);
				battleItemObj.transform.parent = itemGrid.transform;
				battleItemObj.transform.localScale = new Vector3 (0.95f, 0.95f, 0.95f);
				battleItemObj.transform.localPosition = new Vector3 (1, 1, 0);
				battleItemObj.layer = 5;
				
				BattleItemScript battleItemScript = battleItemObj.GetComponent<BattleItemScript> ();
				// Clicking an entry enters item mode through OnItemClickCallback.
				battleItemScript.itemClickFunc = this.OnItemClickCallback;
				battleItemScript.SetItemData (battleItem);
				itemList.Add (battleItemScript.gameObject);
				
			}
		}
		// The tray starts disabled; a later SetItemsEnabled(true) makes the entries clickable.
		SetItemsEnabled(false);
		foreach (GameObject item in itemList)
		{
			if (item != null)
			{
				item.transform.FindChild ("itemBg").gameObject.GetComponent<UISprite> ().color = Color.white;
			}
		}
		// Repacks the grid now and again on the grid's next update, after the new children are
		// added.
		itemGrid.GetComponent<UIGrid> ().Reposition ();
		itemGrid.GetComponent<UIGrid> ().repositionNow = true;

	}

	/// <summary>
	/// Raises the item click callback event.
	/// </summary>
	/// <param name="item">Item.</param>
	public void OnItemClickCallback (BattleItemScript item)
	{
		// Enters item mode for the clicked entry. It stays active until DismissItemInfoPanel runs,
		// directly or when the item runs out.
		battleItem = item;
		isUseItem = true;
		ShowItemInfoPanel (item);
	}

	/// <summary>
	/// Sets the items enabled.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetItemsEnabled (bool enabled)
	{
		// Also switches the header buttons (when a battleHeader object exists) and the item
		// button, and greys or whitens every tray entry.
		GameObject battleHeaderGo = GameObject.Find ("battleHeader");
		if (battleHeaderGo != null)
		{
			// アイテムと逃げるボタンの使用不可になった時はヘルプボタンは使用できるままに変更
			battleHeaderGo.GetComponent<BattleHeader> ().CanUseButton = enabled;
		}
		foreach (GameObject item in itemList)
		{
			if (item != null)
			{				
				item.transform.GetComponent<BoxCollider> ().enabled = enabled;
				if (enabled)
				{
					item.transform.FindChild ("itemBg").gameObject.GetComponent<UISprite> ().color = Color.white;
				}
				else
				{
					item.transform.FindChild ("itemBg").gameObject.GetComponent<UISprite> ().color = Color.gray;
				}
			}
		}
		
		// The footer is toggled only when its state disagrees with enabled. For example, the first
		// disable after the start only arms ChangeFooter, a second disable slides the log in, and
		// a later enable slides the items back.
		if (enabled && !isItemPanelShow)
		{
			ChangeFooter ();
		}
		else if (!enabled && isItemPanelShow)
		{
			ChangeFooter ();
		}
		
		itemButton.GetComponent<BoxCollider> ().enabled = enabled;
		itemButton.GetComponent<UISprite> ().color = enabled ? Color.white : Color.gray;
	}
	
	/// <summary>
	/// Shows the item info panel.
	/// </summary>
	/// <param name="item">Item.</param>
	private void ShowItemInfoPanel (BattleItemScript item)
	{
		// Shows the chosen item's description, its count and its image, then greys the members the
		// item cannot target and lets the Android back key close the panel.
		lastUseItemPlayer = null;
		itemInfoPanel.SetActive (true);
		itemInfoLabel.text = item.battleItem.description;
		// The count shown is capped at 99, so 150 units display as 99.
		itemCountLabel.text = string.Format ("{0}", item.battleItem.count > 99 ? 99 : item.battleItem.count);
		
		itemImage.atlas = SceneCommon.CONTENTS_ATLAS;
		itemImage.spriteName = item.battleItem.image_resource_name;
		// A missing sprite name, or one the atlas does not hold, falls back to no_img.
		if (string.IsNullOrEmpty (item.battleItem.image_resource_name) || !itemImage.isValid)
		{
			itemImage.spriteName = "no_img";
		}
		
		itemImage.MakePixelPerfect ();
		
		CheckBattlePlayerUseItemStatus ();
		
		// AddMissingComponent reuses an existing back-key component, so reopening the panel
		// replaces the callback instead of stacking it.
		NGUITools.AddMissingComponent<AndroidPopupBackCheck> (this.gameObject).EventTriggerDleCallback = this.DismissItemInfoPanel;
	}
	
	/// <summary>
	/// Checks the battle player use item status.
	/// </summary>
	private void CheckBattlePlayerUseItemStatus ()
	{
		// Greys each member the item cannot target and restores the look of the others. Only the
		// look changes and isSelected is left alone, so taps still reach
		// PlayerOnClickForItemHandler, which checks the target again.
		bool canCheckItem = false;
		for (int i = 0; i < playersList.Count; i++)
		{
			GameObject buttonData = playersList [i];
			BattlePanelPlayer scriptData = buttonData.GetComponent<BattlePanelPlayer> ();
			
			BattlePlayer battlePlayer = GetBattlePlayer (buttonData, scriptData.hasDead);
			if (!BattleItemController.CheckItemCanUse (battlePlayer, battleItem.battleItem))
			{
				SetBattlePanelPlayerDisableForItemUser (buttonData);
			}
			else
			{
				SetBattlePanelPlayerButtonSelected (buttonData, false);
				canCheckItem = true;
			}
		}
	}
	
	/// <summary>
	/// Dismisses the item info panel.
	/// </summary>
	public void DismissItemInfoPanel ()
	{
		// Leaves item mode and removes the back-key component that ShowItemInfoPanel attached.
		itemInfoPanel.SetActive (false);
		
		Destroy (NGUITools.AddMissingComponent<AndroidPopupBackCheck> (this.gameObject));
		
		battleItem = null;
		isUseItem = false;
		
		// 点击了panel但是没有点击任何一个人， 所以需要把所有没死， 不是混乱，麻痹的，都开启点击
		for (int i = 0; i < playersList.Count; i++)
		{
			GameObject buttonData = playersList [i];
			BattlePanelPlayer scriptData = buttonData.GetComponent<BattlePanelPlayer> ();
			if (!scriptData.hasDead && (scriptData.battlePlayer.additionalEffectType != AdditionalEffectType.Paralysis && scriptData.battlePlayer.additionalEffectType != AdditionalEffectType.Chaos))
			{
				showButtonEffect (buttonData, false);
				// showButtonEffect does nothing for acted or dead members, and only members still
				// waiting for an order are re-enabled; dead, paralysed and confused members fall
				// to the greyed branch.
				if (!buttonData.GetComponent<BattlePanelPlayer> ().isSelected)
				{
					SetBattlePanelPlayerEnable (buttonData);
				}
			}
			else
			{
				// 如何这个人是麻痹或者混乱， 那么为了道具， 那么需要disable这个人的panel， 这样无法操作到
				SetBattlePanelPlayerDisableForItemUser (buttonData);
			}
		}
	}
	
	/// <summary>
	/// Sets the battle panel player disable for item user.
	/// </summary>
	/// <param name="go">Go.</param>
	private void SetBattlePanelPlayerDisableForItemUser (GameObject go)
	{
		// Greys only. Unlike SetBattlePanelPlayerDisable, it leaves isSelected and the combo pulse
		// untouched.
		SetBattlePanelPlayerButtonSelected (go, true);
	}
	
	/// <summary>
	/// Refreshs the battle item.
	/// </summary>
	/// <returns><c>true</c>, if battle item was refreshed, <c>false</c> otherwise.</returns>
	/// <param name="battleItem">Battle item.</param>
	public bool RefreshBattleItem (BattleItemScript battleItem)
	{
		// Consumes one unit. At zero the tray object is destroyed, the grid is repacked, item mode
		// ends, and false is returned so the caller skips re-checking targets. Otherwise both
		// count labels show the new count capped at 99, for example 3 becomes 2.
		bool CanUseItem = true;
		
		battleItem.battleItem.count--;
		if (battleItem.battleItem.count == 0)
		{
			Destroy (battleItem.gameObject);
			itemGrid.GetComponent<UIGrid> ().Reposition ();
			itemGrid.GetComponent<UIGrid> ().repositionNow = true;
			DismissItemInfoPanel ();
			
			CanUseItem = false;
		}
		else
		{
			battleItem.lblItemCount.text = string.Format ("{0}", battleItem.battleItem.count > 99 ? 99 : battleItem.battleItem.count);
			itemCountLabel.text = string.Format ("{0}", battleItem.battleItem.count > 99 ? 99 : battleItem.battleItem.count);
		}
		
		return CanUseItem;
	}
	//------------------
	// 道具相关代码结束
	//------------------
	
	// battlePlayerList的值没有变化， 只是在总体开始的时候， 所有人的动作值设为true， 手指滑过地方变成
	// false， 在所有人的动作不再放生就人手工操作的时候， 那么需要所有人 动作值变为false
	
	/// <summary>
	/// Adds the event handler.
	/// </summary>
	private void AddEventHandler ()
	{
		// Prepares each friend for a new turn. A set skipThisRound is used up by clearing it, and
		// the button is left as it was. Paralysed or confused members are marked as having acted
		// and greyed. Everyone else is cleared to await an order and shown active. Listeners are
		// attached last.
		for (int i = 0; i < BattleDataManager.GetInstance ().FriendsList.Count; i++)
		{
			BattlePlayer battlePlayer = BattleDataManager.GetInstance ().FriendsList [i];
			if (battlePlayer.additionalEffectType != AdditionalEffectType.Paralysis
				 && battlePlayer.additionalEffectType != AdditionalEffectType.Chaos)
			{
				if (battlePlayer.skipThisRound)//当skipThisRound 为真 则 skip
				{
					battlePlayer.skipThisRound = false;
				}
				else
				{
					// Cleared so this member counts as still needing an order this turn.
					battlePlayer.hasCreateAction = false;
					GameObject battlePanelButton = GetBattlePanelPlayer (battlePlayer);
					SetBattlePanelPlayerEnable (battlePanelButton);
					showButtonEffect (battlePanelButton, false);
				}
			}
			else
			{
				battlePlayer.hasCreateAction = true;//设置为已经帮忙触发了einheit 動作
				GameObject battlePanelButton = GetBattlePanelPlayer (battlePlayer);
				SetBattlePanelPlayerDisable (battlePanelButton);
				showButtonEffect (battlePanelButton, false);
			}
		}
		
		// Attaching after the state changes keeps the first tap from reaching a member whose
		// button is still in last turn's state.
		AddEventPlayerListener ();
	}
	
	/// <summary>
	/// Reset this instance.
	/// 繼続のリセット設定
	/// </summary>
	public void Reset ()
	{
		// Starts a new turn of input by re-running the per-turn setup and listener attachment.
		AddEventHandler ();
	}
	
	
	/// <summary>
	/// Sets has create action.
	/// 重新设置battlePlayer的值
	/// hasCreateAction == false
	/// attacked == false
	/// </summary>
	public void setHasCreateAction ()
	{
		// Clears both flags for every friend without touching any button.
		int friendsNum = battleDataManager.FriendsList.Count;
		for (int i = 0; i < friendsNum; i++)
		{
			BattlePlayer battlePlayer = battleDataManager.FriendsList [i];
			battlePlayer.hasCreateAction = false;
			battlePlayer.attacked = false;
		}
	}
	//--------------------------
	// player skill system code 
	//--------------------------
	/// <summary>
	/// update the used button of the battlePanel.
	/// </summary>
	public void UpdateHPBar (BattlePlayer battlePlayer, float value)
	{//更新发生effect的team member
		// value is the slider fraction supplied by the caller; the labels show current/total HP
		// from the member's properties.
		GameObject battlePanelButton = GetBattlePanelPlayer (battlePlayer);
		string tmpHPLabel = TextFormatter.CommaSeperatedNumberFromInt (battlePlayer.battlePropertyObject.currentOfHp) + "/"
				+ TextFormatter.CommaSeperatedNumberFromInt (battlePlayer.battlePropertyObject.totalOfHp);
		battlePanelButton.transform.FindChild ("hpLabel").GetComponent<UILabel> ().text = tmpHPLabel;
		battlePanelButton.transform.FindChild ("hpLabel/shadow").GetComponent<UILabel> ().text = tmpHPLabel;
		battlePanelButton.transform.FindChild ("hpBar").gameObject.GetComponent<UISlider> ().value = value;
	}
	
	/// <summary>
	/// Removes the single event.
	/// </summary>
	public void RemoveSingleEvent (BattlePlayer battlePlayer, bool hasDead = false)
	{//初始化
		// Greys the member and marks it as acted. When it is dead, hasDead is set and the DOWN
		// label is shown, which makes later press effects skip the button.
		DisableBattlePanel (battlePlayer);
		GameObject battlePanelButton = GetBattlePanelPlayer (battlePlayer);
		battlePanelButton.GetComponent<BattlePanelPlayer> ().hasDead = hasDead;
		if (hasDead)
		{
			battlePanelButton.transform.FindChild ("down").GetComponent<UILabel> ().enabled = true;
			battlePanelButton.transform.FindChild ("down").GetComponent<UILabel> ().text = "DOWN";
		}
	}
	
	/// <summary>
	/// Adds the single event.
	/// </summary>
	public void AddSingleEvent (BattlePlayer battlePlayer, bool reBron)
	{
		// EnableBattlePanel clears both isSelected and hasDead, so this is also the revive path.
		EnableBattlePanel (battlePlayer);
		GameObject battlePanelButton = GetBattlePanelPlayer (battlePlayer);
		showButtonEffect (battlePanelButton, false);
		// On revival, a swallowed press that was pending on this button is forgotten, so the next
		// release is handled normally.
		if (reBron && battlePanelButton == oldSelectItem)
		{
			//如果有复活技能的时候 old select item 和 clear
			oldSelectItem = null;
			selectedDown = false;
		}
	}
	
	/// <summary>
	/// Public entry to grey a member's button and mark it as acted.
	/// </summary>
	public void DisableBattlePanelByBattlePlayer (BattlePlayer battlePlayer)
	{
		DisableBattlePanel (battlePlayer);
	}
	
	private void DisableBattlePanel (BattlePlayer battlePlayer)
	{
		GameObject buttonData = GetBattlePanelPlayer (battlePlayer);
		SetBattlePanelPlayerDisable (buttonData);
	}
	
	private void EnableBattlePanel (BattlePlayer battlePlayer)
	{
		GameObject buttonData = GetBattlePanelPlayer (battlePlayer);
		SetBattlePanelPlayerEnable (buttonData);
	}
	
	/// <summary>
	/// Removes all event handler.
	/// </summary>
	public void RemoveAllEventHandler ()
	{//remove 同时 damage 的按键
		// Detaches the press and drag listeners from every button. Living buttons get their full
		// colours back and their combo pulse stopped, while isSelected is kept.
		foreach (GameObject go in playersList)
		{
			if (go != null)
			{
				if (UIEventListener.Get (go).onPress != null)
				{
					UIEventListener.Get (go).onPress -= this.PlayerOnPressHandler;
				}
				RemoveGameObjectDragHandler (go);
				if (go.GetComponent<BattlePanelPlayer> ().hasDead == false)
				{
					ShowButton (go);
					ComboTweenAnimation (go, false);
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the button.
	/// </summary>
	/// <param name="go">Go.</param>
	private void HideButton (GameObject go)
	{
		// Changes the look only; isSelected and hasDead stay as they are.
		SetBattlePanelPlayerButtonSelected (go, true);
	}
	
	/// <summary>
	/// Shows the button.
	/// </summary>
	/// <param name="go">Go.</param>
	private void ShowButton (GameObject go)
	{
		// Changes the look only; isSelected and hasDead stay as they are.
		SetBattlePanelPlayerButtonSelected (go, false);
	}
	
	/// <summary>
	/// Resolves a long press or a swipe. Silence falls back to a normal attack, paralysis or
	/// confusion only resets the button, and item mode skips the skill logic. delayY then picks the
	/// sword skill (above 20), the unit skill (below -20) or nothing. For example, 90 pixels up
	/// gives 30 and tries the sword skill, while 30 pixels up gives 10 and just releases the
	/// button.
	/// </summary>
	public void CheckSkill (GameObject go)
	{
		BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);

		//------------------------------------------
		//if this player is silence,attact normally
		//------------------------------------------
		if (battlePlayer.CheckIfSilence ())
		{
			PlayerOnClickHandler (go);
			ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
			delayY = 0;
			return;
		}
		//------------------------------------------
		
		if (battlePlayer.additionalEffectType == AdditionalEffectType.Paralysis
			 || battlePlayer.additionalEffectType == AdditionalEffectType.Chaos)
		{
			showButtonEffect (go, false);
			delayY = 0;
			return;
		}
		
		
		if (!isUseItem)// 如何不处于使用道具的模式则进入 如果是使用道具 则点击的时候 进行道具的发动
		{
			if (delayY > up)
			{
				// The swipe sound plays even when the skill turns out to be unaffordable.
				new CriAtomSourceCreator ().CreateSE ("SE_010026");
				if (battleDataManager.EnemiesList.Count > 0)
				{
					if (SkillPointManager.getInstance ().isCanUseSwordSkill (battlePlayer))
					{						
						// attackCount is raised before the skill points are spent, and the object
						// passed to the event is read from SkillPointManager after UseSwordSkill.
						battlePlayer.attackCount ++;
						SkillPointManager.getInstance ().UseSwordSkill (battlePlayer);	
						SetBattlePanelPlayerDisable (go);
						sendBattlePanelSkillPlayer (battlePlayer, SkillPointManager.getInstance ().swordSkillCheckUseReBack);
						ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
						otherPlayerHasCombo ();
						// hasTarget records whether a gunsight target existed when the order was
						// given.
						if (BattleGunsightManager.target != null)
						{
							battlePlayer.hasTarget = true;
						}
						else
						{
							battlePlayer.hasTarget = false;
						}
						
						//------------------------------------------------------------------
						//close sword skill panel shine and shine effect while second sword-slill
						//------------------------------------------------------------------
						go.transform.FindChild ("battlePanelLight").GetComponent<UISprite> ().enabled = false;
						// The ready glow is switched off because the gauge has just been spent.
						go.transform.FindChild ("battlePanelLight").GetComponent<TweenAlpha> ().enabled = false;
						
					}
					else
					{
						showButtonEffect (go, false);
					}
				}

			}
			else if (delayY < down)
			{
				new CriAtomSourceCreator ().CreateSE ("SE_010027");
				if (battleDataManager.EnemiesList.Count > 0)
				{
					if (SkillPointManager.getInstance ().isCanUseUnitSkill (battlePlayer))
					{
						SkillPointManager.getInstance ().UseUnitSkill (battlePlayer);
						SetBattlePanelPlayerDisable (go);
						// The event for the unit skill is raised inside unitSkillPointChange,
						// after the gauges are redrawn, with the object read after UseUnitSkill.
						unitSkillPointChange (SkillPointManager.getInstance ().battleCheckUseSkill);
						
						ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
						otherPlayerHasCombo ();
					}
					else
					{
						showButtonEffect (go, false);
					}
				}
			}
			else
			{
				showButtonEffect (go, false);
			}
			
			// Cleared after every resolution so AutoAction and the next release start from zero.
			delayY = 0;
		}
	}
	
	/// <summary>
	/// Tutorial variant: only an upward swipe counts, and the method returns true only when the
	/// sword skill fired, so the caller can advance. It has no item-mode or paralysis checks and
	/// records no gunsight target.
	/// </summary>
	public bool TutorialCheckSwordSkill (GameObject go)
	{
		BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);
		//------------------------------------------
		//if this player is silence,attact normally
		//------------------------------------------
		if (battlePlayer.CheckIfSilence ())
		{
			PlayerOnClickHandler (go);
			ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
			delayY = 0;
			return false;
		}
		//------------------------------------------
		
		if (delayY > up)
		{
			new CriAtomSourceCreator ().CreateSE ("SE_010026");
			
			if (battleDataManager.EnemiesList.Count > 0)
			{
				if (SkillPointManager.getInstance ().isCanUseSwordSkill (battlePlayer))
				{
					battlePlayer.attackCount ++;
					SkillPointManager.getInstance ().UseSwordSkill (battlePlayer);
					SetBattlePanelPlayerDisable (go);
					sendBattlePanelSkillPlayer (battlePlayer, SkillPointManager.getInstance ().swordSkillCheckUseReBack);
					
					ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
					otherPlayerHasCombo ();
					//tutorial clearup
					go.transform.FindChild ("battlePanelLight").GetComponent<UISprite> ().enabled = false;
					go.transform.FindChild ("battlePanelLight").GetComponent<TweenAlpha> ().enabled = false;
					return true;
				}
				else
				{
					showButtonEffect (go, false);
				}
			}
		}
		else
		{
			showButtonEffect (go, false);
		}
		delayY = 0;
		return false;
	}
	
	/// <summary>
	/// Tutorial variant for the unit skill: only a downward swipe past -20 counts, and the method
	/// returns true only when the skill fired.
	/// </summary>
	public bool TutorialCheckUnitSkill (GameObject go)
	{
		BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);
		//------------------------------------------
		//if this player is silence,attact normally
		//------------------------------------------
		if (battlePlayer.CheckIfSilence ())
		{
			PlayerOnClickHandler (go);
			ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
			delayY = 0;
			return false;
		}
		//------------------------------------------
		
		if (delayY < down)
		{
			new CriAtomSourceCreator ().CreateSE ("SE_010027");
			if (battleDataManager.EnemiesList.Count > 0)
			{
				if (SkillPointManager.getInstance ().isCanUseUnitSkill (battlePlayer))
				{
					SkillPointManager.getInstance ().UseUnitSkill (battlePlayer);
					SetBattlePanelPlayerDisable (go);
					unitSkillPointChange (SkillPointManager.getInstance ().battleCheckUseSkill);
					
					ShowSkillPreviewIcon (go, BattleEnabledSkillType.Default);
					otherPlayerHasCombo ();
					return true;
				}
				else
				{
					showButtonEffect (go, false);
				}
			}
		}else
		{
			showButtonEffect (go, false);
		}
		delayY = 0;
		return false;
	}
	
	/// <summary>
	/// Any drag event during a press counts, however small; the actual distance is judged on
	/// release.
	/// </summary>
	public void PlayerOnDragHandler (GameObject go, Vector2 delta)
	{
		if (isPress)
		{
			isDrag = true;
		}
	}
	
	/// <summary>
	/// Sets the battle panel player disable.
	/// </summary>
	/// <param name="go">Go.</param>
	private void SetBattlePanelPlayerDisable (GameObject go)
	{
		// isSelected marks the member as having acted. PlayerOnClickHandler, showButtonEffect and
		// the combo pulse all skip such members until they are enabled again.
		go.GetComponent<BattlePanelPlayer> ().isSelected = true;
		ComboTweenAnimation (go, false);
		
		SetBattlePanelPlayerButtonSelected (go, true);
	}
	
	/// <summary>
	/// Sets the battle panel player enable.
	/// </summary>
	/// <param name="go">Go.</param>
	private void SetBattlePanelPlayerEnable (GameObject go)
	{
		// Enabling also clears hasDead and hides the DOWN label, so this serves for revival as
		// well as for a new turn.
		go.GetComponent<BattlePanelPlayer> ().isSelected = false;
		go.GetComponent<BattlePanelPlayer> ().hasDead = false;
		
		SetBattlePanelPlayerButtonSelected (go, false);
		go.transform.FindChild ("down").GetComponent<UILabel> ().enabled = false;
	}
	
	/// <summary>
	/// Adds the event player listener.
	/// </summary>
	private void AddEventPlayerListener ()
	{
		// A listener is added only while the delegate is empty, so repeated turns never subscribe
		// this panel twice.
		for (int i = 0; i < playersList.Count; i++)
		{
			if (UIEventListener.Get (playersList [i]).onPress == null)
			{
				UIEventListener.Get (playersList [i]).onPress += this.PlayerOnPressHandler;
			}
			
			if (UIEventListener.Get (playersList [i]).onDrag == null)
			{
				UIEventListener.Get (playersList [i]).onDrag += this.PlayerOnDragHandler;
			}
		}
	}
	
	/// <summary>
	/// Sets the battle panel player button selected.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="selected">If set to <c>true</c> selected.</param>
	private void SetBattlePanelPlayerButtonSelected (GameObject go, bool selected)
	{
		// true draws the greyed look and false restores full colours. The unitSkillBar1 to
		// unitSkillBar3 children are looked up and skipped when missing; the other named children
		// have to exist.
		if (selected)
		{
			go.transform.FindChild ("shadow").GetComponent<UISprite> ().color = shadowColor;
			go.transform.FindChild ("hpLabel").GetComponent<UILabel> ().color = disableColor;
			go.transform.FindChild ("playerImage").GetComponent<UI2DSprite> ().color = disableColor;
			go.transform.FindChild ("attribute").GetComponent<UISprite> ().color = disableColor;
			go.transform.FindChild ("nameLabel").GetComponent<UILabel> ().color = disableColor;
			GameObject hpBar = go.transform.FindChild ("hpBar").gameObject;
			hpBar.transform.FindChild ("Background").GetComponent<UISprite> ().color = disableColor;
			// Gauge foregrounds are dimmed through alpha, since their colour carries the gauge
			// sprite.
			hpBar.transform.FindChild ("Foreground").GetComponent<UISprite> ().alpha = 0.25f;
			//C S S预览
			go.transform.FindChild ("unitSkill1").GetComponent<UILabel> ().color = disableColor;
			go.transform.FindChild ("unitSkill2").GetComponent<UILabel> ().color = disableColor;
			go.transform.FindChild ("unitSkill3").GetComponent<UILabel> ().color = disableColor;
			
			//CSS
			for (int i = 1; i < 4; i++)
			{
				Transform skillBarTransform = go.transform.FindChild ("unitSkillBar" + i);
				if (skillBarTransform != null)
				{
					skillBarTransform.gameObject.transform.FindChild ("Background").GetComponent<UISprite> ().color = disableColor;
					skillBarTransform.gameObject.transform.FindChild ("Foreground").GetComponent<UISprite> ().alpha = 0.25f;
				}
			}
		}
		else
		{
			go.transform.FindChild ("shadow").GetComponent<UISprite> ().color = shadowOriginalColor;
			go.transform.FindChild ("nameLabel").GetComponent<UILabel> ().color = Color.white;
			go.transform.FindChild ("hpLabel").GetComponent<UILabel> ().color = Color.white;
			go.transform.FindChild ("playerImage").GetComponent<UI2DSprite> ().color = Color.white;
			go.transform.FindChild ("attribute").GetComponent<UISprite> ().color = Color.white;
			GameObject hpBar = go.transform.FindChild ("hpBar").gameObject;
			hpBar.transform.FindChild ("Background").GetComponent<UISprite> ().color = Color.white;
			hpBar.transform.FindChild ("Foreground").GetComponent<UISprite> ().alpha = 1.0f;
			// CSS预览
			go.transform.FindChild ("unitSkill1").GetComponent<UILabel> ().color = Color.white;
			go.transform.FindChild ("unitSkill2").GetComponent<UILabel> ().color = Color.white;
			go.transform.FindChild ("unitSkill3").GetComponent<UILabel> ().color = Color.white;
			
			for (int i = 1; i < 4; i++)
			{
				Transform skillBarTransform = go.transform.FindChild ("unitSkillBar" + i);
				if (skillBarTransform != null)
				{
					skillBarTransform.gameObject.transform.FindChild ("Background").GetComponent<UISprite> ().color = Color.white;
					skillBarTransform.gameObject.transform.FindChild ("Foreground").GetComponent<UISprite> ().alpha = 1.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Players the on press handler.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="_isPress">If set to <c>true</c> is press.</param>
	private void PlayerOnPressHandler (GameObject go, bool _isPress)
	{
		// Press and release listener for member buttons. During enemy reinforcements presses are
		// dropped.
		if (BattleEnemyDropManager.isReinforce)
		{
			isPress = false;
			return;
		}
		
		// While one button is held, events from any other button are ignored, so a second finger
		// cannot start or end another member's action.
		if (BtnisDown && go != curGo && curGo != null)//curGo = current click player down 
		{
			return;
		}
		isPress = _isPress;// 设置成 touch 和 up的标识符
		if (isPress) ///press 往下按 
		{
			BtnisDown = true;// 代表着 有按键按着我 
			
			// The start point comes from the first touch, or from the mouse when its button went
			// down this frame.
			if (Input.touchCount > 0)
			{
				touchPos = Input.GetTouch (0).position;
			}
			if (Input.GetMouseButtonDown (0))
			{
				mousePos = Input.mousePosition;
			}
			//保存几个属性
			BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);
			// A press on a member who has already acted is cancelled, and the button is remembered
			// so its release is swallowed below.
			if (go.GetComponent<BattlePanelPlayer> ().isSelected && battlePlayer.additionalEffectType != AdditionalEffectType.Paralysis && battlePlayer.additionalEffectType != AdditionalEffectType.Chaos)
			{
				isPress = false;
				selectedDown = true;
				oldSelectItem = go;
				return;
			}
			
			// In item mode the pressed look appears only on members the item can target.
			if (isUseItem)
			{
				if (BattleItemController.CheckItemCanUse (battlePlayer, battleItem.battleItem))
				{
					showButtonEffect (go, true);
				}
			}
			else
			{
				showButtonEffect (go, true);
			}
			
			// 如果当前这个人被麻痹或者混乱， 则不产生放大效果，也无法产生滑动效果
			if (battlePlayer.additionalEffectType == AdditionalEffectType.Paralysis
				 || battlePlayer.additionalEffectType == AdditionalEffectType.Chaos)
			{
				isPress = false;
				return;
			}
			
			// Only ready members are tracked for the long press. Others are cancelled here, and
			// their release just resets the button through PlayerOnClickHandler.
			if (battlePlayer.playerStatus == PlayerStatus.ready)
			{
				curGo = go;
			}
			else
			{
				isPress = false;
				selectedDown = false;
				return;
			}
			
		}
		else
		{ //抬起
			// On release the hold lock is freed first, so other buttons accept presses again even
			// when this release is swallowed.
			BtnisDown = false;
			// 如何没有长按，并且是在已经选中之后按下的
			if (selectedDown && oldSelectItem == go && !go.GetComponent<BattlePanelPlayer> ().hasDead)
			{
				oldSelectItem = null;
				selectedDown = false;
				return;
			}
			
			// For example, a touch that starts at y 400 and ends at y 490 gives delayY = -(400 -
			// 490) / 3 = 30.
			if (Input.touchCount > 0)
			{
				delayY = -(touchPos.y - Input.GetTouch (0).position.y) / 3f;
			}
			else
			{
				delayY = -(mousePos.y - Input.mousePosition.y) / 3f;
			}
			
			// A release under 0.5 s with no drag is a tap, and in item mode every release is a
			// tap. A short release whose travel stays within ±20 is also a tap, and anything else
			// goes to CheckSkill. For example, 0.3 s with 30 pixels up gives delayY 10 and counts
			// as a tap, while 0.3 s with 90 pixels up gives 30 and fires the sword skill.
			if (time < timeDelay && isDrag == false)
			{
				PlayerOnClickHandler (go);
			}
			else
			{
				if (isUseItem)
				{					
					PlayerOnClickHandler (go);
				}
				else if (time < timeDelay && delayY < 20 && delayY > -20)
				{
					PlayerOnClickHandler (go);
				}
				else
				{
					CheckSkill (go);
				}
			}
			
			// The tracked button's preview is hidden whatever the outcome.
			if (curGo != null)
			{
				ShowSkillPreviewIcon (curGo, BattleEnabledSkillType.Default);
				curGo = null;
			}
			// time and isDrag are cleared here as well as in Update, so the next press starts
			// clean even within the same frame.
			time = 0;
			isDrag = false;
		}
	}
	
	/// <summary>
	/// Showbuttons the effect.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="isPress">If set to <c>true</c> is press.</param>
	private void showButtonEffect (GameObject go, bool isPress)
	{
		// Acted or dead members keep their look. A pressed button is greyed and lowered 6 units
		// from its row's resting y.
		if (go.GetComponent<BattlePanelPlayer> ().isSelected || go.GetComponent<BattlePanelPlayer> ().hasDead)
		{
			return;
		}
		
		if (isPress)//down
		{						
			SetBattlePanelPlayerButtonSelected (go, true);
			go.transform.localPosition = new Vector3 (go.transform.localPosition.x, colValue [go.GetComponent<BattlePanelPlayer> ().colIndex] - 6, go.transform.localPosition.z);
		}
		else
		{//up            
			SetBattlePanelPlayerButtonSelected (go, false);
			go.transform.localPosition = new Vector3 (go.transform.localPosition.x, colValue [go.GetComponent<BattlePanelPlayer> ().colIndex], go.transform.localPosition.z);
		}
	}
	/// <summary>
	/// change the unit skill point when the attack happened
	/// </summary>
	/// <param name="battleCheckUseSkillObject">Battle check use skill object.</param>
	private void unitSkillPointChange (BattleCheckUseSkillObject battleCheckUseSkillObject)
	{
		// Redraws the member's unit skill gauges from the percent list before reporting the action
		// through the event.
		MyDebug.Log (battleCheckUseSkillObject);
		List<double> unitSkillPointList = battleCheckUseSkillObject.battlePlayer.battlePropertyObject.unitSkillPointPercentList;
		
		UpdateUnitSkillPointBar (battleCheckUseSkillObject.battlePlayer, unitSkillPointList);
		
		
		
		sendBattlePanelSkillPlayer (battleCheckUseSkillObject.battlePlayer, battleCheckUseSkillObject);
	}
	
	/// <summary>
	/// Updates the unit skill point bar.
	/// </summary>
	/// <param name="battlePlayer">Battle player.</param>
	/// <param name="unitSkillPointList">Unit skill point list.</param>
	public void UpdateUnitSkillPointBar (BattlePlayer battlePlayer, List<double> unitSkillPointList)
	{
		// Shows at most one ready label: the last gauge at or above 1 wins. For example, [1.0,
		// 1.0, 0.2] leaves unitSkill2 visible, and a sound request is made for each full gauge.
		// The bars are then animated one after another in a tween chain.
		GameObject battlePanelButton = GetBattlePanelPlayer (battlePlayer);
		TweenDelegate.TweenCallbackWParms callBackFunc = null;
		
		for (int i = 0; i < unitSkillPointList.Count; i++)
		{
			if ((float)unitSkillPointList[i] >=1)
			{
				if (i == 0)
				{
					battlePanelButton.transform.FindChild ("unitSkill1").GetComponent<UILabel>().enabled = true;
					battlePanelButton.transform.FindChild ("unitSkill2").GetComponent<UILabel>().enabled = false;
					battlePanelButton.transform.FindChild ("unitSkill3").GetComponent<UILabel>().enabled = false;
				}
				else if (i == 1)
				{
					battlePanelButton.transform.FindChild ("unitSkill1").GetComponent<UILabel>().enabled = false;
					battlePanelButton.transform.FindChild ("unitSkill2").GetComponent<UILabel>().enabled = true;
					battlePanelButton.transform.FindChild ("unitSkill3").GetComponent<UILabel>().enabled = false;
				}
				else
				{
					battlePanelButton.transform.FindChild ("unitSkill1").GetComponent<UILabel>().enabled = false;
					battlePanelButton.transform.FindChild ("unitSkill2").GetComponent<UILabel>().enabled = false;
					battlePanelButton.transform.FindChild ("unitSkill3").GetComponent<UILabel>().enabled = true;
				}
				
				new CriAtomSourceCreator ().CreateSE ("SE_010025");
			} else 
			{
															// A first gauge below full hides all three labels; a
															// later gauge below full keeps whatever earlier
															// iterations set.
															if (i == 0)
				{
					battlePanelButton.transform.FindChild ("unitSkill1").GetComponent<UILabel>().enabled = false;
					battlePanelButton.transform.FindChild ("unitSkill2").GetComponent<UILabel>().enabled = false;
					battlePanelButton.transform.FindChild ("unitSkill3").GetComponent<UILabel>().enabled = false;
				}
			}
			// The direction of the chain is decided from the first gauge only: fill when its
			// target is above the slider, drain otherwise.
			if (callBackFunc == null)
			{
				if (unitSkillPointList[i] > battlePanelButton.transform.FindChild ("unitSkillBar" + (i + 1)).GetComponent<UISlider> ().value)
				{
					callBackFunc = AddUnitSkillPointBarValue;
				}
				else
				{
					callBackFunc = MinusUnitSkillPointBarValue;
				}
			}
			
		}
		// A 0.1 s tween to the current scale acts as a short delay. Its completion starts the
		// chain with a null index, which each chain method maps to its own starting bar.
		HOTween.To (battlePanelButton.transform.FindChild ("unitSkillBar1"), 0.1f,
                        new TweenParms ().Prop ("localScale", Vector3.one)
                        .OnComplete (callBackFunc, new object[] {unitSkillPointList, null, battlePanelButton.transform}));
		
	}
	
	private void AddUnitSkillPointBarValue (TweenEvent e)
	{
		// Fill chain: it tweens bar index+1 to its target, then calls itself with the next index
		// until the list ends. The duration is half the distance, so going from 0.2 to 0.8 takes
		// 0.3 s; tutorial players get 0 s.
		List<double> unitSkillPointList = ((object[])e.parms) [0] as List<double>;
		int index = 0;
		if (((object[])e.parms) [1] != null)
		{
			index = int.Parse (((object[])e.parms) [1].ToString ());
		}
		Transform tran = ((object[])e.parms) [2] as Transform;
		
		if (index < unitSkillPointList.Count)
		{
			UISlider skillBar = tran.FindChild ("unitSkillBar" + (index + 1)).GetComponent<UISlider> ();
            float a;
            if (TutorialController.getInstance().isTutorialPlayer())
            {
                a = 0;
            }else
            {
                a = (float)Mathf.Abs((float)unitSkillPointList[index] - skillBar.value) / 2;
		}
            // ++index passes the following bar to the next step; the chain ends once index reaches
            // the list count.
            HOTween.To(skillBar, a,
			                        new TweenParms().Prop ("value", (float)unitSkillPointList [index])
			                        .OnComplete (AddUnitSkillPointBarValue, new object[]{ unitSkillPointList, ++index, tran }));
		}
	}
	
	/// <summary>
	/// Drain chain: it starts at the last bar and walks down to the first, each step lasting half
	/// the distance moved.
	/// </summary>
	private void MinusUnitSkillPointBarValue (TweenEvent e)
	{
		List<double> unitSkillPointList = ((object[])e.parms) [0] as List<double>;
		int index = unitSkillPointList.Count - 1;
		if (((object[])e.parms) [1] != null)
		{
			index = int.Parse (((object[])e.parms) [1].ToString ());
		}
		Transform tran = ((object[])e.parms) [2] as Transform;
		
		if (index >= 0)
		{
			UISlider skillBar = tran.FindChild ("unitSkillBar" + (index + 1)).GetComponent<UISlider> ();
			float a = Mathf.Abs ((float)unitSkillPointList [index] - skillBar.value) / 2;
			HOTween.To (skillBar, a,
			                        new TweenParms().Prop ("value", (float)unitSkillPointList [index])
			                        .OnComplete (MinusUnitSkillPointBarValue, new object[]{ unitSkillPointList, --index, tran }));
		}
	}
	
	/// <summary>
	/// Pops the bar to 1.5 times its size over 0.25 s, then ResetUnitSkillBarHandler brings it back
	/// to normal size over another 0.25 s.
	/// </summary>
	private void ScaleUnitSkillBar (Transform transform)
	{

		HOTween.To (transform, 0.25f,
		                        new TweenParms().Prop ("localScale", new Vector3 (1.5f, 1.5f, 1f))
		                        .OnComplete (ResetUnitSkillBarHandler, new object[]{ transform }));
		
	}
	
	private void ResetUnitSkillBarHandler (TweenEvent e)
	{
		Transform tran = ((object[])e.parms) [0] as Transform;
		HOTween.To (tran, 0.25f,
                        new TweenParms().Prop ("localScale", Vector3.one));
	}
	
	/// <summary>
	/// Starts at 4 times the size and 100 units to the left, then slides and shrinks into place
	/// over 0.5 s; HOTween.From tweens from the given position back to the current one.
	/// </summary>
	private void ScaleDownUnitSkill (Transform transform)
	{

		transform.localScale = new Vector3 (4f, 4f, 1f);
                HOTween.From(transform, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(transform.localPosition.x - 100,transform.localPosition.y, transform.localPosition.z)));
		HOTween.To (transform, 0.5f,
                        new TweenParms().Prop ("localScale", Vector3.one));
	}
	
	/// <summary>
	/// Hides all three gauges on every button, then shows the first k for a member with k unit
	/// skills; two skills show bars 1 and 2, and a null list shows none.
	/// </summary>
	private void initUintSkillBarVisible ()//部分　CSS盤面だけ表示される処理
			{
		
		setSkillBarVisible (false);
		
		for (int i =0; i <playersList.Count; i++)
		{
			BattlePlayer player = GetBattlePlayer (playersList [i], playersList [i].GetComponent<BattlePanelPlayer> ().hasDead);
			if (player.battlePropertyObject.playerBattleUnitSkillList != null)
			{
				
				for (int j = 0; j < player.battlePropertyObject.playerBattleUnitSkillList.Count; j++)
				{
					playersList [i].transform.FindChild ("unitSkillBar" + (j + 1)).GetComponent<UISlider> ().transform.FindChild ("Foreground").GetComponent<UISprite> ().enabled = true;
					playersList [i].transform.FindChild ("unitSkillBar" + (j + 1)).GetComponent<UISlider> ().transform.FindChild ("Background").GetComponent<UISprite> ().enabled = true;
				}
			} 
		}
	}
	
	/// <summary>
	/// Toggles only the sprites; the slider values are kept.
	/// </summary>
	private void setSkillBarVisible (bool value)
	{
		for (int i =0; i <playersList.Count; i++)
		{
			for (int j = 0; j <3; j++)
			{
				playersList [i].transform.FindChild ("unitSkillBar" + (j + 1)).GetComponent<UISlider> ().transform.FindChild ("Foreground").GetComponent<UISprite> ().enabled = value;
				playersList [i].transform.FindChild ("unitSkillBar" + (j + 1)).GetComponent<UISlider> ().transform.FindChild ("Background").GetComponent<UISprite> ().enabled = value;
			}
		}
	}
	
	//-----------------------------------
	// over ###########
	//-----------------------------------
	
	/// <summary>
	/// Players the on click handler.
	/// 普通攻击
	/// </summary>
	/// <param name="go">Go.</param>
	public void PlayerOnClickHandler (GameObject go)
	{		
		// Normal attack. Paralysed or confused members only get their button reset, and nothing
		// happens without enemies.
		if (!isUseItem)
		{
			BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);
			
			if (battlePlayer.additionalEffectType == AdditionalEffectType.Paralysis
				 || battlePlayer.additionalEffectType == AdditionalEffectType.Chaos)
			{
				showButtonEffect (go, false);
				return;
			}
			
			if (battleDataManager.EnemiesList.Count > 0)
			{
				// Only ready members who have not yet acted this turn can attack; any other tap
				// just resets the button.
				if (battlePlayer.playerStatus == PlayerStatus.ready
					 && !go.GetComponent<BattlePanelPlayer> ().isSelected)
				{
					SetBattlePanelPlayerDisable (go);
					// The button is greyed and marked before the event is raised, so the same
					// member cannot be ordered twice in one turn.
					battlePlayer.attackCount ++;
					
					//------------------
					//		以下为报告服务器数据
					//------------------
					BattleCheckUseSkillObject battleCheckUseSkillObject = new BattleCheckUseSkillObject ();
					// This typeName marks the action as a normal attack for the event's handlers.
					battleCheckUseSkillObject.typeName = "NormalAttackBattlePlayerActorBehavior";
					sendBattlePanelSkillPlayer (battlePlayer, battleCheckUseSkillObject);
					
					otherPlayerHasCombo ();
					
					if (BattleGunsightManager.target != null)
					{
						battlePlayer.hasTarget = true;
					}
					else
					{
						battlePlayer.hasTarget = false;
					}
				}
				else
				{
					showButtonEffect (go, false);
				}
			}
		}
		else
		{
			
			PlayerOnClickForItemHandler (go);
		}
	}
	
	/// <summary>
	/// Plas the voice for use item.
	/// </summary>
	/// <param name="go">Go.</param>
	private void  playVoiceForUseItem (GameObject go)
	{
		// Both names are built from the character's voice resource name; Abc would give
		// abc_bat_0002 and VO_Abc_bat. Members with no voice asset or an empty name stay silent.
		BattleVoiceAsset battleVoiceAsset = lastUseItemPlayer.gameObject.GetComponent<BattleVoiceAsset> ();
		if (battleVoiceAsset != null && !string.IsNullOrEmpty (battleVoiceAsset.characterVoiceResourceName))
		{
			battleVoiceAsset.Play (battleVoiceAsset.characterVoiceResourceName.ToLower () + "_bat_0002", "VO_" + battleVoiceAsset.characterVoiceResourceName + "_bat");
		}
	}
	
	/// <summary>
	/// choose the player who using item
	/// Players the on click for item handler.
	/// </summary>
	/// <param name="go">Go.</param>
	private void PlayerOnClickForItemHandler (GameObject go)
	{
		// Applies the chosen item to the tapped member. Only a successful use consumes a unit;
		// while units remain, the valid targets are re-checked.
		BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);
		if (isUseItem && battleItem != null && DrugsBackAndUpdataPlayerState (battlePlayer))
		{
			if (RefreshBattleItem (battleItem))
			{
				CheckBattlePlayerUseItemStatus ();
			}
			//play drug voice
			
			if (lastUseItemPlayer == null)
			{
				// A voice plays on the first use after the panel opens and whenever the target
				// changes; repeated uses on the same member stay silent.
				lastUseItemPlayer = battlePlayer;
				playVoiceForUseItem (go);
			}
			else if (lastUseItemPlayer != battlePlayer)
			{
				lastUseItemPlayer = battlePlayer;
				playVoiceForUseItem (go);
			}
		}
	}
	
	/// <summary>
	/// Drugses the back and updata player state.
	/// </summary>
	/// <returns><c>true</c>, if back and updata player state was drugsed, <c>false</c> otherwise.</returns>
	/// <param name="battlePlayer">Battle player.</param>
	private bool DrugsBackAndUpdataPlayerState (BattlePlayer battlePlayer)
	{
		// Returns true only when the item took effect. Members who are not ready accept only
		// revive items. An effect_range of 1 targets the tapped member and 99 targets the whole
		// party; any other range does nothing.
		bool returnValue = false;
		if (battleItem != null)
		{
			if (battlePlayer.playerStatus != PlayerStatus.ready &&
				!battleItem.battleItem.effect.is_revive)
			{
				return false;
			}
			
			if (battleItem.battleItem.effect.effect_range == 1)
			{
				//如何目标不符合条件 返回无法发动道具
				if (BattleItemController.CheckItemCanUse (battlePlayer, battleItem.battleItem))
				{
					BattleLogUtil.AddLog (12, true, new string[]{ battleItem.battleItem.name});
					MyDebug.Log ("用药状态");
					// 单人道具发动效果
					float num = BattleItemController.useItemForBattlePlayer (battlePlayer, battleItem);
					// A negative result from useItemForBattlePlayer counts as failure, and nothing
					// is recorded.
					if (num >= 0)
					{
						if (battleItem.battleItem.effect.is_revive)
						{
							// A revived member's button is found by indexing playersList with
							// playerID and marked alive again.
							playersList [battlePlayer.playerID].GetComponent<BattlePanelPlayer> ().hasDead = false;
						}
						battlePlayer.UpdateHPBar ();
						BattleItemController.CopyItemAndAddToList (battleItem.battleItem);
						returnValue = true;
					}
				}
			}
			else if (battleItem.battleItem.effect.effect_range == 99)
			{
				// The group effect is applied at most once, because of the break after the first
				// pass that passes the check; it succeeds only when at least one member was
				// affected.
				for (int i = 0; i < playersList.Count; i++)
				{
					GameObject buttonData = playersList [i];
					BattlePanelPlayer scriptData = buttonData.GetComponent<BattlePanelPlayer> ();
					BattlePlayer player = GetBattlePlayer (buttonData, scriptData.hasDead);
					//如何目标不符合条件 返回无法发动道具
					if (BattleItemController.CheckItemCanUse (battlePlayer, battleItem.battleItem))
					{
						BattleLogUtil.AddLog (12, true, new string[]{ battleItem.battleItem.name});
						// 群体道具发动效果					
						List<ItemUsedRespon> list = BattleItemController.useItemForAllBattlePlayer (battleItem);
						
						foreach (ItemUsedRespon itemUsedRespon in list)
						{
							itemUsedRespon.battlePlayer.UpdateHPBar ();
						}
						
						if (list.Count > 0)
						{
							BattleItemController.CopyItemAndAddToList (battleItem.battleItem);
							returnValue = true;
						}
						break;
					}
				}
			}
		}
		return returnValue;
	}
	
	/// <summary>
	/// Updates the sword skill bar.
	/// </summary>
	public void UpdateSwordSkillBar ()//专属技能
	{
		// Refreshes the sword gauge of every friend.
		for (int i = 0; i < BattleDataManager.GetInstance().FriendsList.Count; i ++)
		{
			BattlePlayer battlePlayer = BattleDataManager.GetInstance().FriendsList[i];
			UpdateSingleSwordSkillBar(battlePlayer);
		}
	}
	public void UpdateSingleSwordSkillBar(BattlePlayer battlePlayer)  {
		
		// The full state before the update is kept, so the sound and the MAX sprite change happen
		// only when the gauge crosses into full. For example, 0.9 to 1.0 triggers them, while 1.0
		// to 1.0 does not.
		bool hasComboMax = false;
		GameObject battlePanelPlayer = GetBattlePanelPlayer (battlePlayer);
		
		hasComboMax = battlePanelPlayer.transform.FindChild ("swordSkillBar").GetComponent<UISlider> ().value >= 1 ? true : false;
		
		battlePanelPlayer.transform.FindChild ("swordSkillBar").GetComponent<UISlider> ().value = (float)battlePlayer.battlePropertyObject.swordSkillPointPercent;
		
		if (battlePanelPlayer.transform.FindChild ("swordSkillBar").GetComponent<UISlider> ().value >= 1)
		{
			if (!hasComboMax)
			{
				new CriAtomSourceCreator ().CreateSE ("SE_010024");
				//　スキル溜まった時のバー変化
				battlePanelPlayer.transform.FindChild ("swordSkillBar").FindChild ("Foreground").GetComponent<UISprite> ().spriteName = "battle_charaBtn_SSgauge_MAXbg";
			}
			// The ready glow stays on as long as the gauge is full.
			battlePanelPlayer.transform.FindChild ("battlePanelLight").GetComponent<UISprite> ().enabled = true;
			battlePanelPlayer.transform.FindChild ("battlePanelLight").GetComponent<TweenAlpha> ().enabled = true;
		}
		else
		{
			//スキルが貯まっていない場合は元に戻す
			if (battlePanelPlayer.transform.FindChild ("swordSkillBar").FindChild ("Foreground").GetComponent<UISprite> ().spriteName != "panel_dark")
			{
				battlePanelPlayer.transform.FindChild ("swordSkillBar").FindChild ("Foreground").GetComponent<UISprite> ().spriteName = "panel_dark";
			}
		}
		// animation from white to transparent
		battlePanelPlayer.transform.FindChild ("swordSkillLight").GetComponent<UISprite> ().enabled = true;
		
		// A 0.05 s flash: the light is shown and faded to transparent, then
		// HideSwordSkillLightHandler hides it.
		HOTween.To (battlePanelPlayer.transform.FindChild ("swordSkillLight").GetComponent<UISprite> (), 0.05f,
		                        new TweenParms().Prop ("alpha", 0).OnComplete (HideSwordSkillLightHandler, new object[]{ battlePanelPlayer }));		
	}
	
	private void HideSwordSkillLightHandler (TweenEvent e)
	{
		// Alpha is reset to 1 after hiding, so the next flash starts from fully visible.
		GameObject battlePanelPlayer = ((object[])e.parms) [0] as GameObject;
		battlePanelPlayer.transform.FindChild ("swordSkillLight").GetComponent<UISprite> ().enabled = false;
		battlePanelPlayer.transform.FindChild ("swordSkillLight").GetComponent<UISprite> ().alpha = 1;
	}
	
	/// <summary>
	/// Shows the battle panel light.
	/// </summary>
	/// <param name="battlePlayer">Battle player.</param>
	public void ShowBattlePanelLight (BattlePlayer battlePlayer)
	{
		// Fades the glow in over 0.5 s. With a full gauge it stays lit; otherwise it fades out
		// again and is disabled unless the gauge filled in the meantime.
		GameObject battlePanelPlayer = GetBattlePanelPlayer (battlePlayer);
		
		GameObject battlePanelLight = battlePanelPlayer.transform.FindChild ("battlePanelLight").gameObject;
		battlePanelLight.GetComponent<UISprite> ().enabled = true;
		UISprite spirteTmp = battlePanelLight.GetComponent<UISprite> ();
		
		if (battlePanelPlayer.transform.FindChild ("swordSkillBar").GetComponent<UISlider> ().value >= 1)
		{
			HOTween.To (spirteTmp, 0.5f,
			                        new TweenParms().Prop ("alpha", 1));
		}
		else
		{
			HOTween.To (spirteTmp, 0.5f,
			                        new TweenParms().Prop ("alpha", 1).OnComplete (HideBattlePanelLight, new object[]{ spirteTmp }));
		}
	}
	
	private void HideBattlePanelLight (TweenEvent e)
	{
		UISprite spirteTmp = ((object[])e.parms) [0] as UISprite;
		HOTween.To (spirteTmp, 0.5f,
		                        new TweenParms().Prop ("alpha", 0).OnComplete (HideBattlePanelLightHandler, new object[]{ spirteTmp }));
	}
	
	private void HideBattlePanelLightHandler (TweenEvent e)
	{
		UISprite spirteTmp = ((object[])e.parms) [0] as UISprite;
		// The check looks for swordSkillBar on the glow's parent, so the glow has to be a direct
		// child of the member button.
		if (spirteTmp.transform.parent.FindChild ("swordSkillBar").GetComponent<UISlider> ().value >= 1)
		{
			spirteTmp.alpha = 1;
			spirteTmp.enabled = true;
		}
		else
		{
			spirteTmp.enabled = false;
		}
	}
	
	/// <summary>
	/// combo event
	/// </summary>
	private void otherPlayerHasCombo ()
	{
		// Needs a scene object named Battle; the combo table is looked up from the last element in
		// its order balls.
		BattleOrderBallManager battleOrderBallManager = GameObject.Find ("Battle").GetComponent<BattleOrderBallManager> ();
		UpdateNextComboElement (BattleParamData.getComboElemental (battleOrderBallManager.GetLastElementId()));
	}
	
	/// <summary>
	/// Updates the next combo element.
	/// </summary>
	/// <param name="hashtable">Hashtable.</param>
	public void UpdateNextComboElement (Hashtable hashtable)
	{
		// Stops every pulse, then pulses each member who has not acted and whose element is a key
		// in the table; a null table leaves nothing pulsing.
		foreach (GameObject go in playersList)
		{
			if (go != null)
			{
				ComboTweenAnimation (go, false);
			}
		}
		for (var i = 0; i < BattleDataManager.GetInstance().FriendsList.Count; i ++)
		{
			BattlePlayer battlePlayer = BattleDataManager.GetInstance().FriendsList[i];
			GameObject go = GetBattlePanelPlayer(battlePlayer);
			BattlePanelPlayer bp = go.GetComponent<BattlePanelPlayer>();
			
			if (hashtable != null && !bp.isSelected && hashtable.ContainsKey (bp.attribute))
			{
				ComboTweenAnimation (go, true);
			}
		}
	}
	
	/// <summary>
	/// combo event
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	private void ComboTweenAnimation (GameObject go, bool enabled)
	{
		//ｺﾝﾎﾞ点滅機能呼び出し		
		if (enabled)
		{
			// Members who have already acted never start pulsing. Stopping also resets the icon's
			// scale, since a disabled tween keeps whatever scale it last reached.
			if (go.GetComponent<BattlePanelPlayer> ().isSelected)
			{
				return;
			}
			GameObject attribute = go.transform.FindChild ("attribute").gameObject;
			TweenScale ts = attribute.GetComponent<TweenScale>();
			ts.duration = 0.2f;
			ts.enabled = true;
		}
		else
		{
			GameObject attribute = go.transform.FindChild ("attribute").gameObject;
			TweenScale ts = attribute.GetComponent<TweenScale> ();
			if (ts != null)
			{
				ts.enabled = false;
			}
			attribute.transform.localScale = Vector3.one;
		}
	}
	
	
	
	/// <summary>
	/// Shows the skill preview icon.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="type">Type.</param>
	public void ShowSkillPreviewIcon (GameObject go, BattleEnabledSkillType type)
	{
		// Default keeps the sprite but sets alpha to 0. Each skill case swaps in its button
		// sprite, resizes it and moves it to that sprite's height.
		GameObject gameObject = go.transform.FindChild ("skillIcon").gameObject;
		UISprite sprite = gameObject.GetComponent<UISprite> ();
		
		switch (type)
		{
		case BattleEnabledSkillType.Default:
			sprite.color = new Color ((1), (1), (1), 0);
			break;
		case BattleEnabledSkillType.SwordSkill:
			sprite.color = Color.white;
			sprite.spriteName = "battle_SSBtn";
			//SSボタンpositionを調整
			sprite.MakePixelPerfect ();
			gameObject.transform.localPosition = new Vector3 (20f, 155, 0);
			break;
		case BattleEnabledSkillType.UnitSkill:
			sprite.color = Color.white;
			sprite.spriteName = "battle_CSBtn";
			//CSSボタンpositionを調整
			sprite.MakePixelPerfect ();
			gameObject.transform.localPosition = new Vector3 (20f, -30f, 0);
			break;
		case BattleEnabledSkillType.BothSkills:
			sprite.color = Color.white;
			sprite.spriteName = "battle_CSSSBtn";
			//CSS_SSボタンpositionを調整
			sprite.MakePixelPerfect ();
			gameObject.transform.localPosition = new Vector3 (20f, 100, 0);
			break;
		default:
			break;
		}
	}

	public void openDebugPanel ()
	{
		// Creates the debug panel only once while it exists; closing it runs debugClosePanel.
		if (debugPanel == null)
		{
			debugPanel = (GameObject)Instantiate (Resources.Load ("prefab/debugPanel", typeof(GameObject)));
			
			debugPanel.name = "dpItemPanel";
			debugPanel.transform.parent = transform;
			debugPanel.transform.localScale = new Vector3 (1.86f, 1.5f, 0f);
			debugPanel.transform.localPosition = new Vector3 (-912, 13.5f, 0);

			(debugPanel.GetComponent ("DebugPanel") as DebugPanel).callBackFun += debugClosePanel;
		}
	}

	private void debugClosePanel ()
	{
		// After closing, the gauge visibility and every friend's HP bar are redrawn.
		Destroy (debugPanel);
		initUintSkillBarVisible();
		List<BattlePlayer> list = battleDataManager.FriendsList;
		foreach(BattlePlayer player in list){
			player.UpdateHPBar ();
		}
	}
	 
	private BattlePlayer GetBattlePlayer (GameObject go, bool hasDead = false)
			{
		// Reads the member linked to the button in CreatePlayersList; the hasDead argument does
		// not affect the result.
		BattlePlayer battlePlayer = go.GetComponent<BattlePanelPlayer> ().battlePlayer;
		return battlePlayer;
	}
	
	public GameObject GetBattlePanelPlayer (BattlePlayer battlePlayer)
	{
		// Returns the button linked in CreatePlayersList; members that were never placed have no
		// button here.
		GameObject tmpGameObject = battlePlayer.battlePanelButton;
		return tmpGameObject;
	}
	
	
	public void ChangeFooter ()
	{
		// After the first call, each call flips between the two footers: the item panel moves to x
		// 640 while the log panel moves to x 0, and the reverse on the next call, each over 0.2 s.
		// A LogPanel object has to exist.
		if (!needFooterMove)
		{
			itemButton.SetActive (false);
			needFooterMove = true;
		}
		else
		{
			GameObject LogPanel = GameObject.Find ("LogPanel");
			if (this.isItemPanelShow)
			{
				this.isItemPanelShow = false;
				itemButton.SetActive (true);
				logButton.SetActive (false);
				HOTween.To (footerItemPanel.transform, 0.2f, new TweenParms ().Prop ("localPosition", new Vector3 (640, footerItemPanel.transform.localPosition.y, 0)
				));
				HOTween.To (LogPanel.transform, 0.2f, new TweenParms ().Prop ("localPosition", new Vector3 (0, LogPanel.transform.localPosition.y, 0)));
				if (BattleLogUtil.logPanel != null)
				{
					BattleLogUtil.logPanel.init ();
				}
			}
			else
			{
				this.isItemPanelShow = true;
				itemButton.SetActive (false);
				logButton.SetActive (true);
				HOTween.To (footerItemPanel.transform, 0.2f, new TweenParms ().Prop ("localPosition", new Vector3 (0, footerItemPanel.transform.localPosition.y, 0)
				));
				HOTween.To (LogPanel.transform, 0.2f, new TweenParms ().Prop ("localPosition", new Vector3 (-640, LogPanel.transform.localPosition.y, 0)));
			}
		}
	}
	
	
	/// <summary>
	/// Gets the log string.
	/// </summary>
	/// <returns>The log string.</returns>
	public string getLogString ()
	{
		// One line per occupied slot, for example "buttonData  ::    partyPosition = 2, isSelected
		// = True,  hasDead = False".
		int i = 0;
		string str = "\n";
		for (i = 0; i < playersList.Count; i++)
		{
			str += "buttonData  ::    partyPosition = " + playersList [i].GetComponent<BattlePanelPlayer> ().battlePlayer.battlePropertyObject.partyPosition
					+ ", isSelected = " + playersList [i].GetComponent<BattlePanelPlayer> ().isSelected + ",  hasDead = "
					+ playersList [i].GetComponent<BattlePanelPlayer> ().hasDead + "\n";
		}
		return str;
	}
	
	//#################################################################
	//
	// 	自动测试AI
	//
	//#################################################################
	public void AutoAction()
	{
		// Asks the test AI for one order per call and aims the gunsight first when the order names
		// an enemy.
		playerTacticsAI.Update();
		
		PlayerTacticsAIOrder order = playerTacticsAI.PullOrder();
		
		if(order.targetEnemy != null)
		{
			BattleGunsightManager gunsightManager = GameObject.Find ("Battle").GetComponent<BattleGunsightManager> ();
			gunsightManager.ForceAimTarget(order.targetEnemy.targetButton);
		}
		
		// A miss order is a plain tap: zero time and travel make the release go straight to
		// PlayerOnClickHandler.
		if(order.fsm == PlayerAICharacterFSM.MISS)
		{
			PlayerOnPressHandlerAutoMode(order.battlePlayer.battlePanelButton, true);
			
			time        = 0;// 这个是相当于是用来判断现在是长按还是短按
			delayY      = 0;// 滑动后手指离开的时候 屏幕position 的差值
			isDrag      = false; // 是否触发滑动出现滑动栏
			
			PlayerOnPressHandlerAutoMode(order.battlePlayer.battlePanelButton, false);
			return;
		}
		else
		if(order.fsm == PlayerAICharacterFSM.UNIT_SKILL)
		{
			PlayerOnPressHandlerAutoMode(order.battlePlayer.battlePanelButton, true);
			
			// Time past the threshold and a delayY of -21 (just beyond -20) send the release to
			// CheckSkill's unit skill branch; the sword order below uses +21.
			time        = timeDelay + 0.1f;
			delayY      = -21;
			isDrag      = true;
			PlayerOnPressHandlerAutoMode(order.battlePlayer.battlePanelButton, false);
			return;
		}
		else
		if(order.fsm == PlayerAICharacterFSM.SWORD_SKILL)
		{
			PlayerOnPressHandlerAutoMode(order.battlePlayer.battlePanelButton, true);
			time        = timeDelay + 0.1f;
			delayY      = 21;
			isDrag      = true;
			PlayerOnPressHandlerAutoMode(order.battlePlayer.battlePanelButton, false);
			return;
		}
		else
		if(order.fsm == PlayerAICharacterFSM.NONE)
		{
		}
	}
	
	// 当手指按在一个地方的时候
	private void PlayerOnPressHandlerAutoMode(GameObject go, bool _isPress)
	{
		// Same as PlayerOnPressHandler, except that it reads no input positions, so time, delayY
		// and isDrag come from whatever AutoAction set between the press and the release.
		if (BattleEnemyDropManager.isReinforce)
		{
			isPress = false;
			return;
		}

		if (BtnisDown && (go != curGo) && (curGo != null ) )//curGo = current click player down 
		{
			return;
		}
		
		isPress = _isPress;// 设置成 touch 和 up的标识符
		if (isPress) ///press 往下按 
		{
			BtnisDown = true;// 代表着 有按键按着我 
			
			//保存几个属性
			BattlePlayer battlePlayer = GetBattlePlayer (go, go.GetComponent<BattlePanelPlayer> ().hasDead);
			if (go.GetComponent<BattlePanelPlayer> ().isSelected && battlePlayer.additionalEffectType != AdditionalEffectType.Paralysis && battlePlayer.additionalEffectType != AdditionalEffectType.Chaos)
			{
				isPress = false;
				selectedDown = true;
				oldSelectItem = go;
				return;
			}
			
			if (isUseItem)
			{
				if (BattleItemController.CheckItemCanUse (battlePlayer, battleItem.battleItem))
				{
					showButtonEffect (go, true);
				}
			}
			else
			{
				showButtonEffect (go, true);
			}
			
			// 如果当前这个人被麻痹或者混乱， 则不产生放大效果，也无法产生滑动效果
			if (battlePlayer.additionalEffectType == AdditionalEffectType.Paralysis
				 || battlePlayer.additionalEffectType == AdditionalEffectType.Chaos)
			{
				isPress = false;
				return;
			}
			
			if (battlePlayer.playerStatus == PlayerStatus.ready)
			{
				curGo = go;
			}
			else
			{
				isPress = false;
				selectedDown = false;
				return;
			}
			
		}
		else
		{ //抬起
			BtnisDown = false;
			// 如何没有长按，并且是在已经选中之后按下的
			if (selectedDown && oldSelectItem == go && !go.GetComponent<BattlePanelPlayer> ().hasDead)
			{
				oldSelectItem = null;
				selectedDown = false;
				return;
			}
			
			
			// Same decision as the manual release: tap, item use, or CheckSkill, depending on the
			// preset time, drag flag and delayY.
			if (time < timeDelay && isDrag == false)
			{
				PlayerOnClickHandler (go);
			}
			else
			{
				if (isUseItem)
				{					
					PlayerOnClickHandler (go);
				}
				else if (time < timeDelay && delayY < 20 && delayY > -20)
				{
					PlayerOnClickHandler (go);
				}
				else
				{
					CheckSkill (go);
				}
			}
	
			if (curGo != null)
			{
				ShowSkillPreviewIcon (curGo, BattleEnabledSkillType.Default);
				curGo = null;
			}
			time = 0;
			isDrag = false;
		}
	}
}
