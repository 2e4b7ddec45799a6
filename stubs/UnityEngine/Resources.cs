// Part of the Unity engine stand-in: assets read from src/Resources copied beside the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml" };
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string RootPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// A file at the path gives a TextAsset or Texture2D/Sprite. With no file: art types give a blank
		// placeholder, a text asset gives null, a GameObject or component load gives a placeholder prefab,
		// and an untyped load gives a placeholder prefab for a path in a prefab folder or named like a script, a blank texture
		// for one in the images folder, and null for any other.
		public static Object Load(string path, Type type)
		{
			if (path == null)
			{
				return null;
			}
			path = path.Replace('\\', '/').Trim('/');
			string key = path + "|" + type.FullName;
			Object found;
			if (cache.TryGetValue(key, out found) && found != null)
			{
				return found;
			}
			found = LoadFile(path, type) ?? Placeholder(path, type);
			if (found != null)
			{
				cache[key] = found;
			}
			return found;
		}

		static string FindFile(string path, string[] extensions)
		{
			string basePath = Path.Combine(RootPath, path);
			foreach (string ext in extensions)
			{
				if (File.Exists(basePath + ext))
				{
					return basePath + ext;
				}
			}
			return null;
		}

		static Object LoadFile(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(path, textExtensions);
				if (file != null)
				{
					TextAsset t = new TextAsset(File.ReadAllBytes(file));
					t.name = name;
					return t;
				}
			}
			if (type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite))
			{
				string file = FindFile(path, imageExtensions);
				if (file != null)
				{
					Texture2D tex = Texture2D.FromFile(file);
					tex.name = name;
					return type == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
				}
			}
			return null;
		}

		static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset))
			{
				return null;
			}
			if (type == typeof(Object))
			{
				// a prefab: in a prefab folder, or named after the script it carries
				string folder = path.Split('/')[0].ToLowerInvariant();
				type = folder == "prefab" || Engine.FindType(name, typeof(MonoBehaviour)) != null ? type : folder == "images" ? typeof(Texture2D) : null;
				if (type == null)
				{
					return null;
				}
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = PlaceholderPrefab(path);
				return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
			{
				return null;
			}
			// a texture asset is a Texture2D
			Object blank = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type);
			blank.name = name;
			return blank;
		}

		// The prefabs whose script is named otherwise: what their loaders rely on them to carry.
		static readonly Dictionary<string, string> prefabScripts = new Dictionary<string, string>
		{
			{ "googlePlay", "GooglePlayPef" }, { "InventryOtherItemList", "OtherItemList" }, { "Critical", "CriticalAnimation" }, { "medalExchangePanel", "MedalExchange" },
			{ "TutorialInventoy", "TutorialInventory" },
		};

		// A prefab asset named after the last path part, carrying the script of that class name if one exists
		// (the class name may start with a capital, or end in "Script", as the project names its prefabs' scripts).
		internal static GameObject PlaceholderPrefab(string path)
		{
			string key = path + "|prefab";
			Object found;
			if (cache.TryGetValue(key, out found) && found != null)
			{
				return (GameObject)found;
			}
			string name = Path.GetFileName(path);
			GameObject go = new GameObject(name, true);
			go.m_placeholder = true;
			string named;
			Type script = (prefabScripts.TryGetValue(name, out named) ? Engine.FindType(named, typeof(MonoBehaviour)) : null) ?? Engine.FindType(name, typeof(MonoBehaviour)) ?? Engine.FindType(name.Length > 0 ? char.ToUpperInvariant(name[0]) + name.Substring(1) : name, typeof(MonoBehaviour)) ?? Engine.FindType(name + "Script", typeof(MonoBehaviour));
			if (script != null)
			{
				go.AddComponent(script);
			}
			cache[key] = go;
			return go;
		}

		public static void UnloadAsset(Object asset)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] data)
		{
			m_bytes = data;
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}

		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	// Asset bundles can't be read here: each asset asked for comes from the Resources rule
	// (a file of that name at the Resources root, else a placeholder).
	public class AssetBundle : Object
	{
		// The bundle's own assets, packed as the server stand-in packs them: a zip whose entry
		// "Type/name" holds that asset's serialised fields as JSON (a TextAsset: its bytes). Other
		// bytes, or none (a missing local bundle), give a blank bundle.
		readonly List<KeyValuePair<string, byte[]>> m_assets = new List<KeyValuePair<string, byte[]>>();

		public AssetBundle()
		{
		}

		internal AssetBundle(byte[] data)
		{
			if (data.Length < 2 || data[0] != 'P' || data[1] != 'K')
			{
				return;
			}
			using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
			{
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					MemoryStream bytes = new MemoryStream();
					using (Stream stream = entry.Open())
					{
						stream.CopyTo(bytes);
					}
					m_assets.Add(new KeyValuePair<string, byte[]>(entry.FullName, bytes.ToArray()));
				}
			}
		}

		public Object mainAsset
		{
			get { return null; }
		}

		// An untyped load: a text file of that name, else the asset is missing art and a blank texture.
		public Object Load(string name)
		{
			return Resources.Load(name, typeof(TextAsset)) ?? Resources.Load(name, typeof(Texture2D));
		}

		public Object this[string name]
		{
			get { return Load(name); }
		}

		public Object Load(string name, Type type)
		{
			return Resources.Load(name, type);
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			r.asset = Resources.Load(name, type);
			return r;
		}

		public Object[] LoadAll()
		{
			return LoadAll(typeof(Object));
		}

		public Object[] LoadAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (KeyValuePair<string, byte[]> asset in m_assets)
			{
				string[] parts = asset.Key.Split(new char[] { '/' }, 2);
				Type assetType = Engine.FindType(parts[0], typeof(Object));
				if (assetType != null && type.IsAssignableFrom(assetType))
				{
					Object o = assetType == typeof(TextAsset) ? new TextAsset(asset.Value) : (Object)JsonSerializer.Deserialize(asset.Value, assetType, new JsonSerializerOptions { IncludeFields = true });
					o.name = parts[1];
					list.Add(o);
				}
			}
			return list.ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_destroyed = true;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
