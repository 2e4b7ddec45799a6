/*
 * Builds the unit skill and unit skill cut-in master tables from CSV text assets under Resources.
 * Each parameterless method loads its asset, wraps its text in a CachedCsvReader, hands that
 * reader to the overload that takes one, then disposes the reader and unloads the asset. The
 * reader overloads read rows until ReadNextRecord returns false, fill one entity per row by column
 * position, and store it in a Hashtable keyed by its integer ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.MasterEntities;

namespace Game.Util.CSVFileProcessors
{
	/// <summary>
	/// ユニットスキル CSVファイル 処理クラス
	/// </summary>
	public class UnitSkillCsvProcessor {
		/// <summary>
		///  m_unit_skill.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetUnitSkillHb()
		{
			object loaded = UnityEngine.Resources.Load("masterCsv/unitskill/m_unit_skill");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetUnitSkillHb(csv);
			csv.Dispose();
			// The table is complete by this point, so the reader and the loaded asset are released
			// before the table is returned.
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);

			return hashtable;
		}

		/// <summary>
		///  m_unit_skill.csv を処理して、にハッシュを作る
		///  Columns: ID, name, description, image, power, hit_num, unit_skill_type, effect_range,
		///  heal_rate, removed attached effect categories ("1|2"), attached effect detail id,
		///  whole effect, single effect, unique motion, sound.
		/// </summary>
		public static Hashtable GetUnitSkillHb( Csv.CachedCsvReader csv ) {
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {

				var entity = new MUnitSkill();

				// The ID goes through int.Parse, so an empty or non-numeric ID cell throws; the
				// other numeric cells go through CommonCsvProcessor's converters instead.
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.description = csv[2];
				entity.image_resource_name = csv[3];
				entity.power = CommonCsvProcessor.IntegerValueOfString(csv[4]);
				entity.hit_num = CommonCsvProcessor.IntegerValueOfString(csv[5]);
				entity.unit_skill_type = CommonCsvProcessor.IntegerValueOfString(csv[6]);
				entity.effect_range = CommonCsvProcessor.IntegerValueOfString(csv[7]);
				entity.heal_rate = CommonCsvProcessor.FloatValueOfString(csv[8]);
				// Column 9 holds pipe-separated category ids: "1|2" becomes [1, 2], and an empty
				// cell gives an empty list rather than null.
				entity.m_attached_effect_category_id_List = IntegerListOfString(csv[9]);
				entity.m_attached_effect_detail_id = CommonCsvProcessor.IntegerValueOfString(csv[10]);
				entity.whole_effect_resource_name = csv[11];
				entity.single_effect_resource_name = csv[12];
				entity.unique_motion_resource_name = csv[13];
				entity.sound_resource_name = csv[14];

				// Hashtable.Add throws on a repeated ID, so IDs must be unique; the keys are boxed
				// ints, so lookups must use int keys.
				result.Add(entity.ID, entity);
			}
			return result;

		}

		/// <summary>
		///  m_unit_skill_cutin.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetUnitSkillCutinHb()
		{
			object loaded = UnityEngine.Resources.Load("masterCsv/unitskill/m_unit_skill_cutin");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetUnitSkillCutinHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);

			return hashtable;
		}

		/// <summary>
		///  m_unit_skill_cutin.csv を処理して、にハッシュを作る
		///  Columns: ID, name, effect, unit skill id.
		/// </summary>
		public static Hashtable GetUnitSkillCutinHb( Csv.CachedCsvReader csv ) {
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {
				var entity = new MUnitSkillCutin();

				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.effect_resource_name = csv[2];
				// Links the cut-in to a row of the unit skill table by that table's ID.
				entity.m_unit_skill_id = CommonCsvProcessor.IntegerValueOfString(csv[3]);

				result.Add(entity.ID, entity);
			}

			return result;

		}

		/// <summary>
		/// "1|2|3" gives 1, 2, 3; an empty cell gives an empty list.
		/// </summary>
		private static List<int> IntegerListOfString(string str)
		{
			List<int> result = new List<int>();
			if (!String.IsNullOrEmpty(str)) {
				// RemoveEmptyEntries drops empty pieces, so "1||2|" gives [1, 2]; every other
				// piece must parse as an int, or int.Parse throws.
				foreach (string part in str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries)) {
					result.Add(int.Parse(part));
				}
			}
			return result;
		}
	}
}
