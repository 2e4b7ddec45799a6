/*
 * Turns common master CSV tables for elementals, rarities and loading descriptions into Hashtables
 * keyed by boxed int ID, with the same load, parse, dispose and unload sequence as the character
 * processor. The rarity loader takes its Resources path from the caller. IntegerValueOfString and
 * FloatValueOfString turn blank columns into 0, and the character processor calls
 * IntegerValueOfString for unit skill columns.
 */
using System;
using System.IO;
using System.Globalization;
using UnityEngine;
using Game.MasterEntities;

namespace Game.Util.CSVFileProcessors
{
	/// <summary>
	/// 共通マスターCSV内容取得用クラス
	/// </summary>
	public class CommonCsvProcessor
	{		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CommonCsvProcessor ()
		{			
		}
		
		/// <summary>
		/// 相学情報取得
		/// </summary>
		/// <returns>elementalHashtable</returns>
		public static System.Collections.Hashtable GetElementalHb()
		{
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/common/m_elemental");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetElementalHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// 相学情報取得
		/// </summary>
		/// <returns>elementalHashtable</returns>
		public static System.Collections.Hashtable GetElementalHb(Csv.CachedCsvReader csv)
		{	
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MElemental elemental = new MElemental();
				elemental.ID = int.Parse(csv[0]);
				elemental.name = csv[1];
				// The column is trimmed before the blank check, so a column of spaces counts as
				// blank and leaves strong_elemental_id at its default.
				string tempStr = csv[2].Trim();
				if(tempStr != null && !tempStr.Equals(string.Empty)){
					elemental.strong_elemental_id = int.Parse(tempStr);
				}
				// The change rate is required and is parsed with the invariant culture.
				elemental.strong_effect_change_rate = float.Parse(csv[3], CultureInfo.InvariantCulture);
				HashTable.Add(elemental.ID, elemental);
			}
			return HashTable;
		}
		
		/// <summary>
		/// 全ランク情報取得
		/// </summary>
		/// <returns>ランク情報Hashtable</returns>
		public static System.Collections.Hashtable GetRarityHb(string csvFilePath){
			// The path comes from the caller, so this one parser serves any CSV with the ID, name,
			// sell price and rarity number columns.
			UnityEngine.Object targetCsvInfo = Resources.Load(csvFilePath);
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetRarityHb(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// 全ランク情報取得
		/// </summary>
		/// <returns>ランク情報Hashtable</returns>
		public static System.Collections.Hashtable GetRarityHb(Csv.CachedCsvReader csv)
		{
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			while (csv.ReadNextRecord()) {
				MRarity rarity = new MRarity();
				rarity.ID = int.Parse(csv[0]);
				rarity.name = csv[1];
				rarity.sell_price = int.Parse(csv[2]);
				rarity.rarity_num = int.Parse(csv[3]);
				HashTable.Add(rarity.ID, rarity);
			}
			return HashTable;
		}
		
		/// <summary>
		/// Null or empty gives 0, and "12" gives 12; whitespace-only or non-numeric text still
		/// reaches int.Parse and throws FormatException.
		/// </summary>
		public static int IntegerValueOfString(string str){		
			int result = 0;
			if(!String.IsNullOrEmpty(str)){
				result = int.Parse(str);
			}
			return result;
		}
		
		/// <summary>
		/// Null or empty gives 0. Parsing uses the invariant culture.
		/// </summary>
		public static float FloatValueOfString(string str){
			float result = 0;
			if(!String.IsNullOrEmpty(str)){
				result = float.Parse(str, CultureInfo.InvariantCulture);
			}
			return result;
		}
		
		
		/// <summary>
		/// ローディング説明文情報取得
		/// </summary>
		/// <returns>ローディング説明文情報Hashtable</returns>
		public static System.Collections.Hashtable GetLoadingDes(){
			UnityEngine.Object targetCsvInfo = Resources.Load("masterCsv/common/m_loading_description");
			string strTargetCsv = targetCsvInfo.ToString();
			Csv.CachedCsvReader targetCsv = new Csv.CachedCsvReader(new System.IO.StringReader(strTargetCsv), true);
			System.Collections.Hashtable hashTable = GetLoadingDes(targetCsv);
			targetCsv.Dispose();
			Resources.UnloadAsset(targetCsvInfo);
			return hashTable;
		}
		
		/// <summary>
		/// ローディング説明文情報取得
		/// </summary>
		/// <returns>ローディング説明文情報Hashtable</returns>
		public static System.Collections.Hashtable GetLoadingDes(Csv.CachedCsvReader csv)
		{
			System.Collections.Hashtable HashTable = new System.Collections.Hashtable();
			
			// One ja-JP culture object is created before the loop and reused for every date in the
			// file.
			System.Globalization.CultureInfo ci = new  System.Globalization.CultureInfo("ja-JP");
			
			while (csv.ReadNextRecord()) {
				MLoad temp = new MLoad();
				temp.ID = int.Parse(csv[0]);
				temp.view_category_id = int.Parse(csv[1]);
				temp.disp_text = csv[2];
				
				if(String.Empty.Equals(csv[3])){
					
					temp.start_at = 0;
				}else{
					
					// AssumeLocal treats a date with no zone as local time on the device before it
					// becomes an int through TimeStampController.ConvertDateTimeInt.
					System.DateTime _start_at = System.DateTime.Parse(csv[3], ci, System.Globalization.DateTimeStyles.AssumeLocal);
					temp.start_at = TimeStampController.ConvertDateTimeInt(_start_at);
				}
				
				if(String.Empty.Equals(csv[4])){
					
					// A blank start gives 0 and a blank end gives int.MaxValue, so a row with both
					// blank spans 0 to 2147483647.
					temp.end_at = int.MaxValue;
				}else{
					
					System.DateTime _end_at = System.DateTime.Parse(csv[4], ci, System.Globalization.DateTimeStyles.AssumeLocal);
					temp.end_at = TimeStampController.ConvertDateTimeInt(_end_at);
				}
				
				// The appearance column is required: a blank value makes int.Parse throw and stops
				// the load.
				temp.appearance = int.Parse(csv[5]);
				
				HashTable.Add(temp.ID, temp);
			}
			
			return HashTable;
		}
	}
}
