/*
 * Turns character-related master CSV text into Hashtables for callers to keep as lookup tables.
 * Most tables come in pairs: a no-argument loader reads a fixed Resources path, wraps the text in
 * a Csv.CachedCsvReader, passes it to the overload that walks the records, then disposes the
 * reader and unloads the asset. The parsers from GetMCharacterAwakeCommon through
 * GetMCharacterAwakeAuraHb have no loader and take their reader from the caller. Key types differ
 * between tables: some use the boxed int ID, others a string built from one or two columns, so a
 * lookup has to use the same form. NPC characters load in two steps: GetNpcCharcterArrayHb keeps
 * raw string rows, and AddRecordToNpcCharacterHb parses one row and moves it into npcCharacterHb.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Game.MasterEntities;
using Game.Api.Model.Awake;

namespace Game.Util.CSVFileProcessors
{
	/// <summary>
	/// キャラクターマスターCSV内容取得用クラス
	/// </summary>
	public class CharacterCSVProcessor
	{		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharacterCSVProcessor ()
		{			
		}
		
		/// <summary>
		/// npcずかんキャラ内容取得
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetNpcCharcterArrayHb()
		{
			// If no asset exists at this Resources path, Resources.Load returns null and the
			// ToString call on the next line throws a NullReferenceException; otherwise the
			// asset's ToString supplies the CSV text.
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_npc_character");
			string strTargetCsv = targetCsvInfo.ToString();
			// The text is wrapped in a StringReader so that the reader-based overload can do the
			// parsing, the same overload a caller with its own reader would use.
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetNpcCharcterArrayHb(targetCsv);
			// The reader is disposed and the asset unloaded only after the table is built, since
			// the table keeps parsed values rather than the asset; if parsing throws, the
			// exception leaves before either call runs.
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// npcずかんキャラ内容取得
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetNpcCharcterArrayHb(Csv.CachedCsvReader csv)
		{	
			// Keys are boxed ints from column 0 and values are whole rows as string arrays, left
			// unparsed; AddRecordToNpcCharacterHb later looks a row up with an int, so the key
			// must stay an int.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				String[] mNpcCharacter = csv.getCurrentRecord();
				// A blank or non-numeric ID makes int.Parse throw FormatException, and a repeated
				// ID makes Hashtable.Add throw ArgumentException, which stops the whole load.
				int key = int.Parse(csv[0]);
				HashTable.Add(key, mNpcCharacter);
			}
			return HashTable;
		}
		
		
		/// <summary>
		/// キャラクター覚醒基礎技術情報取得
		/// </summary>
	 	public static void GetMCharacterAwakeCommon(Csv.CachedCsvReader csv)
		{
			// Each record replaces GlobalData.MasterData.mCharacterAwakeCommon with a fresh
			// object, so only the last row's values survive; a file with no records leaves the
			// earlier value in place.
			while (csv.ReadNextRecord()) {
				Game.GlobalData.MasterData.mCharacterAwakeCommon = new MCharacterAwakeCommon();
				GlobalData.MasterData.mCharacterAwakeCommon.ID = int.Parse(csv[0]);
				GlobalData.MasterData.mCharacterAwakeCommon.max_awaked_num = int.Parse(csv[1]);
				GlobalData.MasterData.mCharacterAwakeCommon.max_rarity_num = int.Parse(csv[2]);
			}
		}
		
		
		/// <summary>
		/// キャラクター覚醒必要費用情報取得
		/// </summary>
		/// <returns>HashTable</returns>
 		public static System.Collections.Hashtable GetMCharacterAwakeCostHb(Csv.CachedCsvReader csv)
		{
			// Maps a "rarity_num_awaked_num" string to the price; the row ID in column 0 is parsed
			// but not kept.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MCharacterAwakeCost mCharacterAwakeCost = new MCharacterAwakeCost();
				mCharacterAwakeCost.ID = int.Parse(csv[0]);
				mCharacterAwakeCost.rarity_num = int.Parse(csv[1]);
				mCharacterAwakeCost.awaked_num = int.Parse(csv[2]);
				mCharacterAwakeCost.price = int.Parse(csv[3]);
				// The int is concatenated with "_" into a string key: rarity_num 4 and awaked_num
				// 2 give "4_2", mapped to the boxed int price. A second row with the same pair
				// makes Add throw.
				HashTable.Add(mCharacterAwakeCost.rarity_num + "_" + mCharacterAwakeCost.awaked_num, mCharacterAwakeCost.price);
			}		
			return HashTable;
		}	
		
		
		#region mCharacterAwakeLeaderSkill
		/// <summary>
		/// キャラクター覚醒リーダースキル条件情報取得
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetMCharacterAwakeLeaderSkillHb(Csv.CachedCsvReader csv)
		{
			// Maps "m_character_kind_id_required_awaked_num" to the leader skill ID; the row ID is
			// parsed and then dropped.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MCharacterAwakeLeaderSkill mCharacterAwakeLeaderSkill = new MCharacterAwakeLeaderSkill();
				mCharacterAwakeLeaderSkill.ID = int.Parse(csv[0]);
				mCharacterAwakeLeaderSkill.m_character_kind_id = int.Parse(csv[1]);
				mCharacterAwakeLeaderSkill.required_awaked_num = int.Parse(csv[2]);
				mCharacterAwakeLeaderSkill.m_leader_skill_id = int.Parse(csv[3]);
				// For example, kind 1001 with required_awaked_num 3 gives the key "1001_3", whose
				// value is the m_leader_skill_id from column 3.
				HashTable.Add(mCharacterAwakeLeaderSkill.m_character_kind_id +"_" + mCharacterAwakeLeaderSkill.required_awaked_num, mCharacterAwakeLeaderSkill.m_leader_skill_id);
			}
			return HashTable;
		}
		#endregion
		
		
		#region mCharacterAwakeReceipt
		/// <summary>
		/// キャラクター覚醒素材情報取得
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetMCharacterAwakeReceiptHb(Csv.CachedCsvReader csv)
		{
			// Groups receipts by character kind: the key is the kind ID as a string and the value
			// is a List of MCharacterAwakeReceipt in file order.
			System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MCharacterAwakeReceipt MCharacterAwakeReceipt = new MCharacterAwakeReceipt();
				MCharacterAwakeReceipt.ID = int.Parse(csv[0]);
				MCharacterAwakeReceipt.m_character_kind_id = int.Parse(csv[1]);
				MCharacterAwakeReceipt.m_after_character_kind_id = int.Parse(csv[2]);
				string startAt = csv[3];
				// A blank start or end column leaves that field at its default; any other text
				// goes to DateTime.Parse, which throws if it cannot read it.
				if (startAt != string.Empty) {
					MCharacterAwakeReceipt.start_at = DateTime.Parse(startAt);
				}
				string endAt = csv[4];
				if (endAt != string.Empty) {
					MCharacterAwakeReceipt.end_at = DateTime.Parse(endAt);
				}
				
				// The as-cast gives null when the kind has no entry yet, which creates and stores
				// a new list; a later row for the same kind appends to the list already stored,
				// because the table holds the list reference.
				System.Collections.Generic.List<Api.Model.Awake.MCharacterAwakeReceipt> mCharacterAwakeReceiptList = hashTable[MCharacterAwakeReceipt.m_character_kind_id.ToString()] as System.Collections.Generic.List<MCharacterAwakeReceipt>;
				if (mCharacterAwakeReceiptList == null) {
					mCharacterAwakeReceiptList = new System.Collections.Generic.List<Game.Api.Model.Awake.MCharacterAwakeReceipt>();
					hashTable.Add(MCharacterAwakeReceipt.m_character_kind_id.ToString(), mCharacterAwakeReceiptList);
				}
				mCharacterAwakeReceiptList.Add(MCharacterAwakeReceipt);	
				
			}
			return hashTable;
		}
		#endregion
		
		
		#region mCharacterAwakeReceiptBreakDown
		/// <summary>
		/// キャラクター覚醒素材詳細情報取得
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetMCharacterAwakeReceiptBreakDownHb(Csv.CachedCsvReader csv)
		{
			// Groups breakdown rows into Lists keyed by m_character_awake_receipt_id as a string,
			// in file order.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MCharacterAwakeReceiptBreakDown MCharacterAwakeReceiptBreakDown = new MCharacterAwakeReceiptBreakDown();
				MCharacterAwakeReceiptBreakDown.ID = int.Parse(csv[0]);
				MCharacterAwakeReceiptBreakDown.m_character_awake_receipt_id = int.Parse(csv[1]);
				MCharacterAwakeReceiptBreakDown.m_npc_character_id = int.Parse(csv[2]);
				MCharacterAwakeReceiptBreakDown.required_amout = int.Parse(csv[3]);
				
				System.Collections.Generic.List<Api.Model.Awake.MCharacterAwakeReceiptBreakDown> mCharacterAwakeReceiptBreakDownList = 
					HashTable[MCharacterAwakeReceiptBreakDown.m_character_awake_receipt_id.ToString()] as System.Collections.Generic.List<Api.Model.Awake.MCharacterAwakeReceiptBreakDown>;
				
				// The first row for a receipt ID stores a new list, and later rows append to that
				// same stored list.
				if (mCharacterAwakeReceiptBreakDownList == null) {
					mCharacterAwakeReceiptBreakDownList = new System.Collections.Generic.List<Game.Api.Model.Awake.MCharacterAwakeReceiptBreakDown>();
					HashTable.Add(MCharacterAwakeReceiptBreakDown.m_character_awake_receipt_id.ToString(), mCharacterAwakeReceiptBreakDownList);
				}
				mCharacterAwakeReceiptBreakDownList.Add(MCharacterAwakeReceiptBreakDown);	
			}
			return HashTable;
		}
		#endregion
		
		
		#region mLeaderSkill
		/// <summary>
		/// リーダースキル情報取得
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetMLeaderSkillHb(Csv.CachedCsvReader csv)
		{
			// Keyed by the ID as a string, unlike the int-keyed tables below, so a lookup with a
			// boxed int finds nothing.
			System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MLeaderSkill MLeaderSkill = new MLeaderSkill();
				MLeaderSkill.ID = int.Parse(csv[0]);
				MLeaderSkill.name = csv[1];
				MLeaderSkill.description = csv[2];
				hashTable.Add(MLeaderSkill.ID .ToString(), MLeaderSkill);	
			}
			return hashTable;
		}
		#endregion
		
		
		#region mNpcCharacterAwakeSwordSkill
		/// <summary>
		/// キャラクター武器スキルの武器カテゴリレベル情報取得
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetMNpcCharacterAwakeSwordSkillHb(Csv.CachedCsvReader csv)
		{
			// Maps required_awaked_num as a string to max_weapon_category_level; for a row "7,2,5"
			// the key is "2" and the value 5.
			System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MNpcCharacterAwakeSwordSkill npcCharacterAwakeSwordSkill = new MNpcCharacterAwakeSwordSkill();
				npcCharacterAwakeSwordSkill.ID = int.Parse(csv[0]);
				npcCharacterAwakeSwordSkill.required_awaked_num = int.Parse(csv[1]);
				npcCharacterAwakeSwordSkill.max_weapon_category_level = int.Parse(csv[2]);
				// Two rows with the same required_awaked_num make Add throw, since the row ID is
				// not part of the key.
				hashTable.Add(npcCharacterAwakeSwordSkill.required_awaked_num.ToString(), npcCharacterAwakeSwordSkill.max_weapon_category_level);
			}
			return hashTable;
		}
		#endregion
		
		
		#region mSwordSkillNgui
		/// <summary>
		/// 武器カテゴリレベル別カラーコード情報取得
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetMSwordSkillNguiHb(Csv.CachedCsvReader csv)
		{
			// Maps weapon_category_level to ngui_color_code_name; both stay as raw column text.
			System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MSwordSkillNgui swordSkillNgui = new MSwordSkillNgui();
				swordSkillNgui.ID = int.Parse(csv[0]);
				swordSkillNgui.weapon_category_level = csv[1];
				swordSkillNgui.ngui_color_code_name = csv[2];
				// weapon_category_level is already the column string, so ToString leaves it
				// unchanged and the key is the text exactly as written in the file.
				hashTable.Add(swordSkillNgui.weapon_category_level.ToString(), swordSkillNgui.ngui_color_code_name);
			}
			return hashTable;
		}
		#endregion
		
		
		#region mLeaderSkillTarget
		/// <summary>
		/// リーダースキルの対象条件
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetMLeaderSkillTargetHb(Csv.CachedCsvReader csv)
		{
			// Groups targets into Lists keyed by mLeaderSkillID as a string.
			System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MLeaderSkillTarget mLeaderSkillTarget = new MLeaderSkillTarget();
				mLeaderSkillTarget.ID = int.Parse(csv[0]);
				mLeaderSkillTarget.mLeaderSkillID = int.Parse(csv[1]);
				mLeaderSkillTarget.targetType = int.Parse(csv[2]);
				mLeaderSkillTarget.targetValue = int.Parse(csv[3]);
				
				System.Collections.Generic.List<Api.Model.Awake.MLeaderSkillTarget> mLeaderSkillTargetList;
				if (hashTable != null) {
					mLeaderSkillTargetList = hashTable[mLeaderSkillTarget.mLeaderSkillID.ToString()] as System.Collections.Generic.List<Api.Model.Awake.MLeaderSkillTarget>;
					if (mLeaderSkillTargetList == null) {
						mLeaderSkillTargetList = new System.Collections.Generic.List<Api.Model.Awake.MLeaderSkillTarget>();
					} else {
						// An existing list is taken out here and the same list is added back below
						// once the new target is appended, so the Add there never meets an
						// existing key.
						hashTable.Remove(mLeaderSkillTarget.mLeaderSkillID.ToString());
					}
				} else {
					mLeaderSkillTargetList = new System.Collections.Generic.List<Api.Model.Awake.MLeaderSkillTarget>();
				}
				
				mLeaderSkillTargetList.Add(mLeaderSkillTarget);
				// With rows for skill 50 of targetType 1 and then 2, key "50" ends up holding a
				// two-item list in file order.
				hashTable.Add(mLeaderSkillTarget.mLeaderSkillID.ToString(), mLeaderSkillTargetList);
			}
			return hashTable;
		}
		#endregion
		
		
		#region mCharacterAwakeAura
		/// <summary>
		/// キャラ覚醒上限数によるキャラオーラエフェクト情報
		/// </summary>
		/// <returns>HashTable</returns>
		public static System.Collections.Hashtable GetMCharacterAwakeAuraHb(Csv.CachedCsvReader csv)
		{
			// Maps awaked_num as a string to the aura resource name; a repeated awaked_num makes
			// Add throw.
			System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MCharacterAwakeAura mCharacterAwakeAura = new MCharacterAwakeAura();
				mCharacterAwakeAura.ID = int.Parse(csv[0]);
				mCharacterAwakeAura.awaked_num = int.Parse(csv[1]);
				mCharacterAwakeAura.resource_name = csv[2];
				hashTable.Add(mCharacterAwakeAura.awaked_num.ToString(), mCharacterAwakeAura.resource_name);
			}
			return hashTable;
		}
		#endregion
		
		
		/// <summary>
		/// NPCキャラクタ情報追加（未所持キャラクタを入手した際のper NPC追加）・とりあえずずかん画面で通常未所持キャラのみ、あとあと他でPERNPC追加した場合にメモリアップ
		/// </summary>
		/// <param name="m_npc_character_id">NPCキャラクタID</param>
		public static void AddRecordToNpcCharacterHb(int m_npc_character_id)
		{
			// Does nothing when the raw table is not loaded or has no row for the ID; because the
			// row is removed after a successful move, a second call for the same ID is also a
			// no-op.
			if (GlobalData.MasterData.npcCharcterArrayHb != null) {
				string[] TempMNpcCharacter = GlobalData.MasterData.npcCharcterArrayHb[m_npc_character_id] as string[];
				//csv内container情報形成
				if (TempMNpcCharacter != null) {
					// Raw column layout: 0 ID, 1 kind, 2 exp pattern, 3 growth type, 4 weapon
					// category, 5 elemental, 6 and 7 hp min/max, 8 to 15 min/max pairs for str,
					// vit, int and men, 16 to 18 skill IDs, 19 and 20 messages, 21 cost, 22 type,
					// 23 sound.
					MNpcCharacter Temp = new MNpcCharacter();
					Temp.ID= int.Parse(TempMNpcCharacter[0]);
					Temp.m_character_kind_id= int.Parse(TempMNpcCharacter[1]);
					Temp.m_exp_pattern_id= int.Parse(TempMNpcCharacter[2]);
					Temp.hp_min= int.Parse(TempMNpcCharacter[6]);
					Temp.hp_max= int.Parse(TempMNpcCharacter[7]);
					Temp.growth_type_id= int.Parse(TempMNpcCharacter[3]);
					Temp.m_weapon_category_id= int.Parse(TempMNpcCharacter[4]);
					Temp.m_elemental_id= int.Parse(TempMNpcCharacter[5]);
					Temp.str_min= int.Parse(TempMNpcCharacter[8]);
					Temp.str_max= int.Parse(TempMNpcCharacter[9]);
					Temp.vit_min= int.Parse(TempMNpcCharacter[10]);
					Temp.vit_max= int.Parse(TempMNpcCharacter[11]);
					Temp.int_min= int.Parse(TempMNpcCharacter[12]);
					Temp.int_max= int.Parse(TempMNpcCharacter[13]);
					Temp.men_min= int.Parse(TempMNpcCharacter[14]);
					Temp.men_max= int.Parse(TempMNpcCharacter[15]);
					// The three unit skill columns go through IntegerValueOfString, so a blank
					// column gives 0; the other numeric columns use int.Parse and throw on a
					// blank.
					Temp.m_unit_skill_1_id= CommonCsvProcessor.IntegerValueOfString(TempMNpcCharacter[16]);
					Temp.m_unit_skill_2_id= CommonCsvProcessor.IntegerValueOfString(TempMNpcCharacter[17]);
					Temp.m_unit_skill_3_id= CommonCsvProcessor.IntegerValueOfString(TempMNpcCharacter[18]);
					Temp.character_join_message= TempMNpcCharacter[19];
					Temp.character_message= TempMNpcCharacter[20];
					Temp.cost= int.Parse(TempMNpcCharacter[21]);
					Temp.m_npc_character_type_id= int.Parse(TempMNpcCharacter[22]);
					Temp.m_sound_id= int.Parse(TempMNpcCharacter[23]);		
					// Add runs before Remove, so if npcCharacterHb already holds this ID and Add
					// throws, the raw row stays in npcCharcterArrayHb.
					GlobalData.MasterData.npcCharacterHb.Add(Temp.ID,Temp);
					GlobalData.MasterData.npcCharcterArrayHb.Remove(Temp.ID);
				}
			}
		}
		
		/// <summary>
		/// 全キャラクター情報取得
		/// </summary>
		/// <returns>CharacterKindHashtable</returns>
		public static System.Collections.Hashtable GetCharacterKindHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_character_kind");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetCharacterKindHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// 全キャラクター情報取得
		/// </summary>
		/// <returns>CharacterKindHashtable</returns>
		public static System.Collections.Hashtable GetCharacterKindHb(Csv.CachedCsvReader csv)
		{
			// Each row needs at least 21 columns (0 to 20), keyed by the boxed int ID.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MCharacterKind characterKind = new MCharacterKind();
				characterKind.ID = int.Parse(csv[0]);
				characterKind.name = csv[1];
				characterKind.name_english = csv[2];
				characterKind.sex_type = int.Parse(csv[3]);
				characterKind.description = csv[4];
				characterKind.m_rarity_id = int.Parse(csv[5]);
				characterKind.avatar_resource_name = csv[6];
				characterKind.weapon_avatar_resource_name = csv[7];
				characterKind.motion_resource_name = csv[8];
				characterKind.attack_effect_resource_name = csv[9];
				// Column 18 is read out of order: columns 9 to 17 are the attack, sword skill,
				// name and voice fields in sequence, then 18 is the attack-side effect, 19 the
				// attack distance type and 20 the gacha voice.
				characterKind.attackside_effect_resource_name = csv[18];
				characterKind.attack_sound_resource_name = csv[10];
				characterKind.sword_skill_effect_resource_name = csv[11];
				characterKind.sword_skill_sound_resource_name = csv[12];
				characterKind.head_name = csv[13];
				characterKind.long_name = csv[14];
				characterKind.character_voice_resource_name = csv[15];
				characterKind.sword_skill_voice_resource_name = csv[16];
				characterKind.character_voice_comment_numbers = csv[17];
				characterKind.attack_distance_type = int.Parse(csv[19]);
				characterKind.gacha_voice_resource_name = csv[20];
				HashTable.Add(characterKind.ID, characterKind);
			}
			return HashTable;
		}
		
		/// <summary>
		/// キャラクター種別情報取得
		/// </summary>
		/// <returns>CharacterTypeHashtable</returns>
		public static System.Collections.Hashtable GetCharacterTypeHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_npc_character_type");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetCharacterTypeHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// キャラクター種別情報取得
		/// </summary>
		/// <returns>CharacterTypeHashtable</returns>
		public static System.Collections.Hashtable GetCharacterTypeHb(Csv.CachedCsvReader csv)
		{
			// Keyed by the boxed int ID, with name and description kept as raw text.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MNpCharacterType characterType = new MNpCharacterType();
				characterType.ID = int.Parse(csv[0]);
				characterType.name = csv[1];
				characterType.description = csv[2];
				HashTable.Add(characterType.ID, characterType);
			}
			return HashTable;
		}
		
		/// <summary>
		/// NPC武器スキル熟練度情報取得
		/// </summary>
		/// <returns>NpcSwordSkillProficiencyHashtable</returns>
		public static System.Collections.Hashtable GetNpcSwordSkillProficiencyHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_npc_sword_skill_proficiency");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetNpcSwordSkillProficiencyHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// NPC武器スキル熟練度情報取得
		/// </summary>
		/// <returns>NpcSwordSkillProficiencyHashtable</returns>
		public static System.Collections.Hashtable GetNpcSwordSkillProficiencyHb(Csv.CachedCsvReader csv)
		{	
			// Keyed by the row's own ID, so finding an entry by weapon category and level means
			// going through the values.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MNpcSwordSkillProficiency npcSwordSkillProficiency = new MNpcSwordSkillProficiency();
				npcSwordSkillProficiency.ID = int.Parse(csv[0]);
				npcSwordSkillProficiency.m_weapon_category_id = int.Parse(csv[1]);
				npcSwordSkillProficiency.weapon_category_level = int.Parse(csv[2]);
				npcSwordSkillProficiency.proficiency = int.Parse(csv[3]);
				// The sword skill column goes through EquipmentCsvProcessor.IntegerValueOfString,
				// while the columns before it use int.Parse.
				npcSwordSkillProficiency.m_sword_skill_id = EquipmentCsvProcessor.IntegerValueOfString(csv[4]);
				HashTable.Add(npcSwordSkillProficiency.ID, npcSwordSkillProficiency);
			}
			return HashTable;
		}

		/// <summary>
		/// NPC固有武器スキル熟練度情報取得
		/// </summary>
		/// <returns>NpcUniqueSwordSkillProficiencyHashtable</returns>
		public static System.Collections.Hashtable GetNpcUniqueSwordSkillProficiencyHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_npc_unique_sword_skill_proficiency");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetNpcUniqueSwordSkillProficiencyHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// NPC固有武器スキル熟練度情報取得
		/// </summary>
		/// <returns>NpcUniqueSwordSkillProficiencyHashtable</returns>
		public static System.Collections.Hashtable GetNpcUniqueSwordSkillProficiencyHb(Csv.CachedCsvReader csv)
		{	
			// Keyed by the row ID, not by m_npc_character_id, so a character's entries have to be
			// found by going through the values.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MNpcUniqueSwordSkillProficiency npcUniqueSwordSkillProficiency = new MNpcUniqueSwordSkillProficiency();
				npcUniqueSwordSkillProficiency.ID = int.Parse(csv[0]);
				npcUniqueSwordSkillProficiency.m_npc_character_id = int.Parse(csv[1]);
				npcUniqueSwordSkillProficiency.weapon_category_level = int.Parse(csv[2]);
				npcUniqueSwordSkillProficiency.m_sword_skill_id = EquipmentCsvProcessor.IntegerValueOfString(csv[3]);
				HashTable.Add(npcUniqueSwordSkillProficiency.ID, npcUniqueSwordSkillProficiency);
			}
			return HashTable;
		}
		
		/// <summary>
		/// NPCキャラクターレア情報取得
		/// </summary>
		/// <returns>NpcCharacterRarityHashtable</returns>
		public static System.Collections.Hashtable GetNpcCharacterRarityHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_npc_character_rarity");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetNpcCharacterRarityHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// NPCキャラクターレア情報取得
		/// </summary>
		/// <returns>NpcCharacterRarityHashtable</returns>
		public static System.Collections.Hashtable GetNpcCharacterRarityHb(Csv.CachedCsvReader csv)
		{	
			// Each row needs twelve columns (0 to 11): names and int amounts, with three double
			// rates at columns 7, 9 and 10.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MNpcCharacterRarity npcCharacterRarity = new MNpcCharacterRarity();
				npcCharacterRarity.ID = int.Parse(csv[0]);
				npcCharacterRarity.name = csv[1];
				npcCharacterRarity.max_level = int.Parse(csv[2]);
				npcCharacterRarity.sell_price = int.Parse(csv[3]);
				npcCharacterRarity.base_training_cost = int.Parse(csv[4]);
				npcCharacterRarity.training_acquired_exp = int.Parse(csv[5]);
				npcCharacterRarity.rarity_num = int.Parse(csv[6]);
				// double.Parse uses the invariant culture, so a decimal point written in the file
				// reads the same under cultures that use a comma.
				npcCharacterRarity.sword_skill_power_rate = double.Parse(csv[7], CultureInfo.InvariantCulture);
				npcCharacterRarity.base_unlimited_training_cost = int.Parse(csv[8]);
				// The two success rates are parsed with the invariant culture as well, so a
				// decimal point in the file reads the same under any device culture.
				npcCharacterRarity.unlimited_training_base_success_rate = double.Parse(csv[9], CultureInfo.InvariantCulture);
				npcCharacterRarity.unlimited_training_partner_success_rate = double.Parse(csv[10], CultureInfo.InvariantCulture);
				npcCharacterRarity.medal_num = int.Parse(csv[11]);
				HashTable.Add(npcCharacterRarity.ID, npcCharacterRarity);
			}
			return HashTable;
		}
		
		/// <summary>
		/// NPC経験値パターン情報取得
		/// </summary>
		/// <returns>NpcCharacterRequiredExpHashtable</returns>
		public static System.Collections.Hashtable GetNpcCharacterRequiredExpHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_npc_character_required_experience");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetNpcCharacterRequiredExpHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// NPC経験値パターン情報取得
		/// </summary>
		/// <returns>NpcCharacterRequiredExpHashtable</returns>
		public static System.Collections.Hashtable GetNpcCharacterRequiredExpHb(Csv.CachedCsvReader csv)
		{	
			// Keyed by row ID, not by pattern and level; a lookup for a given m_exp_pattern_id and
			// character_level has to go through the values.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();			
			while (csv.ReadNextRecord()) {
				MNpcCharacterRequiredExp npcCharacterRequiredExp = new MNpcCharacterRequiredExp();
				npcCharacterRequiredExp.ID = int.Parse(csv[0]);
				npcCharacterRequiredExp.m_exp_pattern_id = int.Parse(csv[1]);
				npcCharacterRequiredExp.character_level = int.Parse(csv[2]);
				npcCharacterRequiredExp.required_exp = int.Parse(csv[3]);
				HashTable.Add(npcCharacterRequiredExp.ID, npcCharacterRequiredExp);
			}			
			return HashTable;			
		}
		
		/// <summary>
		/// 主人公キャラ武器スキル熟練度m_hero_sword_skill_proficiency情報取得
		/// </summary>
		/// <returns>MHeroSwordSkillProficiencyHashtable</returns>
		public static System.Collections.Hashtable GetHeroSwordSkillProficiencyHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_hero_sword_skill_proficiency");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetHeroSwordSkillProficiencyHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// 主人公キャラ武器スキル熟練度m_hero_sword_skill_proficiency情報取得
		/// </summary>
		/// <returns>MHeroSwordSkillProficiencyHashtable</returns>
		public static System.Collections.Hashtable GetHeroSwordSkillProficiencyHb(Csv.CachedCsvReader csv)
		{	
			// Same column layout as the NPC proficiency table, keyed by the boxed int ID.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MHeroSwordSkillProficiency mHeroSwordSkillProficiency = new MHeroSwordSkillProficiency();
				mHeroSwordSkillProficiency.ID = int.Parse(csv[0]);
				mHeroSwordSkillProficiency.m_weapon_category_id = int.Parse(csv[1]);
				mHeroSwordSkillProficiency.weapon_category_level = int.Parse(csv[2]);
				mHeroSwordSkillProficiency.proficiency = int.Parse(csv[3]);
				mHeroSwordSkillProficiency.m_sword_skill_id = EquipmentCsvProcessor.IntegerValueOfString(csv[4]);
				HashTable.Add(mHeroSwordSkillProficiency.ID, mHeroSwordSkillProficiency);
			}
			return HashTable;
		}
		
		/// <summary>
		/// 主人公キャラアバター情報取得
		/// </summary>
		/// <returns>MHeroAvatarType</returns>
		public static System.Collections.Hashtable GetHeroAvatarTypeHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_hero_avatar_type");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetHeroAvatarTypeHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// 主人公キャラアバター情報取得
		/// </summary>
		/// <returns>MHeroAvatarType</returns>
		public static System.Collections.Hashtable GetHeroAvatarTypeHb(Csv.CachedCsvReader csv)
		{	
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				// Rows whose first column is empty are skipped before any parsing, so blank lines
				// in this file do not throw.
				if(csv[0] == string.Empty || csv[0] == null)
					continue;
				MHeroAvatarType mHeroAvatarType = new MHeroAvatarType();
				mHeroAvatarType.ID = int.Parse(csv[0]);
				mHeroAvatarType.name = csv[1];
				// Columns 2 to 13 fill weapon_category_1 to weapon_category_12 in order, and each
				// must be a number.
				mHeroAvatarType.weapon_category_1 = int.Parse(csv[2]);
				mHeroAvatarType.weapon_category_2 = int.Parse(csv[3]);
				mHeroAvatarType.weapon_category_3 = int.Parse(csv[4]);
				mHeroAvatarType.weapon_category_4 = int.Parse(csv[5]);
				mHeroAvatarType.weapon_category_5 = int.Parse(csv[6]);
				mHeroAvatarType.weapon_category_6 = int.Parse(csv[7]);
				mHeroAvatarType.weapon_category_7 = int.Parse(csv[8]);
				mHeroAvatarType.weapon_category_8 = int.Parse(csv[9]);
				mHeroAvatarType.weapon_category_9 = int.Parse(csv[10]);
				mHeroAvatarType.weapon_category_10 = int.Parse(csv[11]);
				mHeroAvatarType.weapon_category_11 = int.Parse(csv[12]);
				mHeroAvatarType.weapon_category_12 = int.Parse(csv[13]);
				HashTable.Add(mHeroAvatarType.ID, mHeroAvatarType);
			}
			return HashTable;		
		}
		
		/// <summary>
		/// 主人公キャラ武器アバター情報取得
		/// </summary>
		/// <returns>MHeroWeaponAvatar</returns>
		public static System.Collections.Hashtable GetHeroWeaponAvatarHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_hero_weapon_avatar");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetHeroWeaponAvatarHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// 主人公キャラ武器アバター情報取得
		/// </summary>
		/// <returns>MHeroWeaponAvatar</returns>
		public static System.Collections.Hashtable GetHeroWeaponAvatarHb(Csv.CachedCsvReader csv)
		{	
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MHeroWeaponAvatar mHeroWeaponAvatar = new MHeroWeaponAvatar();
				mHeroWeaponAvatar.ID = int.Parse(csv[0]);
				mHeroWeaponAvatar.description = csv[1];
				mHeroWeaponAvatar.weapon_avatar_resource_name = csv[2];
				mHeroWeaponAvatar.motion_resource_name = csv[3];
				mHeroWeaponAvatar.attack_effect_resource_name = csv[4];
				// Column 8 is read out of order: columns 2 to 7 are resource names in sequence,
				// then 8 is the attack-side effect and 9 the attack distance type.
				mHeroWeaponAvatar.attackside_effect_resource_name = csv[8];
				mHeroWeaponAvatar.attack_sound_resource_name = csv[5];
				mHeroWeaponAvatar.sword_skill_effect_resource_name = csv[6];
				mHeroWeaponAvatar.sword_skill_sound_resource_name = csv[7];
				mHeroWeaponAvatar.attack_distance_type = int.Parse(csv[9]);
				HashTable.Add(mHeroWeaponAvatar.ID, mHeroWeaponAvatar);
			}
			return HashTable;		
		}
		
		/// <summary>
		/// 主人公キャラ成長タイプ別経験値パターン情報取得
		/// </summary>
		/// <returns>MHerogrowthPatternExperience</returns>
		public static System.Collections.Hashtable GetHeroGrowthPatternExperienceHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_hero_growth_pattern_experience");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetHeroGrowthPatternExperienceHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// 主人公キャラ成長タイプ別経験値パターン情報取得
		/// </summary>
		/// <returns>MHerogrowthPatternExperience</returns>
		public static System.Collections.Hashtable GetHeroGrowthPatternExperienceHb(Csv.CachedCsvReader csv)
		{	
			// The key is hero_level, not the row ID or m_hero_growth_pattern_id.
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MHerogrowthPatternExperience mHerogrowthPatternExperience = new MHerogrowthPatternExperience();	
				mHerogrowthPatternExperience.ID = int.Parse(csv[0]);
				mHerogrowthPatternExperience.m_hero_growth_pattern_id = int.Parse(csv[1]);
				mHerogrowthPatternExperience.hero_level = int.Parse(csv[2]);
				mHerogrowthPatternExperience.required_exp = int.Parse(csv[3]);
				mHerogrowthPatternExperience.hp = int.Parse(csv[4]);
				mHerogrowthPatternExperience.str = int.Parse(csv[5]);
				mHerogrowthPatternExperience.vit = int.Parse(csv[6]);
				mHerogrowthPatternExperience.intl = int.Parse(csv[7]);
				mHerogrowthPatternExperience.men = int.Parse(csv[8]);
				// This uses the invariant culture, like the rarity rates.
				mHerogrowthPatternExperience.sword_skill_power_rate = double.Parse(csv[9], CultureInfo.InvariantCulture);	
				mHerogrowthPatternExperience.cost = int.Parse(csv[10]);
				mHerogrowthPatternExperience.rarity_num = int.Parse(csv[11]);
				// Each hero level may appear only once in the file: a second row with the same
				// level, even under another growth pattern, makes Add throw.
				HashTable.Add(mHerogrowthPatternExperience.hero_level, mHerogrowthPatternExperience);	
			}			
			return HashTable;
		}
		
		/// <summary>
		/// Maps the boxed int ID to an MHeroGrowthPattern holding only the ID and name.
		/// </summary>
		public static System.Collections.Hashtable GetHeroGrowthPatternHb(Csv.CachedCsvReader csv)
		{
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {				
				MHeroGrowthPattern mHeroGrowthPattern = new MHeroGrowthPattern();
				mHeroGrowthPattern.ID = int.Parse(csv[0]);
				mHeroGrowthPattern.name = csv[1];
				HashTable.Add(mHeroGrowthPattern.ID, mHeroGrowthPattern);	
			}
			return HashTable;
		}
		
		/// <summary>
		/// The loader for the pattern table comes after its parser, but follows the same load,
		/// parse, dispose and unload sequence.
		/// </summary>
		public static System.Collections.Hashtable GetHeroGrowthPatternHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/character/m_hero_growth_pattern");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetHeroGrowthPatternHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
	}
}
