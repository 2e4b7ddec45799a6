/*
 * Builds product and product-bonus tables from CSV records. Only product rows marked for android
 * are kept, and they are keyed by their store product id string rather than by ID. The
 * parameterless GetProductHb loads the product asset from Resources and parses it through the
 * reader overload, while GetProductBonus must be given a reader by its caller.
 */
using Game.MasterEntities;
using System.Collections;
using Csv;
using UnityEngine;
using System.IO;

namespace Game.Util.CSVFileProcessors {
	public class ProductCsvProcessor {
		public ProductCsvProcessor(){}

		public static Hashtable GetProductHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				string os_type = csv[2];
				// Equals is an exact, case-sensitive match, so a row with "Android" or any other
				// platform is skipped; column 4 is never read.
				if(os_type.Equals("android")){
					MProduct entity = new MProduct();
					entity.ID = int.Parse(csv[0]);
					entity.product_id = csv[1];
					entity.platform = csv[2];
					entity.name = csv[3];
					entity.additional_paid_coin = CommonCsvProcessor.IntegerValueOfString(csv[5]);
					entity.additional_free_coin = CommonCsvProcessor.IntegerValueOfString(csv[6]);
					result.Add(entity.product_id,entity);
				}
			}
			return result;
		}
		
		public static Hashtable GetProductBonus (CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MProductBonus entity = new MProductBonus();
				entity.ID = int.Parse(csv[0]);
				entity.product_id = int.Parse(csv[1]);
				entity.start_at = csv[2].ToString();
				entity.end_at = csv[3].ToString();
				entity.available_count = int.Parse(csv[4]);
				entity.display_text = csv[5].ToString();
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetProductHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/product/m_product");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetProductHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}
	}
}
