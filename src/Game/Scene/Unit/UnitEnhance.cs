/*
 * Drives the unit enhancement screen, where one base character is fed material characters.
 * SetBaseUnit draws the base character and its stats, and Refresh rebuilds the material icons from
 * the selection kept in PlayerSceneData. Material picking, unit details and the confirm dialog are
 * each pushed as separate prefabs through SceneController. On confirm, a BELUnitEnhanceLogic
 * request is set up and started. UnitEnhanceCallback then records the changed and removed ids,
 * plays the result animation and keeps medal popup data for MessagePopupshow. isLock blocks
 * material clicks after a success until the object is enabled again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Scene.Tutorial;
using Game.Language;


namespace Game.Scene.Unit
{
	public class UnitEnhance : MonoBehaviour
	{
		
		/// <summary>
		/// The character being enhanced; Refresh and the coin and exp sums read it, so SetBaseUnit
		/// must run before them.
		/// </summary>
		BEPlayerCharacterInfo baseCharacter;
		/// <summary>
		/// ListItem instances made by Refresh, one per material, kept so they can be destroyed
		/// before rebuilding.
		/// </summary>
		List<GameObject> materialUnitList;
		/// <summary>
		/// Medal result popup state, filled by UnitEnhanceCallback and read by MessagePopupshow and
		/// GetMessagePopupData.
		/// </summary>
		string messagename = string.Empty;
		string messagetext = string.Empty;
		int messagenum;
		bool isvisuable;
		/// <summary>
		/// Set after a successful enhance and cleared in OnEnable; while set, clicking a material
		/// slot does nothing.
		/// </summary>
		bool isLock;
		#region page-components
		public UILabel baseName;
		public UILabel baseInt;
		public UILabel baseMen;
		public UILabel baseVit;
		public UILabel baseStr;
		public UISlider expBar;
		public UISprite currentExp;
		public UILabel lackExp;
		public UILabel getExp;
		public UILabel needCoin;
		public UILabel needCionValue;
		public UILabel stonetitle;
		public UILabel stonetext;
		public UISprite enhanceBtn;
		GameObject baseUnitFrame;
		public GameObject 	unitFrame1;
		public GameObject 	unitFrame2;
		public GameObject 	unitFrame3;
		public GameObject 	unitFrame4;	
		public GameObject 	unitFrame5;	
		public GameObject 	unitFrame6;	
		public GameObject 	unitFrame7;	
		public GameObject 	unitFrame8;	
		public GameObject 	unitFrame9;	
		public GameObject 	unitFrame10;	
        public GameObject   selectIcon;
		#endregion

		/// <summary>
		/// The ten material slots in order, filled by InitializeUnitMaterialFrames.
		/// </summary>
		List<GameObject> unitFrmaes;
		/// <summary>
		/// The ListItems of the current materials, handed to the confirm dialog by
		/// ClickedEnhanceBtn.
		/// </summary>
		List<ListItem> selectedItems;
		/// <summary>
		/// Material characters gathered in OnConfirmCallback and passed to the result animation.
		/// </summary>
		List<BEPlayerCharacterInfo> selectedCharacters;
		UnitEnhanceType enhanceType;
		List<BEPlayerCharacterInfo> currentPartyCharacters; 

        private object responsedata;
		/// <summary>
		/// Picks the active party from the player's party list at partyIndex, so list items can
		/// mark party members.
		/// </summary>
		public UnitEnhance ()
		{
			enhanceType = UnitEnhanceType.Enhance;
			var playerInfo = BEPlayerInfoManager.GetPlayerInfo();
			var allParty = BEPlayerInfoManager.GetAllPartyInfoForPlayer(playerInfo);
			currentPartyCharacters = allParty[playerInfo.partyIndex];
		}

		// Use this for initialization
		void Start ()
		{
			// Subscribes to scene transitions; OnDestroy removes these handlers again.
			var sceneController = SceneController.GetInstance ();
			sceneController.SetHeaderStyle (HeaderStyle.NormalStyle);
			sceneController.onMoveInStart += OnViewMoveInStart;
			sceneController.onMoveInComplete += OnViewMoveInComplete;
			InitializeUnitMaterialFrames ();
			materialUnitList = new List<GameObject> ();
			selectedItems = new List<ListItem> ();
			selectedCharacters = new List<BEPlayerCharacterInfo> ();
		}

		/// <summary>
		/// Transition handlers fire for every view, so each one returns early unless the moved view
		/// is this object.
		/// </summary>
		void OnViewMoveInStart (GameObject go)
		{
			if (go != this.gameObject) {
				return;
			}
			// Brings the base item's favorite mark up to date when the view comes back.
			this.refreshFavorite ();
			var sceneController = SceneController.GetInstance ();
			
			sceneController.SetMainBackgroundImageType (MainBackGroundImageType.CommonBgWithShadow, false);
		}

        private void refreshFavorite() {
            // Nothing to update before SetBaseUnit has made baseUnitFrame.
            if (baseCharacter != null) {

                var listItem = baseUnitFrame.GetComponent<ListItem>();
                if (null != listItem)
                {
                    listItem.favoriteIcon.gameObject.SetActive(baseCharacter.is_favorite);

                }

            }
        }
		void OnViewMoveInComplete (GameObject go)
		{

			if (go != this.gameObject) {
				return;
			}

			// Android back is re-enabled only if a shared controller exists.
			if ( SceneController.sharedInstance != null )
				SceneController.GetInstance().disableAndroidBack = false;

			// On tutorial page "1050" the selection is replaced with the tutorial's material,
			// marked with false (SetBaseUnit uses true for the base), and the screen is refreshed.
			if( Game.Scene.Tutorial.TutorialController.TutorialSecond(Game.Scene.Tutorial.TutorialSecondPageType.UnitEnhance) &&
			   Game.Scene.Tutorial.TutorialController.getInstance().currentPage == "1050" ){
				var playerCharator = Game.BusinessEntities.BEPlayerInfoManager.GetCharactersList();
				Game.Scene.PlayerSceneData.GetInstance().ClearUnitMaterial();
				Game.Scene.PlayerSceneData.GetInstance().InsertUnitDataState( TutorialDataLoader.GetEquipmentEhance().id, false);
				MyDebug.Log("playerNpcCharacters[0].id"+playerCharator[0].id);
				Refresh();
			}
		}
		
		void InitializeUnitMaterialFrames ()
		{
			unitFrmaes = new List<GameObject> ();
			unitFrmaes.Add (unitFrame1);
			unitFrmaes.Add (unitFrame2);
			unitFrmaes.Add (unitFrame3);
			unitFrmaes.Add (unitFrame4);
			unitFrmaes.Add (unitFrame5);
			unitFrmaes.Add (unitFrame6);
			unitFrmaes.Add (unitFrame7);
			unitFrmaes.Add (unitFrame8);
			unitFrmaes.Add (unitFrame9);
			unitFrmaes.Add (unitFrame10);
			// Each slot learns its own position, 0 to 9, through UnitMaterialFrame.frameIndex.
			for (int i = 0; i < unitFrmaes.Count; i++) {
				GameObject unitIconFrame = unitFrmaes [i];
				unitIconFrame.GetComponent<UnitMaterialFrame> ().frameIndex = i;
			}
		}

		/// <summary>
		/// Moves the coin labels aside and shows the stone labels next to them.
		/// </summary>
		public void SetStonelablePostion()
		{
			needCoin.transform.localPosition = new Vector3(150f,-22f,0);
			needCionValue.transform.localPosition = new Vector3(211f,-22,0);
			stonetitle.gameObject.SetActive(true);
			stonetext.gameObject.SetActive(true);
		}

		
		public void SetBaseUnit (BEPlayerCharacterInfo baseUnit)
		{
		
			// Clears the shared unit and equipment selection first, so earlier materials don't
			// carry over to the new base.
			Game.Scene.PlayerSceneData.GetInstance().ClearUnitDataState();
			Game.Scene.PlayerSceneData.GetInstance().ClearEquipmentDataState();
			if (materialUnitList != null && materialUnitList.Count > 0) {
				// Walks backwards so RemoveAt doesn't shift entries not yet visited; entries that
				// already compare equal to null stay in the list.
				for (int i = materialUnitList.Count - 1; i >= 0; i--) { 
					GameObject instance = materialUnitList [i];
					if (instance != null) {
						GameObject.Destroy (instance);
						materialUnitList.RemoveAt (i);
					}
				}
			}
			
			
			if (baseUnitFrame != null) {
				GameObject.Destroy (baseUnitFrame);
			}
			
			baseCharacter = baseUnit;
			// The base unit's ListItem is made in code at a fixed position under this object;
			// clicking it opens that unit's details.
			baseUnitFrame = (GameObject)Instantiate (Resources.Load ("prefab/ListItem"));
			baseUnitFrame.name = "baseUnitFrame";
			baseUnitFrame.transform.parent = gameObject.transform;
			baseUnitFrame.transform.localScale = new Vector3 (1, 1, 1);
			baseUnitFrame.transform.localPosition = new Vector3 (-216, 197, 0);
			ListItem listItem = baseUnitFrame.GetComponent<ListItem> ();
			listItem.isSelected = false;
			listItem.allowClick = true;
			listItem.itemClickFunc = OnBaseItemClickCallback;
			listItem.SetCurrentPartyCharacters(currentPartyCharacters);
			listItem.SetItemData (baseCharacter, ItemType.Character, SortType.Level);
			// Passing null to EnhanceNeedCoins returns 0 and disables the button, so the screen
			// starts with no materials and the enhance button off.
			this.EnhanceButtonEnabled (false);
            //强化选择中
            selectIcon.SetActive(true);
			//Name
			baseName.text = baseCharacter.getHeadNameAndShortName ();
			//Statuse
			baseInt.text = baseCharacter.GetINT ().ToString ();
			baseMen.text = baseCharacter.GetMEN ().ToString ();
			baseVit.text = baseCharacter.GetVIT ().ToString ();
			baseStr.text = baseCharacter.GetSTR ().ToString ();
			//getExp
			getExp.text = "0";
			//needCoin
			needCoin.text = TextFormatter.CommaSeperatedNumberFromInt (EnhanceNeedCoins (null));
			stonetext.text = "0";
			//xp-progress-bar
			currentExp.fillAmount = (float)baseCharacter.currentExp / (float)baseCharacter.nextLvExp;
			expBar.value = (float)baseCharacter.currentExp / (float)baseCharacter.nextLvExp;
			//lackExp
			lackExp.text = TextFormatter.CommaSeperatedNumberFromInt (baseCharacter.nextLvExp - baseCharacter.currentExp);
			// Puts the base into the shared selection with the base flag set; the sum methods and
			// the request skip entries with that flag.
			PlayerSceneData.GetInstance ().InsertUnitDataState (baseCharacter.id, true);
		}
		
		/// <summary>
		/// Plays a sound and pushes the material selection list; the selection goes into
		/// PlayerSceneData, and Refresh reads it back from there.
		/// </summary>
		public void UnitMaterialFrameOnClicked (int index)
		{
			if (isLock) {
				return;
			}
			
			var atomSource = new CriAtomSourceCreator();
			atomSource.CreateSE("SE_010001");
			var unitMaterialListPrefab = GameObject.Instantiate (Resources.Load ("prefab/UnitListNewSpecial")) as GameObject;
			unitMaterialListPrefab.name = "materialSelect";
			
			var enhanceMaterialSelect = unitMaterialListPrefab.AddComponent<UnitEnhanceMaterialSelect> ();
			enhanceMaterialSelect.Initialize ();
			
			enhanceMaterialSelect.ResetSrollViewForUnitSell ();
			enhanceMaterialSelect.StartInitializeList ();
			
			SceneController.GetInstance ().PushPrefabWithName (unitMaterialListPrefab,
			                                                   LanguageJP.UnitEnhanceMaterialSelect_Title,
			                                                   false);
		}
		
		/// <summary>
		/// Clicking a material icon opens the same material selection list as clicking an empty
		/// slot, not a detail view.
		/// </summary>
		public void OnItemClickCallback (ListItem item)
		{
			
			if (isLock) {
				return;
			}
			var unitMaterialListPrefab = GameObject.Instantiate (Resources.Load ("prefab/UnitListNewSpecial")) as GameObject;
			unitMaterialListPrefab.name = "materialSelect";
			
			var enhanceMaterialSelect = unitMaterialListPrefab.AddComponent<UnitEnhanceMaterialSelect> ();
			enhanceMaterialSelect.Initialize ();
			enhanceMaterialSelect.ResetSrollViewForUnitSell ();
			enhanceMaterialSelect.StartInitializeList ();
			
			SceneController.GetInstance ().PushPrefabWithName (unitMaterialListPrefab,
			                                                   LanguageJP.UnitEnhanceMaterialSelect_Title,
			                                                   false);
			
		}
		
		/// <summary>
		/// A press on a material icon opens its details with isSell set.
		/// </summary>
		public void OnItemPressCallback (ListItem item)
		{
			var unitDetailPrefab = GameObject.Instantiate (Resources.Load ("prefab/UnitDetail")) as GameObject;
			unitDetailPrefab.name = "UnitDetail";
			var unitDetail = unitDetailPrefab.GetComponent<UnitDetail> ();

			unitDetail.isSell = true;
			unitDetail.SetCharacter (item.itemObject as BEPlayerCharacterInfo, false);
			SceneController.GetInstance ().PushPrefabWithName (unitDetailPrefab,
			                                                   LanguageJP.UnitDetail_Tile,
			                                                   false);
		}
		

		/// <summary>
		/// The confirm dialog lists selectedItems, so Refresh must have run after the last
		/// selection change; its answer goes to OnConfirmCallback.
		/// </summary>
		public void ClickedEnhanceBtn ()
		{
		
			var instance = (GameObject)Instantiate (Resources.Load ("prefab/composeConfirmSpecial"));
			instance.name = "composeConfirm";
			instance.transform.localPosition = new Vector3 (0, 0f, 0);
			instance.transform.localScale = new Vector3 (1f, 1f, 1f);
			var ccmf = instance.GetComponent<ComposeConfirm> ();
			ccmf.enhanceType = UnitEnhanceType.Enhance;
			instance.GetComponent<ComposeConfirm> ().ShowSelecedList (selectedItems);
			instance.GetComponent<ComposeConfirm> ().clickEvent = OnConfirmCallback;
			SceneController.GetInstance ().PushInWindowPopup (instance, new Vector3 (0, 0, 0), new Vector3 (1f, 1f, 1f));
		}
		
		void OnConfirmCallback (PopupButtonType buttonType)
		{
			// The dialog closes before anything else, so Cancel only needs to return.
			SceneController.GetInstance ().ClosePopup ();

			if (buttonType == PopupButtonType.ButtonTypeCancel) {
				return;
			}		
			
			// Reuses the logic component already on this object, or adds one on the first confirm.
			var unitEnhancer = this.gameObject.GetComponent<BELUnitEnhanceLogic> ();
			
			if (unitEnhancer == null) {
				unitEnhancer = this.gameObject.AddComponent<BELUnitEnhanceLogic> ();
			}
		
			
			unitEnhancer.functionDel = UnitEnhanceCallback;
			// baseCharacterId is set only for an NPC base; nothing here sets it otherwise.
			if (baseCharacter.isNPC) {
				unitEnhancer.baseCharacterId = this.baseCharacter.id;
			}
			var tpys = PlayerSceneData.GetInstance().GetAllSelectedUnit();
			
			var materialIds = new List<Int32> ();
			// Rebuilt on each confirm from the entries without the base flag, so it matches the
			// material ids sent.
			selectedCharacters.Clear ();
			for (int i = 0; i < tpys.Count; i++) {
				SceneUnitData unit = tpys [i];
				if (!unit.baseUnit) {
					materialIds.Add (unit.unitId);
					BEPlayerCharacterInfo enhanceMaterial = BEPlayerCharacterInfo.CharacterInfoFromID (unit.unitId);
					selectedCharacters.Add (enhanceMaterial);
				}
			}
			
			unitEnhancer.materialIDs = materialIds.ToArray ();
			// While the unit tutorial isn't cleared, request errors go to the tutorial's own error
			// popup.
			if (!Game.GlobalData.PlayerData.playerSignInResponseData.play_tutorials.unit_clear)
				unitEnhancer.errorCallBack = new Game.BusinessEntities.BELGeneralAPILogic.ErrorPopupCallBackFunc(Game.Scene.Tutorial.TutorialUnit.ErrorPopupCallBack);
			// Set last, after the callback, ids and error handler are in place.
			unitEnhancer.launch = true;
		}
		

		/// <summary>
		/// Does nothing on failure. On success it locks the screen, records the base as changed and
		/// the materials as removed, refreshes player data and plays the result animation.
		/// </summary>
		public void UnitEnhanceCallback (bool succeed, object obj)
		{
		
		
			if (succeed) {
				isLock = true;
				this.EnhanceButtonEnabled (false);
				PlayerSceneData.GetInstance ().playerChangedItemId = baseCharacter.id;
				var tpys = PlayerSceneData.GetInstance ().GetAllSelectedUnit ();
				
				for (int i = 0; i < tpys.Count; i++) {
					SceneUnitData unit = tpys [i];
					if (!unit.baseUnit) {
						PlayerSceneData.GetInstance ().playerRemovedItemIds.Add (unit.unitId);
					}
				}
				
				SceneController.GetInstance ().UpdatePlayerData ();
				GameObject enhanceAnimationPrefab = (GameObject)Instantiate (Resources.Load ("prefab/UnitEnhanceAnimation"));
				enhanceAnimationPrefab.name = "unitEnhanceAnimation";
				var enhanceAnimation = enhanceAnimationPrefab.GetComponent<UnitEnhanceAnimation> ();
				BEPlayerCharacterInfo enhanceResultCharacter;
				UnitEnhanceSuccessType enhanceSuccessType;
				// The two base kinds use different response types: a player character is read back
				// with GetPlayerCharacterInfo, an NPC by its id, after its sword skill id is
				// copied into the sign-in data.
				if (!baseCharacter.isNPC) {
					enhanceResultCharacter = BEPlayerInfoManager.GetPlayerCharacterInfo ();
					responsedata = obj;
					BELPlayerUnitEnhanceResponse resultMessage = obj as BELPlayerUnitEnhanceResponse;
					enhanceSuccessType = (UnitEnhanceSuccessType)resultMessage.success_type;
					string meassagebody = String.Format(LanguageJP.UnitEnhanceResultMeassage_context,TextFormatter.CommaSeperatedNumberFromInt(resultMessage.medal_num));
					// The medal popup is only shown when the enhance gave medals (medal_num above
					// 0); messagenum keeps the player's total medals.
					isvisuable = resultMessage.medal_num > 0 ? true : false;
					messagetext = meassagebody;
					messagename = LanguageJP.UnitEnhanceResultMeassage_Title;
					messagenum = resultMessage.player_medal_num;
					
				} else {
					enhanceResultCharacter = BEPlayerCharacterInfo.CharacterInfoFromID (this.baseCharacter.id);
					responsedata = obj;
					BELPlayerNPCUnitEnhanceResponse resultMessage = obj as BELPlayerNPCUnitEnhanceResponse;
					enhanceSuccessType = (UnitEnhanceSuccessType)resultMessage.success_type;
					updatePlayerCharactorInfo(resultMessage);
					string meassagebody = String.Format(LanguageJP.UnitEnhanceResultMeassage_context,TextFormatter.CommaSeperatedNumberFromInt(resultMessage.medal_num));
					isvisuable = resultMessage.medal_num > 0 ? true : false;
					messagetext = meassagebody;
					messagename = LanguageJP.UnitEnhanceResultMeassage_Title;
					messagenum = resultMessage.player_medal_num;
				}

				
				enhanceAnimation.enhanceType = this.enhanceType;
				enhanceAnimation.SetResultCharacter (this.baseCharacter, 
			                                     enhanceResultCharacter, 
			                                     selectedCharacters, 
			                                     enhanceSuccessType);
				SceneController.GetInstance ().PushPrefabWithName (enhanceAnimationPrefab, String.Empty);
			}
			
		}


		/// <summary>
		/// Shows the medal message built by UnitEnhanceCallback, if any; closing it only closes the
		/// popup.
		/// </summary>
		public void MessagePopupshow()
		{
			if(isvisuable )
			{
				MessagePopup popup1 = SceneController.GetInstance().ShowMessagePopup(1, messagename, messagetext, ReultPopUp);
				popup1.SetStoneIcon(messagenum,messagename);

			}


		}


		/// <summary>
		/// Hands out the same stored popup values, so another component can show the message
		/// itself.
		/// </summary>
		public void GetMessagePopupData(out string name,out string txt,out int num,out bool isvisable)
		{
			name = messagename;
			txt = messagetext;
			num = messagenum;
			isvisable = isvisuable;


		}

		void ReultPopUp(PopupButtonType button)
		{
			
			SceneController.GetInstance().ClosePopup();
		}
		/// <summary>
		/// Finds the NPC with the response's character id in the sign-in hashtable and copies the
		/// new sword skill id into that stored entry.
		/// </summary>
		void updatePlayerCharactorInfo (BELPlayerNPCUnitEnhanceResponse obj)
		{
			foreach (DictionaryEntry element in Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb) {
				Game.Api.Model.PlayerSignIn.PlayerNpcCharacter data =
					element.Value as Game.Api.Model.PlayerSignIn.PlayerNpcCharacter;

				if (obj.character.id == data.id) {
					(Game.GlobalData.PlayerData.playerSignInResponseData.player_npc_character_hb [data.id] as Game.Api.Model.PlayerSignIn.PlayerNpcCharacter).m_sword_skill_id = obj.character.m_sword_skill_id;
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the material icons and sums from the shared selection. The selection holds the
		/// base too, so more than one entry means at least one material: base plus 2 materials
		/// gives 3 entries and turns the button on.
		/// </summary>
		public void Refresh ()
		{
			for (int i = materialUnitList.Count - 1; i >= 0; i--) { 
				GameObject instance = materialUnitList [i];
				if (instance != null) {
					GameObject.Destroy (instance);
					materialUnitList.RemoveAt (i);
				}
			}
			selectedItems.Clear ();
			List<SceneUnitData> selectdList = PlayerSceneData.GetInstance ().GetAllSelectedUnit ();

			if (selectdList != null && selectdList.Count > 0) {
				if (selectdList.Count > 1) {
					// EnhanceNeedCoins runs later in this method and may switch the button off
					// again when money is short.
					this.EnhanceButtonEnabled (true);
                    selectIcon.SetActive(false);
				} else {
					this.EnhanceButtonEnabled (false);
                    selectIcon.SetActive(true);
				}
				for (int i = 0; i < selectdList.Count; i++) {
					SceneUnitData unit = selectdList [i];
					if (!unit.baseUnit) {
						// The slot is looked up by its scene name built from the entry's position
						// i in the selection, so the base entry's position is skipped.
						string name = string.Format ("UnitMaterialFrame{0}", i);
						
						
						GameObject unitIconFrame = GameObject.Find (name);
						GameObject instance = (GameObject)Instantiate (Resources.Load ("prefab/ListItem"));
						instance.transform.parent = unitIconFrame.transform;
						instance.transform.localScale = new Vector3 (0.95f, 0.95f, 0.95f);
						instance.transform.localPosition = new Vector3 (5, -4, 0);
						materialUnitList.Add (instance);
						ListItem listItem = instance.GetComponent<ListItem> ();
						listItem.isSelected = false;
						listItem.allowClick = true;
						listItem.itemClickFunc = OnItemClickCallback;
						listItem.itemPressFunc = OnItemPressCallback;
						MyDebug.Log ("selectedUnit.unitId" + unit.unitId);
						BEPlayerCharacterInfo character = BEPlayerCharacterInfo.CharacterInfoFromID (unit.unitId);
						listItem.SetItemData (character, ItemType.Character, SortType.Level);
						selectedItems.Add (listItem);
					}
				}
				getExp.text = TextFormatter.CommaSeperatedNumberFromInt (EnhanceGetExp (selectdList));
				needCoin.text = TextFormatter.CommaSeperatedNumberFromInt (EnhanceNeedCoins (selectdList));
				stonetext.text = TextFormatter.CommaSeperatedNumberFromInt (EnhanceGetStone (selectdList));
				// Shows exp after the materials, e.g. 300 current plus 250 gained out of 1000
				// gives 0.55; the sum is computed a second time here.
				expBar.value = (float)(baseCharacter.currentExp + EnhanceGetExp (selectdList)) / (float)(baseCharacter.nextLvExp);
			}
		}

		
		/// <summary>
		/// Besides the sprite and 0.6 alpha, turning the BoxCollider off is what stops taps when
		/// the button is disabled.
		/// </summary>
		void EnhanceButtonEnabled (bool enabled)
		{
			if (enabled) {
				enhanceBtn.spriteName = "commonBtnsmall_left";
				enhanceBtn.gameObject.GetComponent<BoxCollider> ().enabled = true;
				enhanceBtn.color = Color.white;
			} else {
				enhanceBtn.spriteName = "commonBtnsmall_left_disabled";
				enhanceBtn.gameObject.GetComponent<BoxCollider> ().enabled = false;
				enhanceBtn.color = new Color (1, 1, 1, 0.6f);
			}
		}
		
		
		/// <summary>
		/// Sums medalNum over the material entries, skipping the base.
		/// </summary>
		int EnhanceGetStone (List<SceneUnitData> selectdList)
		{
			int sumStone = 0;
			foreach (var unit in selectdList) {
				if (!unit.baseUnit) {
					BEPlayerCharacterInfo enhanceMaterial = BEPlayerCharacterInfo.CharacterInfoFromID (unit.unitId);
					sumStone += enhanceMaterial.medalNum;
				}
			}
			return sumStone;
		}
		
		/// <summary>
		/// Adds up the exp each material gives to this base; the amount comes from
		/// GetEnhanceExpForBase, so it can differ by base.
		/// </summary>
		int EnhanceGetExp (List<SceneUnitData> selectdList)
		{
			
			int result = 0;
			foreach (var unit in selectdList) {
				if (!unit.baseUnit) {
					BEPlayerCharacterInfo enhanceMaterial = BEPlayerCharacterInfo.CharacterInfoFromID (unit.unitId);
					result += enhanceMaterial.GetEnhanceExpForBase (baseCharacter);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns the coin cost and also sets the coin label color and button state. With no
		/// materials it returns 0 and disables the button. Otherwise the cost goes red and the
		/// button turns off when it exceeds the player's money. If the money covers it, the button
		/// is on only when there is more than one selection entry.
		/// </summary>
		int EnhanceNeedCoins (List<SceneUnitData> selectdList)
		{
			List<BEPlayerCharacterInfo> enhanceMaterials = new List<BEPlayerCharacterInfo> ();
			if (selectdList != null) {
				foreach (var unit in selectdList) {
					if (!unit.baseUnit) {
						BEPlayerCharacterInfo enhanceMaterial = BEPlayerCharacterInfo.CharacterInfoFromID (unit.unitId);
						enhanceMaterials.Add (enhanceMaterial);
					}
				}
				if (enhanceMaterials.Count > 0) {
					int needCoins = BLLCharacterPrdicate.EnhanceSumCoinsForBEPlayerCharacter (
                        baseCharacter, 
                        enhanceMaterials
                    ); 
					
					if (needCoins > GlobalData.PlayerData.playerSignInResponseData.player.money) {
						this.EnhanceButtonEnabled (false);
						needCoin.color = Color.red;
					} else {
						needCoin.color = new Color (1f, 216f / 255, 0);
						if (selectdList != null && selectdList.Count > 1) {
							this.EnhanceButtonEnabled (true);
						} else {
							this.EnhanceButtonEnabled (false);
						}
					}
					return needCoins;
				} else {
					needCoin.color = new Color (1f, 216f / 255, 0);
					this.EnhanceButtonEnabled (false);
					return 0;
				}
				
			} else {
				needCoin.color = new Color (1f, 216f / 255, 0);
				this.EnhanceButtonEnabled (false);
				return 0;
			}
		}

		/// <summary>
		/// Clears the shared selection and destroys the material icons, then unhooks the transition
		/// handlers if the scene controller still exists.
		/// </summary>
		private void OnDestroy ()
		{
			Game.Scene.PlayerSceneData.GetInstance().ClearUnitDataState();
			Game.Scene.PlayerSceneData.GetInstance ().ClearEquipmentDataState ();

			for (int i = materialUnitList.Count - 1; i >= 0; i--) {
				GameObject instance = materialUnitList [i];
				if (instance != null) {
					GameObject.Destroy (instance);
					materialUnitList.RemoveAt (i);
				}
			}

			if ( SceneController.sharedInstance == null )
				return;			

			var sceneController = SceneController.GetInstance ();
			sceneController.onMoveInStart -= OnViewMoveInStart;
			sceneController.onMoveInComplete -= OnViewMoveInComplete;
		}
		
		/// <summary>
		/// Opens the base unit's details and hides the selection view.
		/// </summary>
		public void OnBaseItemClickCallback (ListItem item)
		{
			var unitDetailPrefab = GameObject.Instantiate (Resources.Load ("prefab/UnitDetail")) as GameObject;
			unitDetailPrefab.name = "UnitDetail";
			var unitDetail = unitDetailPrefab.GetComponent<UnitDetail> ();
			unitDetail.SetCharacter (baseCharacter,true);
			SceneController.GetInstance ().PushPrefabWithName (unitDetailPrefab,
			                                                   LanguageJP.UnitDetail_Tile,
			                                                   false);
            SceneController.GetInstance().SetSelectdViewVisible(false);
		}

		/// <summary>
		/// Runs again each time the object is enabled, so coming back to this screen after a
		/// success allows material picking again.
		/// </summary>
		private void OnEnable(){
			isLock = false;
		}
	}
}
