/*
 * Builds lookup tables of effect-related resource references from CSV text assets under
 * masterCsv/resourcereference. Each parameterless method loads one asset, reads it through a
 * CachedCsvReader and passes the reader to its overload, then disposes the reader and unloads the
 * asset. The tables differ in key and value. Texture references map an effect name to a texture
 * name string, and common battle effects store names with null values. Combinations are keyed by
 * new effect name, and the rest are keyed by integer ID. Any duplicate key makes Hashtable.Add
 * throw ArgumentException and abandons that table.
 */
using System.Collections;
using Game.MasterEntities;

namespace Game.Util.CSVFileProcessors
{
	/// <summary>
	/// リソース参照 CSVファイル 処理クラス
	/// </summary>
	public class ResourceReferenceCsvProcessor {
		/// <summary>
		///  m_effect_texture_reference.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectTextureReferenceHb(Csv.CachedCsvReader csv)
		{
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {

				var m_effect_texture_reference = new MEffectTextureReference();
				// Column 0 is skipped; only the effect name and texture name columns are read.
				m_effect_texture_reference.effect_resource_name          = csv[1];
				m_effect_texture_reference.texture_resource_name         = csv[2];
				
				// The value stored is the texture name string itself, not the
				// MEffectTextureReference, so a lookup returns a string.
				result.Add(m_effect_texture_reference.effect_resource_name, m_effect_texture_reference.texture_resource_name);
			}

			return result;
		} // End: GetEffectTextureReferenceHb
		
		/// <summary>
		///  m_effect_texture_reference.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectTextureReferenceHb()
		{
			object loaded = UnityEngine.Resources.Load("masterCsv/resourcereference/m_effect_texture_reference");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str),true);
			Hashtable hashtable = GetEffectTextureReferenceHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		} // End: GetEffectTextureReferenceHb

		/// <summary>
		///  m_battle_commone_effect.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetBattleCommonEffectHb(Csv.CachedCsvReader csv)
		{
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {

				var m_battle_common_effect = new MBattleCommonEffect();
				
				// Only column 1 is read.
				m_battle_common_effect.effect_resource_name          = csv[1];
				// Every value is null, so the table works as a set of effect names. Membership
				// must be tested by key, because indexing returns null whether or not the key is
				// present.
				result.Add(m_battle_common_effect.effect_resource_name, null);
			}

			return result;
		} // End: GetBattleCommonEffectHb

		/// <summary>
		///  m_battle_commone_effect.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetBattleCommonEffectHb()
		{	
			object loaded = UnityEngine.Resources.Load("masterCsv/resourcereference/m_battle_common_effect");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetBattleCommonEffectHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		} // End: GetBattleCommonEffectHb

		/// <summary>
		///  m_effect_transition_state_csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectTransitionStateHb(Csv.CachedCsvReader csv) {
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {

				var m_effect_transition_state = new MEffectTransitionState();
				// Rows are keyed by the integer ID. Columns 1 to 3 are raw strings, and
				// trigger_names is stored whole without being split.
				m_effect_transition_state.ID                      = int.Parse(csv[0]);
				m_effect_transition_state.effect_resource_name    = csv[1];
				m_effect_transition_state.trigger_names           = csv[2];
				m_effect_transition_state.sound_resource_name     = csv[3];

				result.Add(m_effect_transition_state.ID, m_effect_transition_state);
			}

			return result;
		} // End: GetEffectTransitionStateHb
		
		/// <summary>
		///  m_effect_transition_state.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectTransitionStateHb()
		{	
			object loaded = UnityEngine.Resources.Load("masterCsv/resourcereference/m_effect_transition_state");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str),true);
			Hashtable hashtable = GetEffectTransitionStateHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		} // End: GetEffectTransitionStateHb
		
		/// <summary>
		///  m_effect_combination.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectCombinationHb(Csv.CachedCsvReader csv)
		{
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {

				var m_effect_combination = new MEffectCombination();

				m_effect_combination.ID                            = int.Parse(csv[0]);
				m_effect_combination.new_effect_resource_name      = csv[1];
				m_effect_combination.m_effect_combination_group_id = int.Parse(csv[2]);

				// Unlike the other tables here, this one is keyed by the new effect resource name,
				// so two rows naming the same new effect throw even if their IDs differ.
				result.Add(m_effect_combination.new_effect_resource_name, m_effect_combination);
			}

			return result;
		} // End: GetEffectCombinationHb
		
		/// <summary>
		///  m_effect_combination.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectCombinationHb()
		{
			object loaded = UnityEngine.Resources.Load("masterCsv/resourcereference/m_effect_combination");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetEffectCombinationHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		} // End: GetEffectCombinationHb
		
		/// <summary>
		///  m_effect_combination_group.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectCombinationGroupHb(Csv.CachedCsvReader csv)
		{		
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {

				var m_effect_combination_group = new MEffectCombinationGroup();
				
				// Columns 0, 1, 3, 9 and 10 must parse as integers. Offset, scale, file name,
				// color and shader stay as raw text.
				m_effect_combination_group.ID                 = int.Parse(csv[0]);
				m_effect_combination_group.effect_combination_group_id    = int.Parse(csv[1]);
				m_effect_combination_group.effect_resource_name    = csv[2];
				m_effect_combination_group.delay_time = int.Parse(csv[3]);
				m_effect_combination_group.offset = csv[4];
				m_effect_combination_group.scale = csv[5];
				m_effect_combination_group.file_name = csv[6];
				m_effect_combination_group.color = csv[7];
				m_effect_combination_group.shader = csv[8];
				m_effect_combination_group.color_mix_rate = int.Parse(csv[9]);
				m_effect_combination_group.effect_info_id = int.Parse(csv[10]);
				
				// Rows are keyed by their own ID from column 0, not by the group id in column 1,
				// so collecting every member of one group means scanning the values.
				result.Add(m_effect_combination_group.ID, m_effect_combination_group);
			}

			return result;
		} // End: GetEffectCombinationGroupHb
		
		/// <summary>
		///  m_effect_combination_group.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectCombinationGroupHb()
		{
			object loaded = UnityEngine.Resources.Load("masterCsv/resourcereference/m_effect_combination_group");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetEffectCombinationGroupHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		} // End: GetEffectCombinationGroupHb
		
		/// <summary>
		///  m_effect_info.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectInfoHb(Csv.CachedCsvReader csv)
		{			
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {

				var m_effect_info = new MEffectInfo();
				
				m_effect_info.ID = int.Parse(csv[0]);
				m_effect_info.effect_resource_name	= csv[1];

                // Columns 2 to 4 fill three separate trigger name fields, while column 6 fills
                // trigger_names as one string. None of them is split or checked.
                m_effect_info.trigger_name_1 = csv[2];
                m_effect_info.trigger_name_2 = csv[3];
                m_effect_info.trigger_name_3 = csv[4];

				m_effect_info.sound_resource_name	= csv[5];
				m_effect_info.trigger_names	= csv[6];
				m_effect_info.offset	= csv[7];
				// is_combination is kept as the parsed int rather than turned into a bool, so any
				// integer value is accepted.
				m_effect_info.is_combination = int.Parse(csv[8]);
				
				result.Add(m_effect_info.ID, m_effect_info);
			}

			return result;
		} // End: GetEffectInfoHb

		/// <summary>
		///  m_effect_info.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetEffectInfoHb()
		{
			object loaded = UnityEngine.Resources.Load("masterCsv/resourcereference/m_effect_info");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetEffectInfoHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		} // End: GetEffectInfoHb
	}
}
