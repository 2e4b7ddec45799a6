// Part of the Unity engine stand-in: time, logging, application, settings, device and input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static double s_time;
		static double s_unscaled;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get { return (float)s_unscaled; } }
		public static float unscaledDeltaTime { get; private set; }
		// Game time too, unscaled: frames run as fast as the host asks.
		public static float realtimeSinceStartup { get { return (float)s_unscaled; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			s_unscaled += step;
			deltaTime = step * timeScale;
			s_time += (double)step * timeScale;
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
			Application.Report(text, "", type);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception e)
		{
			string message = e.GetType().Name + ": " + e.Message;
			Console.Error.WriteLine("Exception: " + message + "\n" + e.StackTrace);
			Application.Report(message, e.StackTrace ?? "", LogType.Exception);
		}
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static string s_loadedLevelName = "";
		static LogCallback s_callback;
		static bool s_reporting;

		public static void RegisterLogCallback(LogCallback handler)
		{
			s_callback = handler;
		}

		internal static void Report(string condition, string stackTrace, LogType type)
		{
			if (s_reporting)
			{
				return;
			}
			s_reporting = true;
			try
			{
				if (s_callback != null)
				{
					s_callback(condition, stackTrace, type);
				}
			}
			finally
			{
				s_reporting = false;
			}
		}

		// A folder of the run: $UNITY_PERSISTENT_DATA_PATH, else ./persistent
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p))
				{
					p = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
				}
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
		}

		public static RuntimePlatform platform
		{
			// Always Linux, unlike Unity, which reports the platform the player actually runs on,
			// so code that branches on iPhone or Android never takes those branches here.
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isPlaying
		{
			// Fixed at true, whereas Unity gives false in the editor outside play mode.
			get { return true; }
		}

		public static string loadedLevelName
		{
			get { return s_loadedLevelName; }
		}

		// The level loads at the end of the frame, through the host's scene list (Engine.Scenes).
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.RequestLoad(name, true);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.RequestLoad(name, false);
			// The operation is already done when it is returned, although the level only loads at
			// the end of the frame, while in Unity isDone stays false until the level has loaded.
			return new AsyncOperation();
		}

		public static bool Quitting { get; private set; }

		public static void Quit()
		{
			// Only sets the flag and logs, unlike Unity, where the player shuts down, so the
			// process keeps running after this call.
			Quitting = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
			if (Engine.UrlOpener != null)
			{
				Engine.UrlOpener(url);
			}
		}
	}

	// Kept as "key<TAB>type<TAB>value" lines in a file under Application.persistentDataPath.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string s_path;

		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_values == null || s_path != path)
				{
					s_path = path;
					s_values = new Dictionary<string, object>();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path))
						{
							string[] p = line.Split('\t');
							if (p.Length < 3)
							{
								continue;
							}
							string value = Unescape(p[2]);
							if (p[1] == "i")
							{
								s_values[Unescape(p[0])] = int.Parse(value);
							}
							else if (p[1] == "f")
							{
								s_values[Unescape(p[0])] = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
							}
							else
							{
								s_values[Unescape(p[0])] = value;
							}
						}
					}
				}
				return s_values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Writes the whole file on every set, whereas Unity keeps changes in memory until Save
			// is called or the application quits.
			Save();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(s_path, sb.ToString());
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
			{
				Save();
			}
		}
	}

	public static class SystemInfo
	{
		// Stable per machine: a hash of /etc/machine-id (or the host name).
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = null;
				try
				{
					id = File.ReadAllText("/etc/machine-id").Trim();
				}
				catch (Exception)
				{
				}
				if (string.IsNullOrEmpty(id))
				{
					id = Environment.MachineName;
				}
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(id));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}

		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// The model and the graphics figures below are fixed values, unlike Unity, which reads
		/// them from the device.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
	}

	public static class Screen
	{
		/// <summary>
		/// These can be set and start at fixed defaults, while Unity's width and height are
		/// read-only and report the real window size.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27
	}

	// No device: the host sets the keys pressed during the next frame, and moves one finger (also
	// the mouse's left button).
	public static class Input
	{
		public static readonly List<Touch> Touches = new List<Touch>();
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		static bool s_held, s_down, s_up;
		// the object under the finger, which a ray through it hits
		internal static GameObject s_under;
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return Touches.Count; } }
		public static Touch GetTouch(int i) { return Touches[i]; }
		public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }

		// The finger goes down on an object, moves or lifts at a screen point: the next frame sees it
		// (down and up for that frame only), and a lifted finger is gone after it.
		public static void Finger(GameObject under, Vector2 position, TouchPhase phase)
		{
			s_under = under;
			mousePosition = position;
			Touches.Clear();
			Touches.Add(new Touch { position = position, phase = phase });
			s_down |= phase == TouchPhase.Began;
			s_up |= phase == TouchPhase.Ended;
			s_held = phase != TouchPhase.Ended;
		}

		internal static void EndFrame()
		{
			KeysDown.Clear();
			s_down = false;
			if (s_up)
			{
				s_up = false;
				s_under = null;
				Touches.Clear();
			}
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum Space
	{
		World,
		Self
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Holds a single type, while Unity's attribute also has m_Type1 and m_Type2, with
		/// constructors taking two or three types.
		/// </summary>
		public readonly Type m_Type0;

		public RequireComponent(Type type)
		{
			m_Type0 = type;
		}
	}
}

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}

	// There is no Android runtime here: the objects can be made, and every call answers the type's default.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Set<T>(string fieldName, T value) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
