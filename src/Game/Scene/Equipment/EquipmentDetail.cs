/*
 * Shows the details of one piece of equipment and lets the user swipe through a list of items.
 * SetEquipment stores the optional list and the current index, then runs the setData coroutine.
 * setData clears the stars and icons from the last item, picks the status panel for the item's
 * type and calls SetWeapon, SetArmor or SetAccessory, which fill the labels and rebuild
 * activeSideButtons. It then places those buttons, builds the rarity and restriction icons and
 * loads the large image. A press-and-release on the image tweens it off screen, moves the index
 * with wraparound and reruns setData; favorite and sell actions add logic components whose
 * callbacks update the shown item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using Game.BusinessEntities;
using Game.Scene;
using Game.Scene.Common;
using Game.Api;
using Game.Api.Model.PlayerSignIn;
using Game.Language;

namespace Game.Scene.Equipment
{
		/// <summary>
		/// The Inspector fields must be assigned in the scene or prefab. SetEquipment must run
		/// before anything that reaches setData, because setData walks the stars and statusIcons
		/// lists that SetEquipment creates.
		/// </summary>
		public class EquipmentDetail : MonoBehaviour
		{

				public UILabel lblEquipmentName;
				public UI2DSprite equipmentImage;
				public UISprite weaponType;
				public UISprite favoriteBtn;
				public UILabel weaponCategoryName;

				public GameObject evoloveBtn;
				public GameObject enhanceBtn;
				public GameObject sellBtn;

				/// <summary>
				/// Points at whichever of the three type panels setData chose last. The tab button
				/// handlers and the Set methods read it, so it stays null until the first setData.
				/// </summary>
				GameObject statusPanel;

				public GameObject statusPanelWeapon;
				public GameObject statusPanelArmor;
				public GameObject statusPanelAccessary;
				public GameObject statusBtn;

				public GameObject bonusBtn;
				public GameObject bonusPanel;

				public GameObject skillBtn;
				public GameObject skillPanel;
				public GameObject unitSkill1;
				public GameObject unitSkill2;
				public GameObject unitSkill3;

				/// <summary>
				/// The item now on screen. setData sets it first, and every button handler and
				/// callback below acts on it.
				/// </summary>
				private BEEquipment selectedEquipment;
				private EquipmentType equipmentType;
				/// <summary>
				/// Null when the view shows a single item. In that case SetEquipment turns off the
				/// image collider, so swiping cannot happen.
				/// </summary>
				private List<BEEquipment> equipList;
				/// <summary>
				/// Index into equipList of the shown item. getIndex gives -1 when the item's id is
				/// not in the list.
				/// </summary>
				private int selectIndex;

				/// <summary>
				/// The pointer position when the mouse press started, used by the release and drag
				/// checks.
				/// </summary>
				private Vector3 mousePos;
				/// <summary>
				/// The first touch's position when the press started. The touch checks use it in
				/// place of mousePos whenever a touch is active.
				/// </summary>
				private Vector2 touchPos;

				/// <summary>
				/// One third of the horizontal travel between press and release. It is positive
				/// when the pointer moved right and negative when it moved left.
				/// </summary>
				private float delayX;
				private bool isPress;

				/// <summary>
				/// The side action buttons that are shown, top to bottom. The Set methods rebuild
				/// it, and setData places its entries according to its length.
				/// </summary>
				List<GameObject> activeSideButtons;
				/// <summary>
				/// The rarity star objects made by setData. The next setData destroys them before
				/// it builds new ones.
				/// </summary>
				List<GameObject> stars;
				/// <summary>
				/// The rarity, sex and PC/NPC restriction icons made by setData. Like stars, they
				/// are destroyed on the next setData.
				/// </summary>
				List<GameObject> statusIcons;

				/// <summary>
				/// When set by the caller, the Set methods hide the enhance, evolve and sell
				/// buttons (and the favorite button for weapons).
				/// </summary>
				public bool fromEquipmentProduce;
				/// <summary>
				/// When set by the caller, the action buttons stay visible but are greyed and lose
				/// their colliders.
				/// </summary>
				public bool fromUnitCompose;


				/// <summary>
				/// The texture loaded for the large image. It is kept so that OnDestroy can unload
				/// it.
				/// </summary>
				Texture largeTexture;

		
				/// <summary>
				/// The resting local y of the equipment image. Every tween and snap-back uses it so
				/// the image only moves sideways.
				/// </summary>
				float imagePosition = 140f;

				/// <summary>
				/// The first move-in comes right after SetEquipment has filled the view, so
				/// OnViewMoveInStart uses this flag to skip a second reload.
				/// </summary>
				private bool isFirstLaunch = true;

				/// <summary>
				/// An optional list view that is refreshed after a successful sale, so the sold
				/// item disappears from it.
				/// </summary>
				public EquipmentList equipmentList;

				public void Start ()
				{
						// Subscribes to the SceneController move events. OnDestroy undoes this.
						AddMoveEventHandler ();
						// NGUI sends press and drag events only to objects that have a collider,
						// so this turns swiping off on the image.
						equipmentImage.GetComponent<BoxCollider> ().enabled = false;
			
				}

				/// <summary>
				/// Runs only while the pointer is held. It compares the current x with the press x:
				/// on the first item a move to the right, and on the last item a move to the left,
				/// leave early.
				/// </summary>
				void imageOnDrag (GameObject go, Vector2 delta)
				{
						if (isPress) {
								//最初のページの時左方向にドラッグできない
								if (selectIndex == 0) {
										// A touch takes precedence over the mouse. Touch 0 is
										// compared with touchPos, otherwise the mouse is compared
										// with mousePos.
										if (Input.touchCount > 0) {
												//タップしたときの座標（タッチ座標 > タッチ座標）から
												if (Input.GetTouch (0).position.x > touchPos.x) {
														return;
												}
										} else {
												if (Input.mousePosition.x > mousePos.x) {
														return;
												}
										}
								}

								//最後のページの時右方向にドラッグできない
								if (selectIndex == (equipList.Count - 1)) {
										if (Input.touchCount > 0) {
												//タップしたときの座標（タッチ座標 < タッチ座標）から
												if (Input.GetTouch (0).position.x < touchPos.x) {
														return;
												}
										} else {
												if (Input.mousePosition.x < mousePos.x) {
														return;
												}
										}
								}
						}


				}

				/// <summary>
				/// On press it records where the pointer started. On release it turns the
				/// horizontal travel into delayX and picks next, previous or a snap back to centre.
				/// </summary>
				void imageOnPress (GameObject go, bool _isPress)
				{

						isPress = _isPress;



						if (_isPress) {


								if (Input.touchCount > 0) {
										touchPos = Input.GetTouch (0).position;
								}

								// GetMouseButtonDown is true only in the frame the button went
								// down, so mousePos keeps the true start point of the press.
								if (Input.GetMouseButtonDown (0)) {
										mousePos = Input.mousePosition;
								}


						} else {

								if (Input.touchCount > 0) {
										// Example: press at x=400, release at x=300 gives delayX =
										// -(400-300)/3 = -33.3. Since a value below -20 means a
										// leftward swipe of more than 60 pixels, this goes to the
										// next item.
										delayX = -(touchPos.x - Input.GetTouch (0).position.x) / 3;
								} else {
										delayX = -(mousePos.x - Input.mousePosition.x) / 3;
								}


								if (delayX < -20f) {
										new CriAtomSourceCreator().CreateSE("SE_010005");
										nextDrag ();
								} else if (delayX > 20f) {
										new CriAtomSourceCreator().CreateSE("SE_010005");
										frontDrag ();
								} else {
										// Travel of 60 pixels or less in either direction puts the
										// image back at its centre position.
										equipmentImage.gameObject.transform.localPosition = new Vector3 (0f, imagePosition, 0f);
								}


						}
				}




				/// <summary>
				/// Steps back one item with wraparound, so index 0 in a four-item list becomes 3.
				/// It slides the image to x=500 over 0.3 seconds and then calls frontDragCompleted.
				/// </summary>
				private void frontDrag ()
				{


						selectIndex--;
						if (selectIndex == -1) {
								selectIndex = equipList.Count - 1;
						}

						HOTween.To (equipmentImage.gameObject.transform, 0.3f, new TweenParms ()
	.Prop ("localPosition", new Vector3 (500f, imagePosition, 0f))
	.OnComplete (frontDragCompleted));
				}

				/// <summary>
				/// Steps forward one item with wraparound, so index 3 in a four-item list becomes
				/// 0. It slides the image out to x=-500 and then calls nextDragCompleted.
				/// </summary>
				private void nextDrag ()
				{


						selectIndex++;
						if (selectIndex == equipList.Count) {
								selectIndex = 0;
						}



						HOTween.To (equipmentImage.gameObject.transform, 0.3f, new TweenParms ()
	.Prop ("localPosition", new Vector3 (-500f, imagePosition, 0f))
	.OnComplete (nextDragCompleted));
				}
		
				/// <summary>
				/// Clears the old sprite so it does not show again. It jumps the image to the
				/// opposite side (x=500) and slides it in to centre while setData loads the item
				/// that nextDrag already selected.
				/// </summary>
				private void nextDragCompleted ()
				{
						equipmentImage.sprite2D =null;
						equipmentImage.gameObject.transform.localPosition = new Vector3 (500f, imagePosition, 0f);
						HOTween.To (equipmentImage.gameObject.transform, 0.3f, new TweenParms ()
	.Prop ("localPosition", new Vector3 (0f, imagePosition, 0f))
	);
					
						StartCoroutine (setData (equipList [selectIndex]));
		
				}
				/// <summary>
				/// The mirror of nextDragCompleted: the new item enters from the left (x=-500),
				/// matching the rightward exit in frontDrag.
				/// </summary>
				private void frontDragCompleted ()
				{
						equipmentImage.sprite2D =null;
						equipmentImage.gameObject.transform.localPosition = new Vector3 (-500f, imagePosition, 0f);
						HOTween.To (equipmentImage.gameObject.transform, 0.3f, new TweenParms ()
	.Prop ("localPosition", new Vector3 (0f, imagePosition, 0f))
	);

						StartCoroutine (setData (equipList [selectIndex]));
		
				}

				/// <summary>
				/// Unsubscribes so that SceneController stops calling into a destroyed component,
				/// then frees the loaded large texture.
				/// </summary>
				void OnDestroy ()
				{
						RemoveMoveEventHandler ();

				
						Resources.UnloadAsset (largeTexture);
						largeTexture = null;

				}


				/// <summary>
				/// イベントを監視する
				/// </summary>
				void AddMoveEventHandler ()
				{
						// Without a SceneController instance there is nothing to subscribe to, so
						// the view works without move events.
						if (SceneController.sharedInstance == null) {
								return;
						}
	
						SceneController.GetInstance ().onMoveInStart += OnViewMoveInStart;
						SceneController.GetInstance ().onMoveOutStart += OnViewMoveOutStart;
				}

				/// <summary>
				/// イベントを監視するのを解除する
				/// </summary>
				void RemoveMoveEventHandler ()
				{
						if (SceneController.sharedInstance == null) {
								return;
						}
	
						SceneController.GetInstance ().onMoveInStart -= OnViewMoveInStart;
						SceneController.GetInstance ().onMoveOutStart -= OnViewMoveOutStart;
				}

				/// <summary>
				/// Move events are sent for every view, so only events aimed at this object are
				/// handled. It sets the return-only header, hides the footer and sets the
				/// background.
				/// </summary>
				void OnViewMoveInStart (GameObject go)
				{
						//自分が対象のイベントかどうか
						if (go != gameObject) {
								return;
						}
						SceneController.GetInstance ().SetHeaderStyle (HeaderStyle.OnlyReturnStyle);
						SceneController.GetInstance ().HideFooter (true);
						SceneController.GetInstance ().SetMainBackgroundImageType (MainBackGroundImageType.StartUp, false, 0);


						// Later move-ins happen when the user returns from a pushed screen, such
						// as enhance or evolve. The item is read again by id and type so that the
						// changes made there show up.
						if (isFirstLaunch) {
								isFirstLaunch = false;
						} else {
								BEEquipment equipment = BEEquipment.EquipmentFromIdAndType (selectedEquipment.id, selectedEquipment.type);
								StartCoroutine (setData (equipment));


						}

				}

				/// <summary>
				/// Shows the footer again, undoing the HideFooter(true) from move-in.
				/// </summary>
				void OnViewMoveOutStart (GameObject go)
				{
						//自分が対象のイベントかどうか
						if (go != gameObject) {
								return;
						}
						SceneController.GetInstance ().HideFooter (false);



				}



				/// <summary>
				/// Linear search by id that returns the first match. With ids 5, 9, 12, looking up
				/// 9 returns 1; an id that is not present returns -1.
				/// </summary>
				int getIndex (BEEquipment equipment)
				{
						for (int i = 0; i < equipList.Count; i++) {
								if (equipList [i].id == equipment.id) {
										return i;
								}
						}

						return -1;


				}

				/// <summary>
				/// Entry point from the caller. activeSideButtons is kept across calls, while stars
				/// and statusIcons get fresh empty lists. A null list means a single-item view with
				/// index 0 and swiping off.
				/// </summary>
				public void SetEquipment (BEEquipment equipment, List<BEEquipment> equipMentList = null)
				{
						if (activeSideButtons == null) {
								activeSideButtons = new List<GameObject> ();
						}

						stars = new List<GameObject> ();
						statusIcons = new List<GameObject> ();

			
						equipList = equipMentList;
						if (equipList != null) {
								selectIndex = getIndex (equipment);
								// A list is present, so the image collider is turned on and press
								// and drag events can drive next and previous.
								equipmentImage.GetComponent<BoxCollider> ().enabled = true;
						} else {
								equipmentImage.GetComponent<BoxCollider> ().enabled = false;
								selectIndex = 0;
						}
						StartCoroutine (setData (equipment));

				}


				/// <summary>
				/// Rebuilds the whole view for one item in a fixed order. It stores the item,
				/// removes the old stars and icons, fills the type panel and buttons, places the
				/// buttons, builds the stars, holder card and icons, and finally waits for the
				/// large image.
				/// </summary>
				IEnumerator setData (BEEquipment equipment)
				{
						selectedEquipment = equipment;

						// Destroy takes effect at the end of the frame. Clearing the list straight
						// afterwards keeps it in step with the objects that will be rebuilt.
						for (int i = 0; i < stars.Count; i++) {
								GameObject star = stars [i];
								Destroy (star);
						}
						stars.Clear ();

						for (int i = 0; i < statusIcons.Count; i++) {
								GameObject go = statusIcons [i];
								Destroy (go);
						}
						statusIcons.Clear ();



						// All three panels are hidden first, so only the one that matches the
						// item's type can end up visible.
						statusPanelWeapon.SetActive(false);
						statusPanelArmor.SetActive(false);
						statusPanelAccessary.SetActive(false);


			
						// Any type other than these three leaves statusPanel as it was and calls
						// no Set method.
						switch (equipment.type) {
								case EquipmentType.EquipmentWeapon:
										statusPanel = statusPanelWeapon;


										// Keeps the open tab across swipes: if the bonus tab is
										// showing, the weapon status panel stays hidden. The
										// accessory case does the same with the skill panel; armor
										// has no second tab and is always shown.
										statusPanel.SetActive(! bonusPanel.activeSelf);
				
										SetWeapon ();
				
										break;
								case EquipmentType.EquipmentArmor:

										statusPanel = statusPanelArmor;
										statusPanel.SetActive(true);

										SetArmor ();

										break;
								case EquipmentType.EquipmentAccessory:

										statusPanel = statusPanelAccessary;
										statusPanel.SetActive(! skillPanel.activeSelf);

										SetAccessory ();

										break;
						}

						//ボタン位置の調整
						if (activeSideButtons.Count == 3) {
								for (int i = 0; i < activeSideButtons.Count; i++) {
										activeSideButtons [i].transform.localPosition = new Vector3 (248f, 315f - i * 117f, 0f);

								}
						} else if (activeSideButtons.Count == 2) {

								for (int i = 0; i < activeSideButtons.Count; i++) {
										activeSideButtons [i].transform.localPosition = new Vector3 (248f, 245f - i * 117f, 0f);
				
								}
						} else if (activeSideButtons.Count == 1) {
								activeSideButtons [0].transform.localPosition = new Vector3 (248f, 198f, 0f);

						}

				
									



			
						// The item name label is set for every type.
						lblEquipmentName.text = equipment.name;
	

						UIAtlas atlas = Resources.Load ("images/UIImage_New", typeof(UIAtlas)) as UIAtlas;
			

						// FindChild looks only at direct children, so infoPanel must be an
						// immediate child of this object.
						Transform parent = this.gameObject.transform.FindChild ("infoPanel");
			

						// Always builds five stars and fills the first rarity of them. Rarity 3
						// gives three full and two empty stars at x -157, -127, -97, -67 and -37,
						// all at y=-23.
						for (int i = 0; i < 5; i++) {
								GameObject star = new GameObject ();
								UISprite starSprite = star.AddComponent<UISprite> ();
								star.name = "Rarity";
				
								starSprite.atlas = atlas;
				
								if (i < equipment.rarity) {
										starSprite.spriteName = "Rarity";
								} else {
										starSprite.spriteName = "Rarity_empty";
								}
				
				
								// The star is reparented before its local position is set so that
								// the coordinates are relative to infoPanel. Scale is set to 1
								// afterwards because assigning transform.parent keeps the world
								// scale.
								star.transform.parent = parent;
				
								star.transform.localPosition = new Vector3 (-157 + 30 * i, -23f, 0f);
								starSprite.depth =3;
								starSprite.MakePixelPerfect ();
								star.transform.localScale = new Vector3 (1f, 1f, 1f);
				
								stars.Add (star);
						}
			
			
			
						// 存在するなら削除
						Transform equipmentHoder = transform.FindChild ("equipmentHoder");
						if (equipmentHoder != null) {
								Destroy (equipmentHoder.gameObject);
						}
			
						// The holder card appears only when GetHolder returns a character. The
						// older card was destroyed above, so at most one such object named
						// equipmentHoder exists.
						BEPlayerCharacterInfo character = equipment.GetHolder ();
						if (character != null) {
								// Shows the holder as a non-clickable character list item with the
								// equipped label visible and the party icon hidden.
								GameObject item = (GameObject)Instantiate (Resources.Load ("prefab/ListItem"));
								item.name = "equipmentHoder";
								item.transform.parent = this.transform;
								item.transform.localScale = new Vector3 (1f, 1f, 1f);
								item.transform.localPosition = new Vector3 (-236.2f, 214.9f, 0.0f);
						
								ListItem itemScript = item.GetComponent<ListItem> ();
								itemScript.SetItemData (character, ItemType.Character, SortType.Default);
								itemScript.isSelected = false;
								itemScript.allowClick = false;
								itemScript.HidePartyIcon ();
								itemScript.lblEquiped.gameObject.SetActive (true);
						}
			
						// Only the highest matching rarity badge is added. Rarity 5 or more gets
						// overRarity5, while rarity 1 or less gets no badge.
						if (selectedEquipment.rarity >= 5) {
				
								GameObject overRarity5 = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentStatusIcon"));
								overRarity5.name = "overRarity5";
								overRarity5.GetComponent<UISprite> ().spriteName = "overRarity5";
								overRarity5.GetComponent<UISprite> ().MakePixelPerfect ();
				
								statusIcons.Add (overRarity5);
				
						} else if (selectedEquipment.rarity >= 4) {
				
								GameObject overRarity4 = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentStatusIcon"));
								overRarity4.name = "overRarity4";
								overRarity4.GetComponent<UISprite> ().spriteName = "overRarity4";
								overRarity4.GetComponent<UISprite> ().MakePixelPerfect ();
								statusIcons.Add (overRarity4);
				
						} else if (selectedEquipment.rarity >= 3) {
				
								GameObject overRarity3 = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentStatusIcon"));
								overRarity3.name = "overRarity3";
								overRarity3.GetComponent<UISprite> ().spriteName = "overRarity3";
								overRarity3.GetComponent<UISprite> ().MakePixelPerfect ();
								statusIcons.Add (overRarity3);
				
						} else if (selectedEquipment.rarity >= 2) {
				
								GameObject overRarity2 = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentStatusIcon"));
								overRarity2.name = "overRarity2";
								overRarity2.GetComponent<UISprite> ().spriteName = "overRarity2";
								overRarity2.GetComponent<UISprite> ().MakePixelPerfect ();
								statusIcons.Add (overRarity2);
						}
			
						// sexType 1 adds the MaleOnly sprite and 2 adds FemaleOnly; any other
						// value adds no sex icon.
						if (selectedEquipment.sexType == 1) {
								GameObject maleOnly = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentStatusIcon"));
								maleOnly.name = "maleOnly";
								maleOnly.GetComponent<UISprite> ().spriteName = "MaleOnly";
								maleOnly.GetComponent<UISprite> ().MakePixelPerfect ();
								statusIcons.Add (maleOnly);
						} else if (selectedEquipment.sexType == 2) {
								GameObject femaleOnly = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentStatusIcon"));
								femaleOnly.name = "femaleOnly";
								femaleOnly.GetComponent<UISprite> ().spriteName = "FemaleOnly";
								femaleOnly.GetComponent<UISprite> ().MakePixelPerfect ();
								femaleOnly.transform.localScale = new Vector3 (1f, 1f, 1f);



								statusIcons.Add (femaleOnly);
						}
			
			
						// selfOrNPCOrCommon 2 adds NpcOnly and 1 adds PcOnly; any other value adds
						// no icon.
						if (selectedEquipment.selfOrNPCOrCommon == 2) {
								GameObject npcOnly = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentStatusIcon"));
								npcOnly.name = "npcOnly";
								npcOnly.GetComponent<UISprite> ().spriteName = "NpcOnly";
								npcOnly.GetComponent<UISprite> ().MakePixelPerfect ();
								statusIcons.Add (npcOnly);
						} else if (selectedEquipment.selfOrNPCOrCommon == 1) {
								GameObject pcOnly = (GameObject)Instantiate (Resources.Load ("prefab/EquipmentStatusIcon"));
								pcOnly.name = "pcOnly";
								pcOnly.GetComponent<UISprite> ().spriteName = "PcOnly";
								pcOnly.GetComponent<UISprite> ().MakePixelPerfect ();
								statusIcons.Add (pcOnly);
						}

						// Icons are laid out right to left in the order they were added (rarity,
						// sex, then PC/NPC), at x = 250 - 80·i. For example, rarity 4 with
						// female-only gives overRarity4 at 250 and femaleOnly at 170.
						for (int i = 0; i < statusIcons.Count; i++) {
								GameObject icon = statusIcons [i];
								icon.transform.parent = this.transform;
								icon.transform.localScale = new Vector3 (1f, 1f, 1f);
								icon.transform.localPosition = new Vector3 (250 - 80 * i, 0f, 0f);

						}







						// setData ends only after the large image has loaded, so a caller that
						// yields on it sees a complete view.
						yield return StartCoroutine (LoadEquipmentImage ());
						
				}
		
				/// <summary>
				/// Armor and accessory images come from their own resource groups as main assets.
				/// Everything else is treated as a weapon and loaded as the large asset.
				/// assetSprite draws into equipmentImage.
				/// </summary>
				IEnumerator LoadEquipmentImage ()
				{
				

			
						AssetSprite assetSprite = this.gameObject.AddComponent<AssetSprite> ();
						if (selectedEquipment.type == EquipmentType.EquipmentArmor) {
								yield return StartCoroutine (assetSprite.Create (selectedEquipment.image.ToString (), AssetResourceType.large.ToString (), ResourceType.armors, AssetResourceType.mainAsset, equipmentImage));
						} else if (selectedEquipment.type == EquipmentType.EquipmentAccessory) {
								yield return StartCoroutine (assetSprite.Create (selectedEquipment.image.ToString (), AssetResourceType.large.ToString (), ResourceType.accessories, AssetResourceType.mainAsset, equipmentImage));
						} else {
								yield return StartCoroutine (assetSprite.Create (selectedEquipment.image.ToString (), AssetResourceType.large.ToString (), ResourceType.weapon2, AssetResourceType.large, equipmentImage));
						}
					
						// The texture is kept so that OnDestroy can unload it.
						largeTexture = assetSprite.texture2D;

						// Forces the same 640×602 display size whatever size the loaded image has.
						equipmentImage.SetDimensions (640, 602);
				}

				/// <summary>
				/// Fills the weapon panel: stats, level, quality, category, up to five bonuses, the
				/// special effect and favorite. It also rebuilds the side buttons in the order
				/// enhance, evolve, sell. The bonus tab is shown and the skill tab hidden.
				/// </summary>
				void SetWeapon ()
				{
						this.skillBtn.SetActive (false);
						bonusBtn.SetActive (true);

						/***statusPanel***/
						//knt
						statusPanel.transform.FindChild ("intBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.intl);
			
						//lvl
						if (selectedEquipment.lv == selectedEquipment.maxLv) {
								// The [rrggbb]…[-] tags are NGUI colour markup. When lv equals
								// maxLv, the text is "MAX/maxLv" in pink, and this branch wins
								// even when both are 0 (giving "MAX/0").
								statusPanel.transform.FindChild ("levelBg/value").GetComponent<UILabel> ().text = string.Format ("[ff0072]{0}[-]/{1}", "MAX", selectedEquipment.maxLv);
						} else if (selectedEquipment.maxLv == 0) {
								statusPanel.transform.FindChild ("levelBg/value").GetComponent<UILabel> ().text = string.Format ("[ffd800]{0}[-]", selectedEquipment.lv);
						} else {
								// Example: lv 12 with maxLv 40 gives "[ffd800]12[-]/40", with only
								// the current level coloured.
								statusPanel.transform.FindChild ("levelBg/value").GetComponent<UILabel> ().text = string.Format ("[ffd800]{0}[-]/{1}", selectedEquipment.lv, selectedEquipment.maxLv);
						}
						//str
						statusPanel.transform.FindChild ("strBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.str);
				
						//vit
						statusPanel.transform.FindChild ("vitBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.vit);
				
						//men
						statusPanel.transform.FindChild ("menBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.men);
						
						//qualité
						if (selectedEquipment.quality != null) {
								// The sprite name is the fixed prefix plus the quality ID, so ID 3
								// gives "sharpText003". MakePixelPerfect then resizes the sprite
								// to that image.
								statusPanel.transform.FindChild ("qualityBg/value").GetComponent<UISprite> ().spriteName = "sharpText00" + selectedEquipment.quality.ID;
								statusPanel.transform.FindChild ("qualityBg/value").GetComponent<UISprite> ().MakePixelPerfect ();
						}else {
								// With no quality, the whole quality row is hidden rather than
								// left blank.
								statusPanel.transform.FindChild ("qualityBg").gameObject.SetActive(false);
						}

			
						//weaponType
						if (selectedEquipment.weaponCategoryId > 0) {
								
								// Category ids are padded to two digits: 7 gives skill_compose_07
								// and 12 gives skill_compose_12. An id of 0 or less hides the type
								// icon.
								if (selectedEquipment.weaponCategoryId > 9) {
										weaponType.spriteName = string.Format ("skill_compose_{0}", selectedEquipment.weaponCategoryId);
								} else {
										weaponType.spriteName = string.Format("skill_compose_0{0}", selectedEquipment.weaponCategoryId);
								}
				
								//weaponCategoryName
								weaponCategoryName.text = selectedEquipment.weaponCategoryName;
				
				
						} else {
								weaponType.gameObject.SetActive (false);
				
				
				
						}
			
			
			
						//bonus
						
						for(int i = 0; i < 5; i++){
								// There are always five slots named bonus1 to bonus5. Slot i shows
								// bonus[i] when it exists and "---" with the grade hidden when it
								// does not; a null bonus list makes all five empty.
								GameObject bonusPart = this.bonusPanel.transform.FindChild("bonus"+(i+1)).gameObject;
								GameObject icon = bonusPart.transform.FindChild("icon").gameObject;
								GameObject effect = bonusPart.transform.FindChild("effect").gameObject;
								GameObject grade = bonusPart.transform.FindChild("grade").gameObject;
								
								if(selectedEquipment.bonus != null && i < selectedEquipment.bonus.Count){
										PlayerWeaponBonus bonus = selectedEquipment.bonus[i];
										//*******bonusのgradeをセットする******//
										bonus.SetWeaponBonusGradeImage();
										effect.GetComponent<UILabel>().text = bonus.description;
										grade.GetComponent<UISprite>().spriteName = bonus.weapon_grade_image;
										grade.GetComponent<UISprite>().enabled = true;
				
								}else{
										effect.GetComponent<UILabel>().text = "---";
				
										// The grade sprite is disabled for empty slots and
										// enabled again for filled ones.
										grade.GetComponent<UISprite>().enabled = false;
				
								}
						}		
						
						
						//Attachedeffect
						Transform effectDetail = this.bonusPanel.transform.Find("special/effect/effectDepict");
						// Only the first attached effect is shown. With none, the label reads
						// "---"; if the label path is missing, nothing is written.
						if(null != effectDetail){
								if(selectedEquipment.attachedEffect != null && selectedEquipment.attachedEffect.Count > 0){
										effectDetail.gameObject.GetComponent<UILabel>().text = selectedEquipment.attachedEffect[0].description;
								}else{
										effectDetail.gameObject.GetComponent<UILabel>().text = "---";
								}
						}
			
			
						//favorite
						favoriteBtn.spriteName = (selectedEquipment.is_favorite) ? "addFavoriteBtn_Detail_active" : "addFavoriteBtn_Detail";
						

						//production
						if (fromEquipmentProduce) {
								enhanceBtn.SetActive (false);
								evoloveBtn.SetActive (false);
								sellBtn.SetActive (false);
			
								favoriteBtn.gameObject.SetActive (false);
			
			
						} else {
								//favoritebtn
								favoriteBtn.gameObject.SetActive (true);
								
								
								// During unit compose, favorite stays visible but greyed, and with
								// its collider off it cannot be clicked.
								if(fromUnitCompose){
										favoriteBtn.GetComponent<BoxCollider>().enabled = false;
										
										favoriteBtn.color = Color.gray;
								}
			
			
								// The list is rebuilt in top-to-bottom order: enhance, evolve,
								// sell. With three entries, setData places them at y 315, 198 and
								// 81.
								activeSideButtons.Clear ();
			
								enhanceBtn.SetActive (true);
								activeSideButtons.Add (enhanceBtn);
			
								//lvのmaxを見て判断
								if (selectedEquipment.lv < selectedEquipment.maxLv && !fromUnitCompose) {
										enhanceBtn.GetComponent<UISprite> ().color = Color.white;
										enhanceBtn.GetComponent<BoxCollider> ().enabled = true;
								} else {
										enhanceBtn.GetComponent<UISprite> ().color = Color.gray;
										enhanceBtn.GetComponent<BoxCollider> ().enabled = false;
								}
								
								//進化ボタンのオンオフ
								evoloveBtn.SetActive (true);
								activeSideButtons.Add (evoloveBtn);
			
								if (selectedEquipment.CanQualityUp()&&!fromUnitCompose) {
										evoloveBtn.GetComponent<UISprite> ().color = Color.white;
										evoloveBtn.GetComponent<BoxCollider> ().enabled = true;
								} else {
										evoloveBtn.GetComponent<UISprite> ().color = Color.gray;
										evoloveBtn.GetComponent<BoxCollider> ().enabled = false;
								}
			
								sellBtn.SetActive (true);
								activeSideButtons.Add (sellBtn);

						
								// Sell is usable only when the item has no holder, is not a
								// favorite and the view is not in unit compose. A disabled button
								// is greyed with its collider off, so NGUI sends no click.
								if (selectedEquipment.noHolder && !selectedEquipment.is_favorite && !fromUnitCompose) {
										sellBtn.GetComponent<UISprite> ().color = Color.white;
										sellBtn.GetComponent<BoxCollider> ().enabled = true;
								} else {
										sellBtn.GetComponent<UISprite> ().color = Color.gray;
										sellBtn.GetComponent<BoxCollider> ().enabled = false;
								}
			
			
			
			
						}

	
				}

				/// <summary>
				/// Fills the armor panel. There are no bonus or skill tabs and no favorite button;
				/// the category icon and name are hidden. Only enhance and sell go into the button
				/// list.
				/// </summary>
				void SetArmor ()
				{
						this.skillBtn.SetActive (false);
						bonusBtn.SetActive (false);

						/***statusPanel***/
						//knt
						statusPanel.transform.FindChild ("intBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.intl);
			
						//lvl
						if (selectedEquipment.lv == selectedEquipment.maxLv) {
								statusPanel.transform.FindChild ("levelBg/value").GetComponent<UILabel> ().text = string.Format ("[ff0072]{0}[-]/{1}", "MAX",  selectedEquipment.maxLv);
						} else if (selectedEquipment.maxLv == 0) {
								statusPanel.transform.FindChild ("levelBg/value").GetComponent<UILabel> ().text = string.Format ("[ffd800]{0}[-]",  selectedEquipment.lv);
						} else {
								statusPanel.transform.FindChild ("levelBg/value").GetComponent<UILabel> ().text = string.Format ("[ffd800]{0}[-]/{1}", selectedEquipment.lv, selectedEquipment.maxLv);
						}
				
						//str
						statusPanel.transform.FindChild ("strBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.str);
				
						//vit
						statusPanel.transform.FindChild ("vitBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.vit);
				
						//men
						statusPanel.transform.FindChild ("menBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.men);


			
						//weaponType
						weaponType.gameObject.SetActive (false);
			
						//weaponCategoryName
						weaponCategoryName.gameObject.SetActive (false);
			
			
						//favorite
						favoriteBtn.gameObject.SetActive (false);
			
						//Attachedeffect
						if(selectedEquipment.attachedEffect != null && selectedEquipment.attachedEffect.Count > 0){
								// The effect label is written only when an effect exists.
								// Otherwise it keeps whatever text it already had.
								transform.Find("statusPanelArmor/effect/effectDepict").GetComponent<UILabel>().text = selectedEquipment.attachedEffect[0].description;
						}
			
			
						//production
						if (fromEquipmentProduce) {
				
								enhanceBtn.SetActive (false);
								evoloveBtn.SetActive (false);
								sellBtn.SetActive (false);
			
						} else {

										// Evolve is hidden for armor. The two-entry list puts
										// enhance at y=245 and sell at y=128.
										activeSideButtons.Clear ();

										evoloveBtn.SetActive (false);
										enhanceBtn.SetActive (true);
										activeSideButtons.Add (enhanceBtn);
				
										//lvのmaxを見て判断
										if (selectedEquipment.lv < selectedEquipment.maxLv&&!fromUnitCompose) {
												enhanceBtn.GetComponent<UISprite> ().color = Color.white;
												enhanceBtn.GetComponent<BoxCollider> ().enabled = true;
										} else {
												enhanceBtn.GetComponent<UISprite> ().color = Color.gray;
												enhanceBtn.GetComponent<BoxCollider> ().enabled = false;
										}
				
				
										sellBtn.SetActive (true);
										activeSideButtons.Add (sellBtn);

						
										// Unlike weapons, the armor sell rule does not check the
										// favorite flag.
										if (selectedEquipment.noHolder&&!fromUnitCompose) {
												sellBtn.GetComponent<UISprite> ().color = Color.white;
												sellBtn.GetComponent<BoxCollider> ().enabled = true;
										} else {
												sellBtn.GetComponent<UISprite> ().color = Color.gray;
												sellBtn.GetComponent<BoxCollider> ().enabled = false;
										}

						}
			
				}
				
				/// <summary>
				/// Fills the accessory panel. There is no level row, the skill tab is shown and the
				/// bonus tab hidden, up to three unit skills are filled, and sell is the only side
				/// button.
				/// </summary>
				void SetAccessory ()
				{
						this.bonusBtn.SetActive (false);
						this.skillBtn.SetActive (true);

						/***statusPanel***/
						//knt
						statusPanel.transform.FindChild ("intBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.intl);
				
						//str
						statusPanel.transform.FindChild ("strBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.str);
				
						//vit
						statusPanel.transform.FindChild ("vitBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.vit);
				
						//men
						statusPanel.transform.FindChild ("menBg/value").GetComponent<UILabel> ().text = TextFormatter.CommaSeperatedNumberFromInt (selectedEquipment.men);

						if(selectedEquipment.attachedEffect != null && selectedEquipment.attachedEffect.Count > 0){
								transform.Find("statusPanelAccessory/effect/effectDepict").GetComponent<UILabel>().text = selectedEquipment.attachedEffect[0].description;
						}

			
			
//						Skill
						GameObject skill1 = skillPanel.transform.FindChild("skill1").gameObject;
						if(selectedEquipment.accessoryUnitSkill1 != null){
								skill1.transform.FindChild("name").GetComponent<UILabel>().text = selectedEquipment.accessoryUnitSkill1.name;
								skill1.transform.FindChild("effect").GetComponent<UILabel>().text = selectedEquipment.accessoryUnitSkill1.description;
								skill1.transform.FindChild("type").GetComponent<UISprite>().spriteName = selectedEquipment.accessoryUnitSkill1.image_resource_name;
						}else{
								skill1.transform.FindChild("name").GetComponent<UILabel>().text = "---";
								// The "---" label is moved 50 left and 5 down from its current
								// position, not to a fixed spot.
								skill1.transform.FindChild("name").localPosition += new Vector3(-50f,-5f,0f);

								// An empty slot also blanks its effect text and type icon so that
								// nothing from a previous item remains.
								skill1.transform.FindChild("effect").GetComponent<UILabel>().text = string.Empty;
								skill1.transform.FindChild("type").GetComponent<UISprite>().spriteName = string.Empty;
						}

						
						GameObject skill2 = skillPanel.transform.FindChild("skill2").gameObject;
						if(selectedEquipment.accessoryUnitSkill2 != null){
								skill2.transform.FindChild("name").GetComponent<UILabel>().text = selectedEquipment.accessoryUnitSkill2.name;
								skill2.transform.FindChild("effect").GetComponent<UILabel>().text = selectedEquipment.accessoryUnitSkill2.description;
								skill2.transform.FindChild("type").GetComponent<UISprite>().spriteName = selectedEquipment.accessoryUnitSkill2.image_resource_name;
						}else{
								skill2.transform.FindChild("name").GetComponent<UILabel>().text = "---";
								skill2.transform.FindChild("name").localPosition += new Vector3(-50f,-5f,0f);

								skill2.transform.FindChild("effect").GetComponent<UILabel>().text = string.Empty;
								skill2.transform.FindChild("type").GetComponent<UISprite>().spriteName = string.Empty;
						}

						GameObject skill3 = skillPanel.transform.FindChild("skill3").gameObject;
						if(selectedEquipment.accessoryUnitSkill3 != null){
								skill3.transform.FindChild("name").GetComponent<UILabel>().text = selectedEquipment.accessoryUnitSkill3.name;
								skill3.transform.FindChild("effect").GetComponent<UILabel>().text = selectedEquipment.accessoryUnitSkill3.description;
								skill3.transform.FindChild("type").GetComponent<UISprite>().spriteName = selectedEquipment.accessoryUnitSkill3.image_resource_name;
						}else{
								skill3.transform.FindChild("name").GetComponent<UILabel>().text = "---";
								skill3.transform.FindChild("name").localPosition += new Vector3(-50f,-5f,0f);

								skill3.transform.FindChild("effect").GetComponent<UILabel>().text = string.Empty;
								skill3.transform.FindChild("type").GetComponent<UISprite>().spriteName = string.Empty;
						}

						//weaponType
						weaponType.gameObject.SetActive (false);
			
						//weaponCategoryName
						weaponCategoryName.gameObject.SetActive (false);
			
			
						//favorite
						favoriteBtn.gameObject.SetActive (false);
			
			
			
						//production
						if (fromEquipmentProduce) {
				
								enhanceBtn.SetActive (false);
								evoloveBtn.SetActive (false);
								sellBtn.SetActive (false);
			
						} else {

										// Only sell goes into the list, so setData places it alone
										// at y=198.
										activeSideButtons.Clear ();
				
										evoloveBtn.SetActive (false);
										enhanceBtn.SetActive (false);
				
										sellBtn.SetActive (true);
										activeSideButtons.Add (sellBtn);

						
										if (selectedEquipment.noHolder&&!fromUnitCompose) {
												sellBtn.GetComponent<UISprite> ().color = Color.white;
												sellBtn.GetComponent<BoxCollider> ().enabled = true;
										} else {
												sellBtn.GetComponent<UISprite> ().color = Color.gray;
												sellBtn.GetComponent<BoxCollider> ().enabled = false;
										}

						}
				}
		
				/// <summary>
				/// Asks for the opposite of the current favorite state. The logic component is
				/// given the id, the target flag and the callback before launch is set.
				/// OnFavoriteSuccess removes the component again.
				/// </summary>
				public void FavoriteBtnClicked ()
				{
						BELWeaponFavoriteLogic logic = gameObject.AddComponent<BELWeaponFavoriteLogic> ();
						logic.player_weapon_id = selectedEquipment.id;
						logic.isFavorite = !selectedEquipment.is_favorite;
						logic.functionDel = OnFavoriteSuccess;
						logic.launch = true;
				}
		
				/// <summary>
				/// お気に入り登録・解除のAPIが終わった後の動き
				/// </summary>
				/// <param name="succeed">成功・失敗判定</param>
				/// <param name="obj">通信後に帰ってくるオブジェクト</param>
				private void OnFavoriteSuccess (bool succeed, object obj)
				{
						BELWeaponFavoriteLogic logic = gameObject.GetComponent<BELWeaponFavoriteLogic> ();
						if (logic != null) {
								DestroyObject (logic);
						}

						string message = string.Empty;
						if (succeed) {
								PlayerSceneData.GetInstance ().playerChangedItemId = selectedEquipment.id;
								selectedEquipment.is_favorite = !selectedEquipment.is_favorite;
								favoriteBtn.spriteName = (selectedEquipment.is_favorite) ? "addFavoriteBtn_Detail_active" : "addFavoriteBtn_Detail";
								
								// Repeats the weapon sell rule: the item can be sold once it is
								// unfavorited and has no holder.
								if (selectedEquipment.noHolder&&!selectedEquipment.is_favorite ) {
										sellBtn.GetComponent<UISprite> ().color = Color.white;
										sellBtn.GetComponent<BoxCollider> ().enabled = true;
								} else {
										sellBtn.GetComponent<UISprite> ().color = Color.gray;
										sellBtn.GetComponent<BoxCollider> ().enabled = false;
								}

						}
				}

				/// <summary>
				/// Only active tab buttons are restyled. The selected look is the active background
				/// plus an amber title colour (1, 0.8, 0).
				/// </summary>
				void ButtonSelected (GameObject button)
				{
						if (button.activeSelf) {
								button.GetComponent<UISprite> ().spriteName = "detailBtnBg_active";
				
								Color selectedColor = new Color (1.0f, 0.8f, 0.0f);
								button.transform.FindChild ("title").GetComponent<UILabel> ().color = selectedColor;
						}
			
			
				}
			
				/// <summary>
				/// Returns an active tab button to the normal background and a white title.
				/// </summary>
				void ButtonUnSelected (GameObject button)
				{
						if (button.activeSelf) {
								button.GetComponent<UISprite> ().spriteName = "detailBtnBg";
								button.transform.FindChild ("title").GetComponent<UILabel> ().color = Color.white;
						}
			
			
				}

				/// <summary>
				/// Shows the status panel and hides both the skill and bonus panels, so this tab
				/// works for every type.
				/// </summary>
				public void StatusBtnClicked ()
				{
						new CriAtomSourceCreator().CreateSE("SE_010001");
						statusPanel.SetActive (true);
						ButtonSelected (statusBtn);
			
						skillPanel.SetActive (false);
						ButtonUnSelected (skillBtn);
			
						bonusPanel.SetActive (false);
						ButtonUnSelected (bonusBtn);

				}
		
				/// <summary>
				/// Hides only the status panel. The bonus panel is left alone, since the skill
				/// button is shown only for accessories, which have no bonus tab.
				/// </summary>
				public void SkillBtnClicked ()
				{
						new CriAtomSourceCreator().CreateSE("SE_010001");
						statusPanel.SetActive (false);
						ButtonUnSelected (statusBtn);
			
						skillPanel.SetActive (true);
						ButtonSelected (skillBtn);
				}
		
				/// <summary>
				/// The mirror of SkillBtnClicked for weapons: status is hidden and bonus is shown,
				/// and the skill panel is left untouched.
				/// </summary>
				public void BonusBtnClicked ()
				{
						new CriAtomSourceCreator().CreateSE("SE_010001");
						statusPanel.SetActive (false);
						ButtonUnSelected (statusBtn);
			
						bonusPanel.SetActive (true);
						ButtonSelected (bonusBtn);
				}
				
				/// <summary>
				/// Pushes the enhance screen onto the SceneController stack. Forge data is loaded
				/// before the item is handed over. Coming back triggers OnViewMoveInStart, which
				/// reloads the item.
				/// </summary>
				public void OnEnhanceClicked ()
				{
						new CriAtomSourceCreator().CreateSE("SE_010001");

						
						GameObject enhance = (GameObject)Instantiate (Resources.Load ("prefab/equipmentGenerateEnhance"));
						
						enhance.name = "equipmentEnhance";
						
						SceneController.GetInstance ().PushPrefabWithName (enhance, LanguageJP.EquipmentEnhanceDetail_Title, false);
						
						EquipmentGenerateEnhance script =enhance.GetComponent<EquipmentGenerateEnhance>();
						selectedEquipment.LoadForgeData();
				script.SetProduceEquipment(selectedEquipment);

				}
		
				/// <summary>
				/// Pushes the quality-up screen with the current item as its base. The item is
				/// reloaded on return in the same way as after enhance.
				/// </summary>
				public void OnEvolveClicked ()
				{
						new CriAtomSourceCreator().CreateSE("SE_010001");

						GameObject gameObject = (GameObject)Instantiate (Resources.Load ("prefab/equipmentQualityUp"));
						gameObject.name = "equipmentQualityUp";
			
						SceneController.GetInstance ().PushPrefabWithName (gameObject, LanguageJP.EquipmentEvolution_Title, false);
						EquipmentQualityUp script = gameObject.GetComponent<EquipmentQualityUp> ();
						script.SetBaseEquipment (selectedEquipment);
				}
		
				/// <summary>
				/// Opens a sell confirmation popup for the current item. The enum cast maps the
				/// equipment type to ItemType by numeric value. The popup's buttons call
				/// OnSellCallback.
				/// </summary>
				public void OnSellClicked ()
				{
						new CriAtomSourceCreator().CreateSE("SE_010001");

						GameObject gameObject = (GameObject)Instantiate (Resources.Load ("prefab/equipmentSellConfirm"));
						gameObject.name = "sellConfirm";

						gameObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
						gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						EquipmentSellConfirm script = gameObject.GetComponent<EquipmentSellConfirm> ();
						script.itemType = (ItemType)selectedEquipment.type;
						gameObject.GetComponent<EquipmentSellConfirm> ().ShowSellEquipment (selectedEquipment);
						gameObject.GetComponent<EquipmentSellConfirm> ().clickEvent = OnSellCallback;
						
						SceneController.GetInstance ().PushInWindowPopup (gameObject, new Vector3 (0f, 0f, 0f), new Vector3 (1f, 1f, 1f), null, false);
				}
		
				/// <summary>
				/// 売却する時の承認アイテム
				/// </summary>
				public void OnSellCallback (PopupButtonType buttonType)
				{
						if (buttonType == PopupButtonType.ButtonTypeCancel) {
								SceneController.GetInstance ().ClosePopup (false);
						} else if (buttonType == PopupButtonType.ButtonTypeConfirm) {
								SceneController.GetInstance ().ClosePopup (false);
						
								List<int> ids = new List<int> ();
								ids.Add (selectedEquipment.id);
			
								BELEquipmentSellingLogic logic = gameObject.AddComponent<BELEquipmentSellingLogic> ();
								logic._equipmentToBeSold = ids;
								logic.functionDel = OnSellSuccessfull;
								logic._type = selectedEquipment.type;
					logic.launch = true;				
						}
			
				}
		
		
				/// <summary>
				/// アイテム売却APIリクエスト終わりに呼ばれる
				/// </summary>
				public 	void OnSellSuccessfull (bool succeed, object obj)
				{
						BELEquipmentSellingLogic logic = gameObject.GetComponent<BELEquipmentSellingLogic> ();
						if (logic != null) {
								DestroyObject (logic);
						}

			

						string message = string.Empty;
						if (succeed) {
								PlayerSceneData.GetInstance ().playerRemovedItemIds.Add (selectedEquipment.id);
								message = string.Format (LanguageJP.EquipmentSell_Result, TextFormatter.CommaSeperatedNumberFromInt ((int)obj));

								SceneController.GetInstance ().UpdatePlayerData ();
								
								if(equipmentList != null){

									equipmentList.RefreshList();
									
								}
								
								
								// Closing this result popup calls RequestSuccessful, which leaves
								// the detail view.
								SceneController.GetInstance ().ShowMessagePopup (1, LanguageJP.EquipmentSell_Title, message, RequestSuccessful, null, false);
								
								
						}
		
			
		
				}


				/// <summary>
				/// Pops one view off the SceneController stack and puts back the normal header in
				/// place of the return-only header set on move-in.
				/// </summary>
				public void RequestSuccessful(PopupButtonType buttonType){

						SceneController.GetInstance().PopPrefab(1);
						SceneController.GetInstance().SetHeaderStyle(HeaderStyle.NormalStyle);



				}
		
		
		
		}
}
