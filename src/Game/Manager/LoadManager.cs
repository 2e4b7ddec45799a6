/*
 * Fills the static MasterData tables from CSV master data, either from a downloaded asset bundle
 * or through parameterless processor calls. LoadCsv is a coroutine that downloads the bundle and
 * wraps each SoCsv asset's bytes in a CachedCsvReader. It passes each reader to GetCsvDataHbs,
 * which picks a processor by the asset's file name and stores the parsed table in the matching
 * MasterData field. LoadMasterCSVData assigns many of the same fields without a bundle. Both paths
 * overwrite shared static state, so whichever runs last decides each table's contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Game.Api;
using Game.GlobalData;
using Game.MasterEntities;
using Game.Scene.Common;
using Game.Util;
using Game.Util.CSVFileProcessors;
using Csv;

namespace Game.Manager {
	/// <summary>
	/// LoadManager.
	/// </summary>
	public class LoadManager {
		private  static Dictionary<string, int> mz;
		/// <summary>
		/// Receives the outcome of LoadCsv: APIs.ERROR after a failed download, or APIs.OK once
		/// every asset of a non-empty bundle has been dispatched.
		/// </summary>
		public delegate void LoadCsvResponseHandler(string status);

		/// <summary>
		/// Loads the csv.
		/// </summary>
		/// <returns>The csv.</returns>
		public static IEnumerator LoadCsv(string path, LoadCsvResponseHandler loadCsvResponseHandler) {

			// The stored version starts from the default of 1 and goes up by one on every call, so
			// the first call ever passes 2, the next 3, and so on.
			int version_no = PlayerPrefs.GetInt("version_no", 1);
			// The new value is saved back before the request starts, so even a failed download
			// consumes a version number.
			version_no++;
			PlayerPrefs.SetInt("version_no", version_no);

			// LoadFromCacheOrDownload reuses a cached bundle only when both URL and version match;
			// because the version just grew, a copy cached by an earlier call normally does not
			// match, and the bundle is fetched again and cached under the new number.
			WWW www = WWW.LoadFromCacheOrDownload(path, version_no);
			yield return www;
			// On a download error the coroutine shows a popup, reports APIs.ERROR to the response
			// handler and stops; the bundle is not unloaded because none was obtained.
			if (!string.IsNullOrEmpty (www.error)) {
				MyDebug.Log("error is :" + www.error);
				SceneController.GetInstance().ShowMessagePopup(1, "load csv error", www.error);
				loadCsvResponseHandler(APIs.ERROR);
				yield break;
			}
			MyDebug.Log ("download " + path);
			// The bundle stays loaded until the end of the coroutine because each asset's content
			// is read from it inside the loop below.
			AssetBundle bundle = www.assetBundle;
			MyDebug.Log (bundle.mainAsset);

			// The type filter returns only the SoCsv assets in the bundle; assets of any other
			// type are not loaded here.
			UnityEngine.Object[] objs = bundle.LoadAll (typeof(SoCsv));
			// A bundle without SoCsv assets only raises a popup: the response handler is not
			// called on this path, and execution falls through to unload the bundle.
			if(objs == null || objs.Length == 0) {
				SceneController.GetInstance().ShowMessagePopup(1, "assetbundle parse error", "retry to rebuild assetbundle");
			} else {
				MyDebug.Log("count : " + objs.Length);
				int index = 0, max = objs.Length;
				// Assets are handled in the order LoadAll returns them. Each one replaces a single
				// MasterData table, so order matters only when two assets share a file name, and
				// then the later one wins.
				for(;index < max; index++) {
					UnityEngine.Object obj = objs[index];
					SoCsv csv = obj as SoCsv;
					// The asset's raw bytes become the stream that the CSV reader parses.
					System.IO.MemoryStream ms = new System.IO.MemoryStream(csv.content);
					if(ms == null) {
						MyDebug.LogWarning("failure in covert csv file");
						continue;
					}

					// StreamReader decodes the bytes as UTF-8 unless a byte order mark indicates
					// another encoding.
					StreamReader sr = new StreamReader(ms);
					TextReader tr = sr;
					if(tr == null) {
						MyDebug.LogWarning("text reader is null");
						continue;
					}
			
					// A new reader is built for every asset and disposed right after its table is
					// parsed, before the next asset is read.
					CachedCsvReader cachedCsvReader = new CachedCsvReader(tr, true);

					// When read_local_csv is set, the downloaded bytes are ignored for this asset.
					// The bundle reader is disposed and replaced by one over the text resource
					// with the same file name under masterCsv/character/. Dispatch still uses the
					// bundle's fileName but parses the local content, and every file is looked up
					// in that one folder whatever its table.
					if(Constants.read_local_csv) {
						UnityEngine.Object csvObj = Resources.Load("masterCsv/character/" + csv.fileName);
						string strCSV = csvObj.ToString();
						cachedCsvReader.Dispose();

						cachedCsvReader = new CachedCsvReader(new StringReader(strCSV), true);
					}

					// Dispatches on the asset's file name; names without a matching case are
					// ignored and the reader is disposed unread.
					LoadManager.GetCsvDataHbs(csv.fileName, cachedCsvReader);

					cachedCsvReader.Dispose();
				}
				// OK is reported once, after the last asset. The handler runs synchronously inside
				// the coroutine, so it executes before the bundle is unloaded and before the
				// garbage collection.
				loadCsvResponseHandler(APIs.OK);

			}
			// Unload(true) also destroys objects already loaded from the bundle, including the
			// SoCsv assets, so it must stay after the loop that reads their content. It runs on
			// the empty-bundle path too, but not after a download error.
			bundle.Unload(true);

			// Requests a full collection right after the streams, readers and asset byte arrays
			// created in the loop have become unreachable.
			System.GC.Collect();
     }

		/// <summary>
		/// Routes one CSV reader to its processor by exact, case-sensitive file name and overwrites
		/// the matching MasterData field with the result. The caller creates and disposes the
		/// reader. Example: an asset named m_weapon sets MasterData.weaponArrayHb from
		/// EquipmentCsvProcessor.GetWeaponArrayHb and replaces whatever value was there.
		/// </summary>
		public static void GetCsvDataHbs(string cSvFileName, CachedCsvReader cachedCsvReader) {
		switch (cSvFileName) {
			case "m_npc_character":
			// Adding a table requires a new case here with the exact asset file name; a name typed
			// differently from the bundle's fileName silently falls to default.
			MasterData.npcCharcterArrayHb = CharacterCSVProcessor.GetNpcCharcterArrayHb(cachedCsvReader);
			break;
		case "m_character_kind":
			MasterData.characterKindHb = CharacterCSVProcessor.GetCharacterKindHb(cachedCsvReader);
			break;
			case "m_npc_character_type":
			MasterData.npcCharacterTypeHb = CharacterCSVProcessor.GetCharacterTypeHb(cachedCsvReader);
		break;
			case "m_npc_unique_sword_skill_proficiency":
			MasterData.npcUniqueSwordSkillProficiencyHb = CharacterCSVProcessor.GetNpcUniqueSwordSkillProficiencyHb(cachedCsvReader);
			break;
			case "m_npc_sword_skill_proficiency":
			MasterData.npcSwordSkillProficiencyHb = CharacterCSVProcessor.GetNpcSwordSkillProficiencyHb(cachedCsvReader);
			break;
			case "m_npc_character_rarity":
			MasterData.npcCharacterRarityHb = CharacterCSVProcessor.GetNpcCharacterRarityHb(cachedCsvReader);
			break;
			case "m_npc_character_required_experience":
			MasterData.npcCharacterRequiredExpHb = CharacterCSVProcessor.GetNpcCharacterRequiredExpHb(cachedCsvReader);
			break;
			case "m_hero_sword_skill_proficiency":
			MasterData.heroSwordSkillProficiencyHb = CharacterCSVProcessor.GetHeroSwordSkillProficiencyHb(cachedCsvReader);
			break;
			case "m_hero_avatar_type":
			MasterData.heroAvatarTypeHb = CharacterCSVProcessor.GetHeroAvatarTypeHb(cachedCsvReader);
			break;
			case "m_hero_weapon_avatar":
			MasterData.heroWeaponAvatarHb = CharacterCSVProcessor.GetHeroWeaponAvatarHb(cachedCsvReader);
			break;
			case "m_hero_growth_pattern_experience":
			MasterData.heroGrowthPatternExperienceHb = CharacterCSVProcessor.GetHeroGrowthPatternExperienceHb(cachedCsvReader);
			break;
			case "m_hero_growth_pattern":
			MasterData.heroGrowthPatternHb = CharacterCSVProcessor.GetHeroGrowthPatternHb(cachedCsvReader);
			break;
			/***************************EquipmentCsvProcessor*********************************/
			case "m_weapon":
			MasterData.weaponArrayHb = EquipmentCsvProcessor.GetWeaponArrayHb(cachedCsvReader);
			break;
			case "m_weapon_rarity":
			MasterData.weaponRarityHb = EquipmentCsvProcessor.GetWeaponRarityHb(cachedCsvReader);
			break;
			case "m_weapon_generate_group":
			MasterData.weaponGenerateGroupHb = EquipmentCsvProcessor.GetWeaponGenerateGroupHb(cachedCsvReader);
			break;
			case "m_weapon_attached_effect":
			MasterData.weaponAttachedEffectHb = EquipmentCsvProcessor.GetWeaponAttachedEffect(cachedCsvReader);
			break;
			case "m_armor_attached_effect":
			// Armor and accessory attached effects are stored in fields named
			// weaponArmorAttachedEffectHb and weaponAccessoryAttachedEffectHb, and any code
			// reading them must use those names.
			MasterData.weaponArmorAttachedEffectHb = EquipmentCsvProcessor.GetArmorAttachedEffect(cachedCsvReader);
			break;
			case "m_accessory_attached_effect":
			MasterData.weaponAccessoryAttachedEffectHb = EquipmentCsvProcessor.GetAccessoryAttachedEffect(cachedCsvReader);
			break;
			case "m_weapon_generate_bonus":
			MasterData.weaponGenerateBonusHb = EquipmentCsvProcessor.GetWeaponGenerateBonusHb(cachedCsvReader);
			break;
			case "m_weapon_generate_bonus_rank":
			MasterData.weaponGenerateBonusRankHb = EquipmentCsvProcessor.GetWeaponGenerateBonusRankHb(cachedCsvReader);
			break;
			case "m_weapon_category":
			MasterData.weaponCategoryHb = EquipmentCsvProcessor.GetWeaponCategoryHb(cachedCsvReader);
			break;
			case "m_weapon_quality":
			MasterData.weaponQualityHb = EquipmentCsvProcessor.GetWeaponQualityHb(cachedCsvReader);
			break;
			case "m_weapon_evolve":
			MasterData.weaponEvolveHb = EquipmentCsvProcessor.GetWeaponEvolveHb(cachedCsvReader);
			break;
			case "m_armor":
			MasterData.armorArrayHb = EquipmentCsvProcessor.GetArmorArrayHb(cachedCsvReader);
			break;
			case "m_armor_rarity":
			// Armor and accessory rarity share CommonCsvProcessor.GetRarityHb here, whereas
			// LoadMasterCSVData fills the same two fields through
			// EquipmentCsvProcessor.GetArmorRarityHb and GetAccessoryRarityHb.
			MasterData.armorRarityHb = CommonCsvProcessor.GetRarityHb(cachedCsvReader);
			break;
			case "m_accessory":
			MasterData.accessoryArrayHb = EquipmentCsvProcessor.GetAccessoryArrayHb(cachedCsvReader);
			break;
			case "m_accessory_rarity":
			MasterData.accessoryRarityHb = CommonCsvProcessor.GetRarityHb(cachedCsvReader);
			break;
			case "m_equipment_receipt":
            // The base receipts; each sign-in rebuilds equipmentReceiptHb from them.
            MasterData.filterEquipmentReceiptHb = EquipmentCsvProcessor.GetEquipmentReceiptHb(cachedCsvReader);
			break;
			case "m_equipment_receipt_break_down":
			MasterData.equipmentReceiptBreakdownHb = EquipmentCsvProcessor.GetEquipmentReceiptBreakdownHb(cachedCsvReader);
			break;
			case "m_equipment_level_up_success_rate":
			MasterData.equipmentLevelUpSuccessRateHb = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessRateHb(cachedCsvReader);
			break;
			case "m_equipment_level_up_success_campaign_rate":
			MasterData.equipmentLevelUpSuccessCampaignRateHb = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessCampaignRateHb(cachedCsvReader);
			break;
			case "m_drop_locate_material":
			MasterData.equipmentDroplocatematerialHb = EquipmentCsvProcessor.GetEquipmentDroplocatematerialHb(cachedCsvReader);
			break;
			case "m_drop_locate_ingredient":
			MasterData.equipmentDdroplocateingredientHb = EquipmentCsvProcessor.GetEquipmentDdroplocateingredientHb(cachedCsvReader);
			break;
			/***************************ItemCsvProcessor*********************************/
			case "m_dish":
			MasterData.dishHb = ItemCsvProcessor.GetDishHb(cachedCsvReader);
			break;
			case "m_dish_rarity":
			MasterData.dishRarityHb = ItemCsvProcessor.GetDishRarityHb(cachedCsvReader);
			break;
			case "m_dish_receipt":
			MasterData.dishReceiptHb = ItemCsvProcessor.GetDishReceiptHb(cachedCsvReader);
			break;
			case "m_dish_receipt_break_down":
			MasterData.dishReceiptBreakdownHb = ItemCsvProcessor.GetDishReceiptBreakdownHb(cachedCsvReader);
			break;
			case "m_ingredient":
			MasterData.ingredientHb = ItemCsvProcessor.GetIngredientHb(cachedCsvReader);
			break;
			case "m_ingredient_rarity":
			MasterData.ingredientRarityHb = ItemCsvProcessor.GetIngredientRarityHb(cachedCsvReader);
			break;
			case "m_inventory":
			MasterData.inventoryHb = ItemCsvProcessor.GetInventoryHb(cachedCsvReader);
			break;
			case "m_inventory_shop":
			MasterData.inventoryShopHb = ItemCsvProcessor.GetInventoryShopHb(cachedCsvReader);
			break;
			case "m_material":
			MasterData.materialHb = ItemCsvProcessor.GetMaterialHb(cachedCsvReader);
			break;
			case "m_material_rarity":
			MasterData.materialRarityHb = ItemCsvProcessor.GetMaterialRarityHb(cachedCsvReader);
			break;
			case "m_quality_up_material":
			MasterData.qualityUpMaterialHb = ItemCsvProcessor.GetQualityUpMaterialHb(cachedCsvReader);
			break;
			case "m_quest_key_item":
			MasterData.questKeyItemHb = ItemCsvProcessor.GetQuestKeyItemHb(cachedCsvReader);
			break;
            case "m_success_rate_up_item":
            MasterData.successRateUpItemHb = ItemCsvProcessor.GetSuccessRateUpItemHb(cachedCsvReader);
			break;
			case "m_item_effect":
			MasterData.itemEffectHb = ItemCsvProcessor.GetItemEffectHb(cachedCsvReader);
			break;
			case "m_dish_effect_group":
			MasterData.dishEffectGroupHb = ItemCsvProcessor.GetDishEffectGroupHb(cachedCsvReader);
			break;
			/***************************QuestCsvProcessor*********************************/
			case "m_quest":
			// Quest tables are independent cases, so a bundle that holds only some of them updates
			// just those fields and leaves the rest as they were.
			MasterData.questHb = QuestCsvProcessor.GetQuestHb(cachedCsvReader);
			break;
			case "m_quest_chapter":
			MasterData.questChapterHb = QuestCsvProcessor.GetQuestChapterHb(cachedCsvReader);
			break;
			case "m_quest_chapter_group":
			MasterData.questChapterGroupHb = QuestCsvProcessor.GetQuestChapterGroupHb(cachedCsvReader);
			break;
			case "m_quest_group":
			MasterData.questGroupHb = QuestCsvProcessor.GetQuestGroupHb(cachedCsvReader);
			break;
			case "m_quest_story":
			MasterData.queststoryHb = QuestCsvProcessor.GetQuestStoryHb(cachedCsvReader);
			break;
			case "m_quest_world":
			MasterData.questWorldHb = QuestCsvProcessor.GetQuestWorldHb(cachedCsvReader);
			break;
			/***************************SwordSkillCsvProcessor*********************************/
			case "m_sword_skill":
			MasterData.swordSkillHb = SwordSkillCsvProcessor.GetSwordSkillHb(cachedCsvReader);
			break;
			case "m_sword_skill_effect":
			MasterData.swordSkillEffectHb = SwordSkillCsvProcessor.GetSwordSkillEffectHb(cachedCsvReader);
			break;
			case "m_sword_skill_cutin":
			MasterData.swordSkillCutinHb = SwordSkillCsvProcessor.GetSwordSkillCutinHb(cachedCsvReader);
			break;
			/***************************UnitSkillCsvProcessor*********************************/
			case "m_unit_skill":
			MasterData.unitSkillHb = UnitSkillCsvProcessor.GetUnitSkillHb(cachedCsvReader);
			break;
			case "m_unit_skill_cutin":
			MasterData.unitSkillCutinHb = UnitSkillCsvProcessor.GetUnitSkillCutinHb(cachedCsvReader);
			break;
			/***************************BattleCsvProcessor*********************************/
			case "m_battle_log_text":
			MasterData.battleLogTextHb = BattleCsvProcessor.GetBattleLogTextHb(cachedCsvReader);
			break;
			case "m_attached_effect_category":
			MasterData.attachedEffectCategoryHb = BattleCsvProcessor.GetAttachedEffectCategoryHb(cachedCsvReader);
			break;
			case "m_monster":
			MasterData.monsterHb = BattleCsvProcessor.GetMonsterHb(cachedCsvReader);
			break;
			case "m_battle_combo":
			MasterData.battleComboHb = BattleCsvProcessor.GetBattleComboHb(cachedCsvReader);
			break;
			/***************************ProductCsvProcessor*********************************/
			case "m_product":
			MasterData.productHb = ProductCsvProcessor.GetProductHb(cachedCsvReader);
			break;
			case "m_product_bonus":
            // m_product_bonus is loaded only through this switch; LoadMasterCSVData assigns
            // productHb but not productBonusHb.
            MasterData.productBonusHb = ProductCsvProcessor.GetProductBonus(cachedCsvReader);
			break;
			/***************************InformationCsvProcessor*********************************/
			case "m_help_large_category":
            MasterData.helpLargeCategoryHb = InformationCsvProcessor.GetHelpLargeCategoryHb(cachedCsvReader);
			break;
			case "m_help_small_category":
            MasterData.helpSmallCategoryHb = InformationCsvProcessor.GetHelpSmallCategoryHb(cachedCsvReader);
			break;
			case "m_header_marquee":
            MasterData.headerMarQueeHb = InformationCsvProcessor.GetHeaderMarQueeHb(cachedCsvReader);
			break;
			/**********CommonCsvProcessor*********/
			case "m_elemental":
			MasterData.elementalHb = CommonCsvProcessor.GetElementalHb(cachedCsvReader);
			break;
			case "m_friend_present":
			MasterData.friendPresentHb = FriendCsvProcessor.GetFriendPresentHb(cachedCsvReader);
			break;		
			case "m_ng_word_client":
			// The NG word list is stored in ngWordClient, which has no Hb suffix, and
			// LoadMasterCSVData does not assign it.
			MasterData.ngWordClient = FriendCsvProcessor.GetNgWordClientHb(cachedCsvReader);
			break;		
			case "m_character_awake_common":
			// Unlike every other case, no MasterData field is assigned here, and any value
			// returned by GetMCharacterAwakeCommon is discarded.
			CharacterCSVProcessor.GetMCharacterAwakeCommon(cachedCsvReader);
			break;
			case "m_character_awake_cost":
			// The awake, leader skill and sword skill NGUI tables from here down to
			// m_character_awake_aura are filled only through this switch, because
			// LoadMasterCSVData has no counterpart for them.
			MasterData.MCharacterAwakeCostHb = CharacterCSVProcessor.GetMCharacterAwakeCostHb(cachedCsvReader);
			break;
			case "m_character_awake_leader_skill":
			MasterData.MCharacterAwakeLeaderSkillHb = CharacterCSVProcessor.GetMCharacterAwakeLeaderSkillHb(cachedCsvReader);
			break;
			case "m_character_awake_receipt_break_down":
			MasterData.MCharacterAwakeReceiptBreakDownHb = CharacterCSVProcessor.GetMCharacterAwakeReceiptBreakDownHb(cachedCsvReader);
			break;
			case "m_npc_character_awake_sword_skill":
			MasterData.MNpcCharacterAwakeSwordSkillHb = CharacterCSVProcessor.GetMNpcCharacterAwakeSwordSkillHb(cachedCsvReader);
			break;
			case "m_leader_skill":
			MasterData.MLeaderSkillHb = CharacterCSVProcessor.GetMLeaderSkillHb(cachedCsvReader);
			break;
			case "m_sword_skill_ngui":
			MasterData.MSwordSkillNguiHb = CharacterCSVProcessor.GetMSwordSkillNguiHb(cachedCsvReader);
			break;
			case "m_character_awake_receipt":
			MasterData.MCharacterAwakeReceiptHb = CharacterCSVProcessor.GetMCharacterAwakeReceiptHb(cachedCsvReader);
			break;
			case "m_character_awake_aura":
			MasterData.MCharacterAwakeAuraHb = CharacterCSVProcessor.GetMCharacterAwakeAuraHb(cachedCsvReader);
			break;
			case "m_leader_skill_target":
			MasterData.MLeaderSkillTargetHb = CharacterCSVProcessor.GetMLeaderSkillTargetHb(cachedCsvReader);
			break;
			case "m_effect_texture_reference":
			MasterData.effectTextureReferenceHb = ResourceReferenceCsvProcessor.GetEffectTextureReferenceHb(cachedCsvReader);
			break;
			case "m_battle_common_effect":
			MasterData.battleCommonEffectHb = ResourceReferenceCsvProcessor.GetBattleCommonEffectHb(cachedCsvReader);
			break;
			case "m_effect_transition_state":
			MasterData.effectTransitionStateHb = ResourceReferenceCsvProcessor.GetEffectTransitionStateHb(cachedCsvReader);
			break;
			case "m_loading_description":
			MasterData.mLoadingDesHb = CommonCsvProcessor.GetLoadingDes(cachedCsvReader);
			break;
			case "m_effect_combination":
			MasterData.effectCombinationHb = ResourceReferenceCsvProcessor.GetEffectCombinationHb(cachedCsvReader);
			break;
			case "m_effect_combination_group":
			MasterData.effectCombinationGroupHb = ResourceReferenceCsvProcessor.GetEffectCombinationGroupHb(cachedCsvReader);
			break;
			case "m_effect_info":
			MasterData.effectInfoHb = ResourceReferenceCsvProcessor.GetEffectInfoHb(cachedCsvReader);
			break;
			// Unknown file names are ignored without a log or popup, so an asset whose name
			// matches no case leaves its table at its previous value.
			default:
			break;
		}
	}
	/// <summary>
	/// Loads the master CSV data.
	/// </summary>
	public static void LoadMasterCSVData()
	{
		//Update
		MasterData.mLoadingDesHb = CommonCsvProcessor.GetLoadingDes();

		//NpcCharacter
		MasterData.npcCharcterArrayHb = CharacterCSVProcessor.GetNpcCharcterArrayHb();
		// Every call here uses a processor's parameterless overload, so the data source is decided
		// by the processors rather than by a reader passed in; each assignment replaces the
		// field's current value.
		MasterData.npcUniqueSwordSkillProficiencyHb = CharacterCSVProcessor.GetNpcUniqueSwordSkillProficiencyHb ();
		MasterData.characterKindHb = CharacterCSVProcessor.GetCharacterKindHb();
		MasterData.npcSwordSkillProficiencyHb = CharacterCSVProcessor.GetNpcSwordSkillProficiencyHb();
		MasterData.npcCharacterRequiredExpHb = CharacterCSVProcessor.GetNpcCharacterRequiredExpHb();
		MasterData.npcCharacterRarityHb = CharacterCSVProcessor.GetNpcCharacterRarityHb();
		MasterData.heroSwordSkillProficiencyHb = CharacterCSVProcessor.GetHeroSwordSkillProficiencyHb();
		MasterData.heroAvatarTypeHb = CharacterCSVProcessor.GetHeroAvatarTypeHb();
		MasterData.heroWeaponAvatarHb = CharacterCSVProcessor.GetHeroWeaponAvatarHb();
		MasterData.heroGrowthPatternExperienceHb = CharacterCSVProcessor.GetHeroGrowthPatternExperienceHb();
		MasterData.heroGrowthPatternHb = CharacterCSVProcessor.GetHeroGrowthPatternHb();
		MasterData.npcCharacterTypeHb = CharacterCSVProcessor.GetCharacterTypeHb();
				
		//Weapon
		MasterData.weaponArrayHb = EquipmentCsvProcessor.GetWeaponArrayHb();
		MasterData.weaponRarityHb = EquipmentCsvProcessor.GetWeaponRarityHb();
		MasterData.weaponGenerateGroupHb = EquipmentCsvProcessor.GetWeaponGenerateGroupHb();
				
		//Armor
		MasterData.armorArrayHb = EquipmentCsvProcessor.GetArmorArrayHb();
		MasterData.armorRarityHb = EquipmentCsvProcessor.GetArmorRarityHb();
				
		//Accessory
		MasterData.accessoryArrayHb = EquipmentCsvProcessor.GetAccessoryArrayHb();
		MasterData.accessoryRarityHb = EquipmentCsvProcessor.GetAccessoryRarityHb();
				
		//Other Equipment detail
		MasterData.weaponQualityHb = EquipmentCsvProcessor.GetWeaponQualityHb();
		// This path does not assign weaponAttachedEffectHb, weaponArmorAttachedEffectHb,
		// weaponAccessoryAttachedEffectHb, weaponGenerateBonusRankHb or
		// equipmentLevelUpSuccessCampaignRateHb, so those fields keep their previous values unless
		// a bundle load sets them.
		MasterData.weaponGenerateBonusHb = EquipmentCsvProcessor.GetWeaponGenerateBonusHb();
		MasterData.weaponCategoryHb = EquipmentCsvProcessor.GetWeaponCategoryHb();
		MasterData.weaponEvolveHb = EquipmentCsvProcessor.GetWeaponEvolveHb();
		MasterData.equipmentLevelUpSuccessRateHb = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessRateHb();
		MasterData.filterEquipmentReceiptHb = EquipmentCsvProcessor.GetEquipmentReceiptHb();
		MasterData.equipmentReceiptBreakdownHb = EquipmentCsvProcessor.GetEquipmentReceiptBreakdownHb();				
		
		MasterData.equipmentDroplocatematerialHb = EquipmentCsvProcessor.GetEquipmentDroplocatematerialHb();	
		MasterData.equipmentDdroplocateingredientHb = EquipmentCsvProcessor.GetEquipmentDdroplocateingredientHb();	
				
		//Dish
		MasterData.dishHb = ItemCsvProcessor.GetDishHb();
		MasterData.dishRarityHb = ItemCsvProcessor.GetDishRarityHb();
		MasterData.dishReceiptHb = ItemCsvProcessor.GetDishReceiptHb();
		MasterData.dishReceiptBreakdownHb = ItemCsvProcessor.GetDishReceiptBreakdownHb();
				
		//Item
		MasterData.ingredientHb = ItemCsvProcessor.GetIngredientHb();
		MasterData.ingredientRarityHb = ItemCsvProcessor.GetIngredientRarityHb();
		MasterData.inventoryHb = ItemCsvProcessor.GetInventoryHb();
		MasterData.inventoryShopHb = ItemCsvProcessor.GetInventoryShopHb();
		MasterData.materialHb = ItemCsvProcessor.GetMaterialHb();
		MasterData.materialRarityHb = ItemCsvProcessor.GetMaterialRarityHb();
		MasterData.qualityUpMaterialHb = ItemCsvProcessor.GetQualityUpMaterialHb();
        MasterData.successRateUpItemHb = ItemCsvProcessor.GetSuccessRateUpItemHb();
		MasterData.questKeyItemHb = ItemCsvProcessor.GetQuestKeyItemHb();
		MasterData.itemEffectHb = ItemCsvProcessor.GetItemEffectHb();
		MasterData.dishEffectGroupHb = ItemCsvProcessor.GetDishEffectGroupHb();
		
		//SwordSkill
		MasterData.swordSkillHb = SwordSkillCsvProcessor.GetSwordSkillHb();
		// Only swordSkillHb and swordSkillCutinHb are assigned here; swordSkillEffectHb is set
		// only by the m_sword_skill_effect case of GetCsvDataHbs.
		MasterData.swordSkillCutinHb = SwordSkillCsvProcessor.GetSwordSkillCutinHb();
				
		//UnitSkillCsv
		MasterData.unitSkillHb = UnitSkillCsvProcessor.GetUnitSkillHb();
		MasterData.unitSkillCutinHb = UnitSkillCsvProcessor.GetUnitSkillCutinHb();
				
		//Quest
		MasterData.questHb = QuestCsvProcessor.GetQuestHb();
		MasterData.questGroupHb = QuestCsvProcessor.GetQuestGroupHb();
		MasterData.questChapterGroupHb = QuestCsvProcessor.GetQuestChapterGroupHb();
		MasterData.questChapterHb = QuestCsvProcessor.GetQuestChapterHb();
        MasterData.queststoryHb = QuestCsvProcessor.GetQuestStoryHb();
        MasterData.questWorldHb = QuestCsvProcessor.GetQuestWorldHb();
		
		//Battle
		MasterData.battleLogTextHb = BattleCsvProcessor.GetBattleLogTextHb();
		MasterData.attachedEffectCategoryHb = BattleCsvProcessor.GetAttachedEffectCategoryHb();
		// The four battle tables match the BattleCsvProcessor cases of GetCsvDataHbs, so either
		// path fills the same battle fields.
		MasterData.monsterHb = BattleCsvProcessor.GetMonsterHb();
		MasterData.battleComboHb = BattleCsvProcessor.GetBattleComboHb();
				
		//Product
		MasterData.productHb = ProductCsvProcessor.GetProductHb();
				
		//Information
		MasterData.helpLargeCategoryHb = InformationCsvProcessor.GetHelpLargeCategoryHb();
		MasterData.helpSmallCategoryHb = InformationCsvProcessor.GetHelpSmallCategoryHb();
		MasterData.headerMarQueeHb = InformationCsvProcessor.GetHeaderMarQueeHb();
				
		//CommonCsvProcessor
		MasterData.elementalHb = CommonCsvProcessor.GetElementalHb();
				
		//FriendCsvProcessor
		MasterData.friendPresentHb = FriendCsvProcessor.GetFriendPresentHb();

        // These six resource-reference tables match the ResourceReferenceCsvProcessor cases of
        // GetCsvDataHbs one for one, so either path fills all six effect fields.
        MasterData.effectTextureReferenceHb = ResourceReferenceCsvProcessor.GetEffectTextureReferenceHb();
        MasterData.battleCommonEffectHb = ResourceReferenceCsvProcessor.GetBattleCommonEffectHb();
        MasterData.effectCombinationHb = ResourceReferenceCsvProcessor.GetEffectCombinationHb();
        MasterData.effectCombinationGroupHb = ResourceReferenceCsvProcessor.GetEffectCombinationGroupHb();
        MasterData.effectTransitionStateHb = ResourceReferenceCsvProcessor.GetEffectTransitionStateHb();
        MasterData.effectInfoHb = ResourceReferenceCsvProcessor.GetEffectInfoHb();
	}
	}
}
