using System;
using System.Collections.Generic;

/// <summary>
/// Settings of the client. The server address is read from the environment variable
/// GAME_SERVER, by default the game server on this machine; every other address is built on it.
/// </summary>
public class Constants
{
	/// <summary>
	/// Kind of dropped thing a result list shows.
	/// </summary>
	public enum DropType
	{
		Item,
		Weapon,
		Card
	}

	/// <summary>
	/// reward_type codes of a reward: 5 a weapon, 6 an armor, 7 an accessory, 9 a character.
	/// </summary>
	public enum RewardType
	{
		ArmourType = 5,
		Armor = 6,
		Accessory = 7,
		NPCCharacter = 9
	}

	public static string SERVER_STRING
	{
		get { return Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8080"; }
	}

	/// <summary>
	/// Where the asset bundles are fetched from; there is one platform here.
	/// </summary>
	public static string SERVER_PATH_URL
	{
		get { return SERVER_STRING + "/assetbundle/"; }
	}

	public static string PlatformPath
	{
		get { return SERVER_PATH_URL; }
	}

	/// <summary>
	/// Page opened when the server asks for a newer client.
	/// </summary>
	public static string AppUpdateURL
	{
		get { return SERVER_STRING + "/update"; }
	}

	/// <summary>
	/// Base of the web view pages; the version check replaces it with the server's value.
	/// </summary>
	public static string WebViewBaseUrl = SERVER_STRING;

	/// <summary>
	/// Sent as X-CLIENT-VERSION and shown on the start and loading screens.
	/// </summary>
	public const string appVersion = "1.0.0";

	/// <summary>
	/// The master CSVs are read from Resources (masterCsv/) in place of the downloaded tables.
	/// </summary>
	public static readonly bool read_local_csv = true;

	/// <summary>
	/// Set while the friend screens are opened from the friend search rather than from a quest.
	/// </summary>
	public static bool isFriendSearchOrQuestFriendSearch = false;

	/// <summary>
	/// Achievements by the key the game unlocks them under.
	/// </summary>
	public static readonly Dictionary<string, string> AchievementKey = new Dictionary<string, string>
	{
		{ "regist", "regist" }
	};

	/// <summary>
	/// The player's ID for friend search, kept on the device from its last sign-in, so that the
	/// title shows it; empty before the first.
	/// </summary>
	public static string PlayerComplicateId
	{
		get
		{
			return UnityEngine.PlayerPrefs.GetString("galdetra_playerComplicateId");
		}
		set
		{
			UnityEngine.PlayerPrefs.SetString("galdetra_playerComplicateId", value ?? string.Empty);
		}
	}
}
