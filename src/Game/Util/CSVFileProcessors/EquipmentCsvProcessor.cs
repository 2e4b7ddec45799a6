/*
 * Loads the equipment master CSV tables from Unity Resources and turns each one into a Hashtable
 * keyed by an integer column, usually column 0. Each parameterless getter follows the same steps.
 * It loads one asset under masterCsv/equipment and reads its ToString text through a
 * CachedCsvReader. It then hands the reader to its same-named overload, which builds the table,
 * and afterwards disposes the reader and unloads the asset. Weapon, armor and accessory rows are
 * kept as raw string arrays, and the AddRecordTo methods later convert one id at a time into a
 * typed object in GlobalData.MasterData, deleting the raw row. The level-up success rate asset can
 * also be grouped by equipment type, or by type and then level.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.MasterEntities;
using Csv;
/*
 装備設定データを取り扱うプロセッサ.
*/
namespace Game.Util.CSVFileProcessors
{
    public class EquipmentCsvProcessor
    {
	    /// <summary>
	    /// Empty, because every method in the class is static and the class keeps no instance
	    /// state.
	    /// </summary>
	    public EquipmentCsvProcessor ()
	    {
	    }

	    //m_weaponのHashtableを取得する
	    public static Hashtable GetWeaponArrayHb ()
	    {
            //アセットロード
            UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_weapon");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
            //読み込んだハッシュテーブルを返す
            Hashtable retHb = GetWeaponArrayHb(csv);
		    // The reader is disposed and the asset unloaded only after GetWeaponArrayHb(csv) has
		    // consumed every record, so the table is complete before its source is released.
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    //m_weaponの読み込み, キーがid, 値が配列であるHashtableを取得する
	    public static Hashtable GetWeaponArrayHb (CachedCsvReader csv)
	    {
		    // Maps each row's column 0 id to the whole row as a string array. The columns are only
		    // interpreted later, by AddRecordToWeaponHb, one id at a time.
		    Hashtable  retHb = new Hashtable();
		    // Loops until ReadNextRecord returns false, so an asset with no data rows gives an
		    // empty table rather than null.
		    while (csv.ReadNextRecord())
		    {
			    string[] attribute = csv.getCurrentRecord();
			    // The id goes through IntegerValueOfString, so a row with an empty first cell is
			    // keyed 0. Hashtable.Add throws ArgumentException on a repeated id, including two
			    // rows that both read as 0.
			    int retId = IntegerValueOfString(csv[0]);
			    retHb.Add(
					    retId, 
					    attribute
					    );
		    }

		    return retHb;
	    }

	    //アドレス局所化に応じてm_weaponに追加したIDに従ってm_weaponのハッシュテーブルにインスタンスを追加する
	    //インスタンスを生成したらハッシュテーブルから削除する
	    public static void AddRecordToWeaponHb (int m_weapon_id)
	    {
		    // Converts a single raw row on demand, with weaponArrayHb as the source and weaponHb
		    // as the destination. If the raw table is null, the call does nothing.
		    if (GlobalData.MasterData.weaponArrayHb != null)
		    {
			    // The Hashtable indexer returns null for a missing key and the as-cast returns
			    // null for a non-array value. An unknown id, or one already converted and removed,
			    // therefore ends the call quietly, and calling twice for one id converts it only
			    // once.
			    string[] infoAry = GlobalData.MasterData.weaponArrayHb[m_weapon_id] as string[];
			    if (infoAry != null)
			    {
				    MWeapon info = new MWeapon();
				    // The id is parsed again from column 0 instead of taken from m_weapon_id. Both
				    // agree because the raw table was keyed by the same IntegerValueOfString parse
				    // of column 0.
				    info.ID = IntegerValueOfString(infoAry[0]);
				    info.m_weapon_generate_group_id = IntegerValueOfString(infoAry[1]);
				    info.m_weapon_quality = IntegerValueOfString(infoAry[2]);
				    //キャラクターのステータスを計算
				    info.str_max = IntegerValueOfString(infoAry[3]);
				    info.vit_max = IntegerValueOfString(infoAry[4]);
				    info.int_max = IntegerValueOfString(infoAry[5]);
				    info.men_max = IntegerValueOfString(infoAry[6]);
				    // float.Parse uses the invariant culture, so a decimal point in the CSV also
				    // parses on a device whose culture uses a comma.
				    info.critical_hit_incidence_rate = float.Parse(infoAry[7], CultureInfo.InvariantCulture);
				    
				    // Unlike AddRecordToArmorHb, this method never creates weaponHb, so that table
				    // must already exist. Add runs before Remove: if weaponHb already holds this
				    // id, Add throws and the raw row stays in weaponArrayHb.
				    GlobalData.MasterData.weaponHb.Add(info.ID, info);
				    GlobalData.MasterData.weaponArrayHb.Remove(info.ID);
			    }
		    }

	    }

	    //m_weapon_rarityのHashtableを取得する
	    public static Hashtable GetWeaponRarityHb ()
	    {
            //アセットロード
            UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_weapon_rarity");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
            //読み込んだハッシュテーブルを返す
            Hashtable retHb = GetWeaponRarityHb(csv);
		    // Same load, parse, dispose and unload sequence as the weapon loader, ending in the
		    // MWeaponRarity parser below.
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    //m_weapon_rarityの読み込み, キーがid, 値がMWeaponRarityであるHashtableを取得する
	    public static Hashtable GetWeaponRarityHb (CachedCsvReader csv)
	    {
		    // Unlike the raw weapon rows, rarity rows are converted to MWeaponRarity objects
		    // immediately, keyed by their id.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponRarity info = new MWeaponRarity();
			    // ID, proficiency, sell_price, weapon_category_training_cost and rarity_num use
			    // int.Parse directly. An empty or non-numeric cell in those columns therefore
			    // throws FormatException instead of becoming 0.
			    info.ID = int.Parse( csv[0] );
			    info.name = csv[1];
			    info.proficiency = int.Parse( csv[2] );
                info.sell_price = int.Parse(csv[3]);
                info.weapon_category_training_cost = int.Parse(csv[4]);
			    // Columns are read out of order: rarity_num comes from column 6, while column 5
			    // holds the optional level cap handled just below.
			    info.rarity_num = int.Parse( csv[6] );
			    String tmpIdStr = csv[5];
			    // An empty column 5 leaves optional_level_max unassigned by this method. For
			    // example, a row whose last two cells are "" and "3" gets rarity_num 3 and no
			    // level cap set here.
			    if (!String.IsNullOrEmpty(tmpIdStr) )
			    {
				    info.optional_level_max = int.Parse( tmpIdStr );
			    }

			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    //m_weapon_generate_groupのHashtableを取得する
	    public static Hashtable GetWeaponGenerateGroupHb ()
	    {
            //アセットロード
            UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_weapon_generate_group");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
            //読み込んだハッシュテーブルを返す
            Hashtable retHb = GetWeaponGenerateGroupHb(csv);
		    // The reader is released only after GetWeaponGenerateGroupHb(csv) has built every
		    // MWeaponGenerateGroup.
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    //m_weapon_generate_groupの読み込み, キーがid, 値がMWeaponGenerateGroupであるHashtableを取得する
	    public static Hashtable GetWeaponGenerateGroupHb (CachedCsvReader csv)
	    {
		    // Each row becomes an MWeaponGenerateGroup keyed by column 0. Every numeric column
		    // goes through IntegerValueOfString, so a blank stat minimum or id reads as 0. Name,
		    // description and image_resource_name are stored as read.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponGenerateGroup info = new MWeaponGenerateGroup();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.name = csv[1];
			    info.m_weapon_category_id = IntegerValueOfString(csv[2]);
			    info.description = csv[3];
			    info.m_weapon_rarity_id = IntegerValueOfString(csv[4]);
			    info.str_min = IntegerValueOfString(csv[5]);
			    info.vit_min = IntegerValueOfString(csv[6]);
			    info.int_min = IntegerValueOfString(csv[7]);
			    info.men_min = IntegerValueOfString(csv[8]);
			    info.equip_type = IntegerValueOfString(csv[9]);
			    info.can_equip_character_level = IntegerValueOfString(csv[10]);
			    info.image_resource_name = csv[11];
			    info.sex_type = IntegerValueOfString(csv[12]);
			    info.m_hero_weapon_avatar_pattern_id = IntegerValueOfString(csv[13]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }
	    /// <summary>
	    /// Has no loading wrapper, so the caller supplies the reader. Columns 0 to 4 map to id,
	    /// generate group id, name, description and effect detail id.
	    /// </summary>
	    public static Hashtable GetWeaponAttachedEffect (CachedCsvReader csv)
	    {
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponAttachedEffect info = new MWeaponAttachedEffect();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.m_weapon_generate_group_id = IntegerValueOfString(csv[1]);
			    info.name = csv[2];
			    info.description = csv[3];
			    info.m_attatched_effect_detail_id = IntegerValueOfString(csv[4]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }
	    /// <summary>
	    /// Same row layout as GetWeaponAttachedEffect and likewise builds MWeaponAttachedEffect
	    /// objects, so each armor row's column 1 lands in m_weapon_generate_group_id.
	    /// </summary>
	    public static Hashtable GetArmorAttachedEffect (CachedCsvReader csv)
	    {
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponAttachedEffect info = new MWeaponAttachedEffect();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.m_weapon_generate_group_id = IntegerValueOfString(csv[1]);
			    info.name = csv[2];
			    info.description = csv[3];
			    info.m_attatched_effect_detail_id = IntegerValueOfString(csv[4]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }
	    /// <summary>
	    /// Same row layout and result type as the two methods above, applied to whatever reader the
	    /// caller passes in.
	    /// </summary>
	    public static Hashtable GetAccessoryAttachedEffect (CachedCsvReader csv)
	    {
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponAttachedEffect info = new MWeaponAttachedEffect();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.m_weapon_generate_group_id = IntegerValueOfString(csv[1]);
			    info.name = csv[2];
			    info.description = csv[3];
			    info.m_attatched_effect_detail_id = IntegerValueOfString(csv[4]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }
	    //m_weapon_generate_bonusのHashtableを取得する
	    public static Hashtable GetWeaponGenerateBonusHb ()
	    {
            //アセットロード
            UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_weapon_generate_bonus");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
            //読み込んだハッシュテーブルを返す
            Hashtable retHb = GetWeaponGenerateBonusHb(csv);
		    // Only the bonus table is loaded here. GetWeaponGenerateBonusRankHb below has no
		    // loading wrapper and takes its reader from the caller.
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }
	    //m_weapon_generate_bonus_rankの読み込み, キーがid, 値がMWeaponGenerateBounusRankであるHashtableを取得する
	    public static Hashtable GetWeaponGenerateBonusRankHb (CachedCsvReader csv)
	    {
		    // Builds MWeaponGenerateBounusRank objects keyed by column 0. Column 2 is the bonus
		    // category and column 5 the image resource name.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponGenerateBounusRank info = new MWeaponGenerateBounusRank();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.name = csv[1];
			    info.bonus_category = IntegerValueOfString(csv[2]);
			    // Both rates use Single.Parse with the invariant culture, so "0.5" reads as 0.5
			    // whatever the device culture is. A blank rate cell throws because there is no
			    // empty check.
			    info.bonus_min_rate = Single.Parse(csv[3], CultureInfo.InvariantCulture);
			    info.bonus_max_rate = Single.Parse(csv[4], CultureInfo.InvariantCulture);
			    info.image_resource_name = csv[5];
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    //m_weapon_generate_bonusの読み込み, キーがid, 値がMWeaponGenerateBounusであるHashtableを取得する
	    public static Hashtable GetWeaponGenerateBonusHb (CachedCsvReader csv)
	    {
		    // Keyed by column 0. Column 4 is parsed here with Single.Parse and the invariant
		    // culture, while the two rate columns 5 and 6 are handed to
		    // CommonCsvProcessor.FloatValueOfString.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponGenerateBounus info = new MWeaponGenerateBounus();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.name = csv[1];
			    info.target_parameter_type = IntegerValueOfString(csv[2]);
			    info.value_type = IntegerValueOfString(csv[3]);
			    info.value_min_interval_rate = Single.Parse(csv[4], CultureInfo.InvariantCulture);
			    info.bonus_min_rate = CommonCsvProcessor.FloatValueOfString(csv[5]);
			    info.bonus_max_rate = CommonCsvProcessor.FloatValueOfString(csv[6]);
			    info.m_elemental_id = IntegerValueOfString(csv[7]);
			    info.m_weapon_quality = IntegerValueOfString(csv[8]);
			    info.display_text = csv[9];
			    info.bonus_category = IntegerValueOfString(csv[10]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    //m_weapon_categoryのHashtableを取得する
	    public static Hashtable GetWeaponCategoryHb ()
	    {
            //アセットロード
            UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_weapon_category");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
            //読み込んだハッシュテーブルを返す
            Hashtable retHb = GetWeaponCategoryHb(csv);
		    // The category table is complete before the reader is disposed and the asset unloaded.
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    //m_weapon_categoryの読み込み, キーがid, 値がMWeaponCategoryであるHashtableを取得する
	    public static Hashtable GetWeaponCategoryHb (CachedCsvReader csv)
	    {
		    // Builds MWeaponCategory objects keyed by column 0, with name and description taken as
		    // read from columns 1 and 2.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponCategory info = new MWeaponCategory();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.name = csv[1];
			    info.description = csv[2];
			    // Column 3 is trimmed before the empty check, so a cell of only spaces leaves
			    // level_max unassigned instead of reaching int.Parse. A cell such as " 20 " gives
			    // 20.
			    String tmpIdStr = csv[3].Trim();
			    if (!String.IsNullOrEmpty(tmpIdStr) )
			    {
				    info.level_max = int.Parse( tmpIdStr );
			    }

			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    //m_weapon_qualityのHashtableを取得する
	    public static Hashtable GetWeaponQualityHb ()
	    {
            //アセットロード
            UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_weapon_quality");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
            //読み込んだハッシュテーブルを返す
            Hashtable retHb = GetWeaponQualityHb(csv);
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    //m_weapon_qualityの読み込み, キーがid, 値がMWeaponQualityであるHashtableを取得する
	    public static Hashtable GetWeaponQualityHb (CachedCsvReader csv)
	    {
		    // All six columns go through IntegerValueOfString, so any blank quality cell,
		    // including result_weight in column 5, reads as 0.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponQuality info = new MWeaponQuality();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.name = csv[1];
			    info.level_max = IntegerValueOfString(csv[2]);
			    info.bonus_num_min = IntegerValueOfString(csv[3]);
			    info.bonus_num_max = IntegerValueOfString(csv[4]);
			    info.result_weight = IntegerValueOfString(csv[5]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    //m_weapon_evolveのHashtableを取得する
	    public static Hashtable GetWeaponEvolveHb ()
	    {
            //アセットロード
            UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_weapon_evolve");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
            //読み込んだハッシュテーブルを返す
            Hashtable retHb = GetWeaponEvolveHb(csv);
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    //m_weapon_evolveの読み込み, キーが進化前の武器id, 値がMWeaponEvolveであるHashtableを取得する
	    public static Hashtable GetWeaponEvolveHb (CachedCsvReader csv)
	    {
		    // Keyed by m_before_weapon_id from column 1, not by the row id, so a lookup uses the
		    // weapon before evolution. For example, a row "7,100,101" is stored under key 100 with
		    // m_after_weapon_id 101. Two rows for the same pre-evolution weapon make Hashtable.Add
		    // throw.
		    Hashtable retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MWeaponEvolve info = new MWeaponEvolve();
			    info.ID = IntegerValueOfString(csv[0]);
                info.m_before_weapon_id = IntegerValueOfString(csv[1]);
                info.m_after_weapon_id  = IntegerValueOfString(csv[2]);
			    retHb.Add(
					    info.m_before_weapon_id, 
					    info
					    );
		    }
		    return retHb;
	    }
		//m_armorのHashtableを取得する
		public static Hashtable GetArmorArrayHb ()
		{
			//アセットロード
			UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_armor");
			//テキスト表現に変換
			String tempCsv = tempObject.ToString();
			//TextReaderに変換
			TextReader reader = new StringReader(tempCsv);
			//CachedCsvReaderに変換
			CachedCsvReader csv = new CachedCsvReader(reader, true);
			//読み込んだハッシュテーブルを返す
			Hashtable retHb = GetArmorArrayHb(csv);
			// The raw armor table is fully built before the reader and asset are released.
			csv.Dispose();
			//アセットをアンロード
			UnityEngine.Resources.UnloadAsset(tempObject);
			//返す
			return retHb;
		}
		
		//m_armorの読み込み, キーがid, 値が配列であるHashtableを取得する
		public static Hashtable GetArmorArrayHb (CachedCsvReader csv)
		{
			// Same raw-row table as GetWeaponArrayHb: the column 0 id maps to the whole string
			// array, and repeated ids throw.
			Hashtable  retHb = new Hashtable();
			while (csv.ReadNextRecord())
			{
				string[] attribute = csv.getCurrentRecord();
				int retId = IntegerValueOfString(csv[0]);
				retHb.Add(
					retId, 
					attribute
					);
			}
			return retHb;
		}
		
		//アドレス局所化に応じてm_armorに追加したIDに従ってm_armorのハッシュテーブルにインスタンスを追加する
		//インスタンスを生成したらハッシュテーブルから削除する
		public static void AddRecordToArmorHb (int m_armor_id)
		{
			// Converts one raw armor row and moves it into armorHb, as AddRecordToWeaponHb does
			// for weapons. An unknown or already converted id is ignored because the lookup yields
			// null.
			if (GlobalData.MasterData.armorArrayHb != null)
			{
				string[] infoAry = GlobalData.MasterData.armorArrayHb[m_armor_id] as string[];
				if (infoAry != null)
				{
					MArmor info = new MArmor();
					info.ID = IntegerValueOfString(infoAry[0]);
					info.name = infoAry[1];
					info.description = infoAry[2];
					info.m_armor_rarity_id = IntegerValueOfString(infoAry[3]);
					info.sex_type = IntegerValueOfString(infoAry[4]);
					info.str_min = IntegerValueOfString(infoAry[5]);
					info.str_max = IntegerValueOfString(infoAry[6]);
					info.vit_min = IntegerValueOfString(infoAry[7]);
					info.vit_max = IntegerValueOfString(infoAry[8]);
					info.int_min = IntegerValueOfString(infoAry[9]);
					info.int_max = IntegerValueOfString(infoAry[10]);
					// Column 12 is men_max and column 11 is men_min, the reverse of the assignment
					// order here. The other stats are laid out min then max, for example str_min
					// in column 5 and str_max in column 6.
					info.men_max = IntegerValueOfString(infoAry[12]);
					info.men_min = IntegerValueOfString(infoAry[11]);
					info.equip_type = IntegerValueOfString(infoAry[13]);
					info.can_equip_character_level = IntegerValueOfString(infoAry[14]);
					info.image_resource_name = infoAry[15];
					
					// armorHb is created on first use, so converting the first armor needs no
					// earlier setup of the typed table.
					if (GlobalData.MasterData.armorHb == null)
					{
						GlobalData.MasterData.armorHb = new Hashtable();
					}
					GlobalData.MasterData.armorHb.Add(info.ID, info);
					// Removing the raw row after the Add means each armor id is converted once,
					// and the raw table shrinks as rows are used.
					GlobalData.MasterData.armorArrayHb.Remove(info.ID);
				}
			}
		}
		
		//m_armor_rarityのHashtableを取得する
		public static Hashtable GetArmorRarityHb ()
		{
			// Loading and parsing are delegated to CommonCsvProcessor.GetRarityHb with the armor
			// rarity asset path.
			return CommonCsvProcessor.GetRarityHb("masterCsv/equipment/m_armor_rarity");
		}
		/// <summary>
		/// Maps null or empty to 0 and otherwise defers to int.Parse with the current culture. ""
		/// gives 0 and "42" gives 42, while "abc" or a string of only spaces throws
		/// FormatException, and a value beyond the Int32 range throws OverflowException.
		/// </summary>
		public static int IntegerValueOfString(string str)
	    {
		    if (string.IsNullOrEmpty(str))
		    {
			    return 0;
		    }

		    return int.Parse(str);
	    }

        //m_accessoryのHashtableを取得する
		public static Hashtable GetAccessoryArrayHb ()
		{
			//アセットロード
			UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_accessory");
			//テキスト表現に変換
			String tempCsv = tempObject.ToString();
			//TextReaderに変換
			TextReader reader = new StringReader(tempCsv);
			//CachedCsvReaderに変換
			CachedCsvReader csv = new CachedCsvReader(reader, true);
			//読み込んだハッシュテーブルを返す
			Hashtable retHb = GetAccessoryArrayHb(csv);
			// The raw accessory table is fully built before the reader and asset are released.
			csv.Dispose();
			//アセットをアンロード
			UnityEngine.Resources.UnloadAsset(tempObject);
			//返す
			return retHb;
		}
		
		//m_accessoryの読み込み, キーがid, 値が配列であるHashtableを取得する
		public static Hashtable GetAccessoryArrayHb (CachedCsvReader csv)
		{
			// Same raw-row table as the weapon and armor versions: the column 0 id maps to the
			// unparsed string array.
			Hashtable  retHb = new Hashtable();
			while (csv.ReadNextRecord())
			{
				string[] attribute = csv.getCurrentRecord();
				int retId = IntegerValueOfString(csv[0]);
				retHb.Add(
					retId, 
					attribute
					);
			}
			return retHb;
		}
		
		//アドレス局所化に応じてm_accessoryに追加したIDに従ってm_accessoryのハッシュテーブルにインスタンスを追加する
		//インスタンスを生成したらハッシュテーブルから削除する
		public static void AddRecordToAccessoryHb (int m_accessory_id)
		{
			// Converts one raw accessory row into an MAccessory on demand. A missing or already
			// converted id yields null and leaves both tables unchanged.
			if (GlobalData.MasterData.accessoryArrayHb != null)
			{
				string[] infoAry = GlobalData.MasterData.accessoryArrayHb[m_accessory_id] as string[];
				if (infoAry != null)
				{
					MAccessory info = new MAccessory();
					info.ID = IntegerValueOfString(infoAry[0]);
					info.name = infoAry[1];
					info.description = infoAry[2];
					info.str = IntegerValueOfString(infoAry[3]);
					info.vit = IntegerValueOfString(infoAry[4]);
					// Column 5 fills the field intl. The other three flat stats, str, vit and men,
					// come from columns 3, 4 and 6.
					info.intl = IntegerValueOfString(infoAry[5]);
					info.men = IntegerValueOfString(infoAry[6]);
					info.equip_type = IntegerValueOfString(infoAry[7]);
					info.can_equip_character_level = IntegerValueOfString(infoAry[8]);
					info.m_accessory_rarity_id = IntegerValueOfString(infoAry[9]);
					// Columns 10 to 12 hold up to three unit skill ids, and a blank cell reads as
					// 0.
					info.m_unit_skill_1_id = IntegerValueOfString(infoAry[10]);
					info.m_unit_skill_2_id = IntegerValueOfString(infoAry[11]);
					info.m_unit_skill_3_id = IntegerValueOfString(infoAry[12]);
					info.image_resource_name = infoAry[13];
					info.sex_type = IntegerValueOfString(infoAry[14]);
					
					// As with weapons, accessoryHb is not created here and must exist before the
					// first call. The raw row is removed only after the Add succeeds.
					GlobalData.MasterData.accessoryHb.Add(info.ID, info);
					GlobalData.MasterData.accessoryArrayHb.Remove(info.ID);
				}
			}
		}
		
		//m_accessory_rarityのHashtableを取得する
		public static Hashtable GetAccessoryRarityHb ()
		{
			// Loading and parsing are delegated to CommonCsvProcessor.GetRarityHb with the
			// accessory rarity asset path.
			return CommonCsvProcessor.GetRarityHb("masterCsv/equipment/m_accessory_rarity");
		}

	    /// <summary>
	    /// m_equipment_receiptのHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_equipment_receiptのHashtable.</returns>
	    public static Hashtable GetEquipmentReceiptHb ()
	    {
		    //アセットロード
		    UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_equipment_receipt");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
		    //読み込んだハッシュテーブルを返す
		    Hashtable retHb = GetEquipmentReceiptHb(csv);
		    // The receipt table, already filtered by the parser, is complete before the reader is
		    // disposed.
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    /// <summary>
	    /// m_equipment_receiptの読み込み, キーがid, 値がMEquipmentReceiptであるHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_equipment_receiptの読み込み, キーがid, 値がMEquipmentReceiptであるHashtable.</returns>
	    /// <param name="csv">Csv.</param>
	    public static Hashtable GetEquipmentReceiptHb (CachedCsvReader csv)
	    {
		    // Builds MEquipmentReceipt objects keyed by column 0, but only for rows that pass the
		    // filter below.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    // A row is skipped when column 5 or column 6 holds any text, so only rows with
			    // both cells empty are kept. For example, "1,2,30,500,10,," is kept, while a row
			    // with "x" in column 5 is dropped before any parsing.
			    if (!(String.IsNullOrEmpty(csv[6].ToString())) || !(String.IsNullOrEmpty(csv[5].ToString())))
			    {
				    continue;
			    }

			    MEquipmentReceipt info = new MEquipmentReceipt();
			    // The five kept columns use int.Parse with no empty check, so a blank id, type,
			    // equipment id, price or rank throws.
			    info.ID = int.Parse(csv[0]);
			    info.equipment_type = int.Parse(csv[1]);
			    info.m_equipment_id = int.Parse(csv[2]);
			    info.price = int.Parse(csv[3]);
			    info.required_player_rank = int.Parse(csv[4]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    /// <summary>
	    /// m_equipment_receipt_breakdownのHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_equipment_receipt_breakdownのHashtable.</returns>
	    public static Hashtable GetEquipmentReceiptBreakdownHb ()
	    {
		    //アセットロード
		    UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_equipment_receipt_break_down");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
		    //読み込んだハッシュテーブルを返す
		    Hashtable retHb = GetEquipmentReceiptBreakdownHb(csv);
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    /// <summary>
	    /// m_equipment_receipt_breakdownのの読み込み, キーがid, 値がMEquipmentReceiptBreakdownであるHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_equipment_receipt_breakdownのの読み込み, キーがid, 値がMEquipmentReceiptBreakdownであるHashtable.</returns>
	    /// <param name="csv">Csv.</param>
	    public static Hashtable GetEquipmentReceiptBreakdownHb (CachedCsvReader csv)
	    {
		    // Each row links a receipt id in column 1 to a material id and a required amount. The
		    // table is keyed by the row's own id, so several rows can belong to one receipt.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MEquipmentReceiptBreakdown info = new MEquipmentReceiptBreakdown();
			    info.ID = int.Parse(csv[0]);
			    info.m_equipment_receipt_id = int.Parse(csv[1]);
			    info.m_material_id = int.Parse(csv[2]);
			    info.required_amount = int.Parse(csv[3]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    /// <summary>
	    /// m_equipment_level_up_success_rateのHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_equipment_level_up_success_rateのHashtable.</returns>
	    public static Hashtable GetEquipmentLevelUpSuccessRateHb ()
	    {
		    //アセットロード
		    UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_equipment_level_up_success_rate");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
		    //読み込んだハッシュテーブルを返す
		    Hashtable retHb = GetEquipmentLevelUpSuccessRateHb(csv);
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    /// <summary>
	    /// m_equipment_level_up_success_rateの読み込み, キーがid, 値がMEquipmentLevelUpSuccessRateであるHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_equipment_level_up_success_rateの読み込み, キーがid, 値がMEquipmentLevelUpSuccessRateであるHashtable.</returns>
	    /// <param name="csv">Csv.</param>
	    public static Hashtable GetEquipmentLevelUpSuccessRateHb (CachedCsvReader csv)
	    {
		    // Keyed by row id with every row kept flat. The List1Key and List2Key methods below
		    // read the same asset and regroup it by type and level.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MEquipmentLevelUpSuccessRate info = new MEquipmentLevelUpSuccessRate();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.equip_type = IntegerValueOfString(csv[1]);
			    info.level = IntegerValueOfString(csv[2]);
			    // Single.Parse has no empty check, so a blank rate cell throws. It uses the
			    // invariant culture.
			    info.equip_levelup_rate = Single.Parse(csv[3], CultureInfo.InvariantCulture);
			    info.reinforce_price = IntegerValueOfString(csv[4]);
			    info.material_required_amount_plus_num = IntegerValueOfString(csv[5]);
			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    /// <summary>
	    /// m_equipment_level_up_success_campaign_rateのHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_equipment_level_up_success_campaign_rateのHashtable.</returns>
	    public static Hashtable GetEquipmentLevelUpSuccessCampaignRateHb ()
	    {
		    //アセットロード
		    UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_equipment_level_up_success_campaign_rate");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
		    //読み込んだハッシュテーブルを返す
		    Hashtable retHb = GetEquipmentLevelUpSuccessCampaignRateHb(csv);
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }

	    /// <summary>
	    /// m_equipment_level_up_success_campaign_rateの読み込み, キーがid, 値がMEquipmentLevelUpSuccessCampaignRateであるHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_equipment_level_up_success_campaign_rateの読み込み, キーがid, 値がMEquipmentLevelUpSuccessCampaignRateであるHashtable.</returns>
	    /// <param name="csv">Csv.</param>
	    public static Hashtable GetEquipmentLevelUpSuccessCampaignRateHb (CachedCsvReader csv)
	    {
		    // Builds MEquipmentLevelUpSuccessCampaignRate objects keyed by column 0.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MEquipmentLevelUpSuccessCampaignRate info = new MEquipmentLevelUpSuccessCampaignRate();
			    info.ID = IntegerValueOfString(csv[0]);
                // The columns are shifted compared with the plain rate table: group_id is column
                // 1, equip_type column 2, level column 3 and the rate column 4.
                info.equip_type = IntegerValueOfString(csv[2]);
                info.level = IntegerValueOfString(csv[3]);
			    info.equip_levelup_rate = Single.Parse(csv[4], CultureInfo.InvariantCulture);
                info.group_id = IntegerValueOfString(csv[1]);

                retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    /// <summary>
	    /// m_drop_locate_materialのHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_drop_locate_materialのHashtable.</returns>
	    public static Hashtable GetEquipmentDroplocatematerialHb ()
	    {
		    //アセットロード
		    UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_drop_locate_material");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
		    //読み込んだハッシュテーブルを返す
		    Hashtable retHb = GetEquipmentDroplocatematerialHb(csv);
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }
	    /// <summary>
	    /// m_drop_locate_materialの読み込み, キーがid, 値がMEqupmentDropMaterialであるHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_drop_locate_materialの読み込み, キーがid, 値がMEqupmentDropMaterialであるHashtable.</returns>
	    /// <param name="csv">Csv.</param>
	    public static Hashtable GetEquipmentDroplocatematerialHb (CachedCsvReader csv)
	    {
		    // Builds MEqupmentDropMaterial objects keyed by column 0, pairing a material id from
		    // column 1 with a quest id from column 2.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MEqupmentDropMaterial info = new MEqupmentDropMaterial();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.m_material_id = IntegerValueOfString(csv[1]);
			    info.m_quest_id = IntegerValueOfString(csv[2]);
			    info.description = csv[3];

			    retHb.Add(
					    info.ID, 
					    info
					    );
		    }
		    return retHb;
	    }

	    /// <summary>
	    /// m_drop_locate_ingredientのHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_drop_locate_ingredientのHashtable.</returns>
	    public static Hashtable GetEquipmentDdroplocateingredientHb ()
	    {
		    //アセットロード
		    UnityEngine.Object tempObject = UnityEngine.Resources.Load("masterCsv/equipment/m_drop_locate_ingredient");
		    //テキスト表現に変換
		    String tempCsv = tempObject.ToString();
		    //TextReaderに変換
		    TextReader reader = new StringReader(tempCsv);
		    //CachedCsvReaderに変換
		    CachedCsvReader csv = new CachedCsvReader(reader, true);
		    //読み込んだハッシュテーブルを返す
		    Hashtable retHb = GetEquipmentDdroplocateingredientHb(csv);
		    csv.Dispose();
		    //アセットをアンロード
		    UnityEngine.Resources.UnloadAsset(tempObject);
		    //返す
		    return retHb;
	    }
	    /// <summary>
	    /// m_drop_locate_ingredientの読み込み, キーがid, 値がMEqupmentDropingredientあるHashtableを取得する
	    /// </summary>
	    /// <returns><c>Hashtable</c>m_drop_locate_ingredientの読み込み, キーがid, 値がMEqupmentDropingredientあるHashtable.</returns>
	    /// <param name="csv">Csv.</param>
	    public static Hashtable GetEquipmentDdroplocateingredientHb (CachedCsvReader csv)
	    {
		    // Builds MEqupmentDropingredient objects keyed by column 0, pairing an ingredient id
		    // from column 1 with a quest id from column 2.
		    Hashtable  retHb = new Hashtable();
		    while (csv.ReadNextRecord())
		    {
			    MEqupmentDropingredient info = new MEqupmentDropingredient();
			    info.ID = IntegerValueOfString(csv[0]);
			    info.m_ingredient_id = IntegerValueOfString(csv[1]);
			    info.m_quest_id = IntegerValueOfString(csv[2]);
			    info.description = csv[3];
			    
			    retHb.Add(
				    info.ID, 
				    info
				    );
		    }
		    return retHb;
	    }

		/// <summary>
		/// Loads the same level-up success rate asset as GetEquipmentLevelUpSuccessRateHb, but
		/// returns it grouped by equipment type.
		/// </summary>
		public static Hashtable GetEquipmentLevelUpSuccessRateList1KeyHb()
		{
			//アセットロード
			UnityEngine.Object tempObject = UnityEngine.Resources.Load ("masterCsv/equipment/m_equipment_level_up_success_rate");
			//テキスト表現に変換
			String tempCsv = tempObject.ToString ();
			//TextReaderに変換
			TextReader reader = new StringReader (tempCsv);
			//CachedCsvReaderに変換
			CachedCsvReader csv = new CachedCsvReader(reader, true);
			//読み込んだハッシュテーブルを返す
			Hashtable retHb = GetEquipmentLevelUpSuccessRateList1KeyHb (csv);
			csv.Dispose ();
			//アセットをアンロード
			UnityEngine.Resources.UnloadAsset (tempObject);
			//返す
			return retHb;
		}
		
		/// <summary>
		/// Groups consecutive rows by column 1 into lists, keeping file order. Rows with type and
		/// level (1,1), (1,2), (2,1) give {1: [lv1, lv2], 2: [lv1]}. Only ID, rate, price, level
		/// and type are filled, and material_required_amount_plus_num is left unset.
		/// </summary>
		public static Hashtable GetEquipmentLevelUpSuccessRateList1KeyHb(CachedCsvReader csv)
		{
			Hashtable retHb = new Hashtable ();
			String keyStr = null;
            // Holds the list for the current run of equal type strings, and is null only before
            // the first row.
            List<MEquipmentLevelUpSuccessRate> tmpArray = null;
			while (csv.ReadNextRecord ()) {
				MEquipmentLevelUpSuccessRate info = new MEquipmentLevelUpSuccessRate();
				info.ID = IntegerValueOfString (csv [0]);
				info.equip_levelup_rate = Single.Parse (csv [3], CultureInfo.InvariantCulture);
				info.reinforce_price = IntegerValueOfString (csv [4]);
				info.level = IntegerValueOfString (csv [2]);
				String tmpKey = csv [1];
				info.equip_type = IntegerValueOfString (tmpKey);
				
				// Keys are compared as raw strings, so "1" and "01" start different groups even
				// though both parse to 1. Rows of one type must be contiguous, because a type that
				// reappears later adds its key again and Hashtable.Add throws.
				if (!tmpKey.Equals (keyStr)) {
					if (tmpArray != null) {
						// On the first row both keyStr and tmpArray are null, so nothing is
						// stored. On later type changes, the finished list is stored under its
						// parsed key.
						retHb.Add (IntegerValueOfString (keyStr), tmpArray);
					}

					tmpArray = new List<MEquipmentLevelUpSuccessRate>();
					tmpArray.Add (info);
				} else {
					tmpArray.Add (info);
				}
				
				keyStr = tmpKey;
				
			}
			// Stores the last run, since the loop only stores a list when the type changes. With
			// no data rows, keyStr is null, IntegerValueOfString gives 0, and the table gets key 0
			// mapped to null.
			retHb.Add (IntegerValueOfString (keyStr), tmpArray);
			return retHb;
		}

		/// <summary>
		/// Loads the same rate asset again and returns it nested by equipment type and then by
		/// level.
		/// </summary>
		public static Hashtable GetEquipmentLevelUpSuccessRateList2KeyHb()
		{
			//アセットロード
			UnityEngine.Object tempObject = UnityEngine.Resources.Load ("masterCsv/equipment/m_equipment_level_up_success_rate");
			//テキスト表現に変換
			String tempCsv = tempObject.ToString ();
			//TextReaderに変換
			TextReader reader = new StringReader (tempCsv);
			//CachedCsvReaderに変換
			CachedCsvReader csv = new CachedCsvReader(reader, true);
			//読み込んだハッシュテーブルを返す
			Hashtable retHb = GetEquipmentLevelUpSuccessRateList2KeyHb (csv);
			csv.Dispose ();
			//アセットをアンロード
			UnityEngine.Resources.UnloadAsset (tempObject);
			//返す
			return retHb;
		}
		
		/// <summary>
		/// Builds a two-level table: integer type, then level string, then a list of rows. Rows
		/// with type and level (1,1), (1,1), (1,2), (2,1) give {1: {"1": [r1, r2], "2": [r3]}, 2:
		/// {"1": [r4]}}. material_required_amount_plus_num is not filled here.
		/// </summary>
		public static Hashtable GetEquipmentLevelUpSuccessRateList2KeyHb(CachedCsvReader csv)
		{
			Hashtable retHb = new Hashtable ();
			String keyStr1 = null; //装備種別で種別毎に梱包
			String keyStr2 = null; //レベル 装備種別種別内のレベル毎に梱包
			// tmpStr1Array is the inner level table of the current type, and tmpStr2Array is the
			// row list of the current level.
			Hashtable tmpStr1Array = null;
			List<MEquipmentLevelUpSuccessRate> tmpStr2Array = null;
			while (csv.ReadNextRecord ()) {
				MEquipmentLevelUpSuccessRate info = new MEquipmentLevelUpSuccessRate();
				info.ID = IntegerValueOfString (csv [0]);
				info.equip_levelup_rate = Single.Parse (csv [3], CultureInfo.InvariantCulture);
				info.reinforce_price = IntegerValueOfString (csv [4]);
				String tmpKey1 = csv [1];
				String tmpKey2 = csv [2];
				info.equip_type = IntegerValueOfString (tmpKey1);
				info.level = IntegerValueOfString (tmpKey2);
				// A new type string closes both the current level list and the current type's
				// inner table, then starts each afresh with this row.
				if (!tmpKey1.Equals (keyStr1)) {
					//superkeyがからの時はいらない
					if (tmpStr2Array != null) {
						// Inner keys are the raw level strings from column 2, while outer keys are
						// the parsed integer types. A lookup into the inner table needs the level
						// as a string, such as "3", not the number 3.
						tmpStr1Array.Add (keyStr2, tmpStr2Array);
						retHb.Add (IntegerValueOfString (keyStr1), tmpStr1Array);
					}

					tmpStr2Array = new List<MEquipmentLevelUpSuccessRate> ();
					tmpStr2Array.Add (info);
					tmpStr1Array = new Hashtable();
				} else {
					// Within one type, a new level string stores the finished list under the
					// previous level and starts a new list. Levels must be contiguous inside each
					// type, or the repeated Add throws.
					if (!tmpKey2.Equals (keyStr2)) {
						tmpStr1Array.Add (keyStr2, tmpStr2Array);
						tmpStr2Array = new List<MEquipmentLevelUpSuccessRate>();
					}
					tmpStr2Array.Add (info);
				}
				
				keyStr1 = tmpKey1;
				keyStr2 = tmpKey2;

			}
			// tmpStr1Array is still null here only when no row was read.
			if (tmpStr1Array == null){
				tmpStr1Array = new Hashtable();
			}
			// Stores the last level list and the last type's inner table, since the loop never
			// reached a later key change to store them.
			tmpStr1Array.Add (keyStr2, tmpStr2Array);
			retHb.Add (IntegerValueOfString (keyStr1), tmpStr1Array);
			return retHb;
		}
    }
}
