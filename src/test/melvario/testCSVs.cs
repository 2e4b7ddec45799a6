/*
 * Loads game master data from CSV files through per-domain CSV processor classes and logs what
 * came back, as a Unity component used for manual checks. Each test method calls one or more
 * processor getters, stores each returned Hashtable in the matching field of the shared
 * GlobalData.MasterData, and logs its Count. Some methods also walk the table entries and log
 * selected fields after casting each value to its master entity type. The results overwrite the
 * global tables, so any code that later reads GlobalData.MasterData sees what these tests loaded.
 * Start runs only TestEquipment, and testLoadCsv only reads the tables without loading anything.
 */
using System.Collections;
using Game;
using Game.Api;
using Game.Util;
using Game.Util.CSVFileProcessors;
using UnityEngine;
using Game.MasterEntities;
using GlobalData = Game.GlobalData;

namespace test.melvario
{
	/// <summary>
	/// A MonoBehaviour, so it can be attached to a scene object and Unity will call Start on it. It
	/// declares no fields; all the state it touches lives in GlobalData.MasterData, which every
	/// method reads or replaces.
	/// </summary>
	public class testCSVs : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
			// Only the equipment tables load on start. Inside this class, no other test runs
			// unless this call is changed; the one exception is testLoadCsv, which LoadCsvCallback
			// reaches.
			TestEquipment ();
		}

		/// <summary>
		/// Replaces the global friendPresentHb with a freshly parsed table and logs its size. An
		/// empty table logs 0, while a null return would throw at the Count read.
		/// </summary>
		public void testFriend ()
		{
			GlobalData.MasterData.friendPresentHb = FriendCsvProcessor.GetFriendPresentHb ();
			Debug.Log ("friendPresentHb.Count:" + GlobalData.MasterData.friendPresentHb.Count);
		}


		/// <summary>
		/// Uses the same load-then-count pattern as testFriend, here for the elemental table from
		/// the common CSV processor.
		/// </summary>
		public void testCommon ()
		{
			GlobalData.MasterData.elementalHb = CommonCsvProcessor.GetElementalHb ();
			Debug.Log ("elementalHb.Count:" + GlobalData.MasterData.elementalHb.Count);
		}

			
		/// <summary>
		/// Replaces the global product table and logs how many entries it holds.
		/// </summary>
		public void testProduct ()
		{
			GlobalData.MasterData.productHb = ProductCsvProcessor.GetProductHb ();
			Debug.Log ("MasterData.productHb.Count: " + GlobalData.MasterData.productHb.Count);
		}

		/// <summary>
		/// Loads three tables from the information processor one after another. Each assignment
		/// stands alone, so if a later getter throws, the earlier tables in MasterData have already
		/// been replaced.
		/// </summary>
		public void testInformation ()
		{
			GlobalData.MasterData.helpLargeCategoryHb = InformationCsvProcessor.GetHelpLargeCategoryHb ();
			Debug.Log ("MasterData.helpLargeCategoryHb.Count: " + GlobalData.MasterData.helpLargeCategoryHb.Count);

			GlobalData.MasterData.helpSmallCategoryHb = InformationCsvProcessor.GetHelpSmallCategoryHb ();
			Debug.Log ("MasterData.helpSmallCategoryHb.Count: " + GlobalData.MasterData.helpSmallCategoryHb.Count);

			GlobalData.MasterData.headerMarQueeHb = InformationCsvProcessor.GetHeaderMarQueeHb ();
			Debug.Log ("MasterData.headerMarQueeHb.Count: " + GlobalData.MasterData.headerMarQueeHb.Count);

		}

		/// <summary>
		/// Loads the battle log text and attached effect category tables. For each table it logs
		/// the count, then every key next to the ID of its entry.
		/// </summary>
		public void testBattle ()
		{
			GlobalData.MasterData.battleLogTextHb = BattleCsvProcessor.GetBattleLogTextHb ();
			Debug.Log ("MasterData.battleLogTextHb.Count: " + GlobalData.MasterData.battleLogTextHb.Count);
		
			// DictionaryEntry gives the key and value as object, and the explicit cast throws
			// InvalidCastException if a value is not an MBattleLogText. The parts have no
			// separator, so key 3 with ID 3 prints as key:3mBattleLogText.ID:3. Hashtable
			// enumeration order is not defined, so entries may appear in any order.
			foreach (DictionaryEntry e in GlobalData.MasterData.battleLogTextHb) {
				MBattleLogText mBattleLogText = (MBattleLogText)e.Value;
				Debug.Log ("key:" + e.Key + "mBattleLogText.ID:" + mBattleLogText.ID);
			}

			// This second table is loaded only after the first table's loop has finished, so a bad
			// cast above stops it from loading at all.
			GlobalData.MasterData.attachedEffectCategoryHb = BattleCsvProcessor.GetAttachedEffectCategoryHb ();
			Debug.Log ("MasterData.attachedEffectCategoryHb.Count: " + GlobalData.MasterData.attachedEffectCategoryHb.Count);
		
			foreach (DictionaryEntry e in GlobalData.MasterData.attachedEffectCategoryHb) {
				MAttachedEffectCategory mAttachedEffectCategory = (MAttachedEffectCategory)e.Value;
				Debug.Log ("key:" + e.Key + "mAttachedEffectCategory.ID:" + mAttachedEffectCategory.ID);
			}		
		}

		/// <summary>
		/// A completion callback that takes a status string. Only when the status equals APIs.OK
		/// are the table counts logged; any other value is silently ignored. Because Equals is
		/// called on status itself, a null status throws NullReferenceException.
		/// </summary>
		public void LoadCsvCallback (string status)
		{
			if (status.Equals (APIs.OK)) {
				testLoadCsv ();
			}
		}

		/// <summary>
		/// Static and read-only: it loads nothing and only logs the Count of each MasterData table
		/// as it currently stands. Every table read here must already be assigned, because the
		/// first one that is null throws at its Count and all later lines are skipped.
		/// </summary>
		public static void testLoadCsv ()
		{

			// The lines up to the battle tables cover data that TestCharacter, TestEquipment,
			// TestItem, TestQuest, TestSwordSkill, TestUnitSkill and testBattle assign in this
			// class. The only exception is questGroupHb, which none of them sets.
			Debug.Log ("MasterData.npcCharcterArrayHb.Count: " + GlobalData.MasterData.npcCharcterArrayHb.Count);
			Debug.Log ("MasterData.characterKindHb.Count:" + GlobalData.MasterData.characterKindHb.Count);
			Debug.Log ("MasterData.npcSwordSkillProficiencyHb.Count:" + GlobalData.MasterData.npcSwordSkillProficiencyHb.Count);
			Debug.Log ("MasterData.elementalHb.Count:" + GlobalData.MasterData.elementalHb.Count);
			Debug.Log ("MasterData.npcCharacterRarityHb.Count:" + GlobalData.MasterData.npcCharacterRarityHb.Count);
			Debug.Log ("MasterData.npcCharacterRequiredExpHbb.Count:" + GlobalData.MasterData.npcCharacterRequiredExpHb.Count);
			Debug.Log ("MasterData.heroSwordSkillProficiencyHb.Count:" + GlobalData.MasterData.heroSwordSkillProficiencyHb.Count);
			Debug.Log ("MasterData.weaponArrayHb.Count:" + GlobalData.MasterData.weaponArrayHb.Count);
			Debug.Log ("MasterData.weaponRarityHb.Count:" + GlobalData.MasterData.weaponRarityHb.Count);
			Debug.Log ("MasterData.weaponGenerateGroupHb.Count:" + GlobalData.MasterData.weaponGenerateGroupHb.Count);
			Debug.Log ("MasterData.weaponGenerateBonusHb.Count:" + GlobalData.MasterData.weaponGenerateBonusHb.Count);
			Debug.Log ("MasterData.weaponCategoryHb.Count:" + GlobalData.MasterData.weaponCategoryHb.Count);
			Debug.Log ("MasterData.weaponQualityHb.Count:" + GlobalData.MasterData.weaponQualityHb.Count);
			Debug.Log ("MasterData.weaponEvolveHb.Count:" + GlobalData.MasterData.weaponEvolveHb.Count);
			Debug.Log ("MasterData.armorArrayHb.Count:" + GlobalData.MasterData.armorArrayHb.Count);
			Debug.Log ("MasterData.armorRarityHb.Count:" + GlobalData.MasterData.armorRarityHb.Count);
			Debug.Log ("MasterData.accessoryArrayHb.Count:" + GlobalData.MasterData.accessoryArrayHb.Count);
			Debug.Log ("MasterData.accessoryRarityHb.Count:" + GlobalData.MasterData.accessoryRarityHb.Count);
			Debug.Log ("MasterData.equipmentReceiptHb.Count:" + GlobalData.MasterData.equipmentReceiptHb.Count);
			Debug.Log ("MasterData.equipmentReceiptBreakdownHb.Count:" + GlobalData.MasterData.equipmentReceiptBreakdownHb.Count);
			Debug.Log ("MasterData.equipmentLevelUpSuccessRateHb.Count:" + GlobalData.MasterData.equipmentLevelUpSuccessRateHb.Count);
			Debug.Log ("MasterData.dishHb.Count:" + GlobalData.MasterData.dishHb.Count);
			Debug.Log ("MasterData.dishRarityHb.Count:" + GlobalData.MasterData.dishRarityHb.Count);
			Debug.Log ("MasterData.dishReceiptHb.Count:" + GlobalData.MasterData.dishReceiptHb.Count);
			Debug.Log ("MasterData.dishReceiptBreakdownHb.Count:" + GlobalData.MasterData.dishReceiptBreakdownHb.Count);
			Debug.Log ("MasterData.ingredientHb.Count:" + GlobalData.MasterData.ingredientHb.Count);
			Debug.Log ("MasterData.ingredientRarityHb.Count:" + GlobalData.MasterData.ingredientRarityHb.Count);
			Debug.Log ("MasterData.inventoryHb.Count:" + GlobalData.MasterData.inventoryHb.Count);
			Debug.Log ("MasterData.materialHb.Count:" + GlobalData.MasterData.materialHb.Count);
			Debug.Log ("MasterData.materialRarityHb.Count:" + GlobalData.MasterData.materialRarityHb.Count);
			Debug.Log ("MasterData.qualityUpMaterialHb.Count:" + GlobalData.MasterData.qualityUpMaterialHb.Count);
			Debug.Log ("MasterData.questKeyItemHb.Count:" + GlobalData.MasterData.questKeyItemHb.Count);
			Debug.Log ("MasterData.successRateUpItemHb.Count:" + GlobalData.MasterData.successRateUpItemHb.Count);
			Debug.Log ("MasterData.questHb.Count:" + GlobalData.MasterData.questHb.Count);
			Debug.Log ("MasterData.questChapterHb.Count:" + GlobalData.MasterData.questChapterHb.Count);
			Debug.Log ("MasterData.questChapterGroupHb.Count:" + GlobalData.MasterData.questChapterGroupHb.Count);
			Debug.Log ("MasterData.questGroupHb.Count:" + GlobalData.MasterData.questGroupHb.Count);
			Debug.Log ("MasterData.queststoryHb.Count:" + GlobalData.MasterData.queststoryHb.Count);
			Debug.Log ("MasterData.questWorldHb.Count:" + GlobalData.MasterData.questWorldHb.Count);
			Debug.Log ("MasterData.swordSkillHb.Count:" + GlobalData.MasterData.swordSkillHb.Count);
			Debug.Log ("MasterData.unitSkillHb.Count:" + GlobalData.MasterData.unitSkillHb.Count);
			Debug.Log ("MasterData.unitSkillCutinHb.Count:" + GlobalData.MasterData.unitSkillCutinHb.Count);
			Debug.Log ("MasterData.battleLogTextHb.Count: " + GlobalData.MasterData.battleLogTextHb.Count);			
			Debug.Log ("MasterData.attachedEffectCategoryHb.Count: " + GlobalData.MasterData.attachedEffectCategoryHb.Count);

			// This last group matches tables loaded by testProduct, testInformation, TestCharacter
			// (the two avatar tables) and testFriend.
			Debug.Log ("MasterData.productHb.Count: " + GlobalData.MasterData.productHb.Count);
			Debug.Log ("MasterData.helpLargeCategoryHb.Count: " + GlobalData.MasterData.helpLargeCategoryHb.Count);
			Debug.Log ("MasterData.helpSmallCategoryHb.Count: " + GlobalData.MasterData.helpSmallCategoryHb.Count);
			Debug.Log ("MasterData.headerMarQueeHb.Count: " + GlobalData.MasterData.headerMarQueeHb.Count);
			Debug.Log ("heroAvatarTypeHb.Count:" + GlobalData.MasterData.heroAvatarTypeHb.Count);
			Debug.Log ("weaponAvatarHb.Count:" + GlobalData.MasterData.heroWeaponAvatarHb.Count);
			Debug.Log ("friendPresentHb.Count:" + GlobalData.MasterData.friendPresentHb.Count);

		}

		/// <summary>
		/// Loads the single-key form of the equipment level-up success rate data into a local
		/// variable only. Unlike Test2KeyHb, it leaves GlobalData.MasterData unchanged.
		/// </summary>
		void Test1KeyHb ()
		{
			Hashtable equipmentLevelUpSuccessRateList1KeyHb = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessRateList1KeyHb ();
			Debug.Log ("equipmentLevelUpSuccessRateList1KeyHb.count:" + equipmentLevelUpSuccessRateList1KeyHb.Count);
		
			// Each value is a generic list of MEquipmentLevelUpSuccessRate rows grouped under one
			// key. The cast throws if a value has any other type, and an empty list logs a count
			// of 0.
			foreach (DictionaryEntry element in equipmentLevelUpSuccessRateList1KeyHb) {
				System.Collections.Generic.List<MEquipmentLevelUpSuccessRate> list_equip_type = (System.Collections.Generic.List<MEquipmentLevelUpSuccessRate>)element.Value;

				Debug.Log ("element.key: " + element.Key + "list_equip_type.Count: " + list_equip_type.Count);
			}
		}


		/// <summary>
		/// Loads the two-key form of the same success rate data into MasterData. The outer
		/// Hashtable maps a first key to an inner Hashtable, whose values are lists of
		/// MEquipmentLevelUpSuccessRate.
		/// </summary>
		void Test2KeyHb ()
		{
			GlobalData.MasterData.equipmentLevelUpSuccessRateList2KeyHb = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessRateList2KeyHb ();
			Debug.Log ("MasterData.equipmentLevelUpSuccessRateList2KeyHb.count:" + GlobalData.MasterData.equipmentLevelUpSuccessRateList2KeyHb.Count); 

			// The outer count logged just above is the number of distinct first keys, not the
			// number of rows. The rows are counted per inner list below.
			foreach (DictionaryEntry element in GlobalData.MasterData.equipmentLevelUpSuccessRateList2KeyHb) {
				Hashtable level_hb = (Hashtable)element.Value;
				Debug.Log ("element.key: " + element.Key + "level_hb.Count" + level_hb.Count);
			
				// The inner loop runs over the second key, and each line names both keys so a list
				// can be traced back. For example, outer key 1 and inner key 5 holding three rows
				// prints element.key: 1elementLevl.Key: 5list_level.Count: 3.
				foreach (DictionaryEntry elementLevl in level_hb) {
					System.Collections.Generic.List<MEquipmentLevelUpSuccessRate> list_level = (System.Collections.Generic.List<MEquipmentLevelUpSuccessRate>)elementLevl.Value;
					Debug.Log ("element.key: " + element.Key + "elementLevl.Key: " + elementLevl.Key + "list_level.Count: " + list_level.Count);
				}
			}
		}


		/// <summary>
		/// Replaces the global sword skill table and logs its size without inspecting any entry.
		/// </summary>
		void TestSwordSkill ()
		{
			GlobalData.MasterData.swordSkillHb = SwordSkillCsvProcessor.GetSwordSkillHb ();
			Debug.Log ("MasterData.swordSkillHb.count:" + GlobalData.MasterData.swordSkillHb.Count);
		}

		/// <summary>
		/// Loads the character tables in a fixed sequence. It logs each count and, for kinds,
		/// rarities and required experience, the fields of every entry.
		/// </summary>
		void TestCharacter ()
		{
			GlobalData.MasterData.npcCharcterArrayHb = CharacterCSVProcessor.GetNpcCharcterArrayHb ();
			Debug.Log ("MasterData.npcCharcterArrayHb.Count: " + GlobalData.MasterData.npcCharcterArrayHb.Count);
			foreach (DictionaryEntry element in GlobalData.MasterData.npcCharcterArrayHb) {
				Debug.Log ("element.Key" + element.Key);
			}

			// Runs after npcCharcterArrayHb is assigned, and its returned character is discarded.
			// The next line logs npcCharacterHb, which is a different table from the one just
			// loaded.
			GlobalData.MasterData.GetMNpcCharacter (1);
			Debug.Log ("MasterData.npcCharacterHb.Count: " + GlobalData.MasterData.npcCharacterHb.Count);

			GlobalData.MasterData.characterKindHb = CharacterCSVProcessor.GetCharacterKindHb ();
			Debug.Log ("characterKindHb.Count:" + GlobalData.MasterData.characterKindHb.Count);
			// Each kind entry logs three lines (ID, name, description), so a table of n kinds adds
			// 3n lines after its count.
			foreach (DictionaryEntry e in GlobalData.MasterData.characterKindHb) {
				MCharacterKind mCharacterkind = (MCharacterKind)e.Value;

				Debug.Log ("key:" + e.Key + "mCharacterkind.ID:" + mCharacterkind.ID);
				Debug.Log ("key:" + e.Key + "mCharacterkind.name:" + mCharacterkind.name);
				Debug.Log ("key:" + e.Key + "mCharacterkind.description:" + mCharacterkind.description);
			}

			GlobalData.MasterData.npcSwordSkillProficiencyHb = CharacterCSVProcessor.GetNpcSwordSkillProficiencyHb ();
			Debug.Log ("npcSwordSkillProficiencyHb.Count:" + GlobalData.MasterData.npcSwordSkillProficiencyHb.Count);

			GlobalData.MasterData.npcCharacterRarityHb = CharacterCSVProcessor.GetNpcCharacterRarityHb ();
			Debug.Log ("npcCharacterRarityHb.Count:" + GlobalData.MasterData.npcCharacterRarityHb.Count);
			// Each rarity entry logs five fields, one per line, so a table of 4 rarities prints 20
			// lines after the count.
			foreach (DictionaryEntry e in GlobalData.MasterData.npcCharacterRarityHb) {
				MNpcCharacterRarity mNpccharacterrarity = (MNpcCharacterRarity)e.Value;

				Debug.Log ("key:" + e.Key + "mNpccharacterrarity.ID:" + mNpccharacterrarity.ID);
				Debug.Log ("key:" + e.Key + "mNpccharacterrarity.name:" + mNpccharacterrarity.name);
				Debug.Log ("key:" + e.Key + "mNpccharacterrarity.max_level:" + mNpccharacterrarity.max_level);
				Debug.Log ("key:" + e.Key + "mNpccharacterrarity.max_level.base_training_cost:" + mNpccharacterrarity.base_training_cost);
				Debug.Log ("key:" + e.Key + "mNpccharacterrarity.training_acquired_exp:" + mNpccharacterrarity.training_acquired_exp);
			}

			GlobalData.MasterData.npcCharacterRequiredExpHb = CharacterCSVProcessor.GetNpcCharacterRequiredExpHb ();
			Debug.Log ("npcCharacterRequiredExpHb.Count:" + GlobalData.MasterData.npcCharacterRequiredExpHb.Count);
			// Each required-experience entry logs four lines, which pair the experience pattern id
			// and character level with the required experience.
			foreach (DictionaryEntry e in GlobalData.MasterData.npcCharacterRequiredExpHb) {
				MNpcCharacterRequiredExp mNpcExp = (MNpcCharacterRequiredExp)e.Value;

				Debug.Log ("key:" + e.Key + "mNpcExp.ID:" + mNpcExp.ID);
				Debug.Log ("key:" + e.Key + "mNpcExp.m_exp_pattern_id:" + mNpcExp.m_exp_pattern_id);
				Debug.Log ("key:" + e.Key + "mNpcExp.character_level:" + mNpcExp.character_level);
				Debug.Log ("key:" + e.Key + "mNpcExp.required_exp:" + mNpcExp.required_exp);
			}

			GlobalData.MasterData.heroSwordSkillProficiencyHb = CharacterCSVProcessor.GetHeroSwordSkillProficiencyHb ();
			Debug.Log ("heroSwordSkillProficiencyHb.Count:" + GlobalData.MasterData.heroSwordSkillProficiencyHb.Count);

			// The two avatar tables are only counted and never walked, so a wrong value type in
			// them would not surface here.
			GlobalData.MasterData.heroAvatarTypeHb = CharacterCSVProcessor.GetHeroAvatarTypeHb ();
			Debug.Log ("heroAvatarTypeHb.Count:" + GlobalData.MasterData.heroAvatarTypeHb.Count);		
		
			GlobalData.MasterData.heroWeaponAvatarHb = CharacterCSVProcessor.GetHeroWeaponAvatarHb ();
			Debug.Log ("heroWeaponAvatarHb.Count:" + GlobalData.MasterData.heroWeaponAvatarHb.Count);		

		}

		/// <summary>
		/// Loads dish, ingredient, material and other item tables from ItemCsvProcessor. Only some
		/// tables are walked entry by entry; the rest just report their counts.
		/// </summary>
		void TestItem ()
		{
			//Dish
			GlobalData.MasterData.dishHb = ItemCsvProcessor.GetDishHb ();
			Debug.Log ("MasterData.dishHb.count:" + GlobalData.MasterData.dishHb.Count);
		
			// Logs one field per dish beside its key, with the same casting rule as the other
			// loops: a value of another type throws and ends the method.
			foreach (DictionaryEntry element in GlobalData.MasterData.dishHb) {
				MDish mDish = (MDish)element.Value;
				Debug.Log ("element.Key" + element.Key + "mDish.quest_battle_stock_item_max:" + mDish.quest_battle_stock_item_max);
			}	

			GlobalData.MasterData.dishRarityHb = ItemCsvProcessor.GetDishRarityHb ();
			Debug.Log ("MasterData.dishRarityHb.Count: " + GlobalData.MasterData.dishRarityHb.Count);

			GlobalData.MasterData.dishReceiptHb = ItemCsvProcessor.GetDishReceiptHb ();
			Debug.Log ("MasterData.dishReceiptHb.Count:" + GlobalData.MasterData.dishReceiptHb.Count);
			// Walks the dish receipts to show the player rank each one requires.
			foreach (DictionaryEntry element in GlobalData.MasterData.dishReceiptHb) {
				MDishReceipt mDishReceipt = (MDishReceipt)element.Value;
				Debug.Log ("element.Key" + element.Key + "mDishReceipt.required_player_rank:" + mDishReceipt.required_player_rank);
			}		

			GlobalData.MasterData.dishReceiptBreakdownHb = ItemCsvProcessor.GetDishReceiptBreakdownHb ();
			Debug.Log ("MasterData.dishReceiptBreakdownHb.Count:" + GlobalData.MasterData.dishReceiptBreakdownHb.Count);
		
			// For the receipt breakdown, only the entry ID is logged beside its key.
			foreach (DictionaryEntry e in GlobalData.MasterData.dishReceiptBreakdownHb) {
				MDishReceiptBreakdown mDishreceiptbreakdown = (MDishReceiptBreakdown)e.Value;
				Debug.Log ("key:" + e.Key + "mDishreceiptbreakdown.ID:" + mDishreceiptbreakdown.ID);
			}

			GlobalData.MasterData.ingredientHb = ItemCsvProcessor.GetIngredientHb ();
			Debug.Log ("MasterData.ingredientHb.Count: " + GlobalData.MasterData.ingredientHb.Count);
		
			// Ingredients and materials below each log ID, name and description, so a table of n
			// entries adds 3n lines after its count.
			foreach (DictionaryEntry e in GlobalData.MasterData.ingredientHb) {
				MIngredient mIngredient = (MIngredient)e.Value;

				Debug.Log ("key:" + e.Key + "mIngredient.ID:" + mIngredient.ID);
				Debug.Log ("key:" + e.Key + "mIngredient.name:" + mIngredient.name);
				Debug.Log ("key:" + e.Key + "mIngredient.description:" + mIngredient.description);
			}

			GlobalData.MasterData.ingredientRarityHb = ItemCsvProcessor.GetIngredientRarityHb ();
			Debug.Log ("MasterData.ingredientRarityHb.Count: " + GlobalData.MasterData.ingredientRarityHb.Count);

			GlobalData.MasterData.materialHb = ItemCsvProcessor.GetMaterialHb ();
			Debug.Log ("materialHb.Count:" + GlobalData.MasterData.materialHb.Count);
		
			foreach (DictionaryEntry e in GlobalData.MasterData.materialHb) {
				MMaterial mMaterial = (MMaterial)e.Value;

				Debug.Log ("key:" + e.Key + "mMaterial.ID:" + mMaterial.ID);
				Debug.Log ("key:" + e.Key + "mMaterial.name:" + mMaterial.name);
				Debug.Log ("key:" + e.Key + "mMaterial.description:" + mMaterial.description);
			}

			GlobalData.MasterData.materialRarityHb = ItemCsvProcessor.GetMaterialRarityHb ();
			Debug.Log ("MasterData.materialRarityHb.Count: " + GlobalData.MasterData.materialRarityHb.Count);
		
			GlobalData.MasterData.qualityUpMaterialHb = ItemCsvProcessor.GetQualityUpMaterialHb ();
			Debug.Log ("MasterData.qualityUpMaterialHb.Count: " + GlobalData.MasterData.qualityUpMaterialHb.Count);

			// The five remaining item tables are loaded and counted only, in this order; a failure
			// in one leaves the earlier ones already stored.
			GlobalData.MasterData.successRateUpItemHb = ItemCsvProcessor.GetSuccessRateUpItemHb ();
			Debug.Log ("MasterData.successRateUpItemHb: " + GlobalData.MasterData.successRateUpItemHb.Count);

			GlobalData.MasterData.questKeyItemHb = ItemCsvProcessor.GetQuestKeyItemHb ();
			Debug.Log ("MasterData.questKeyItemHb.Count: " + GlobalData.MasterData.questKeyItemHb.Count);

			GlobalData.MasterData.inventoryHb = ItemCsvProcessor.GetInventoryHb ();
			Debug.Log ("MasterData.inventoryHb.Count: " + GlobalData.MasterData.inventoryHb.Count);
		}

		/// <summary>
		/// Loads unit skills and their cut-ins, and for every entry logs one chosen field
		/// (heal_rate or name) beside its key.
		/// </summary>
		void TestUnitSkill ()
		{
			GlobalData.MasterData.unitSkillHb = UnitSkillCsvProcessor.GetUnitSkillHb ();
			Debug.Log ("MasterData.unitSkillHb.count:" + GlobalData.MasterData.unitSkillHb.Count);
		
			foreach (DictionaryEntry element in GlobalData.MasterData.unitSkillHb) {
				MUnitSkill mUnitSkill = (MUnitSkill)element.Value;
				Debug.Log ("element.Key" + element.Key + "mUnitSkill.heal_rate:" + mUnitSkill.heal_rate);
			}	

			GlobalData.MasterData.unitSkillCutinHb = UnitSkillCsvProcessor.GetUnitSkillCutinHb ();
			Debug.Log ("MasterData.unitSkillCutinHb.count:" + GlobalData.MasterData.unitSkillCutinHb.Count);
			foreach (DictionaryEntry element in GlobalData.MasterData.unitSkillCutinHb) {
				MUnitSkillCutin mUnitSkillCutin = (MUnitSkillCutin)element.Value;
				Debug.Log ("element.Key" + element.Key + "mUnitSkillCutin.name:" + mUnitSkillCutin.name);		
			}	
		}

		/// <summary>
		/// Empty: calling it does nothing and touches no table.
		/// </summary>
		void TestTraining ()
		{
		}

		/// <summary>
		/// Loads the weapon, armor, accessory, receipt and level-up tables in sequence. Each of the
		/// GetMWeapon, GetMArmor and GetMAccessory lookups comes right after its array table is
		/// assigned. The count logged after each lookup comes from a separate table: weaponHb,
		/// armorHb or accessoryHb.
		/// </summary>
		void TestEquipment ()
		{
			GlobalData.MasterData.weaponArrayHb = EquipmentCsvProcessor.GetWeaponArrayHb ();
			Debug.Log ("MasterData.weaponArrayHb.Count: " + GlobalData.MasterData.weaponArrayHb.Count);
		
			// Only keys are logged for the array tables, so their values are never cast and may be
			// of any type.
			foreach (DictionaryEntry element in GlobalData.MasterData.weaponArrayHb) {
				Debug.Log ("element.Key" + element.Key);
			}

			// The lookup uses key 1, and its returned weapon is discarded.
			GlobalData.MasterData.GetMWeapon (1);
			Debug.Log ("MasterData.weaponHb.Count: " + GlobalData.MasterData.weaponHb.Count);


			GlobalData.MasterData.weaponRarityHb = EquipmentCsvProcessor.GetWeaponRarityHb ();
			Debug.Log ("MasterData.weaponRarityHb.Count: " + GlobalData.MasterData.weaponRarityHb.Count);
		
			// For each rarity, logs the optional level maximum beside its key.
			foreach (DictionaryEntry element in GlobalData.MasterData.weaponRarityHb) {
				MWeaponRarity mWeaponRarity = (MWeaponRarity)element.Value;
				Debug.Log ("element.Key" + element.Key + "mWeaponRarity.optional_level_max:" + mWeaponRarity.optional_level_max);
			}	

			GlobalData.MasterData.weaponGenerateGroupHb = EquipmentCsvProcessor.GetWeaponGenerateGroupHb ();
			Debug.Log ("MasterData.weaponGenerateGroupHb.Count: " + GlobalData.MasterData.weaponGenerateGroupHb.Count);
		
			GlobalData.MasterData.weaponGenerateBonusHb = EquipmentCsvProcessor.GetWeaponGenerateBonusHb ();
			Debug.Log ("MasterData.weaponGenerateBonusHb.Count: " + GlobalData.MasterData.weaponGenerateBonusHb.Count);
		
			GlobalData.MasterData.weaponCategoryHb = EquipmentCsvProcessor.GetWeaponCategoryHb ();
			Debug.Log ("MasterData.weaponCategoryHb.Count: " + GlobalData.MasterData.weaponCategoryHb.Count);
		
			foreach (DictionaryEntry element in GlobalData.MasterData.weaponCategoryHb) {
				MWeaponCategory mWeaponCategory = (MWeaponCategory)element.Value;
				Debug.Log ("element.Key" + element.Key + "mWeaponCategory.level_max:" + mWeaponCategory.level_max);
			}


			GlobalData.MasterData.weaponQualityHb = EquipmentCsvProcessor.GetWeaponQualityHb ();
			Debug.Log ("MasterData.weaponQualityHb.Count: " + GlobalData.MasterData.weaponQualityHb.Count);
		
			// Each quality entry logs two lines: its level maximum and its bonus count maximum.
			foreach (DictionaryEntry element in GlobalData.MasterData.weaponQualityHb) {
				MWeaponQuality mWeaponQuality = (MWeaponQuality)element.Value;
				Debug.Log ("element.Key" + element.Key + "mWeaponQuality.level_max:" + mWeaponQuality.level_max);
				Debug.Log ("element.Key" + element.Key + "mWeaponQuality.bonus_num_max:" + mWeaponQuality.bonus_num_max);
			}


			GlobalData.MasterData.weaponEvolveHb = EquipmentCsvProcessor.GetWeaponEvolveHb ();
			Debug.Log ("MasterData.weaponEvolveHb.Count: " + GlobalData.MasterData.weaponEvolveHb.Count);
		
			// The labels say mWeaponRevolve, but the values come from MWeaponEvolve. For each
			// entry, the before and after weapon ids are logged next to its own ID.
			foreach (DictionaryEntry e in GlobalData.MasterData.weaponEvolveHb) {
				MWeaponEvolve mWeaponEvolve = (MWeaponEvolve)e.Value;

				Debug.Log ("key:" + e.Key + "mWeaponRevolve.ID:" + mWeaponEvolve.ID);
				Debug.Log ("key:" + e.Key + "mWeaponRevolve.m_before_weapon_id:" + mWeaponEvolve.m_before_weapon_id);
				Debug.Log ("key:" + e.Key + "mWeaponRevolve.m_after_weapon_id:" + mWeaponEvolve.m_after_weapon_id);
			}

			GlobalData.MasterData.armorArrayHb = EquipmentCsvProcessor.GetArmorArrayHb ();
			Debug.Log ("MasterData.armorArrayHb.Count: " + GlobalData.MasterData.armorArrayHb.Count);
		
			foreach (DictionaryEntry element in GlobalData.MasterData.armorArrayHb) {
				Debug.Log ("element.Key" + element.Key);
			}

			// The key 2000110 is passed as written, unlike the weapon and accessory lookups, which
			// use 1. Its return value is discarded.
			GlobalData.MasterData.GetMArmor (2000110);
			Debug.Log ("MasterData.armorHb.Count: " + GlobalData.MasterData.armorHb.Count);


			GlobalData.MasterData.armorRarityHb = EquipmentCsvProcessor.GetArmorRarityHb ();
			Debug.Log ("MasterData.armorRarityHb.Count: " + GlobalData.MasterData.armorRarityHb.Count);
		
			GlobalData.MasterData.accessoryArrayHb = EquipmentCsvProcessor.GetAccessoryArrayHb ();
			Debug.Log ("MasterData.accessoryArrayHb.Count: " + GlobalData.MasterData.accessoryArrayHb.Count);
		

			foreach (DictionaryEntry element in GlobalData.MasterData.accessoryArrayHb) {
				Debug.Log ("element.Key" + element.Key);
			}

			// As with the weapon lookup, the accessory lookup uses key 1 and ignores its result;
			// only accessoryHb's count is reported.
			GlobalData.MasterData.GetMAccessory (1);
			Debug.Log ("MasterData.accessoryHb.Count: " + GlobalData.MasterData.accessoryHb.Count);


			GlobalData.MasterData.accessoryRarityHb = EquipmentCsvProcessor.GetAccessoryRarityHb ();
			Debug.Log ("MasterData.accessoryRarityHb.Count: " + GlobalData.MasterData.accessoryRarityHb.Count);
		
			GlobalData.MasterData.equipmentReceiptHb = EquipmentCsvProcessor.GetEquipmentReceiptHb ();
			Debug.Log ("MasterData.equipmentReceiptHb.count:" + GlobalData.MasterData.equipmentReceiptHb.Count);
		
			// Logs the player rank each equipment receipt requires, in the same format as the dish
			// receipts.
			foreach (DictionaryEntry element in GlobalData.MasterData.equipmentReceiptHb) {
				MEquipmentReceipt mEquipmentReceipt = (MEquipmentReceipt)element.Value;
				Debug.Log ("element.Key" + element.Key + "mEquipmentReceipt.required_player_rank:" + mEquipmentReceipt.required_player_rank);
			}		

			GlobalData.MasterData.equipmentReceiptBreakdownHb = EquipmentCsvProcessor.GetEquipmentReceiptBreakdownHb ();
			Debug.Log ("MasterData.equipmentReceiptBreakdownHb.Count: " + GlobalData.MasterData.equipmentReceiptBreakdownHb.Count);
		
			// The plain level-up success rate table is stored here. Its one-key and two-key
			// grouped forms are loaded only by Test1KeyHb and Test2KeyHb.
			GlobalData.MasterData.equipmentLevelUpSuccessRateHb = EquipmentCsvProcessor.GetEquipmentLevelUpSuccessRateHb ();
			Debug.Log ("MasterData.equipmentLevelUpSuccessRateHb.Count: " + GlobalData.MasterData.equipmentLevelUpSuccessRateHb.Count);
		}

		/// <summary>
		/// Loads five quest tables and logs each count. questGroupHb, which testLoadCsv reads, is
		/// not assigned here.
		/// </summary>
		void TestQuest ()
		{
			GlobalData.MasterData.questHb = QuestCsvProcessor.GetQuestHb ();
			Debug.Log ("MasterData.questHb.Count:" + GlobalData.MasterData.questHb.Count);
		
			GlobalData.MasterData.questWorldHb = QuestCsvProcessor.GetQuestWorldHb ();
			Debug.Log ("MasterData.questWorldHb.Count:" + GlobalData.MasterData.questWorldHb.Count);
		
			GlobalData.MasterData.questChapterHb = QuestCsvProcessor.GetQuestChapterHb ();
			Debug.Log ("MasterData.questChapterHb.Count:" + GlobalData.MasterData.questChapterHb.Count);
		
			GlobalData.MasterData.questChapterGroupHb = QuestCsvProcessor.GetQuestChapterGroupHb ();
			Debug.Log ("MasterData.questChapterGroupHb.Count:" + GlobalData.MasterData.questChapterGroupHb.Count);

			GlobalData.MasterData.queststoryHb = QuestCsvProcessor.GetQuestStoryHb ();
			Debug.Log ("MasterData.queststoryHb.Count:" + GlobalData.MasterData.queststoryHb.Count);
			 
		}
	}
}
