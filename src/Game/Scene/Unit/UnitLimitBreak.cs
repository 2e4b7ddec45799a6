/*
 * Shows the limit-break screen for one owned unit. It fills the material frames from the
 * master-data recipe and compares the unit's current card with the card it would become after
 * awakening. It checks owned copies, level, gold and rarity to decide whether the enhance button
 * is enabled. SetBaseUnit must run before Start, because Start reads baseCharacter to build the
 * frames. ClickedEnhanceBtn sends the awake request, and BreakAPICallback updates global player
 * data, stores rebuilt party lists in PartyCompile.TempList and pushes the AwakeAnimation prefab.
 * Scene-controller handlers are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.BusinessEntities;
using Game.Scene.Common;
using Game.Language;
using Game.MasterEntities;
using Game.GlobalData;
using Game.Api.Model.PlayerSignIn;
using Game.Api.Model.Awake;
using Game.Scene.Tutorial;

namespace Game.Scene.Unit
{
	public class UnitLimitBreak : MonoBehaviour {
		private BEPlayerCharacterInfo baseCharacter;
		/// <summary>
		/// Preview of the unit after awakening, built from master data; it stays unset when the
		/// base kind has no awake recipe.
		/// </summary>
		private BEPlayerCharacterInfo breakCharacter;
		/// <summary>
		/// Holds one entry per required copy, so a recipe needing two of the same unit lists it
		/// twice; this list is passed to the animation.
		/// </summary>
		private List<BEPlayerCharacterInfo> breakMaterialList;
		private List<GameObject> materialUnitList;

		public UISprite enhanceBtn;
		public LimitBreakInfo beforeInfo;
		public LimitBreakInfo afterInfo;
		private GameObject baseUnitFrame;
		/// <summary>
		/// Frames are filled in recipe order, one per required copy; the no-recipe branch touches
		/// the first six.
		/// </summary>
		public UnitLimitBeakMaterial[] breakMatertials;
		public UILabel labelCostGold;
		/// <summary>
		/// Gold price for the next awakening, derived from the base unit's rarity and its awake
		/// count plus one.
		/// </summary>
		private int enhanceCost;
		public UILabel leaderSkillName;
		public UILabel leaderSkillDec;
		private List<ListItem> selectedItems;
		private List<BEPlayerCharacterInfo> selectedCharacters;
		private UnitEnhanceType enhanceType = UnitEnhanceType.LimitBreak;
		/// <summary>
		/// Members of the active party, read once at construction and handed to the before-card by
		/// SetBaseUnit.
		/// </summary>
		private List<BEPlayerCharacterInfo> currentPartyCharacters;

		public UnitLimitBreak () {
			// Picks the party at playerInfo.partyIndex from the list of every party's members.
			BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo (true);
			List<List<BEPlayerCharacterInfo>> playerInfoForParties = BEPlayerInfoManager.GetAllPartyInfoForPlayer (playerInfo, false);
			currentPartyCharacters = playerInfoForParties [playerInfo.partyIndex];
		}

		void Start () {
			SceneController.GetInstance ().SetHeaderStyle (HeaderStyle.NormalStyle);
			SceneController.GetInstance ().onMoveInStart += new SceneController.OnMoveInStart (this.OnViewMoveInStart);
			SceneController.GetInstance ().onMoveInComplete += new SceneController.OnMoveInComplete (this.OnViewMoveInComplete);

			
			// Needs baseCharacter already set by SetBaseUnit, since the frame setup dereferences
			// it immediately.
			InitializeUnitMaterialFrames ();
			
			materialUnitList = new List<GameObject> ();
			selectedItems = new List<ListItem> ();
			selectedCharacters = new List<BEPlayerCharacterInfo> ();
		}

		private void OnViewMoveInStart (GameObject go) {
			// The controller raises these events for every pushed view, so each handler returns
			// unless the view is this one.
			if (go != gameObject) {
				return;
			}
			
			if (SceneController.sharedInstance != null) {
				SceneController.GetInstance ().disableAndroidBack = false;
			}

			SceneController.GetInstance ().SetMainBackgroundImageType (Common.MainBackGroundImageType.CommonBgWithShadow, false);
		}

		private void  OnViewMoveInComplete (GameObject go) {
			if (go != gameObject) {
				return;
			}
			// Only on tutorial page "1050" of the unit-enhance tutorial: the unit material
			// selection is cleared and the tutorial's equipment-enhance id is inserted with the
			// flag false.
			if (TutorialController.TutorialSecond(TutorialSecondPageType.UnitEnhance) &&
				TutorialController.getInstance().currentPage ==  "1050"){
				var playerNpcCharacters = BEPlayerInfoManager.GetCharactersList();
				
				PlayerSceneData.GetInstance().ClearUnitMaterial();
				PlayerSceneData.GetInstance().InsertUnitDataState(TutorialDataLoader.GetEquipmentEhance().id,false);
				
				MyDebug.Log("playerNpcCharacters[0].id" + playerNpcCharacters[0].id);
			}
		}

		/// <summary>
		/// Uses only the first recipe found for the base kind. receiptStatus becomes true once a
		/// recipe exists and drops back to false when any frame lacks enough unfavorited copies;
		/// later it gates the enhance button together with level, gold and rarity.
		/// </summary>
		private void InitializeUnitMaterialFrames () {
			List<MCharacterAwakeReceipt> mCharacterAwakeReceiptList = MasterData.GetMCharacterAwakeReceiptList (baseCharacter.characterKindId);
			bool receiptStatus = false;
			if (mCharacterAwakeReceiptList != null &&
			    mCharacterAwakeReceiptList.Count > 0) {
				// Builds the awakened unit's id by appending the last digit of the base
				// npcCharacterId to the recipe's after-kind id, e.g. kind 123 with npcCharacterId
				// 4567 gives "1237", parsed as 1237.
				string baseCharacterId = mCharacterAwakeReceiptList [0].m_after_character_kind_id + baseCharacter.npcCharacterId.ToString().Substring(baseCharacter.npcCharacterId.ToString().Length - 1);
				int breakId = int.Parse (baseCharacterId); 
					
				breakCharacter = GetMasterCharacter (breakId);
				List<MCharacterAwakeReceiptBreakDown> mCharacterAwakeReceiptBreakDowns = MasterData.GetMCharacterAwakeReceiptBreakDownList (mCharacterAwakeReceiptList [0].ID);
				List<MCharacterAwakeReceiptBreakDown> mcharacters = new List<MCharacterAwakeReceiptBreakDown>();
				
				receiptStatus = true;

				breakMaterialList = new List<BEPlayerCharacterInfo>();
				Dictionary<int,int> charactersWithAmount = new Dictionary<int, int>();

				int index = 0;
				foreach (var mCharacterAwakeReceiptBreakDown in mCharacterAwakeReceiptBreakDowns) {
					// Each required copy gets its own frame, so index advances once per copy
					// across all breakdown rows.
					for (int i = 0; i < mCharacterAwakeReceiptBreakDown.required_amout; ++i) {
						if(GlobalData.PlayerData.playerSignInResponseData.m_awake_already_npc_character_id.Contains(mCharacterAwakeReceiptBreakDown.m_npc_character_id) || true){
							BEPlayerCharacterInfo materialCharacter = GetMasterCharacter (mCharacterAwakeReceiptBreakDown.m_npc_character_id,false);
							breakMaterialList.Add (materialCharacter);
							breakMatertials [index].listItem.SetItemData (materialCharacter, ItemType.Character, SortType.Default);
							breakMatertials [index].listItem.gameObject.SetActive(true);
							// A material whose cost is 999 shows no shadow or sort-field label.
							if(materialCharacter.cost == 999){
								breakMatertials [index].listItem.lblShadow.gameObject.SetActive(false);
								breakMatertials [index].listItem.lblSortField.gameObject.SetActive(false);
							}
							// Tallies how many copies of each material id the recipe asks for.
							if(charactersWithAmount.ContainsKey(mCharacterAwakeReceiptBreakDown.m_npc_character_id) != false){
								var quantity = charactersWithAmount[mCharacterAwakeReceiptBreakDown.m_npc_character_id];
								charactersWithAmount[mCharacterAwakeReceiptBreakDown.m_npc_character_id] = quantity + 1;
							}else{
								charactersWithAmount.Add(mCharacterAwakeReceiptBreakDown.m_npc_character_id, 1);
							}
							
							List<PlayerNpcCharacter> characterMaterials = GlobalData.PlayerData.ObtainPlayerNpcCharacterByMasterId(materialCharacter.npcCharacterId);
							
							// When the material is the same unit type as the base, the base unit
							// itself is dropped from the owned list so it is not counted as its
							// own material.
							if(materialCharacter.npcCharacterId == baseCharacter.npcCharacterId){
								int count = 0;
								while(count < characterMaterials.Count)
								{
									if(characterMaterials[count].id == baseCharacter.id)
									{
										characterMaterials.Remove(characterMaterials[count]);
										break;
									}
									++count;
								}
							}

							int subcount = characterMaterials.Count;

							int favorite = 0;
							foreach(PlayerNpcCharacter material in characterMaterials){
								if(material.is_favorite){
									favorite++;
								}
							}

							string subCountColorString = string.Empty;

							// The i-th copy (0-based) needs at least i+1 unfavorited owned copies.
							// With 2 required and 3 owned, 2 of them favorites, 1 copy is free:
							// i=0 passes (1 < 1 is false), i=1 fails (1 < 2), so the second frame
							// turns red and blocks the break.
							if(subcount - favorite < i+1){
								subCountColorString = "[e60012]";
								breakMatertials[index].listItem.isSelected = true;
								breakMatertials[index].listItem.selectedIcon.gameObject.SetActive(false);
								receiptStatus = false;
							}

							// The number shown is every owned copy, favorites included; the red
							// prefix only marks that too few are free.
							breakMatertials[index].labelCount.text = subCountColorString + string.Format (LanguageJP.UnitAmount, subcount);
						}else{
							breakMatertials[index].unknownBg.gameObject.SetActive(true);
							breakMatertials[index].labelCount.text = "[ff0072]" + string.Format (LanguageJP.UnitAmount, 0);
							receiptStatus = false;
						}
						++index;
					}
				}
			} else {
				// With no recipe, the leader skill label is shifted down, turned white and hidden
				// behind "???", and every frame shows its unknown background.
				leaderSkillName.transform.localPosition -= new Vector3(0,11,0);
				leaderSkillName.color = Color.white;
				leaderSkillName.text = "???";
				for (int i = 0; i < 6; i++) {
					breakMatertials [i].unknownBg.gameObject.SetActive (true);
				}
			}

			BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo (false);
			// Needs awaked_num + 1, the price of the awakening about to happen.
			enhanceCost = MasterData.GetMCharacterAwakeCostPrice (baseCharacter.rarity, baseCharacter.awaked_num + 1);
			if (playerInfo.money < enhanceCost) {
				labelCostGold.color = Color.white;
				// Gold is shown in red when the player cannot pay; the "N0" format adds thousands
				// separators.
				labelCostGold.text = "[e60012]" + enhanceCost.ToString ("N0");
			} else {
				labelCostGold.text = enhanceCost.ToString ("N0");
			}
			
			// Enabling requires max level, all materials available, enough gold, a recipe and
			// rarity below the master cap.
			if (baseCharacter.currentLv >= baseCharacter.maxLv &&
				receiptStatus &&
				playerInfo.money >= enhanceCost &&
				mCharacterAwakeReceiptList != null &&
				baseCharacter.rarity < MasterData.mCharacterAwakeCommon.max_rarity_num){
				
				EnhanceButtonEnabled (true);
				// The after-card shows the real awakened unit and its leader skill; when the skill
				// lookup returns null, the label shows "---" and gets the same shift and white
				// color as the hidden state.
				afterInfo.Init (breakCharacter,true);
				
				MLeaderSkill mLeaderSkill = MasterData.GetMLeaderSkill (breakCharacter.m_leader_skill_id);
				leaderSkillName.text = mLeaderSkill == null ? "---" : mLeaderSkill.name;
				leaderSkillDec.text = mLeaderSkill == null ? string.Empty : mLeaderSkill.description;
				if (mLeaderSkill == null) {
					leaderSkillName.transform.localPosition -= new Vector3(0,11,0);
					leaderSkillName.color = Color.white;
				}
			} else {
				EnhanceButtonEnabled (false);
				// With breakCharacter unset (no recipe), the after-card is built from the base
				// unit only.
				afterInfo.InitUnkonwn (breakCharacter, baseCharacter,true);
			}
			
			// When the break is blocked by level, materials or gold but a recipe exists and rarity
			// is below the cap, the leader skill name is hidden. The white color marks a label
			// already shifted, so the 11-unit offset is applied only once across all branches.
			if(baseCharacter.currentLv < baseCharacter.maxLv ||
				!receiptStatus ||
				playerInfo.money < enhanceCost){
				if (mCharacterAwakeReceiptList != null &&
					baseCharacter.rarity < MasterData.mCharacterAwakeCommon.max_rarity_num) {
					leaderSkillName.text = "???";
					if (leaderSkillName.color != Color.white) {
						leaderSkillName.transform.localPosition -= new Vector3(0,11,0);
						leaderSkillName.color = Color.white;
					}
				}
			}
		}
		
		/// <summary>
		/// Builds a display-only character from master data at level 1 with minimum stats. The id,
		/// masterId and weapon category are copied from baseCharacter, so SetBaseUnit must have run
		/// first. With isBreak true, the result takes the next awake count and that step's leader
		/// skill. With false, base rarity comes from master data.
		/// </summary>
		private BEPlayerCharacterInfo GetMasterCharacter(int characterId,bool isBreak = true) {
			BEPlayerCharacterInfo beCharacter = new BEPlayerCharacterInfo ();
			MNpcCharacter v_mNpcCharacter = MasterData.GetMNpcCharacter (characterId);
			
			beCharacter.npcCharacterId = characterId;
			beCharacter.currentLv = 1; 
			// Max level comes from the rarity of this character's kind: npc → kind → rarity →
			// max_level.
			beCharacter.maxLv = ((MNpcCharacterRarity) MasterData.npcCharacterRarityHb[((MCharacterKind) MasterData.characterKindHb[MasterData.GetMNpcCharacter (v_mNpcCharacter.ID).m_character_kind_id]).m_rarity_id]).max_level;
			beCharacter.hp = v_mNpcCharacter.hp_min;
			beCharacter.cost = v_mNpcCharacter.cost;
			beCharacter.str = v_mNpcCharacter.str_min;
			beCharacter.vit = v_mNpcCharacter.vit_min;
			beCharacter.intl = v_mNpcCharacter.int_min;
			beCharacter.men = v_mNpcCharacter.men_min;
			beCharacter.weaponCategoryLevel = baseCharacter.weaponCategoryLevel;
			beCharacter.weaponCategoryId = baseCharacter.weaponCategoryId;
			beCharacter.characterKindId = MasterData.GetMNpcCharacter (v_mNpcCharacter.ID).m_character_kind_id;
			beCharacter.headName = ((MCharacterKind) MasterData.characterKindHb[MasterData.GetMNpcCharacter (v_mNpcCharacter.ID).m_character_kind_id]).head_name;
			beCharacter.name = ((MCharacterKind) MasterData.characterKindHb[MasterData.GetMNpcCharacter (v_mNpcCharacter.ID).m_character_kind_id]).name;
			beCharacter.isNPC = true;
			beCharacter.id = baseCharacter.id;
			beCharacter.avatar_resource_name = ((MCharacterKind)MasterData.characterKindHb [MasterData.GetMNpcCharacter (v_mNpcCharacter.ID).m_character_kind_id]).avatar_resource_name;
			beCharacter.masterId = baseCharacter.masterId;
			
			if (isBreak) {
				beCharacter.max_awaked_num = baseCharacter.max_awaked_num;
				beCharacter.base_rarity_num = baseCharacter.base_rarity_num;
				beCharacter.rarity = ((MCharacterKind) MasterData.characterKindHb[MasterData.GetMNpcCharacter (v_mNpcCharacter.ID).m_character_kind_id]).GetMNpcCharacterRarity().rarity_num;
				beCharacter.awaked_num = baseCharacter.awaked_num + 1;
				// Leader skill is looked up for this kind at the incremented awake count.
				beCharacter.m_leader_skill_id = MasterData.GetMCharacterAwakeLeaderSkillID (beCharacter.characterKindId, beCharacter.awaked_num);
			} else {
				beCharacter.base_rarity_num = ((MCharacterKind) MasterData.characterKindHb[MasterData.GetMNpcCharacter (v_mNpcCharacter.ID).m_character_kind_id]).GetMNpcCharacterRarity().rarity_num;
				beCharacter.rarity = ((MCharacterKind) MasterData.characterKindHb[MasterData.GetMNpcCharacter (v_mNpcCharacter.ID).m_character_kind_id]).GetMNpcCharacterRarity().rarity_num;
			}
			// Reassigned from the npc record, so characterKindId reflects v_mNpcCharacter in both
			// branches.
			beCharacter.characterKindId = v_mNpcCharacter.m_character_kind_id;
			beCharacter.elemental = MasterData.elementalHb[v_mNpcCharacter.m_elemental_id] as MElemental;
			
			return beCharacter;
		}
		
		public void SetBaseUnit (BEPlayerCharacterInfo baseUnit) {
			// Clears scene-wide unit and equipment selections before showing the new base unit.
			PlayerSceneData.GetInstance ().ClearUnitDataState ();
			PlayerSceneData.GetInstance ().ClearEquipmentDataState ();
			
			baseCharacter = baseUnit;
			beforeInfo.Init (baseCharacter,false);
			beforeInfo.card.SetCurrentPartyCharacters (currentPartyCharacters);
		}
		
		
		public void UnitMaterialFrameOnClicked (int index) {
			// Plays a sound, then pushes a new material selection list built from the UnitListNew
			// prefab; the clicked index is not read.
			new CriAtomSourceCreator ().CreateSE ("SE_010001");
			GameObject materialSelectPrefab = (GameObject)Instantiate (Resources.Load ("prefab/UnitListNew"));
			materialSelectPrefab.name = "materialSelect";

			UnitLimitBreakMaterialSelect materialSelect = materialSelectPrefab.AddComponent<UnitLimitBreakMaterialSelect>();
			materialSelect.Initialize ();
			materialSelect.ResetSrollViewForUnitSell ();
			materialSelect.StartInitializeList ();
			
			SceneController.GetInstance ().PushPrefabWithName (materialSelectPrefab, LanguageJP.UnitLimitBreakMaterialSelect_Title);
		}
		
		public void ClickedEnhanceBtn () {
			// The request runs from the added component once launch is set; its result comes back
			// through BreakAPICallback.
			BELCharacterAwake beCharacterAwake = gameObject.AddComponent<BELCharacterAwake> ();
			beCharacterAwake.Id = baseCharacter.id;
			beCharacterAwake.functionDel = BreakAPICallback;
			beCharacterAwake.launch = true;
		}
		
		private void BreakAPICallback (bool succeed, object obj) {
			// A failed call changes nothing on this screen.
			if (succeed) {
				BELCharacterAwakeResponse belUnitEnhanceResponse = obj as BELCharacterAwakeResponse;
				
				PlayerSceneData.GetInstance ().playerChangedItemId = baseCharacter.id;
				// Replaces the cached proficiency record in the global sign-in data with the one
				// from the response, keyed by its id.
				GlobalData.PlayerData.playerSignInResponseData.player_npc_character_proficiency_hb [belUnitEnhanceResponse.player_npc_character_proficiency.id] = belUnitEnhanceResponse.player_npc_character_proficiency;
				
				PartyCompile.TempList = SetPartyInfoForPlayer (belUnitEnhanceResponse.after_player_npc_character);
				
				ShowAnimation (belUnitEnhanceResponse);
			}
		}
		
		/// <summary>
		/// Rebuilds all party lists and puts breakCharacter into every slot whose id matches the
		/// awakened unit, updating its party position and masterId from the response.
		/// </summary>
		private List<List<BEPlayerCharacterInfo>> SetPartyInfoForPlayer (PlayerNpcCharacter playerNpcCharacter) {
			BEPlayerInfo playerInfo = BEPlayerInfoManager.GetPlayerInfo (true);
			List<List<BEPlayerCharacterInfo>> playerInfoForParties = BEPlayerInfoManager.GetAllPartyInfoForPlayer (playerInfo,false);
			
			for (int index1 = 0; index1 < playerInfoForParties.Count; index1 ++) {
				for (int index2 = 0; index2 < playerInfoForParties[index1].Count; index2 ++) {
					if (playerInfoForParties[index1][index2].id == playerNpcCharacter.id) {
						// All matching slots share the same breakCharacter object, so its
						// partyPosition ends up from the last match.
						playerInfoForParties[index1][index2] = breakCharacter;
						breakCharacter.partyPosition = playerNpcCharacter.getPartyPosition ();
						breakCharacter.masterId = playerNpcCharacter.m_npc_character_id;
					}
				}
			}
			
			return playerInfoForParties;
		}
		
		private void ShowAnimation (BELCharacterAwakeResponse response) {
			GameObject animationObj = (GameObject)Instantiate (Resources.Load ("prefab/AwakeAnimation"));
			animationObj.name = "awakeAnimation";

			AwakeAnimation animation = animationObj.GetComponent<AwakeAnimation> ();
			// The animation gets the before and after cards, the material list and the raw server
			// response.
			animation.SetResultCharacter (baseCharacter, breakCharacter, breakMaterialList, response);
			
			SceneController.GetInstance ().PushPrefabWithName (animationObj, string.Empty, false);
		}
		
		/// <summary>
		/// Toggles sprite, collider and alpha together; a disabled button is 60% opaque and ignores
		/// taps because its BoxCollider is off.
		/// </summary>
		private void EnhanceButtonEnabled (bool enabled) {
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

		void OnDestroy () {
			// Clears the shared selection state, then removes the handlers; a new delegate for the
			// same method and target matches the one added in Start.
			PlayerSceneData.GetInstance ().ClearUnitDataState ();
			PlayerSceneData.GetInstance ().ClearEquipmentDataState ();
			SceneController.GetInstance ().onMoveInStart -= new SceneController.OnMoveInStart (this.OnViewMoveInStart);
			SceneController.GetInstance ().onMoveInComplete -= new SceneController.OnMoveInComplete (this.OnViewMoveInComplete);
		}
	}
}
