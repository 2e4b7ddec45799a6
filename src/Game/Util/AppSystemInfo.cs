using UnityEngine;
using System;


namespace Game.Util
{
    public class AppSystemInfo
    {
		private const string Galdetra_Player_UUID_File_Name = "Galdetra_Player_uuid.txt";
		private const string Galdetra_Player_DEVICE_ID_File_Name = "Galdetra_Player_Device_Id.txt";

		/// <summary>
		/// Caches the version file hash. An empty value makes the getter read the file again.
		/// </summary>
		public static string ResFileVersionInfoHashCode = string.Empty;
		public static bool IsCachingClear = false;
		// クリアキャッシュしなければならないのフラグ
		public static readonly string GZIP = "on";
		// gzip压缩开关

		/// <summary>
		/// Gets the local path.
		/// 现在文件路径
		/// Local path.
		/// </summary>
		/// <value>The local path.</value>
		public static readonly string LocalPath = "file://" + Application.persistentDataPath + "/" + "Resources" + "/" + "Data" + "/";

		public static readonly string LocalPathWrite = Application.persistentDataPath + "/" + "Resources" + "/" + "Data" + "/";

		public static void SetNoBackupFlag()
		{
		}

        #region"文件操作"
		public const string ResFileVersionInfo = "ResFileVersionInfo.csv";
		public const string ResFileVersionInfoNew = "ResFileVersionInfoNew.csv";
		public const string ResFileVersionInfoTutorial = "ResFileVersionInfoTutorial.csv";
		#region "路径操作"

		public static string GetDataPath(string fileName)
		{
			return LocalPath + fileName;
		}

		/// <summary>
		/// Gets the player device identifier.デバイスID
		/// 
		/// </summary>
		/// <returns>The player device identifier.</returns>
		public static string GetPlayerDeviceId()
		{
			string str = string.Empty;
			// Returns an empty string when no device id file has been saved.
			if (FileManage.Exists(FileManage.PathFormat(Galdetra_Player_DEVICE_ID_File_Name)))
			{
				str = FileManage.ReadString(FileManage.PathFormat(Galdetra_Player_DEVICE_ID_File_Name));
			}			
			return str;
		}

		/// <summary>
		/// Gets the player UUID.
		/// </summary>
		/// <returns>The player UUID.</returns>
		public static string GetPlayerUuid()
		{
			string uuid = string.Empty;
			if (FileManage.Exists (FileManage.PathFormat (Galdetra_Player_UUID_File_Name))) {
				//uuidローカルファイルが存在して場合
				//ローカルから取得
				uuid = FileManage.ReadString (FileManage.PathFormat(Galdetra_Player_UUID_File_Name));				
				// An empty file is treated like a missing one: a new GUID is made and saved, so
				// the id stays the same on later calls.
				if (string.IsNullOrEmpty(uuid))
				{
					uuid = Guid.NewGuid ().ToString();
					FileManage.WriteString(FileManage.PathFormat(Galdetra_Player_UUID_File_Name), uuid);
				}
			} else {
				//uuidローカルファイルが存在しない場合
				//初回ゲーム起動
				//Guidを取得
				uuid = Guid.NewGuid ().ToString();
				FileManage.WriteString(FileManage.PathFormat(Galdetra_Player_UUID_File_Name),uuid);
			}
			return uuid;
		}

		/// <summary>
		/// Gets the hash code for veision file.
		/// </summary>
		/// <value>The hash code for veision file.</value>
		public static string HashCodeForVesionFile
		{
			get
			{
				// Returns the cached hash without touching the file. The setter can replace or
				// clear it.
				if (!string.IsNullOrEmpty (ResFileVersionInfoHashCode)) {
					return ResFileVersionInfoHashCode;
				}
				if (FileManage.Exists(FileManage.PathFormat(ResFileVersionInfo))) {
					MyDebug.Log("file exist");
					ResFileVersionInfoHashCode = FileManage.GetFileHash (FileManage.PathFormat (ResFileVersionInfo)); 	
					MyDebug.Log("hashCode:" + ResFileVersionInfoHashCode);
				}
				// Stays empty when the version file does not exist, so the next call checks again.
				return ResFileVersionInfoHashCode;
			}
			set {
				ResFileVersionInfoHashCode = value;
			}
		}
		#endregion
		#endregion
		#region"系统设定"

		/// <summary>
		/// Gets the app scheme.
		/// </summary>
		/// <returns>The app scheme.</returns>
		public static string GetAppScheme() {
			return "swordartonline-cr-develop://auth/";
		}
		#endregion
    }
}
