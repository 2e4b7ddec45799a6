// Stand-in for the game's server: the download contents, the asset version list and the master-data bundle built from the game's master CSVs, and the test scripts' download folder.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace GameServer
{
	public static class ContentsApi
	{
		// The one bundle served: every master CSV, one SoCsv asset a table, packed when the server starts.
		const string CsvBundle = "csv/csv";
		static byte[] csvBundle;

		public static void Register()
		{
			csvBundle = CsvBundleBytes();
			Dictionary<string, Program.Handler> r = Program.routes;
			// The asset version list the client keeps as ResFileVersionInfo.csv; the movie bundle of
			// the seed's login display is not downloaded at the start: its missing local copy is a blank bundle.
			r["/assetbundle/ResFileVersionInfo.csv"] = req => Encoding.UTF8.GetBytes("FileName,Size,Version,InitLoad,IsAssetBundle,IsTutorial\n" + CsvBundle + "," + csvBundle.Length + ",1,1,1,0\nswf/loginMovie,0,1,0,1,0\n");
			r["/assetbundle/" + CsvBundle + ".assetbundle"] = req => csvBundle;
			// The login test script fetches the NPC character table from its download folder under this name.
			r["/dl_test1/m_npccharacter.csv"] = req => File.ReadAllBytes(Master.Resources("masterCsv/character/m_npc_character.csv"));
		}

		/// <summary>
		/// A zip the engine stand-in reads as an asset bundle: entry "SoCsv/name" holds the fields
		/// of that table's SoCsv (its file name, e.g. "m_quest", and the CSV's bytes).
		/// </summary>
		static byte[] CsvBundleBytes()
		{
			MemoryStream bytes = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(bytes, ZipArchiveMode.Create, true))
			{
				foreach (string file in Directory.GetFiles(Master.Resources("masterCsv"), "*.csv", SearchOption.AllDirectories))
				{
					SoCsv csv = new SoCsv();
					csv.fileName = Path.GetFileNameWithoutExtension(file);
					csv.content = File.ReadAllBytes(file);
					using (Stream entry = zip.CreateEntry("SoCsv/" + csv.fileName).Open())
					{
						JsonSerializer.Serialize(entry, csv, new JsonSerializerOptions { IncludeFields = true });
					}
				}
			}
			return bytes.ToArray();
		}
	}
}
