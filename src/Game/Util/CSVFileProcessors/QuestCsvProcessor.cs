/*
 * Loads the quest master tables (quests, quest groups, stories, worlds, chapters and chapter
 * groups) from CSV text assets under masterCsv/quest and turns each one into a Hashtable keyed by
 * the row's integer ID from column 0. Each table has a pair of methods. The parameterless one
 * loads the asset, wraps its text in a CachedCsvReader and hands that reader to the overload that
 * takes a reader, then disposes the reader and unloads the asset. The reader overloads walk the
 * records in file order and build one entity per row. Keys are boxed ints, so a lookup must pass
 * an int; a string such as "5" or a long will not find key 5.
 */
using System.Collections;
using Game.MasterEntities;

namespace Game.Util.CSVFileProcessors
{
	/// <summary>
	/// クエスト CSVファイル 処理クラス
	/// </summary>
	public class QuestCsvProcessor {
		/// <summary>
		///  m_quest.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestHb()
		{
			// Resources.Load returns null when no asset exists at the path, and the ToString call
			// on the next line then throws NullReferenceException.
			object loaded = UnityEngine.Resources.Load("masterCsv/quest/m_quest");
			// The loaded object's ToString() supplies the whole CSV text that the reader parses.
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetQuestHb(csv);
			// Disposing and unloading happen only after the overload has consumed every record,
			// because it reads from the reader record by record. The returned entities keep only
			// the strings and ints read from cells, not the reader.
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		}
		
		
		/// <summary>
		///  Quest.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestHb( Csv.CachedCsvReader csv ) {
			// Columns 0, 1 and 4 to 8 go through int.Parse, so a blank or non-numeric cell there
			// throws FormatException and abandons the whole table. Two rows with the same ID make
			// Hashtable.Add throw ArgumentException.
			Hashtable result = new Hashtable();

			// パースしながら、
			while( csv.ReadNextRecord() ) {

				MQuest mquest = new MQuest();
				mquest.ID     = int.Parse(csv[0]);
				mquest.quest_order            = int.Parse(csv[1]);
				mquest.description            = csv[3];
				mquest.name                   = csv[2];
				mquest.m_quest_group_id       = int.Parse(csv[4]);
				mquest.required_stamina       = int.Parse(csv[5]);
				mquest.gained_player_exp      = int.Parse(csv[6]);
				mquest.gained_character_exp   = int.Parse(csv[7]);
				mquest.gained_money           = int.Parse(csv[8]);
				
				// Columns 9, 10, 12 and 13 are optional. A null or empty cell skips the assignment
				// and leaves the field as the new MQuest holds it, while any other text must parse
				// as an int. For example, an empty column 9 leaves m_start_story_id untouched, and
				// "12" sets it to 12.
				var tmpStr = csv[9];  // m_start_story_id
				if (tmpStr != null && ! tmpStr.Equals(string.Empty)) {
					mquest.m_start_story_id = int.Parse(tmpStr);
				}
				
				tmpStr = csv[10];  // m_end_story_id
				if (tmpStr != null && !tmpStr.Equals(string.Empty)) {
					mquest.m_end_story_id = int.Parse(tmpStr);
				}
				
				// Column 11 is stored as raw text, not parsed.
				mquest.m_quest_clear_reward_group_id = csv[11]; // m_quest_clear_rewrd_group_id
				
				tmpStr = csv[12];  // m_quest_key_item_id
				if (tmpStr != null && !tmpStr.Equals(string.Empty)) {
					mquest.m_quest_key_item_id = int.Parse(tmpStr);
				}
				
				tmpStr = csv[13];  // quest_key_item_num
				if (tmpStr != null && !tmpStr.Equals(string.Empty)) {
					mquest.quest_key_item_num = int.Parse(tmpStr);
				}
				
                // 前提クエスト
                mquest.previous_quest_id = CommonCsvProcessor.IntegerValueOfString(csv[14]);

                // 属性
                mquest.m_elemental_id = CommonCsvProcessor.IntegerValueOfString(csv[15]);
                
                // 背景
                mquest.m_quest_battle_background_id = CommonCsvProcessor.IntegerValueOfString(csv[16]);
                
                // クエストカテゴリー
                mquest.quest_category = CommonCsvProcessor.IntegerValueOfString(csv[17]);
                
                // バトル数
                mquest.battle_num = CommonCsvProcessor.IntegerValueOfString(csv[18]);

                result.Add(mquest.ID, mquest);
                
			}

			return result;
		} // End: GetQuestHb
		
		/// <summary>
		///  m_quest_group.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestGroupHb()  {
			
			object loaded = UnityEngine.Resources.Load("masterCsv/quest/m_quest_group");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetQuestGroupHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		}
		
		
		/// <summary>
		///  QuestGroup.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestGroupHb( Csv.CachedCsvReader csv ) {
			
			// Columns 0, 1 and 4 must hold integers. Column 5 goes through
			// CommonCsvProcessor.IntegerValueOfString, as quest columns 14 to 18 do, so how a
			// blank cell there is handled is up to that helper.
			Hashtable result = new Hashtable();
			
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				
				MQuestGroup mQuestGroup = new MQuestGroup();
				
				mQuestGroup.ID              = int.Parse(csv[0]);
				mQuestGroup.quest_group_order        = int.Parse(csv[1]);
				mQuestGroup.name                  = csv[2];
				mQuestGroup.description           = csv[3];
				mQuestGroup.m_quest_chapter_id    = int.Parse(csv[4]);
                // 前提イベントクエスト
                mQuestGroup.previous_quest_group_id        = CommonCsvProcessor.IntegerValueOfString(csv[5]);

				result.Add(mQuestGroup.ID , mQuestGroup);
				
			}
			
			return result;
			
		} // End: GetQuestGroupHb
		
		/// <summary>
		///  m_quest_story.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestStoryHb()  {
			
			object loaded = UnityEngine.Resources.Load("masterCsv/quest/m_quest_story");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetQuestStoryHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			
			return hashtable;
		}
		
		
		/// <summary>
		///  QuestStory.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestStoryHb( Csv.CachedCsvReader csv ) {
			
			// Only three columns are read: the integer ID, then the name and the file name, both
			// kept as raw text.
			Hashtable result = new Hashtable();
			
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				
				MQuestStory mQuestStory = new MQuestStory();
				
				mQuestStory.ID              = int.Parse(csv[0]);
				mQuestStory.name            = csv[1];
				mQuestStory.file_name       = csv[2];
				
				result.Add(mQuestStory.ID , mQuestStory);
				
			}
			
			return result;
			
		} // End: GetQuestStoryHb

		/// <summary>
		///  GetQuestWorldHb を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestWorldHb()  {		
			object loaded = UnityEngine.Resources.Load("masterCsv/quest/m_quest_world");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetQuestWorldHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			return hashtable;
		}
				
		/// <summary>
		///  QuestWorld.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestWorldHb( Csv.CachedCsvReader csv ) {
			// Apart from the integer ID, all five remaining columns are stored as raw strings, so
			// no cell other than column 0 can make parsing fail.
			Hashtable result = new Hashtable();
			
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				
				MQuestWorld mQuestWorld = new MQuestWorld();
				
				mQuestWorld.ID              = int.Parse(csv[0]);
				mQuestWorld.name            = csv[1];
				mQuestWorld.acronym_name    = csv[2];
				mQuestWorld.description     = csv[3];
				mQuestWorld.story_name      = csv[4];
				mQuestWorld.story_description = csv[5];				
				
				result.Add(mQuestWorld.ID , mQuestWorld);
				
			}			
			return result;			
		} // End: GetQuestWorldHb	

		/// <summary>
		///  GetQuestChapterHb を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestChapterHb()  {			
			object loaded = UnityEngine.Resources.Load("masterCsv/quest/m_quest_chapter");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetQuestChapterHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			return hashtable;
		}
				
		/// <summary>
		///  QuestChapter.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestChapterHb( Csv.CachedCsvReader csv ) {			
			// Columns 0, 1, 4 and 5 go through int.Parse and must hold integers. Column 6 goes
			// through the helper, so a blank there does not throw here.
			Hashtable result = new Hashtable();
			
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				
				MQuesChapter mQuestChapter = new MQuesChapter();
				
				mQuestChapter.ID              = int.Parse(csv[0]);
				mQuestChapter.chapter_order   = int.Parse(csv[1]);
				mQuestChapter.name            = csv[2];
				mQuestChapter.description     = csv[3];
				mQuestChapter.m_parent_world_id       = int.Parse(csv[4]);
				mQuestChapter.m_quest_chapter_group_id= int.Parse(csv[5]);
				mQuestChapter.previous_chapter_id     = CommonCsvProcessor.IntegerValueOfString(csv[6]);				
				
				result.Add(mQuestChapter.ID , mQuestChapter);
				
			}			
			return result;			
		} // End: GetQuestChapterHb	
		
		/// <summary>
		///  GetQuestChapterGroupHb を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestChapterGroupHb()  {
			object loaded = UnityEngine.Resources.Load("masterCsv/quest/m_quest_chapter_group");
			string str = loaded.ToString();
			Csv.CachedCsvReader csv = new Csv.CachedCsvReader(new System.IO.StringReader(str), true);
			Hashtable hashtable = GetQuestChapterGroupHb(csv);
			csv.Dispose();
			UnityEngine.Resources.UnloadAsset((UnityEngine.Object)loaded);
			return hashtable;
		}
				
		/// <summary>
		///  QuestChapterGroup.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetQuestChapterGroupHb( Csv.CachedCsvReader csv ) {			
			// Columns 0 and 1 must be integers.
			Hashtable result = new Hashtable();
			
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				
				MQuestChapterGroup mQuestChapterGroup = new MQuestChapterGroup();
				
				mQuestChapterGroup.ID                   = int.Parse(csv[0]);
				mQuestChapterGroup.chapter_group_order  = int.Parse(csv[1]);
				mQuestChapterGroup.name                 = csv[2];
				mQuestChapterGroup.description          = csv[3];
				// Column 4 is never read; the previous chapter group ID comes from column 5.
				mQuestChapterGroup.previous_chapter_group_id     = CommonCsvProcessor.IntegerValueOfString(csv[5]);				
				
				result.Add(mQuestChapterGroup.ID , mQuestChapterGroup);
				
			}			
			return result;			
		} // End: GetQuestChapterGroupHb	
	}
}
