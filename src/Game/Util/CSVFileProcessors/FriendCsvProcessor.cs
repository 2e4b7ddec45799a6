/*
 * Builds Hashtables of friend-present rewards and client-side NG words from CSV text assets, keyed
 * by each record's integer ID. Each public loader fetches its asset from Resources and parses it
 * through the matching overload that takes a CachedCsvReader. It then disposes the reader and
 * unloads the asset before returning the table.
 */
using Game.MasterEntities;
using System.Collections;
using UnityEngine;
using Csv;
using System.IO;

namespace Game.Util.CSVFileProcessors {
	public class FriendCsvProcessor {
		public FriendCsvProcessor(){}
		
		public static Hashtable GetFriendPresentHb(){
			UnityEngine.Object data = Resources.Load("masterCsv/friend/m_friend_present");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetFriendPresentHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetFriendPresentHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MFriendPresent entity = new MFriendPresent();
				entity.ID = int.Parse(csv[0]);
				// Only the ID goes through int.Parse; the four reward columns go through
				// CommonCsvProcessor.IntegerValueOfString instead, so their handling of blank
				// cells is whatever that helper does.
				entity.reward_type = CommonCsvProcessor.IntegerValueOfString(csv[1]);
				entity.reward_id = CommonCsvProcessor.IntegerValueOfString(csv[2]);
				entity.m_elemental_id = CommonCsvProcessor.IntegerValueOfString(csv[3]);
				entity.required_player_rank = CommonCsvProcessor.IntegerValueOfString(csv[4]);
				result.Add(entity.ID,entity);
			}
			return result;
		}
		
		public static Hashtable GetNgWordClientHb(){
			// Unlike the present table, this asset sits directly under masterCsv rather than in
			// the friend folder.
			UnityEngine.Object data = Resources.Load("masterCsv/m_ng_word_client");
			string contents = data.ToString();
			CachedCsvReader csv = new CachedCsvReader(new StringReader(contents),true);
			Hashtable result = GetNgWordClientHb(csv);
			csv.Dispose();
			Resources.UnloadAsset(data);
			return result;
		}

		public static Hashtable GetNgWordClientHb(CachedCsvReader csv){
			Hashtable result = new Hashtable();
			while(csv.ReadNextRecord()){
				MNgWordClient entity = new MNgWordClient();
				entity.ID = int.Parse(csv[0]);
				entity.word_text = csv[1];
				result.Add(entity.ID,entity);
			}
			return result;
		}
	}
}
