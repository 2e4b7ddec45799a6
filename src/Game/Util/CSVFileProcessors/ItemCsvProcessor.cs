/*
 * Turns the item master tables (dishes, recipes and their breakdowns, ingredients, materials,
 * inventory and shop entries, quality-up and success-rate items, quest key items and effects) into
 * Hashtables keyed by integer ID. Every table is handled by a pair of methods. A parameterless
 * loader pulls a text asset from masterCsv/item, parses it through a CachedCsvReader over a
 * StringReader, then disposes the reader and unloads the asset. An overload fills entities from a
 * reader one record at a time. Most numeric columns go through int.Parse, so a blank or
 * non-numeric cell throws FormatException and aborts that table; a few go through
 * CommonCsvProcessor helpers instead.
 */
using Game.MasterEntities;
using System.Collections;
using UnityEngine;
using Csv;
using System.IO;
using System.Globalization;

namespace Game.Util.CSVFileProcessors {
	public class ItemCsvProcessor {
		public ItemCsvProcessor(){}
		
		public static Hashtable GetDishHb(){
			// A missing asset makes Resources.Load return null, so ToString throws
			// NullReferenceException here before any reader is created.
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_dish");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetDishHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		/// <summary>
		/// Reads until ReadNextRecord returns false; an asset with no records gives an empty
		/// Hashtable rather than null.
		/// </summary>
		public static Hashtable GetDishHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MDish entity = new MDish();
				// Hashtable.Add throws ArgumentException when two dish rows share an ID.
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.description = csv[2];
				// Columns 3 and 4 use int.Parse and so must be filled, while column 5 goes through
				// CommonCsvProcessor.IntegerValueOfString.
				entity.quest_battle_stock_item_max = int.Parse(csv[3]);
				entity.m_dish_rarity_id = int.Parse(csv[4]);
				entity.m_item_carry_group_id = CommonCsvProcessor.IntegerValueOfString(csv[5]);
				// The image resource name is kept as a string; nothing here loads the image.
				entity.image_resource_name = csv[6];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetDishRarityHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_dish_rarity");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetDishRarityHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetDishRarityHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MDishRarity entity = new MDishRarity();
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				// The dish, ingredient and material rarity tables share this layout: ID, name,
				// sell price and rarity number, with the last two parsed by int.Parse.
				entity.sell_price = int.Parse(csv[2]);
				entity.rarity_num = int.Parse(csv[3]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetDishReceiptHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_dish_receipt");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetDishReceiptHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetDishReceiptHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MDishReceipt entity = new MDishReceipt();
				entity.ID = int.Parse(csv[0]);
				// Rank and dish id must be numeric; only the price goes through the
				// CommonCsvProcessor helper.
				entity.required_player_rank = int.Parse(csv[1]);
				entity.m_dish_id = int.Parse(csv[2]);
				entity.price = CommonCsvProcessor.IntegerValueOfString(csv[3]);
				result.Add(entity.ID,entity);
                // disp_order is optional. A null or empty column 4 gives 0; otherwise int.Parse
                // reads it, so "3" gives 3, while a lone space passes this check, reaches
                // int.Parse and throws.
                if(csv[4] != null && !string.IsNullOrEmpty(csv[4].ToString())){
					entity.disp_order = int.Parse(csv[4]);
				}else{
					entity.disp_order = 0;
				}
			}
			return result;
		}
		
		public static Hashtable GetDishReceiptBreakdownHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_dish_receipt_break_down");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetDishReceiptBreakdownHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetDishReceiptBreakdownHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MDishReceiptBreakdown entity = new MDishReceiptBreakdown();
				entity.ID = int.Parse(csv[0]);
				// All five columns go through int.Parse; column 1 links the row to a recipe,
				// column 2 holds the ingredient type and column 3 the ingredient id.
				entity.m_dish_receipt_id = int.Parse(csv[1]);
				entity.dish_ingredient_type = int.Parse(csv[2]);
				entity.m_ingredient_id = int.Parse(csv[3]);
				entity.required_amount = int.Parse(csv[4]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetIngredientHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_ingredient");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetIngredientHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetIngredientHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MIngredient entity = new MIngredient();
				entity.ID = int.Parse(csv[0]);
				// Ingredient layout is name, description, rarity id by int.Parse, then the image
				// resource name in column 4.
				entity.name = csv[1];
				entity.description = csv[2];
				entity.m_ingredient_rarity_id = int.Parse(csv[3]);
				entity.image_resource_name = csv[4];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetIngredientRarityHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_ingredient_rarity");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetIngredientRarityHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetIngredientRarityHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MIngredientrarity entity = new MIngredientrarity();
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.sell_price = int.Parse(csv[2]);
				entity.rarity_num = int.Parse(csv[3]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetInventoryHb(){
			// Inventory and shop tables are keyed by their own IDs; nothing here joins them by
			// inventory_type.
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_inventory");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetInventoryHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetInventoryHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MInventory entity = new MInventory();
				entity.ID = int.Parse(csv[0]);
				// The name sits in the last column, 5, after four int.Parse columns: type, initial
				// amount, purchase limit and added size.
				entity.name = csv[5];
				entity.inventory_type = int.Parse(csv[1]);
				entity.initial_amount = int.Parse(csv[2]);
				entity.purchaseable_count_limit = int.Parse(csv[3]);
				entity.added_size = int.Parse(csv[4]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetInventoryShopHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_inventory_shop");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetInventoryShopHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetInventoryShopHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MInventoryShop entity = new MInventoryShop();
				// Shop entries hold only an inventory type and a price, both parsed with int.Parse
				// from columns 1 and 2.
				entity.ID = int.Parse(csv[0]);
				entity.inventory_type = int.Parse(csv[1]);
				entity.price = int.Parse(csv[2]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetMaterialHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_material");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetMaterialHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetMaterialHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MMaterial entity = new MMaterial();
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.description = csv[2];
				entity.m_material_rarity_id = int.Parse(csv[3]);
				// is_key is set only when the trimmed cell equals "1" exactly: " 1" sets it, while
				// "0", "true" or an empty cell leave the field at whatever the entity starts with.
				string is_key_flag = csv[4].Trim();
				if(is_key_flag.Equals("1")) {
					entity.is_key = true;
				}
				entity.image_resource_name = csv[5];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetMaterialRarityHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_material_rarity");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetMaterialRarityHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetMaterialRarityHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MMaterialRarity entity = new MMaterialRarity();
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.sell_price = int.Parse(csv[2]);
				entity.rarity_num = int.Parse(csv[3]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetQualityUpMaterialHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_quality_up_material");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetQualityUpMaterialHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetQualityUpMaterialHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MQualityUpMaterial entity = new MQualityUpMaterial();
				entity.ID = int.Parse(csv[0]);
				// Quality-up materials carry no rarity; column 3 is an int.Parse type code,
				// followed by the image name.
				entity.name = csv[1];
				entity.description = csv[2];
				entity.quality_up_type = int.Parse(csv[3]);
				entity.image_resource_name = csv[4];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetQuestKeyItemHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_quest_key_item");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetQuestKeyItemHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetQuestKeyItemHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MQuestKeyItem entity = new MQuestKeyItem();
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.description = csv[2];
				// Column 3 is parsed into max_amountem_effect_id and column 4 into
				// valid_seconds_num, both with int.Parse.
				entity.max_amountem_effect_id = int.Parse(csv[3]);
				entity.valid_seconds_num = int.Parse(csv[4]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetSuccessRateUpItemHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_success_rate_up_item");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetSuccessRateUpItemHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetSuccessRateUpItemHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MSuccessRateUpItem entity = new MSuccessRateUpItem();
				// Name and description are copied as raw strings; only column 3 is numeric here.
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.description = csv[2];
				// float.Parse uses the invariant culture, so the table's decimal point reads the
				// same whatever separator the device expects.
				entity.level_up_success_rate = float.Parse(csv[3], CultureInfo.InvariantCulture);
				entity.image_resource_name = csv[4];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetItemEffectHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_item_effect");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetItemEffectHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetItemEffectHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MItemEffect entity = new MItemEffect();
				entity.ID = int.Parse(csv[0]);
				// Only the ID and column 11 are read; columns 1 to 10 are skipped, and the effect
				// resource name must sit in the twelfth column.
				entity.effect_resource_name = csv[11];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetDishEffectGroupHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/item/m_dish_effect_group");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetDishEffectGroupHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		/// <summary>
		/// Keys are the row IDs, so Hashtable.Add throws ArgumentException on a repeated ID even
		/// when the dish and effect pair differs.
		/// </summary>
		public static Hashtable GetDishEffectGroupHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MDishEffectGroup entity = new MDishEffectGroup();
				entity.ID = int.Parse(csv[0]);
				// Each row links one dish to one item effect; because the key is the row ID, a
				// dish may appear in many rows.
				entity.m_dish_id = int.Parse(csv[1]);
				entity.m_item_effect_id = int.Parse(csv[2]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
	}
}
