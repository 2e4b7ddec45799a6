/*
 * Loads the sword skill master tables (skills, skill effects and cut-ins) from CSV text assets
 * under masterCsv/swordskill, each into a Hashtable keyed by the integer ID in column 0. Each
 * parameterless method loads its asset, parses it through the matching reader overload, then
 * disposes the reader and unloads the asset. Effect rows depend on file order, because a blank
 * motion name takes the one from the nearest earlier row that had one.
 */
using System.Collections;
using Game.MasterEntities;

namespace Game.Util.CSVFileProcessors
{
	/// <summary>
	/// 剣技 CSVファイル 処理クラス
	/// </summary>
	public class SwordSkillCsvProcessor {
		/// <summary>
		///  m_sword_skill.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetSwordSkillHb()
		{
			object loaded = UnityEngine.Resources.Load("masterCsv/swordskill/m_sword_skill");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetSwordSkillHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		}
		
		/// <summary>
		///  m_sword_skill.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetSwordSkillHb( Csv.CachedCsvReader csv ) {
			Hashtable result = new Hashtable();
						
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				
				var entity = new MSwordSkill();
				
				// Only ID and power are parsed as integers. The resource name columns 4 to 10 are
				// stored as raw strings without checks.
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				entity.description = csv[2];
				entity.power = int.Parse(csv[3]);
				entity.motion_resource_name = csv[4];
				entity.effect_resource_name = csv[5];
				entity.animation_resoure_name = csv[6];
				entity.background_resource_name = csv[7];
				entity.sound_resource_name = csv[8];
				entity.character_voice_resource_name = csv[9];
                entity.specal_effect_name = csv[10];
				
				result.Add(entity.ID, entity);
			}
			return result;
			
		} 
		
		/// <summary>
		///  m_sword_skill_effect.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetSwordSkillEffectHb()
		{
			object loaded = UnityEngine.Resources.Load("masterCsv/swordskill/m_sword_skill_effect");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetSwordSkillEffectHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		}
		
		/// <summary>
		///  m_sword_skill_effect.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetSwordSkillEffectHb( Csv.CachedCsvReader csv ) {
			Hashtable result = new Hashtable();
			
			// Holds the last non-empty motion name across records. It starts empty, so rows before
			// the first named motion get string.Empty.
			string defaultMotion = string.Empty;
			
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				
				var entity = new MSwordSkillEffect();
				
				entity.ID = int.Parse(csv[0]);

				// Example: motion cells "A", "", "B", "" in that order yield A, A, B, B, so
				// reordering rows in the file changes the result.
				if (string.IsNullOrEmpty(csv[1])) {
					entity.m_sword_skill_motion_resource_name = defaultMotion;
				} else {
					entity.m_sword_skill_motion_resource_name = csv[1];
					defaultMotion = entity.m_sword_skill_motion_resource_name;
				}

				entity.action_number = int.Parse(csv[2]);
				entity.quake_id = int.Parse(csv[3]);
				// This compares text instead of parsing, so only exactly "1" is true. "01" or " 1"
				// give false, and a blank cell gives false rather than an error.
				entity.is_motion_set = (csv[4] == "1" ? true : false);
				entity.effect_angle = csv[5];
				entity.effect_position = csv[6];
				entity.flash_color = csv[7];
				entity.character_voice_resource_name = csv[8];

				result.Add(entity.ID, entity);
			}
			
			return result;
			
		} 	
		
		/// <summary>
		///  m_sword_skill_cutin.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetSwordSkillCutinHb()
		{			
			object loaded = UnityEngine.Resources.Load("masterCsv/swordskill/m_sword_skill_cutin");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetSwordSkillCutinHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		}
		
		
		/// <summary>
		///  m_sword_skill_cutin.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetSwordSkillCutinHb( Csv.CachedCsvReader csv ) {
			Hashtable result = new Hashtable();
			
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				var entity = new MSwordSkillCutin();
				
				// Every column except effect_resource_name goes through int.Parse, so a blank cell
				// in any of them throws FormatException.
				entity.ID = int.Parse(csv[0]);
				entity.action_number = int.Parse(csv[1]);
				entity.character1_id = int.Parse(csv[2]);
				entity.character2_id = int.Parse(csv[3]);
				entity.effect_resource_name = csv[4];
				entity.m_sword_skill_id = int.Parse(csv[5]);
				
				result.Add(entity.ID, entity);
			}
			
			return result;
			
		} 
	}
}
