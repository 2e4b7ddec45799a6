using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Game.Util
{
	/// <summary>
	/// Files the game keeps on the device: names are placed under Application.persistentDataPath.
	/// </summary>
	public class FileManage
	{
		/// <summary>
		/// The local storage path of a file name (a relative path such as "Data/sound/BGM.acb" is kept).
		/// </summary>
		public static string PathFormat(string fileName)
		{
			return Path.Combine(Application.persistentDataPath, fileName);
		}

		public static bool Exists(string path)
		{
			return File.Exists(path);
		}

		public static string ReadString(string path)
		{
			return File.ReadAllText(path, Encoding.UTF8);
		}

		public static void WriteString(string path, string text)
		{
			CreateDirectory(path);
			File.WriteAllText(path, text, new UTF8Encoding(false));
		}

		public static void WriteAllBytes(string path, byte[] bytes)
		{
			CreateDirectory(path);
			File.WriteAllBytes(path, bytes);
		}

		/// <summary>
		/// The MD5 of the file's bytes as lower-case hex.
		/// </summary>
		public static string GetFileHash(string path)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(File.ReadAllBytes(path));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash)
				{
					sb.Append(b.ToString("x2"));
				}
				return sb.ToString();
			}
		}

		private static void CreateDirectory(string path)
		{
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
		}
	}
}
