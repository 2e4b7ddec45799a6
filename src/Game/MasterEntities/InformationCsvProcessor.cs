/*
 * Loads the help-category and header-marquee master tables from text assets under Resources and
 * turns each into a Hashtable of entity objects keyed by their integer ID. Each table has two
 * steps. A parameterless method loads the asset, reads its text through a CachedCsvReader over a
 * StringReader, hands that reader to its overload, then disposes the reader and unloads the asset.
 * The overload does the parsing and can also be given a reader built elsewhere.
 */
using System.Collections;
using UnityEngine;
using Csv;
using System.IO;

namespace Game.MasterEntities {
	public class InformationCsvProcessor {
		public InformationCsvProcessor(){}
		
		public static Hashtable GetHelpLargeCategoryHb(){
			// Resources.Load returns null when nothing exists at this path, and the ToString call
			// below would then throw a NullReferenceException.
			UnityEngine.Object data = Resources.Load("masterCsv/information/m_help_large_category");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetHelpLargeCategoryHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetHelpLargeCategoryHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MHelplargecategory entity = new MHelplargecategory();
				// int.Parse throws on an empty or non-numeric first column, and Hashtable.Add
				// throws ArgumentException when two records share an ID, so either one stops the
				// whole load.
				entity.ID = int.Parse(csv[0]);
				entity.name = csv[1];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetHelpSmallCategoryHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/information/m_help_small_category");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetHelpSmallCategoryHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetHelpSmallCategoryHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MHelpSmallCategory entity = new MHelpSmallCategory();
				entity.ID = int.Parse(csv[0]);
				entity.m_helplargecategory_id = int.Parse(csv[1]);
				entity.name = csv[2];
				entity.help_text = csv[3];
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetHeaderMarQueeHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/information/m_header_marquee");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetHeaderMarQueeHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetHeaderMarQueeHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MHeaderMarQuee entity = new MHeaderMarQuee();
				entity.ID = int.Parse(csv[0]);
				entity.view_category_id = int.Parse(csv[1]);
				entity.disp_text = csv[2];
				result.Add(entity.ID,entity);
			}
			return result;
		}
	}
}
