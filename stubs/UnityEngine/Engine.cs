// Part of the Unity engine stand-in: the scene, the frame loop, coroutines and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Entry point of the host (stubs/Player): register scenes, load one, run frames.
	public static class Engine
	{
		// Scene name -> builds that scene's root objects.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		// Game time that one frame advances (unscaled).
		public static float FrameStep = 1f / 30f;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static bool building;
		static string pendingLevel;
		static bool pendingAdditive;
		const int MaxFillDepth = 3;

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		// The root objects of the loaded scene(s), in creation order.
		public static IList<GameObject> Roots
		{
			get { return roots.AsReadOnly(); }
		}

		// Number of WWW requests still running.
		public static int PendingRequests
		{
			get { return WWW.s_open; }
		}

		// Destroys the scene (except DontDestroyOnLoad roots) and builds the named one now.
		public static void LoadScene(string name)
		{
			LoadScene(name, false);
		}

		static void LoadScene(string name, bool additive)
		{
			Action build;
			if (!Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene list");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in roots.ToArray())
				{
					if (!go.m_dontDestroy)
					{
						DestroyNow(go);
					}
				}
				Application.s_loadedLevelName = name;
			}
			// as on a scene load, Awake and OnEnable run once all the scene's objects exist
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in roots.ToArray())
			{
				Activate(go);
			}
		}

		internal static bool Building
		{
			get { return building; }
		}

		internal static void RequestLoad(string name, bool additive)
		{
			pendingLevel = name;
			pendingAdditive = additive;
		}

		// Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, destroys, level load.
		public static void RunFrame()
		{
			Time.Advance(FrameStep);
			List<MonoBehaviour> scripts = ActiveScripts();
			foreach (MonoBehaviour mb in scripts)
			{
				if (!mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed)
				{
					mb.m_started = true;
					Starting = mb;
					object r = CallMethod(mb, "Start", null, false);
					Starting = null;
					if (r is IEnumerator)
					{
						StartCoroutine(mb, (IEnumerator)r, "Start");
					}
				}
			}
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed)
				{
					CallMethod(mb, "Update", null, false);
				}
			}
			RunInvokes();
			ResumeCoroutines(false);
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed)
				{
					CallMethod(mb, "LateUpdate", null, false);
				}
			}
			// Nothing is culled: an active object is seen from its first frame until it is hidden.
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed && !mb.m_visible)
				{
					mb.m_visible = true;
					CallMethod(mb, "OnBecameVisible", null, false);
				}
			}
			ResumeCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level, pendingAdditive);
			}
		}

		// What the host does when the game opens a URL (the phone leaves the app for the page).
		public static Action<string> UrlOpener;

		// The app going to the background (true) or back to the front (false): OnApplicationPause on each running script.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in ActiveScripts())
			{
				if (!mb.m_destroyed)
				{
					CallMethod(mb, "OnApplicationPause", paused, true);
				}
			}
		}

		static List<MonoBehaviour> ActiveScripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects(false))
			{
				foreach (Component c in go.m_components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_enabled && mb.m_awoken)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		// Every scene object, depth first; only the active ones unless includeInactive.
		public static IEnumerable<GameObject> AllObjects(bool includeInactive)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in roots)
			{
				AddTree(list, go, includeInactive);
			}
			return list;
		}

		static void AddTree(List<GameObject> list, GameObject go, bool includeInactive)
		{
			if (go.m_destroyed || (!includeInactive && !go.m_activeSelf))
			{
				return;
			}
			list.Add(go);
			foreach (Transform t in go.transform.m_children)
			{
				AddTree(list, t.gameObject, includeInactive);
			}
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in AllObjects(false))
			{
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.m_components.ToArray())
				{
					if (type.IsInstanceOfType(c) && !c.m_destroyed && (!(c is Behaviour) || ((Behaviour)c).m_enabled))
					{
						yield return c;
					}
				}
			}
		}

		internal static void AddRoot(GameObject go)
		{
			if (!roots.Contains(go))
			{
				roots.Add(go);
			}
		}

		internal static void RemoveRoot(GameObject go)
		{
			roots.Remove(go);
		}

		// --- life cycle ---

		// The object became active in the hierarchy: Awake what never woke, OnEnable what is enabled.
		internal static void Activate(GameObject go)
		{
			if (building || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_components.ToArray())
			{
				if (!c.m_destroyed && go.activeInHierarchy)
				{
					Awaken(c);
				}
			}
			foreach (Transform t in go.transform.m_children.ToArray())
			{
				if (go.activeInHierarchy && t.gameObject.m_activeSelf)
				{
					Activate(t.gameObject);
				}
			}
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				if (mb != null)
				{
					Fill(mb);
					CallMethod(mb, "Awake", null, false);
				}
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.m_enabled && !b.m_destroyed && b.gameObject.activeInHierarchy)
			{
				CallEnable(b);
			}
		}

		internal static void CallEnable(Behaviour b)
		{
			if (b.m_enableCalled)
			{
				return;
			}
			b.m_enableCalled = true;
			if (b is MonoBehaviour)
			{
				CallMethod(b, "OnEnable", null, false);
			}
		}

		internal static void CallDisable(Behaviour b)
		{
			if (!b.m_enableCalled)
			{
				return;
			}
			b.m_enableCalled = false;
			if (b is MonoBehaviour)
			{
				((MonoBehaviour)b).m_visible = false;
				CallMethod(b, "OnDisable", null, false);
			}
		}

		// The object left the active hierarchy: OnDisable, and its coroutines stop.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					CallDisable(b);
				}
				if (c is MonoBehaviour)
				{
					StopCoroutines((MonoBehaviour)c, x => true);
				}
			}
			foreach (Transform t in go.transform.m_children.ToArray())
			{
				Deactivate(t.gameObject);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj == null)
			{
				return;
			}
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy)
				{
					Deactivate(go);
				}
				DestroyTree(go);
				Transform p = go.transform.m_parent;
				if (p != null)
				{
					p.m_children.Remove(go.transform);
				}
				roots.Remove(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					DestroyNow(c.gameObject);
					return;
				}
				if (c is Behaviour)
				{
					CallDisable((Behaviour)c);
				}
				KillComponent(c);
				c.gameObject.m_components.Remove(c);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.m_children.ToArray())
			{
				DestroyTree(t.gameObject);
			}
			// Each script's OnDestroy runs while the object's other components still stand.
			foreach (Component c in go.m_components.ToArray())
			{
				KillComponent(c, false);
			}
			foreach (Component c in go.m_components)
			{
				c.m_destroyed = true;
			}
			go.m_destroyed = true;
		}

		static void KillComponent(Component c, bool mark = true)
		{
			if (c.m_destroyed)
			{
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
				if (mb.m_awoken)
				{
					CallMethod(mb, "OnDestroy", null, false);
				}
			}
			c.m_destroyed = mark;
		}

		// --- placeholder prefabs ---

		// Whether the stand-in made the component up for a placeholder, in place of the prefab's.
		public static bool MadeUp(Component c)
		{
			return c.m_madeUp;
		}

		internal static Transform CreateChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go.layer = parent.gameObject.layer;
			go.m_fillDepth = parent.gameObject.m_fillDepth;
			go.transform.SetParent(parent, false);
			return go.transform;
		}

		// Once, as a placeholder's script is made (inactive or not) or wakes: its null fields that the
		// prefab would set in the inspector get what the prefab would give them.
		internal static void Fill(Component component)
		{
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb == null || mb.m_filled || !mb.gameObject.IsPlaceholder)
			{
				return;
			}
			mb.m_filled = true;
			GameObject owner = mb.gameObject;
			if (owner.m_fillDepth >= MaxFillDepth)
			{
				return;
			}
			foreach (FieldInfo f in Cloner.SerializedFields(mb.GetType()))
			{
				Type t = f.FieldType;
				object held = f.GetValue(mb);
				if (f.IsDefined(typeof(HideInInspector), false) || !Cloner.Serializable(t))
				{
					continue;
				}
				// an array sized by its script holds the prefab's objects: child objects named after
				// the field and their index
				Array array = held as Array;
				for (int i = 0; array != null && i < array.Length; i++)
				{
					if (array.GetValue(i) == null || (array.GetValue(i) is Object && (Object)array.GetValue(i) == null))
					{
						array.SetValue(PrefabChild(owner, f.Name + i, t.GetElementType()), i);
					}
				}
				if (held != null && !(held is Object && (Object)held == null))
				{
					continue;
				}
				object value = null;
				if (t == typeof(string))
				{
					value = "";
				}
				else if (t.IsArray)
				{
					// an array of the prefab's objects holds as many as its script counts them to
					Array counted = Array.CreateInstance(t.GetElementType(), Counted(f));
					for (int i = 0; i < counted.Length; i++)
					{
						counted.SetValue(PrefabChild(owner, f.Name + i, t.GetElementType()), i);
					}
					value = counted;
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					value = Activator.CreateInstance(t);
				}
				else
				{
					bool clears;
					value = PrefabChild(Container(owner, f, out clears), PrefabName(f), t);
					// a list's template, whose copies the code clears from its parent, is hidden there
					if (clears && value != null)
					{
						(value as GameObject ?? ((Component)value).gameObject).SetActive(false);
					}
				}
				if (value != null)
				{
					f.SetValue(mb, value);
				}
			}
			foreach (KeyValuePair<string, string> part in prefabNames)
			{
				if (part.Key == mb.GetType().Name + "." + part.Value)
				{
					PrefabChild(owner, part.Value, typeof(GameObject));
				}
			}
		}

		// The names that first-commit code finds a prefab's objects by where they are not the field's
		// ("Script.field", its digits kept: the field's object carries that name, or sits at that path
		// in the script's object), and the objects that no field names ("Script.name": a part of that
		// script's object).
		static readonly Dictionary<string, string> prefabNames = new Dictionary<string, string>
		{
			{ "WorldView.charpterGrid", "chapterGrid" }, { "UnitEnhance.unitFrame", "UnitMaterialFrame" }, { "UnitCompose.unitFrame", "UnitMaterialFrame" },
			{ "QuestGuestSelectScript.grid", "QuestGuestSelectList/Grid" }, { "Footer.unitNormallBg", "unitNormallBg" }, { "Footer.inventryNormallBg", "inventryNormallBg" },
			{ "Header.btnReturn/buttonImage", "btnReturn/buttonImage" },
		};

		static string PrefabName(FieldInfo f)
		{
			string stem = f.Name.TrimEnd("0123456789".ToCharArray()), named;
			return prefabNames.TryGetValue(f.DeclaringType.Name + "." + stem, out named) ? named + f.Name.Substring(stem.Length) : f.Name;
		}

		// How many objects the code of an array's script counts it to (a prefab sets its length): the
		// largest small constant that the code reading the array compares a count with or divides by;
		// none for an array of other things.
		static int Counted(FieldInfo f)
		{
			Type e = f.FieldType.GetElementType();
			if (e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e))
			{
				return 0;
			}
			int counted = 0;
			foreach (MethodBase m in ScriptCode(f.DeclaringType))
			{
				byte[] il = IL(m);
				bool reads = false;
				for (int i = 0; i + 4 < il.Length && !reads; i++)
				{
					reads = il[i] == 0x7B && BitConverter.ToInt32(il, i + 1) == f.MetadataToken;
				}
				for (int i = 0; reads && i + 2 < il.Length; i++)
				{
					// ldc.i4.0-8 or ldc.i4.s, then blt/ble/bgt/bge (short, long, unsigned), rem, clt or cgt
					int n = il[i] >= 0x16 && il[i] <= 0x1E ? il[i] - 0x16 : il[i] == 0x1F ? (sbyte)il[i + 1] : -1;
					byte next = il[il[i] == 0x1F ? i + 2 : i + 1];
					bool compares = (next >= 0x2F && next <= 0x32) || (next >= 0x34 && next <= 0x37) || (next >= 0x3C && next <= 0x3F) || (next >= 0x41 && next <= 0x44) || next == 0x5D
						|| (next == 0xFE && i + 3 < il.Length && (il[il[i] == 0x1F ? i + 3 : i + 2] == 0x02 || il[il[i] == 0x1F ? i + 3 : i + 2] == 0x04));
					if (compares && n > counted)
					{
						counted = n;
					}
				}
			}
			return counted;
		}

		// A method's IL; none for one with no body.
		internal static byte[] IL(MethodBase m)
		{
			MethodBody body = m.IsAbstract ? null : m.GetMethodBody();
			return body == null ? new byte[0] : body.GetILAsByteArray();
		}

		// The methods of a script, those of its nested types (lambdas, coroutines) included.
		internal static List<MethodBase> ScriptCode(Type type)
		{
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
			List<MethodBase> code = new List<MethodBase>(type.GetMethods(all));
			foreach (Type nested in type.GetNestedTypes(all))
			{
				code.AddRange(nested.GetMethods(all));
			}
			return code;
		}

		// For a GameObject or component field: the prefab's child of that name, carrying that type.
		static object PrefabChild(GameObject owner, string name, Type t)
		{
			if (t != typeof(GameObject) && !GameObject.CanAdd(t))
			{
				return null;
			}
			int slash = name.LastIndexOf('/');
			if (slash > 0)
			{
				owner = owner.transform.Find(name.Substring(0, slash)).gameObject;
				name = name.Substring(slash + 1);
			}
			Transform child = null;
			foreach (Transform c in owner.transform.m_children)
			{
				if (c.name == name)
				{
					child = c;
				}
			}
			if (child == null)
			{
				child = CreateChild(owner.transform, name);
				child.gameObject.m_fillDepth = owner.m_fillDepth + 1;
			}
			return t == typeof(GameObject) ? (object)child.gameObject : child.gameObject.FindComponent(t) ?? (GameObject.SetUpByPrefab(t, false) ? null : child.gameObject.GetComponent(t));
		}

		// Where the prefab holds the object of a field: an object whose parent the code shows or hides, or
		// clears of a list's copies, sits in a group of its own, `<field>Group`; one whose parent the code
		// keeps in a field of its own that sits so (a grid in its scroll view), in that field's object.
		static GameObject Container(GameObject owner, FieldInfo f, out bool clears)
		{
			bool keptClears;
			FieldInfo kept = UsesParent(f, out clears);
			GameObject around = kept == null || kept == f ? owner : Container(owner, kept, out keptClears);
			object holder = around == owner ? null : PrefabChild(around, kept.Name, kept.FieldType);
			if (holder != null)
			{
				return holder as GameObject ?? ((Component)holder).gameObject;
			}
			Type group = ShowsParent(f) ?? (clears ? typeof(GameObject) : null);
			GameObject parent = group == null ? owner : (GameObject)PrefabChild(owner, f.Name + "Group", typeof(GameObject));
			if (group != null && group != typeof(GameObject) && parent.FindComponent(group) == null)
			{
				parent.AddComponent(group);
			}
			return parent;
		}

		// What the code of the field's script does with the parent of the field's object (ldfld, then
		// get_transform and get_parent): whether it clears it, going through its children (get_childCount
		// or GetChild, at once or on the local it stores it in); and the field it keeps that parent, or a
		// component of it, in (stfld), or null.
		static FieldInfo UsesParent(FieldInfo f, out bool clears)
		{
			FieldInfo kept = null;
			clears = false;
			foreach (MethodBase m in ScriptCode(f.DeclaringType))
			{
				byte[] il = IL(m);
				for (int i = 0; i + 20 < il.Length; i++)
				{
					int at = i + 15;
					if (il[i] != 0x7B || BitConverter.ToInt32(il, i + 1) != f.MetadataToken || Name(Called(m, il, i + 5)) != "get_transform"
						|| Name(Called(m, il, i + 10)) != "get_parent" || Called(m, il, i + 10).DeclaringType != typeof(Transform))
					{
						continue;
					}
					int local = il[at] >= 0x0A && il[at] <= 0x0D ? il[at] - 0x0A : il[at] == 0x13 ? il[at + 1] : -1;
					for (int j = at; j + 6 < il.Length && (j == at || local >= 0); j++)
					{
						int next = local < 0 ? j : local < 4 && il[j] == 0x06 + local ? j + 1 : il[j] == 0x11 && il[j + 1] == local ? j + 2 : -1;
						clears |= next >= 0 && (Name(Called(m, il, next)) == "get_childCount" || Name(Called(m, il, next)) == "GetChild");
					}
					at += Name(Called(m, il, at)) == "get_gameObject" ? 5 : 0;
					at += Name(Called(m, il, at)) == "GetComponent" ? 5 : 0;
					if (kept == null && il[at] == 0x7D)
					{
						kept = m.Module.ResolveField(BitConverter.ToInt32(il, at + 1), m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null, null);
					}
				}
			}
			return kept;
		}

		internal static string Name(MethodBase m)
		{
			return m == null ? null : m.Name;
		}

		// Whether the code of the field's script calls SetActive on the parent of the field's object:
		// ldfld, then the calls get_transform, get_parent, get_gameObject, a true or false, SetActive. The
		// group it sits in is then a plain object; or, where the parent is a widget's own (get_parent with
		// no get_transform), the plainest widget, which the widget finds as its parent. Null for none.
		static Type ShowsParent(FieldInfo f)
		{
			string[] calls = { "get_transform", "get_parent", "get_gameObject", null, "SetActive" };
			foreach (MethodBase m in ScriptCode(f.DeclaringType))
			{
				byte[] il = IL(m);
				for (int i = 0; i + 25 < il.Length; i++)
				{
					if (il[i] != 0x7B || BitConverter.ToInt32(il, i + 1) != f.MetadataToken)
					{
						continue;
					}
					MethodBase parent = Called(m, il, i + 5);
					int at = i + 5, n = parent == null || parent.Name != calls[0] ? 1 : 0;
					for (; n < calls.Length; n++)
					{
						MethodBase called = Called(m, il, at);
						if (calls[n] == null ? il[at] != 0x16 && il[at] != 0x17 : called == null || called.Name != calls[n])
						{
							break;
						}
						parent = calls[n] == "get_parent" ? called : parent;
						at += calls[n] == null ? 1 : 5;
					}
					if (n == calls.Length)
					{
						Type widget = f.FieldType;
						while (parent.DeclaringType != typeof(Transform) && widget.BaseType != null && widget.BaseType != parent.DeclaringType)
						{
							widget = widget.BaseType;
						}
						return parent.DeclaringType == typeof(Transform) || !typeof(Component).IsAssignableFrom(widget) ? typeof(GameObject) : widget;
					}
				}
			}
			return null;
		}

		// The method a call or callvirt at that place calls, or null.
		internal static MethodBase Called(MethodBase m, byte[] il, int at)
		{
			if (at < 0 || at + 4 >= il.Length || (il[at] != 0x28 && il[at] != 0x6F))
			{
				return null;
			}
			try
			{
				return m.Module.ResolveMethod(BitConverter.ToInt32(il, at + 1), m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null);
			}
			catch (Exception)
			{
				// bytes that only look like a call
				return null;
			}
		}

		// --- reflection calls ---

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.ContainsGenericParameters)
					{
						int n = m.GetParameters().Length;
						if (n == args || (args == 1 && n == 0 && found == null))
						{
							found = m;
							if (n == args)
							{
								break;
							}
						}
						else if (args == 0 && n == 1 && found == null && m.GetParameters()[0].IsOptional)
						{
							found = m;
						}
					}
				}
			}
			methods[key] = found;
			return found;
		}

		// Calls a script method by name (as the engine's messages do); logs what it throws.
		internal static object CallMethod(Component target, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, withArg ? 1 : 0);
			if (m == null)
			{
				return null;
			}
			object[] args;
			int n = m.GetParameters().Length;
			if (n == 0)
			{
				args = null;
			}
			else if (withArg)
			{
				args = new object[] { arg };
			}
			else
			{
				args = new object[] { Type.Missing };
			}
			Component caller = Running;
			Running = target;
			try
			{
				return m.Invoke(m.IsStatic ? null : target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			finally
			{
				Running = caller;
			}
			return null;
		}

		// The script whose message (Awake, Start, Update, OnClick...) is running.
		internal static Component Running;

		// The script whose Start is running.
		internal static Component Starting;

		// The live object of the scene that the object, or the copy it is in, was copied from: a button's
		// wiring to a script outside it is copied as it stands, so the copy's targets are the original's.
		public static GameObject CopiedFrom(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.m_parent)
			{
				if (t.gameObject.m_copyOf != null && t.gameObject.m_copyOf.activeInHierarchy)
				{
					return t.gameObject.m_copyOf;
				}
			}
			return null;
		}

		// The script that a tap's wiring reaches: on a copy whose script was given no handler (Instantiate
		// copies no delegate) where its original's holds one, the original's, as a tour's copy of a button
		// is handed its original's click so that the real action runs; else the script itself.
		public static Component Wired(Component c)
		{
			GameObject original = c.gameObject.m_copyOf;
			Component o = original != null && original.activeInHierarchy ? original.FindComponent(c.GetType()) : null;
			return o != null && !Handles(c) && Handles(o) ? o : c;
		}

		static bool Handles(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) && f.GetValue(c) != null)
				{
					return true;
				}
			}
			return false;
		}

		// Calls the script's method of that name, with the argument if it takes one (as SendMessage and a
		// prefab's event wiring do); false when the script has none.
		public static bool CallMessage(Component target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg == null ? 0 : 1) ?? FindMethod(target.GetType(), name, 1);
			if (m == null)
			{
				return false;
			}
			object r = CallMethod(target, name, arg, m.GetParameters().Length == 1);
			if (r is IEnumerator && target is MonoBehaviour)
			{
				StartCoroutine((MonoBehaviour)target, (IEnumerator)r, name);
			}
			return true;
		}

		// Finds a loaded class by name (namespace optional) that derives from baseType.
		public static Type FindType(string name, Type baseType)
		{
			string key = name + ":" + baseType.FullName;
			Type found;
			if (types.TryGetValue(key, out found))
			{
				return found;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try
				{
					all = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					all = e.Types;
				}
				foreach (Type t in all)
				{
					if (t != null && (t.FullName == name || t.Name == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
					{
						if (found == null || t.FullName == name)
						{
							found = t;
						}
					}
				}
			}
			types[key] = found;
			return found;
		}

		// --- coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_routine = routine;
			c.m_methodName = methodName;
			c.m_stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.m_owner == (object)owner && match(c))
				{
					c.m_done = true;
					coroutines.Remove(c);
				}
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.m_done && Ready(c, endOfFrame))
				{
					Step(c);
				}
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.m_wait;
			if (w is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.time >= c.m_waitUntil;
			}
			if (w is Coroutine)
			{
				return ((Coroutine)w).m_done;
			}
			if (w is WWW)
			{
				// as in the engine, it goes on in a later frame than the one that yielded it, even
				// where the request's thread has already ended (which depends on the machine's load)
				return Time.frameCount > c.m_waitFrame && ((WWW)w).isDone;
			}
			if (w is AsyncOperation)
			{
				return ((AsyncOperation)w).isDone;
			}
			return Time.frameCount > c.m_waitFrame;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			while (!c.m_done && c.m_stack.Count > 0)
			{
				IEnumerator top = c.m_stack.Peek();
				bool moved;
				Component caller = Running;
				Running = c.m_owner;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
					c.m_stack.Clear();
				}
				finally
				{
					Running = caller;
				}
				if (c.m_done)
				{
					return;
				}
				if (!moved)
				{
					if (c.m_stack.Count > 0)
					{
						c.m_stack.Pop();
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.m_stack.Push((IEnumerator)y);
					continue;
				}
				if (y is Coroutine && ((Coroutine)y).m_done)
				{
					continue;
				}
				c.m_wait = y;
				c.m_waitFrame = Time.frameCount;
				if (y is WaitForSeconds)
				{
					c.m_waitUntil = Time.time + ((WaitForSeconds)y).m_seconds;
				}
				return;
			}
			c.m_done = true;
			coroutines.Remove(c);
		}

		// --- Invoke ---

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.time = Time.time + delay;
			e.repeat = repeat;
			invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e) || e.time > Time.time)
				{
					continue;
				}
				if (e.owner.m_destroyed)
				{
					invokes.Remove(e);
					continue;
				}
				if (e.repeat > 0f)
				{
					e.time += e.repeat;
				}
				else
				{
					invokes.Remove(e);
				}
				CallMethod(e.owner, e.method, null, false);
			}
		}
	}
}
