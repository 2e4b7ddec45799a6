// Stand-in for the game's server: the one player's state, seeded from seed.json, the devices that sign in to it, and the master CSVs it prices things from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Game.Api.Model.BattleResponse.Param;
using Game.Api.Model.PlayerSignIn;
using Game.BusinessEntities;
using Game.GlobalData;
using LitJson;

namespace GameServer
{
	/// <summary>
	/// A registered device; signed_up once it has created (or is bound to) a player. player is
	/// the one it signed up, none for the seed player's device; login_bonus_date the day (since
	/// 1970) its sign-in last showed the login bonus.
	/// </summary>
	public class Device
	{
		public string device_id;
		public string udid;
		public string secret_key;
		public bool signed_up;
		public PlayerSignInResponse player;
		public int login_bonus_date;
	}

	/// <summary>
	/// Another player, as friend lists and searches show them; relation is "friend", "received"
	/// (asked to be our friend), "sent" (we asked) or empty; presentDay is the day (since 1970)
	/// a present last went to them.
	/// </summary>
	public class OtherPlayer
	{
		public string complicate_id;
		public string relation;
		public BELFriendListFriend friend;
		public int presentDay;
	}

	/// <summary>
	/// What receiving a mail puts into the inventory: a count of one master id added to the
	/// sign-in list of that name (player_material, player_weapon, player_npc_character, ...), or
	/// money, coin, friend_point.
	/// </summary>
	public class Gift
	{
		public int player_mail_id;
		public string list;
		public int master_id;
		public int amount;
	}

	/// <summary>
	/// The shape of seed.json.
	/// </summary>
	public class Seed
	{
		public string device_id;
		public PlayerSignInResponse signin;
		public List<OtherPlayer> others;
		public List<Gift> gifts;
		public int login_bonus_day;
		public Gift login_bonus_gift;
		public List<Gift> new_player_items;
		public List<BELGachaEntity> gacha_list;
		public List<BELQuestSpecialGroup> special_quest_groups;
		public BattleParam battle_param;
		public List<QuestBattleLayout> quest_battles;
		public List<RankingGroup> ranking_groups;
		public List<ExchangeTab> medal_exchange;
	}

	public static class State
	{
		public static string seedDeviceId;
		public static PlayerSignInResponse player;
		public static List<OtherPlayer> others;
		public static List<Gift> gifts;
		public static List<BELGachaEntity> gachaList;
		// The open special quest groups; their stages are the m_quest rows of each group.
		public static List<BELQuestSpecialGroup> specialGroups;
		// Quests opened with their key items.
		public static List<int> released = new List<int>();
		// The seed's login bonus, shown at a device's first sign-in of a day, and what its day
		// (counted from 1 in each bonus's reward list) puts in the gift box.
		public static List<LoginBonusEntity> loginBonus;
		public static int loginBonusDay;
		public static Gift loginBonusGift;
		// What a new player owns from its sign-up: the item tour's materials and quality up stone.
		public static List<Gift> newPlayerItems;
		// The seed's login display, answered at each sign-in.
		public static List<LoginDisplayData> loginDisplay;
		public static BattleParam battleParam;
		// The monsters of a quest's battles where the quest has its own; others meet m_monster in turn.
		public static List<QuestBattleLayout> questBattles;
		public static List<RankingGroup> rankingGroups;
		public static List<ExchangeTab> medalExchange;
		/// <summary>
		/// The birthday the player gave before a first purchase; null until then.
		/// </summary>
		public static DateTime? birthday;
		public static Dictionary<string, Device> devices = new Dictionary<string, Device>();
		// The outside sign-in service: the code of the one account of this machine, and the
		// device whose player each code was linked to by an export.
		public static string accountCode;
		public static Dictionary<string, string> accounts = new Dictionary<string, string>();
		static Dictionary<string, string> tokens = new Dictionary<string, string>();
		static int nextId = 100000;
		public static Random random = new Random();

		public static void Load(string seedPath, [System.Runtime.CompilerServices.CallerFilePath] string source = "")
		{
			seedPath = seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
			if (!File.Exists(seedPath))
			{
				seedPath = Path.Combine(Path.GetDirectoryName(source), "seed.json");
			}
			Seed seed = JsonMapper.ToObject<Seed>(File.ReadAllText(seedPath));
			seedDeviceId = seed.device_id;
			player = seed.signin;
			player.player.device_id = seed.device_id;
			others = seed.others ?? new List<OtherPlayer>();
			gifts = seed.gifts ?? new List<Gift>();
			gachaList = seed.gacha_list ?? new List<BELGachaEntity>();
			specialGroups = seed.special_quest_groups ?? new List<BELQuestSpecialGroup>();
			released.Clear();
			battleParam = seed.battle_param;
			questBattles = seed.quest_battles ?? new List<QuestBattleLayout>();
			rankingGroups = seed.ranking_groups ?? new List<RankingGroup>();
			medalExchange = seed.medal_exchange ?? new List<ExchangeTab>();
			birthday = null;
			devices.Clear();
			nextId = 100000;
			tokens.Clear();
			accounts.Clear();
			accountCode = random.Next(10000000, 100000000).ToString();
			Fill(player);
			loginBonus = player.login_campaign_list;
			loginBonusDay = seed.login_bonus_day;
			loginBonusGift = seed.login_bonus_gift;
			newPlayerItems = seed.new_player_items ?? new List<Gift>();
			loginDisplay = player.login_disp_direction;
			Fill(player.player_quest_clear);
			UnitApi.Prepare();
			if (player.player.hp_info == null)
			{
				player.player.hp_info = new HpInfo();
			}
			// The seed's stamina counts from the server's start.
			player.player.hp_info.current_time = Now();
			Device device = new Device();
			device.device_id = seed.device_id;
			device.signed_up = true;
			devices[device.device_id] = device;
		}

		/// <summary>
		/// Lists the seed leaves out start empty, as the client reads them without a null check.
		/// </summary>
		static void Fill(object model)
		{
			foreach (System.Reflection.FieldInfo field in model.GetType().GetFields())
			{
				if (field.GetValue(model) == null && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
				{
					field.SetValue(model, Activator.CreateInstance(field.FieldType));
				}
			}
		}

		public static int NewId()
		{
			return nextId++;
		}

		public static int Now()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// The day (since 1970) of the server's clock: presents and the login bonus go once a day.
		public static int Today()
		{
			return Now() / 86400;
		}

		public static Device Register(string udid, string secretKey)
		{
			Device device = new Device();
			device.device_id = Guid.NewGuid().ToString("N");
			device.udid = udid;
			device.secret_key = secretKey;
			devices[device.device_id] = device;
			return device;
		}

		/// <summary>
		/// A token for a known device whose secret key matches the one it registered with (the
		/// seed device registered with none, so any key is taken for it).
		/// </summary>
		public static string Token(string deviceId, string secretKey)
		{
			Device device;
			if (deviceId == null || !devices.TryGetValue(deviceId, out device))
			{
				throw new HttpFail(401, "unknown device id");
			}
			if (device.secret_key != null && device.secret_key != secretKey)
			{
				throw new HttpFail(401, "secret key does not match the device");
			}
			string token = Guid.NewGuid().ToString("N");
			tokens[token] = deviceId;
			return token;
		}

		public static Device DeviceOfToken(string header)
		{
			if (string.IsNullOrEmpty(header))
			{
				return null;
			}
			string token = header.StartsWith("galnovo ") ? header.Substring(8) : header;
			string deviceId;
			Device device;
			if (tokens.TryGetValue(token, out deviceId) && devices.TryGetValue(deviceId, out device))
			{
				return device;
			}
			return null;
		}
	}

	/// <summary>
	/// The master CSVs under Resources/masterCsv (beside the build output, or src/Resources), read
	/// by header name; each row is keyed by its first column, the id.
	/// </summary>
	public static class Master
	{
		static Dictionary<string, Dictionary<int, Dictionary<string, string>>> tables = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();
		static string root;

		public static Dictionary<int, Dictionary<string, string>> Table(string name)
		{
			Dictionary<int, Dictionary<string, string>> table;
			if (tables.TryGetValue(name, out table))
			{
				return table;
			}
			table = new Dictionary<int, Dictionary<string, string>>();
			tables[name] = table;
			string file = FindFile(name);
			if (file == null)
			{
				Console.WriteLine("master table " + name + " not found");
				return table;
			}
			List<List<string>> rows = Parse(File.ReadAllText(file));
			if (rows.Count == 0)
			{
				return table;
			}
			List<string> header = rows[0];
			for (int i = 1; i < rows.Count; i++)
			{
				int id;
				if (rows[i].Count == 0 || !int.TryParse(rows[i][0], out id))
				{
					continue;
				}
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int c = 0; c < header.Count && c < rows[i].Count; c++)
				{
					row[header[c].Trim()] = rows[i][c];
				}
				table[id] = row;
			}
			return table;
		}

		public static Dictionary<string, string> Row(string name, int id)
		{
			Dictionary<string, string> row;
			return Table(name).TryGetValue(id, out row) ? row : null;
		}

		public static bool Has(string name, int id)
		{
			return Row(name, id) != null;
		}

		public static int Int(string name, int id, string column, int def = 0)
		{
			return Int(Row(name, id), column, def);
		}

		public static int Int(Dictionary<string, string> row, string column, int def = 0)
		{
			string text;
			double value;
			if (row == null || !row.TryGetValue(column, out text) || !double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
			{
				return def;
			}
			return (int)value;
		}

		public static string Str(Dictionary<string, string> row, string column)
		{
			string text;
			return row != null && row.TryGetValue(column, out text) ? text : string.Empty;
		}

		static string FindFile(string name)
		{
			root = root ?? Resources("masterCsv");
			if (root == null)
			{
				return null;
			}
			string[] found = Directory.GetFiles(root, name + ".csv", SearchOption.AllDirectories);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// A path under the game's Resources: beside the build output, else in src/Resources of
		/// the checkout this file was built from.
		/// </summary>
		public static string Resources(string path, [System.Runtime.CompilerServices.CallerFilePath] string source = "")
		{
			string beside = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string checkout = Path.Combine(Path.GetDirectoryName(source), "..", "..", "src", "Resources", path);
			foreach (string candidate in new string[] { beside, checkout })
			{
				if (Directory.Exists(candidate) || File.Exists(candidate))
				{
					return Path.GetFullPath(candidate);
				}
			}
			return null;
		}

		/// <summary>
		/// Comma separated, double quotes around a field that holds commas, quotes or line breaks.
		/// </summary>
		static List<List<string>> Parse(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			text = text.TrimStart('\uFEFF');
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else if (c == '"')
					{
						quoted = false;
					}
					else
					{
						field.Append(c);
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Clear();
				}
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					row.Add(field.ToString());
					field.Clear();
					if (row.Count > 1 || row[0].Length > 0)
					{
						rows.Add(row);
					}
					row = new List<string>();
				}
				else
				{
					field.Append(c);
				}
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
