// Stand-in for the Unity player: builds each scene's root objects with their scripts, runs frames, and feeds taps and typing read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using Game.Scenario;
using UnityEngine;
using Utage;
using Object = UnityEngine.Object;

namespace Player
{
	public static class Program
	{
		// Each scene: the objects the scripts look up by name, as "path:Script,Script:field,field"; a
		// path is '/'-separated from its root, "!name" starts inactive (until a script shows it),
		// "-Script" starts disabled, and the fields named last are ones the scene leaves empty for the
		// script itself to fill.
		static readonly Dictionary<string, string[]> scenes = new Dictionary<string, string[]>
		{
			{ "Splash", new string[] { "UICamera:Camera,UICamera", "UIContainer", "Splash:Splash" } },
			{ "Main", new string[] {
				"UICamera:Camera,UICamera", "UIContainer:UIPanel", "UIContainer/MainBackground:BgScript", "UIContainer/coreContainer",
				"UIContainer/!header:Header", "UIContainer/!footer:Footer:mypageView,gachaView,mypageScript", "UIContainer/communicationAnimation:CommunicationAnimation",
				"CRIWARE:CriAtom", "SoundContainer", "SoundContainer/BGM_Sound:CriAtomSource", "SoundContainer/SE_Sound:CriAtomSource",
				"SoundContainer/SE_Loop_Sound:CriAtomSource", "SoundContainer/SE_Pitched_Sound:CriAtomSource", "SoundContainer/VO_Sound:CriAtomSource",
				"SoundContainer/JINGLE_Sound:CriAtomSource", "SoundContainer/SS_Sound:CriAtomSource", "Uniswf Camera:Camera", "Main Camera:Camera,Main", "UI Root:UIRoot" } },
			{ "Galdetra", new string[] {
				"UICamera:Camera,UICamera", "UI Root:UIRoot", "UI Root/UIContainer:UIPanel", "UI Root/UIContainer/coreContainer:BattleUIContainer", "UI Root/UIContainer/battlePanel:BattlePanel",
				"UI Root/UIContainer/battlePanel/playerPanel", "UI Root/UIContainer/battlePanel/playerPanel/player0:BattlePanelPlayer", "UI Root/UIContainer/battlePanel/playerPanel/player1:BattlePanelPlayer",
				"UI Root/UIContainer/battlePanel/playerPanel/player2:BattlePanelPlayer", "UI Root/UIContainer/battlePanel/playerPanel/player3:BattlePanelPlayer",
				"UI Root/UIContainer/battlePanel/playerPanel/player4:BattlePanelPlayer", "UI Root/UIContainer/battlePanel/playerPanel/player5:BattlePanelPlayer",
				"UI Root/UIContainer/LogPanel:LogPanel",
				"UI Root/Battle:Battle", "UI Root/Battle/Effect", "BattleSpinePartyContainer", "Main Camera Container",
				"Main Camera Container/Main Camera:Camera,BattleGunsight", "Uniswf Camera:Camera", "Layer Camera:Camera",
				"CRIWARE:CriAtom", "SoundContainer", "SoundContainer/BGM_Sound:CriAtomSource", "SoundContainer/SE_Sound:CriAtomSource",
				"SoundContainer/SE_Loop_Sound:CriAtomSource", "SoundContainer/SE_Pitched_Sound:CriAtomSource", "SoundContainer/VO_Sound:CriAtomSource",
				"SoundContainer/JINGLE_Sound:CriAtomSource", "SoundContainer/SS_Sound:CriAtomSource" } },
			{ "ScenarioPanel", new string[] { "AdvEngine:AdvEngine", "AdvEngine Starter", "Manageres" } },
		};

		// What a scene wires between its objects and the game once they are built.
		static readonly Dictionary<string, Action> wiring = new Dictionary<string, Action>
		{
			// The battle panel holds its six party slots, player0 to player5, in party position order.
			{ "Galdetra", () =>
				{
					List<GameObject> slots = new List<GameObject>(Children(Find("UI Root/UIContainer/battlePanel/playerPanel").transform));
					Find("UI Root/UIContainer/battlePanel").GetComponent<BattlePanel>().playersArray = slots.ToArray();
				}
			},
			// The scenario scene plays the scenario the game asked for, and its end closes it.
			{ "ScenarioPanel", () =>
				{
					AdvEngine engine = Find("AdvEngine").GetComponent<AdvEngine>();
					engine.OnEndScenario += ended => ScenarioController.GetInstance().Close();
					engine.Play(ScenarioController.GetInstance().loadingSceneName);
				}
			},
		};

		public static int Main(string[] args)
		{
			Start(args.Length > 0 ? args[0] : "Splash");
			string line;
			while (!Application.Quitting && (line = Console.ReadLine()) != null)
			{
				if (!Run(line.Trim()))
				{
					break;
				}
			}
			return 0;
		}

		/// <summary>
		/// Registers the scenes, loads the first one and runs its first frame. A name that is no
		/// scene names a script (the developer test scripts): its scene holds the UI camera and
		/// container and a root object that, once the host has brought the game to where the script
		/// expects it (StartUp), carries that script, whose object fields point at children of their
		/// names.
		/// </summary>
		public static void Start(string firstScene)
		{
			// The game's assembly is loaded before its scripts are looked up by name.
			AppDomain.CurrentDomain.Load("Game");
			Type type = scenes.ContainsKey(firstScene) ? null : Engine.FindType(firstScene, typeof(MonoBehaviour));
			if (type != null)
			{
				// the main scene's sound objects too, which the pages a script pushes play on
				List<string> objects = new List<string> { "UICamera:Camera,UICamera", "UIContainer", "UIContainer/communicationAnimation:CommunicationAnimation", type.Name };
				objects.AddRange(Array.FindAll(scenes["Main"], o => o.StartsWith("CRIWARE") || o.StartsWith("SoundContainer")));
				scenes[firstScene] = objects.ToArray();
				wiring[firstScene] = () => Find("UICamera").GetComponent<UICamera>().StartCoroutine(StartUp(() =>
				{
					GameObject root = Find(type.Name);
					Component script = root.AddComponent(type);
					foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
					{
						if (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
						{
							// a scene's object, built as a placeholder is: its parts are made up as a prefab's
							GameObject child = (GameObject)Object.Instantiate(Resources.Load("scene/" + field.Name, typeof(GameObject)));
							child.name = field.Name;
							child.transform.SetParent(root.transform, false);
							field.SetValue(script, field.FieldType == typeof(GameObject) ? (object)child : child.GetComponent(field.FieldType));
						}
					}
				}));
			}
			foreach (KeyValuePair<string, string[]> scene in scenes)
			{
				string[] objects = scene.Value;
				Action wire;
				wiring.TryGetValue(scene.Key, out wire);
				Engine.Scenes[scene.Key] = () =>
				{
					Build(objects);
					if (wire != null)
					{
						wire();
					}
				};
			}
			Engine.UrlOpener = OpenPage;
			Engine.LoadScene(firstScene);
			Engine.RunFrame();
		}

		/// <summary>
		/// What the game's start (Main, on the title's tap) does for the stored device, through the
		/// same classes: a device with a player gets its access token, the master data and the
		/// contents are loaded, and the player signs in (its reply kept in PlayerData, as Main keeps
		/// it); a new install, or a device whose player the version check says has not finished the
		/// tutorial, gets the master data and contents alone, its player being the tutorial's to
		/// make. Then done.
		/// </summary>
		static System.Collections.IEnumerator StartUp(Action done)
		{
			GameObject host = Find("UICamera");
			Game.GlobalData.PlayerData.playerUuid = Game.Util.AppSystemInfo.GetPlayerUuid();
			bool stored = !string.IsNullOrEmpty(Game.Util.AppSystemInfo.GetPlayerDeviceId()), ready = false;
			if (stored)
			{
				Game.BusinessEntities.BELAuthLogic auth = host.AddComponent<Game.BusinessEntities.BELAuthLogic>();
				auth.playerUuid = Game.GlobalData.PlayerData.playerUuid;
				auth.functionDel = (succeed, obj) => ready = succeed;
				auth.launch = true;
				while (!ready)
				{
					yield return null;
				}
				Object.Destroy(auth);
				ready = false;
				Game.BusinessEntities.BELResVesionCheckLogic check = host.AddComponent<Game.BusinessEntities.BELResVesionCheckLogic>();
				// A failed check's popup sends it again, as on the title.
				check.functionDel = (succeed, obj) =>
				{
					if (succeed)
					{
						stored = (obj as Game.BusinessEntities.MaintenaceAndVerCheckResponse).is_tutorial_end;
						ready = true;
					}
				};
				check.launch = true;
				while (!ready)
				{
					yield return null;
				}
				Object.Destroy(check);
			}
			Game.Manager.LoadManager.LoadMasterCSVData();
			ready = false;
			yield return global::Main.DownloadContents(status => ready = true);
			while (!ready)
			{
				yield return null;
			}
			if (stored)
			{
				ready = false;
				Game.Events.EngineEventManager.EventCallback signedIn = e =>
				{
					Game.GlobalData.PlayerData.GetPlayerData(((object[])e.eventParams)[0] as Game.Api.Model.PlayerSignIn.PlayerSignInResponse);
					Constants.PlayerComplicateId = Game.GlobalData.PlayerData.playerSignInResponseData.player._complicate_id;
					ready = true;
				};
				Game.Events.EngineEventManager.GetInstance().AddEventListener("player signin", signedIn);
				host.AddComponent<Game.BusinessEntities.BELPlayerSigninLogic>();
				while (!ready)
				{
					yield return null;
				}
				Game.Events.EngineEventManager.GetInstance().RemoveEventListener("player signin", signedIn);
				Object.Destroy(host.GetComponent<Game.BusinessEntities.BELPlayerSigninLogic>());
			}
			done();
		}

		static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();

		/// <summary>
		/// The phone leaves the app for the page and comes back to it. A page on this machine (the
		/// game server's login page) sends the browser back to the app with a code, which the phone
		/// hands to the game as its login plugin does: in PlayerPrefs "migrationCode", read when
		/// the game comes back.
		/// </summary>
		static void OpenPage(string url)
		{
			Engine.Pause(true);
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsLoopback)
			{
				try
				{
					System.Text.Json.JsonElement page = System.Text.Json.JsonDocument.Parse(http.GetStringAsync(uri).Result).RootElement;
					System.Text.Json.JsonElement back;
					string way = page.TryGetProperty("location", out back) ? back.GetString() ?? "" : "";
					int code = way.IndexOf("code=");
					if (code >= 0)
					{
						PlayerPrefs.SetString("migrationCode", Uri.UnescapeDataString(way.Substring(code + 5)));
					}
				}
				catch (Exception e)
				{
					Debug.LogWarning("player: page " + url + ": " + e.Message);
				}
			}
			Engine.Pause(false);
		}

		static void Build(string[] objects)
		{
			foreach (string spec in objects)
			{
				string[] parts = spec.Split(':');
				string[] names = parts[0].Split('/');
				Transform parent = null;
				GameObject go = null;
				for (int i = 0; i < names.Length; i++)
				{
					bool inactive = names[i].StartsWith("!");
					names[i] = names[i].TrimStart('!');
					go = Child(parent, names[i], false);
					if (go == null)
					{
						// An object with scripts stands for a scene object whose fields the scene
						// would set: it is built as a placeholder, as a missing prefab is.
						go = parts.Length > 1 && i == names.Length - 1 ? (GameObject)Object.Instantiate(Resources.Load("scene/" + names[i], typeof(GameObject))) : new GameObject();
						go.name = names[i];
						if (parent != null)
						{
							go.transform.SetParent(parent, false);
						}
						go.SetActive(!inactive);
					}
					parent = go.transform;
				}
				if (go.name == "Main Camera")
				{
					go.tag = "MainCamera";
				}
				foreach (string script in parts.Length > 1 ? parts[1].Split(',') : new string[0])
				{
					Type type = Engine.FindType(script.TrimStart('-'), typeof(Component));
					if (type == null)
					{
						Debug.LogWarning("player: no class " + script + " for " + parts[0]);
						continue;
					}
					Component c = go.GetComponent(type) ?? go.AddComponent(type);
					if (script.StartsWith("-"))
					{
						((Behaviour)c).enabled = false;
					}
				}
				// Fields the scene leaves empty for the script to fill: an inactive child of that
				// name keeps the placeholder from giving them a live object.
				foreach (string field in parts.Length > 2 ? parts[2].Split(',') : new string[0])
				{
					GameObject empty = new GameObject(field);
					empty.transform.SetParent(go.transform, false);
					empty.SetActive(false);
				}
			}
		}

		/// <summary>
		/// One command; false to stop.
		/// </summary>
		public static bool Run(string line)
		{
			// " #" begins a comment (a '#' right after a path names a method)
			int comment = (" " + line).IndexOf(" #");
			if (comment >= 0)
			{
				line = line.Substring(0, comment);
			}
			string[] words = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 1 ? words[1].Trim() : "";
			switch (words.Length > 0 ? words[0] : "")
			{
				case "":
					break;
				case "quit":
					return false;
				case "wait":
					Wait(float.Parse(rest, CultureInfo.InvariantCulture));
					break;
				case "show":
					Console.Write(Show(rest));
					break;
				case "tap":
					Tap(rest);
					break;
				case "slide":
					Slide(rest);
					break;
				case "swipe":
					Swipe(rest);
					break;
				case "hold":
					Hold(rest);
					break;
				case "key":
					KeyCode key;
					if (Enum.TryParse(rest, true, out key))
					{
						Input.KeysDown.Add(key);
					}
					else
					{
						Console.WriteLine("no key " + rest + " (" + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")");
					}
					Frame();
					break;
				case "type":
					Type(rest);
					break;
				default:
					Console.WriteLine("unknown command: " + line + " (tap PATH[#Method], type PATH[#Method] TEXT, slide PATH[#Method] VALUE, swipe PATH up|down|left|right, hold PATH SECONDS, key NAME, wait SECONDS, show [PATH], quit)");
					break;
			}
			return true;
		}

		/// <summary>
		/// "PATH#Method": a tap on the object, then what a prefab's button wires to it: Method is
		/// called on the first script that has it, on the object or up its parents (a method that
		/// takes the tapped object gets it), or, for a copy of an object of the scene, from its original.
		/// </summary>
		static void Tap(string rest)
		{
			string method = Method(ref rest);
			GameObject go = Find(rest);
			bool done = UICamera.SimulateClick(go);
			if (done && method != null)
			{
				Wire(go, method, rest);
			}
			Report(rest, done);
		}

		// Takes "#Method" off the command (a '#' before a digit is part of an object's name).
		static string Method(ref string rest)
		{
			int hash = rest.LastIndexOf('#');
			if (hash < 0 || hash + 1 >= rest.Length || !(char.IsLetter(rest[hash + 1]) || rest[hash + 1] == '_'))
			{
				return null;
			}
			string method = rest.Substring(hash + 1).Split(' ')[0];
			rest = rest.Remove(hash, method.Length + 1);
			return method;
		}

		// The path (names may hold spaces, as "Scroll View") and the last word after it.
		static string[] PathAnd(string rest)
		{
			int space = rest.TrimEnd().LastIndexOf(' ');
			return space < 0 ? new string[] { rest.Trim() } : new string[] { rest.Substring(0, space).Trim(), rest.Substring(space + 1).Trim() };
		}

		/// <summary>
		/// "PATH[#Method] TEXT": the UIInput at or under PATH takes the text as typed (an empty one
		/// too) and submits it; Method is called as its change's target, once the text is typed.
		/// </summary>
		static void Type(string rest)
		{
			int space = rest.IndexOf(' ');
			string path = space < 0 ? rest : rest.Substring(0, space);
			string method = Method(ref path);
			EventDelegate.Callback changed = method == null ? null : (EventDelegate.Callback)(() => Wire(UIInput.current.gameObject, method, path));
			Report(path, UICamera.SimulateType(Find(path), space < 0 ? "" : rest.Substring(space + 1), changed));
		}

		/// <summary>
		/// "PATH[#Method] VALUE": the UISlider at or under PATH takes the value as a drag gives it,
		/// firing its change; Method is then called as its change's target.
		/// </summary>
		static void Slide(string rest)
		{
			string method = Method(ref rest);
			string[] words = PathAnd(rest);
			GameObject go = Find(words[0]);
			UISlider slider = go == null ? null : go.GetComponentInChildren<UISlider>();
			if (slider != null && words.Length > 1)
			{
				slider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
				if (method != null)
				{
					UIProgressBar.current = slider;
					Wire(slider.gameObject, method, words[0]);
					UIProgressBar.current = null;
				}
			}
			Report(words[0], slider != null && words.Length > 1);
		}

		/// <summary>
		/// "PATH DIRECTION": a finger's drag from the object, 150 pixels up, down, left or right: the
		/// press, a frame, the drag, a frame, the release.
		/// </summary>
		static void Swipe(string rest)
		{
			string[] words = PathAnd(rest);
			GameObject go = Find(words[0]);
			int way = Array.IndexOf(new string[] { "up", "down", "left", "right" }, words.Length > 1 ? words[1].ToLowerInvariant() : "");
			bool done = way >= 0 && UICamera.SimulatePress(go, true, false);
			if (done)
			{
				Frame();
				UICamera.SimulateDrag(go, new Vector2(way == 2 ? -150f : way == 3 ? 150f : 0f, way == 0 ? 150f : way == 1 ? -150f : 0f));
				Frame();
				UICamera.SimulatePress(go, false, true);
			}
			Report(words[0], done);
		}

		/// <summary>
		/// "PATH SECONDS": a finger held on the object for that long (a ray through it hits the
		/// object), then lifted.
		/// </summary>
		static void Hold(string rest)
		{
			string[] words = PathAnd(rest);
			GameObject go = Find(words[0]);
			bool done = words.Length > 1 && UICamera.SimulatePress(go, true, false);
			if (done)
			{
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				UICamera.SimulatePress(go, false, false);
			}
			Report(words[0], done);
		}

		// The prefab's wiring of the object to Method, or a line saying that no script has it.
		static void Wire(GameObject go, string method, string path)
		{
			if (!CallTarget(go, method))
			{
				Console.WriteLine("no script with " + method + " at " + path);
			}
		}

		static bool CallTarget(GameObject go, string method)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				foreach (MonoBehaviour script in t.GetComponents<MonoBehaviour>())
				{
					if (Engine.CallMessage(Engine.Wired(script), method, go))
					{
						return true;
					}
				}
			}
			// a copy's button keeps its original's wiring to the scripts outside it
			GameObject original = Engine.CopiedFrom(go);
			return original != null && CallTarget(original, method);
		}

		static void Report(string path, bool done)
		{
			if (!done)
			{
				Console.WriteLine((Find(path) == null ? "no active object at " : "not taken: ") + path);
			}
			Frame();
		}

		/// <summary>
		/// The frame a command runs: as in a wait, the open HTTP requests have their replies first,
		/// so that what the frame sees of them does not depend on the machine's speed or load.
		/// </summary>
		static void Frame()
		{
			for (DateTime limit = DateTime.Now.AddMinutes(1); Engine.PendingRequests > 0 && DateTime.Now < limit; )
			{
				Thread.Sleep(2);
			}
			Engine.RunFrame();
		}

		/// <summary>
		/// Runs frames for that much game time, and waits for the HTTP requests that are open (up to
		/// a minute of real time): a request takes no game time, and a frame follows its reply.
		/// </summary>
		public static void Wait(float seconds)
		{
			DateTime limit = DateTime.Now.AddMinutes(1);
			bool replied = false;
			for (int i = 0; (i < seconds / Engine.FrameStep || Engine.PendingRequests > 0 || replied) && DateTime.Now < limit && !Application.Quitting; )
			{
				if (Engine.PendingRequests > 0)
				{
					Thread.Sleep(2);
					replied = true;
					continue;
				}
				Engine.RunFrame();
				replied = false;
				i++;
			}
		}

		/// <summary>
		/// The active object at a '/'-separated path from a root object's name.
		/// </summary>
		public static GameObject Find(string path)
		{
			GameObject go = null;
			foreach (string name in path.Split('/'))
			{
				go = Child(go == null ? null : go.transform, name, true);
				if (go == null)
				{
					return null;
				}
			}
			return go;
		}

		// "NAME@N" is the Nth (from 0) of the siblings of that name.
		static GameObject Child(Transform parent, string name, bool active)
		{
			int at = name.LastIndexOf('@');
			int n = 0;
			if (at > 0 && int.TryParse(name.Substring(at + 1), out n))
			{
				name = name.Substring(0, at);
			}
			IEnumerable<GameObject> list = parent == null ? Engine.Roots : Children(parent);
			foreach (GameObject go in list)
			{
				if (go != null && go.name == name && (!active || go.activeInHierarchy) && n-- == 0)
				{
					return go;
				}
			}
			return null;
		}

		static IEnumerable<GameObject> Children(Transform parent)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				yield return parent.GetChild(i).gameObject;
			}
		}

		/// <summary>
		/// The active objects under the path (all roots when empty), indented, with what their
		/// labels, sprites, toggles and sliders show.
		/// </summary>
		public static string Show(string path)
		{
			StringBuilder text = new StringBuilder();
			if (path == "")
			{
				foreach (GameObject go in Engine.Roots)
				{
					Show(text, go, 0);
				}
			}
			else if (Find(path) != null)
			{
				Show(text, Find(path), 0);
			}
			else
			{
				text.AppendLine("no active object at " + path);
			}
			return text.ToString();
		}

		static void Show(StringBuilder text, GameObject go, int depth)
		{
			if (go == null || !go.activeInHierarchy)
			{
				return;
			}
			text.Append(' ', depth * 2).Append(go.name);
			// after the first of active siblings sharing a name, the "@N" that picks it
			int n = 0;
			foreach (GameObject sibling in go.transform.parent == null ? Engine.Roots : Children(go.transform.parent))
			{
				if (sibling == go)
				{
					break;
				}
				n += sibling.name == go.name && sibling.activeInHierarchy ? 1 : 0;
			}
			if (n > 0)
			{
				text.Append('@').Append(n);
			}
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is UILabel)
				{
					text.Append(" \"").Append(((UILabel)c).text).Append('"');
				}
				else if (c is UISprite)
				{
					text.Append(" sprite=").Append(((UISprite)c).spriteName);
				}
				else if (c is UISlider)
				{
					text.Append(" value=").Append(((UISlider)c).value.ToString(CultureInfo.InvariantCulture));
				}
				else if (c.GetType().Name == "UIToggle")
				{
					text.Append(" value=").Append(c.GetType().GetProperty("value").GetValue(c, null));
				}
			}
			text.AppendLine();
			foreach (GameObject child in Children(go.transform))
			{
				Show(text, child, depth + 1);
			}
		}
	}
}
