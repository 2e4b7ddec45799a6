/*
 * Turns battle master-data CSV text into Hashtables of entity objects keyed by their integer ID.
 * Each table has a pair of static methods. The parameterless one loads the text from Unity
 * Resources under masterCsv/battle, wraps it in a CachedCsvReader and passes it to the overload
 * that takes a reader. That overload walks the records and maps fixed column positions onto entity
 * fields. No state is shared between calls, and each call builds a new table.
 */
using System.Collections;
using System.Globalization;
using System.IO;

using UnityEngine;

using Game.MasterEntities;

using Csv;

namespace Game.Util.CSVFileProcessors
{
	public class BattleCsvProcessor
	{
		public BattleCsvProcessor()
		{
		}
			
		// BattleLogTextのCSV (m_battle_log_text) をパース
		public static Hashtable GetBattleLogTextHb(CachedCsvReader csv)
		{
			var hb = new Hashtable();
			// ReadNextRecord returns false once the rows run out, so a CSV with only a header row
			// gives an empty table rather than an error.
			while (csv.ReadNextRecord()) {
				MBattleLogText data = new MBattleLogText();
				// int.Parse throws on an empty or non-numeric ID, which ends the whole load.
				// Columns read through CommonCsvProcessor.IntegerValueOfString go through that
				// helper instead.
				data.ID = int.Parse(csv[0]);
				data.attached_effect_category_id = CommonCsvProcessor.IntegerValueOfString(csv[1]);
				data.success_text = csv[2];
				data.failed_text = csv[3];
				// The key is the boxed int ID, so lookups must pass an int such as hb[3], not the
				// string "3". Hashtable.Add throws ArgumentException on a repeated ID.
				hb.Add(data.ID, data);
			}
			
			return hb;
		}
		
		// BattleLogTextのCSV (m_battle_log_text) をパース
		public static Hashtable GetBattleLogTextHb()
		{
			var csvAsset = Resources.Load("masterCsv/battle/m_battle_log_text");
			var formCsvText = csvAsset.ToString();
			// The true argument marks the first row as a header, so it is not returned as a record
			// and the first ID comes from the next row.
			var csv_reader = new CachedCsvReader(new StringReader(formCsvText), true);
			var resultHb = GetBattleLogTextHb(csv_reader);
			// The reader is disposed after the parse has consumed its records, and the asset is
			// unloaded once its text has been copied into formCsvText.
			csv_reader.Dispose();
			Resources.UnloadAsset(csvAsset);
			return resultHb;
		}
			
		// AttachedEffectCategoryのCSV (m_attached_effect_category) をパース
		public static Hashtable GetAttachedEffectCategoryHb(CachedCsvReader csv)
		{
			var hb = new Hashtable();
			while (csv.ReadNextRecord()) {
				MAttachedEffectCategory data = new MAttachedEffectCategory();
				data.ID = int.Parse(csv[0]);
				data.name = csv[1];
				data.attached_effect_type = int.Parse(csv[2]);
				data.debuff_priority = CommonCsvProcessor.IntegerValueOfString(csv[3]);
				data.media_info = csv[4];
				data.equipment_attached_effect_type = int.Parse(csv[5]);
				data.effect_resource_name = csv[6];
				data.sound_resource_name = csv[7];
				data.whole_effect_resource_name = csv[8];
				
				hb.Add(data.ID, data);
			}
			
			return hb;
		}
		
		// AttachedEffectCategoryのCSV (m_attached_effect_category) をパース
		public static Hashtable GetAttachedEffectCategoryHb()
		{
			var csvAsset = Resources.Load("masterCsv/battle/m_attached_effect_category");
			var formCsvText = csvAsset.ToString();
			var csv_reader = new CachedCsvReader(new StringReader(formCsvText), true);
			var resultHb = GetAttachedEffectCategoryHb(csv_reader);
			csv_reader.Dispose();
			Resources.UnloadAsset(csvAsset);
			return resultHb;
		}
				
		// MonsterのCSV (m_monster) をパース
		public static Hashtable GetMonsterHb(CachedCsvReader csv)
		{
			var hb = new Hashtable();
			while (csv.ReadNextRecord()) {
				MMonster data = new MMonster();
				data.ID = int.Parse(csv[0]);
				// Columns are read out of order, and positions 1 to 11, 13, 15, 16, 26 and 27 are
				// never read. Every index is fixed, so inserting a column into m_monster shifts
				// all the later ones onto the wrong fields.
				data.avatar_resource_name = csv[18];
				data.weapon_avatar_resource_name = csv[19];
				data.motion_resource_name = csv[20];
				data.attack_effect_resource_name = csv[21];
				data.attackside_effect_resource_name =	csv[25];
				data.attack_sound_resource_name = csv[22];
				// float.Parse and double.Parse use the invariant culture, so a decimal such as
				// 1.5 does not depend on the device locale's separator.
				data.disp_percent_rate = float.Parse(csv[23], CultureInfo.InvariantCulture);
				data.size = int.Parse(csv[17]);
				data.boss_type = int.Parse(csv[24]);
				// The perform-rate columns 12 and 14 are kept as raw strings and are not parsed
				// here.
				data.unit_skill_change_1_perform_rate = csv[12];
				data.unit_skill_change_2_perform_rate = csv[14];
				data.attack_distance_type = int.Parse(csv[28]);
				data.character_voice_resource_name = csv[29];
				data.sword_skill_voice_resource_name = csv[30];
				
				hb.Add(data.ID, data);
			}
			
			return hb;
		}
		
		// MonsterのCSV (m_monster) をパース
		public static Hashtable GetMonsterHb()
		{
			var csvAsset = Resources.Load("masterCsv/battle/m_monster");
			var formCsvText = csvAsset.ToString();
			var csv_reader = new CachedCsvReader(new StringReader(formCsvText), true);
			var resultHb = GetMonsterHb(csv_reader);
			csv_reader.Dispose();
			Resources.UnloadAsset(csvAsset);
			return resultHb;
		}
		
		// BattleComboのCSV (m_battle_combo) をパース
		public static Hashtable GetBattleComboHb(CachedCsvReader csv)
		{
			var hb = new Hashtable();
			while (csv.ReadNextRecord()) {
				MBattleCombo data = new MBattleCombo();
				data.ID = int.Parse(csv[0]);
				data.combo_range_min = int.Parse(csv[1]);
				data.combo_range_max = int.Parse(csv[2]);
				data.skill_point = int.Parse(csv[3]);
				// damage_rate is parsed as a double, while the monster table's disp_percent_rate
				// is a float.
				data.damage_rate = double.Parse(csv[4], CultureInfo.InvariantCulture);
				data.combo_level = int.Parse(csv[5]);
				data.combo_effect_resource_name = csv[6];
				data.combo_broken_effect_resource_name = csv[7];
				data.combo_effect_level = int.Parse(csv[8]);
				
				hb.Add(data.ID, data);
			}
			
			return hb;
		}
		
		// BattleComboのCSV (m_battle_combo) をパース
		public static Hashtable GetBattleComboHb()
		{
			var csvAsset = Resources.Load("masterCsv/battle/m_battle_combo");
			var formCsvText = csvAsset.ToString();
			var csv_reader = new CachedCsvReader(new StringReader(formCsvText), true);
			var resultHb = GetBattleComboHb(csv_reader);
			csv_reader.Dispose();
			Resources.UnloadAsset(csvAsset);
			return resultHb;
		}
	}
}
