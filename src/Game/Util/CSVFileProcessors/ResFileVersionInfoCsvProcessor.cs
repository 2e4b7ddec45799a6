/*
 * Reads and writes the local resource version lists, which are CSV files stored through
 * FileManage, and turns each into a Hashtable keyed by file name. getResFileVersion resolves the
 * path with FileManage.PathFormat, reads the text if the file exists and parses it with the reader
 * overload of GetResFileVersionInfoHb. A missing or empty file yields an empty table.
 * WriteResFileVersion saves raw bytes to the same resolved path, so the empty writes in
 * ClearCaching make later reads of those lists come back empty.
 */
using System.Collections;
using Game.MasterEntities;

namespace Game.Util.CSVFileProcessors
{
	/// <summary>
	/// ResFileVersionInfo CSVファイル 処理クラス
	/// </summary>
	public class ResFileVersionInfoCsvProcessor {
		
		/// <summary>
		///  ResFileVersionInfo.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetResFileVersionInfoHb() {
            // An empty main list, whether from a missing file, empty text or no records, also
            // clears Unity's cache through Caching.CleanCache. The New and Tutorial variants never
            // do this.
            Hashtable result = getResFileVersion("ResFileVersionInfo.csv");
            if (result.Count == 0)
            {
                UnityEngine.Caching.CleanCache();
            }
			return result;
		}

        public static Hashtable GetResFileVersionInfoNewHb()
        {
            return getResFileVersion("ResFileVersionInfoNew.csv");
        }

        /// <summary>
        ///  ResFileVersionInfoTutorial.csv を処理して、にハッシュを作る
        /// </summary>
        public static Hashtable GetResFileVersionInfoTutorilHb()
        {
            return getResFileVersion("ResFileVersionInfoTutorial.csv");
        }

        private static Hashtable getResFileVersion(string FileName)
        {
            Hashtable result = new Hashtable();
            string localpath = FileManage.PathFormat( FileName) ;
            if (FileManage.Exists(localpath) ) {
                // ローカルのファイルを読み込む
                string text = FileManage.ReadString(localpath);
                // Empty text skips parsing entirely, so an emptied file gives the same empty table
                // as an absent one.
                if (!string.IsNullOrEmpty(text)) { 
                    Csv.CachedCsvReader csv = new Csv.CachedCsvReader (new System.IO.StringReader(text), true);
                    result = GetResFileVersionInfoHb (csv);
                    csv.Dispose ();
                }          
            }
            return result;
        }

        public static void WriteResFileVersion(byte[] bytes, string fileName)
        {
            FileManage.WriteAllBytes(FileManage.PathFormat(fileName), bytes);
        }

		/// <summary>
		///  ResFileVersionInfo.csv を処理して、にハッシュを作る
		/// </summary>
		public static Hashtable GetResFileVersionInfoHb( Csv.CachedCsvReader csv ) {
			Hashtable result = new Hashtable();
			
			// パースしながら、
			while( csv.ReadNextRecord() ) {
				
				ResFileVersionInfo resFileVersion = new ResFileVersionInfo();
				
                resFileVersion.FileName = csv[0];
                // Columns 1 to 5 go through int.Parse. The three flags are true only when the
                // parsed value equals 1, so "0" or "2" gives false and a blank cell throws
                // FormatException.
                resFileVersion.Size = int.Parse(csv[1]);
                resFileVersion.Version = int.Parse(csv[2]);
                resFileVersion.InitLoad = (int.Parse(csv[3]) == 1 ? true : false);
                resFileVersion.IsAssetBundle = (int.Parse(csv[4]) == 1 ? true : false);
                resFileVersion.IsTutorial = (int.Parse(csv[5]) == 1 ? true : false); //チュートリアル判定
				
				// Rows are keyed by the file name string, so a name listed twice makes
				// Hashtable.Add throw ArgumentException.
				result.Add(resFileVersion.FileName , resFileVersion);
				
			}
			
			return result;
			
		} // End: GetResFileVersionInfoHb

        /// <summary>
        ///  Csv 全削除 実際には空にする。
        /// </summary>
        public static void ClearCaching()
        {
            // Only the Tutorial list and the main list are emptied; ResFileVersionInfoNew.csv is
            // left as it is.
            WriteResFileVersion(new byte[] {}, "ResFileVersionInfoTutorial.csv");
            WriteResFileVersion(new byte[] {}, "ResFileVersionInfo.csv");
            AppSystemInfo.ResFileVersionInfoHashCode = string.Empty;
            AppSystemInfo.IsCachingClear          = true;
            UnityEngine.Caching.CleanCache();
        }
		
	}
}
