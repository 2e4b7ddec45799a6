/*
 * Reads the hunter-quest master tables (clear rewards, quest groups, hunt targets, special weapons
 * and place-image positions) from CSV text assets into Hashtables keyed by integer ID. Each table
 * pairs a parameterless loader with an overload that does the parsing from any given reader. The
 * loader pulls the asset from Resources, wraps its text in a CachedCsvReader, parses it, then
 * disposes the reader and unloads the asset. Several parsers assign fields in a different order
 * from the columns they read, so the column index on each line, not the line's position, defines
 * the expected file layout.
 */
using Game.MasterEntities;
using System.Collections;
using UnityEngine;
using Csv;
using System.IO;

namespace Game.Util.CSVFileProcessors {
	public class HunterCsvProcessor {
		public HunterCsvProcessor(){}
		
		public static Hashtable GetHunterQuestClearRewardHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/m_hunter_quest_clear_reward");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetHunterQuestClearRewardHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetHunterQuestClearRewardHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MHunterQuestClearReward entity = new MHunterQuestClearReward();
				// Fields are read by column index, not in file order: column 2 is the reward type,
				// 3 the reward id, 4 the quantity, and 5 to 7 the level, message and title. A
				// record starting 9,40,1,7,3 gives ID 9, quest 40, type 1, reward id 7 and
				// quantity 3.
				entity.ID = int.Parse(csv[0]);
				entity.m_hunter_quest_id = CommonCsvProcessor.IntegerValueOfString(csv[1]);
				entity.reward_id = CommonCsvProcessor.IntegerValueOfString(csv[3]);
				entity.reward_level = csv[5];
				entity.reward_message = csv[6];
				entity.reward_quantity = CommonCsvProcessor.IntegerValueOfString(csv[4]);
				entity.reward_title = csv[7];
				entity.reward_type = CommonCsvProcessor.IntegerValueOfString(csv[2]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetHunterQuestGroupHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/m_hunter_quest_group");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetHunterQuestGroupHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetHunterQuestGroupHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MHunterQuestGroup entity = new MHunterQuestGroup();
				// Column layout: 1 order, 2 enable flag, 3 name, 4 description, 5 and 6 start and
				// end, 7 field image, 8 and 9 the two BGM names; the dates stay as raw strings and
				// are not parsed here.
				entity.ID = int.Parse(csv[0]);
				entity.bgm_resource_name = csv[8];
				entity.boss_bgm_resource_name = csv[9];
				entity.description = csv[4];
				entity.end_at = csv[6];
				entity.field_image_name = csv[7];
				entity.is_enable = CommonCsvProcessor.IntegerValueOfString(csv[2]);
				entity.name = csv[3];
				entity.quest_group_order = CommonCsvProcessor.IntegerValueOfString(csv[1]);
				entity.start_at = csv[5];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetHunterQuestHuntMonsterHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/m_hunter_quest_hunt_monster");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetHunterQuestHuntMonsterHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetHunterQuestHuntMonsterHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MHunterQuestHuntMonster entity = new MHunterQuestHuntMonster();
				entity.ID = int.Parse(csv[0]);
				entity.m_hunter_quest_id = CommonCsvProcessor.IntegerValueOfString(csv[1]);
				entity.m_monster_id = CommonCsvProcessor.IntegerValueOfString(csv[2]);
				entity.required_hunt_num = CommonCsvProcessor.IntegerValueOfString(csv[3]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetHunterQuestSpecialWeaponHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/m_hunter_quest_special_weapon");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetHunterQuestSpecialWeaponHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetHunterQuestSpecialWeaponHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MHunterQuestSpecialWeapon entity = new MHunterQuestSpecialWeapon();
				entity.ID = int.Parse(csv[0]);
				entity.m_hunter_quest_id = CommonCsvProcessor.IntegerValueOfString(csv[1]);
				// Column 2 holds the weapon-generate group and column 3 the monster, the reverse
				// of the field order below; special_attack_rate is read through
				// CommonCsvProcessor.FloatValueOfString.
				entity.m_monster_id = CommonCsvProcessor.IntegerValueOfString(csv[3]);
				entity.m_weapon_generate_group_id = CommonCsvProcessor.IntegerValueOfString(csv[2]);
				entity.special_attack_rate = CommonCsvProcessor.FloatValueOfString(csv[4]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetHunterQuestPlaceImageDispAddHb(){
			// The asset name spells out disp_address, while the methods use the shorter DispAdd.
			UnityEngine.Object data = Resources.Load("masterCsv/m_hunter_quest_place_image_disp_address");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetHunterQuestPlaceImageDispAddHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetHunterQuestPlaceImageDispAddHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MHunterQuestPlaceImageDispAddress entity = new MHunterQuestPlaceImageDispAddress();
				entity.ID = int.Parse(csv[0]);
				// x_rate and y_rate are kept as the floats the helper returns; this parser does
				// not check their range.
				entity.x_rate = CommonCsvProcessor.FloatValueOfString(csv[1]);
				entity.y_rate = CommonCsvProcessor.FloatValueOfString(csv[2]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
	}
}
