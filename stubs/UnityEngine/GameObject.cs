// Part of the Unity engine stand-in: the scene object and its components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_asset;
		internal bool m_dontDestroy;
		// set on placeholder prefabs (Resources.Load of a path with no file); covers the descendants too
		internal bool m_placeholder;
		// a placeholder built by the player as an object of the scene, not as a prefab's copy
		internal bool m_inScene;
		internal int m_fillDepth;
		// the object of the scene this one is a copy of (a copied button keeps its wiring to the scene)
		internal GameObject m_copyOf;
		Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset)
			{
				Engine.AddRoot(this);
			}
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf)
				{
					return false;
				}
				Transform p = m_transform.m_parent;
				return p == null ? !m_asset : p.gameObject.activeInHierarchy;
			}
		}

		internal bool IsPlaceholder
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (t.gameObject.m_placeholder)
					{
						return true;
					}
				}
				return false;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (!was && now)
			{
				Engine.Activate(this);
			}
			else if (was && !now)
			{
				Engine.Deactivate(this);
			}
		}

		// A script the code adds gets none of a prefab's fields. What the stand-in made up for a
		// placeholder gives way to it: the same script is the one the code adds, not a second, and one
		// of its kind (a common base below MonoBehaviour) that has not started is replaced.
		public Component AddComponent(Type type)
		{
			foreach (Component c in m_components.ToArray())
			{
				if (c.m_madeUp && c.GetType() == type && !c.m_destroyed)
				{
					c.m_madeUp = false;
					return c;
				}
				for (Type t = c.GetType().BaseType; c.m_madeUp && c is MonoBehaviour && !((MonoBehaviour)c).m_started && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					if (t.IsAssignableFrom(type))
					{
						Engine.DestroyNow(c);
						break;
					}
				}
			}
			return Add(type, false);
		}

		// Scene objects (while the player builds the scene), prefab assets and what is made up for a
		// placeholder get their prefab fields filled: as they are made, or for the scene's, at Awake.
		internal Component Add(Type type, bool madeUp)
		{
			// a prefab's widget that takes taps carries a box collider: one made up is that
			type = madeUp && type == typeof(Collider) ? typeof(BoxCollider) : type;
			if (type == typeof(Transform))
			{
				return m_transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (FindComponent(r.m_Type0) == null)
				{
					Add(r.m_Type0, madeUp);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			c.m_madeUp = madeUp || m_asset;
			c.m_filled = !madeUp && !m_asset && !Engine.Building;
			m_components.Add(c);
			if (activeInHierarchy && !Engine.Building)
			{
				Engine.Awaken(c);
			}
			else if (!m_asset && !Engine.Building)
			{
				Engine.Fill(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className, typeof(Component));
			return t == null ? null : AddComponent(t);
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
				{
					return c;
				}
			}
			return null;
		}

		internal static bool CanAdd(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters;
		}

		// A script that works through a list of objects set in its prefab (GameObject[] or
		// List<GameObject>) is not made up for a placeholder's field: without the prefab it would hold
		// none. Code asking for it gets one made up when its own code sets the lists (an initialiser
		// included) and no other script derives from it (else the prefab's may be any of them).
		internal static bool SetUpByPrefab(Type type, bool askedByCode)
		{
			bool set;
			if (!setUpByPrefab.TryGetValue(type, out set))
			{
				bool lists = false, own = true;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (f.FieldType == typeof(GameObject[]) || f.FieldType == typeof(List<GameObject>))
					{
						lists = true;
						own &= Stores(f);
					}
				}
				set = lists && (!own || Array.Exists(type.Assembly.GetTypes(), t => t.BaseType == type));
				setUpByPrefab[type] = set;
				listsObjects[type] = lists;
			}
			return askedByCode ? set : listsObjects[type];
		}

		static readonly Dictionary<Type, bool> setUpByPrefab = new Dictionary<Type, bool>();
		static readonly Dictionary<Type, bool> listsObjects = new Dictionary<Type, bool>();

		// Whether the code of the field's class (coroutines and lambdas included) stores to it: the IL's stfld.
		static bool Stores(FieldInfo f)
		{
			List<MethodBase> code = Engine.ScriptCode(f.DeclaringType);
			code.AddRange(f.DeclaringType.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly));
			foreach (MethodBase m in code)
			{
				byte[] il = Engine.IL(m);
				for (int i = 0; i + 4 < il.Length; i++)
				{
					if (il[i] == 0x7D && BitConverter.ToInt32(il, i + 1) == f.MetadataToken)
					{
						return true;
					}
				}
			}
			return false;
		}

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && IsPlaceholder && !m_destroyed && CanAdd(type) && !SetUpByPrefab(type, true) && !OtherPrefabScript(type) && !(m_placeholder && typeof(MonoBehaviour).IsAssignableFrom(type) && Asked(type)))
			{
				c = Add(type, true);
			}
			return c;
		}

		// An object carries one prefab's script at most (the project names them "...Script"): asked
		// for another, as the code asks which screen is on top, it has none.
		bool OtherPrefabScript(Type type)
		{
			return type.Name.EndsWith("Script") && m_components.Exists(c => c.GetType().Name.EndsWith("Script") && !c.m_destroyed);
		}

		// Whether the code asks if the object carries the script, comparing GetComponent's answer with null
		// (at once, or in the local or field it stores it in): the IL after the call, in the code that calls
		// the stand-in. Asked so, a prefab's object carries only the scripts it was given (which screen or
		// popup it is), not one made up.
		static bool Asked(Type type)
		{
			MethodBase callee = null;
			foreach (System.Diagnostics.StackFrame frame in new System.Diagnostics.StackTrace().GetFrames())
			{
				MethodBase m = frame.GetMethod();
				if (m == null || m.DeclaringType == null || m.DeclaringType.Assembly == typeof(GameObject).Assembly)
				{
					callee = m;
					continue;
				}
				byte[] il = Engine.IL(m);
				for (int at = Math.Max(frame.GetILOffset(), 0); at + 4 < il.Length; at++)
				{
					MethodBase called = Engine.Called(m, il, at);
					if (called == null || called.Module != callee.Module || called.MetadataToken != callee.MetadataToken)
					{
						continue;
					}
					Type asked = called.IsGenericMethod ? called.GetGenericArguments()[0] : type;
					if (called.Name != "GetComponent" || (asked != type && !asked.IsGenericParameter))
					{
						return false;
					}
					at += 5;
					at += il[at] == 0x74 || il[at] == 0x75 || il[at] == 0xA5 ? 5 : 0;
					// stloc(.s), then ldloc(.s) of that local; or stfld, then ldarg.0 and ldfld of that field
					int local = il[at] >= 0x0A && il[at] <= 0x0D ? il[at] - 0x0A : il[at] == 0x13 ? il[at + 1] : -1;
					if (local >= 0)
					{
						at += il[at] == 0x13 ? 2 : 1;
						at = local < 4 && il[at] == 0x06 + local ? at + 1 : il[at] == 0x11 && il[at + 1] == local ? at + 2 : -1;
					}
					else if (il[at] == 0x7D)
					{
						at = at + 11 < il.Length && il[at + 5] == 0x02 && il[at + 6] == 0x7B && BitConverter.ToInt32(il, at + 1) == BitConverter.ToInt32(il, at + 7) ? at + 11 : -1;
					}
					string next = at < 0 ? null : Engine.Name(Engine.Called(m, il, il[at] == 0x14 ? at + 1 : at));
					return at >= 0 && (il[at] == 0x14 ? next == "op_Equality" || next == "op_Inequality" : next == "op_Implicit");
				}
				return false;
			}
			return false;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (c.GetType().Name == type || c.GetType().FullName == type)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return Collect(type, false, false).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Cast<T>(Collect(typeof(T), false, false));
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component c = FindInChildren(type, includeInactive);
			if (c == null && IsPlaceholder && !m_destroyed && CanAdd(type) && !AddedWhereMissing(type))
			{
				c = Add(type, true);
			}
			return c;
		}

		// A component the code adds where it is missing (AddMissingComponent<T>, as the back key's
		// popup handler is; not in its own accessor, as UIEventListener.Get) is the code's own, not the
		// prefab's: a search for it finds one only where the code put it.
		static bool AddedWhereMissing(Type type)
		{
			if (addedWhereMissing == null)
			{
				addedWhereMissing = new HashSet<Type>();
				const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
				List<Type> types = new List<Type>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (Array.Exists(a.GetReferencedAssemblies(), r => r.Name == "UnityEngine"))
					{
						types.AddRange(a.GetTypes());
					}
				}
				foreach (Type t in types)
				{
					List<MethodBase> code = new List<MethodBase>(t.GetMethods(all));
					code.AddRange(t.GetConstructors(all));
					foreach (MethodBase m in code)
					{
						byte[] il = Engine.IL(m);
						for (int i = 0; i + 4 < il.Length; i++)
						{
							// a call of a generic method's instance (a MethodSpec token, table 0x2B)
							if (il[i] == 0x28 && il[i + 4] == 0x2B)
							{
								try
								{
									MethodBase called = t.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1));
									if (called.Name == "AddMissingComponent" && called.IsGenericMethod && called.GetGenericArguments()[0] != t)
									{
										addedWhereMissing.Add(called.GetGenericArguments()[0]);
									}
								}
								catch (Exception)
								{
									// bytes that only look like such a call
								}
							}
						}
					}
				}
			}
			return addedWhereMissing.Contains(type);
		}

		static HashSet<Type> addedWhereMissing;

		Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !m_asset)
			{
				return null;
			}
			Component c = FindComponent(type);
			if (c != null)
			{
				return c;
			}
			foreach (Transform t in m_transform.m_children)
			{
				c = t.gameObject.FindInChildren(type, includeInactive);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Collect(type, true, includeInactive).ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Cast<T>(Collect(typeof(T), true, false));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Cast<T>(Collect(typeof(T), true, includeInactive));
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			result.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		// On a placeholder a missing one is made on the parent (the prefab holds it above), or on the
		// object itself at the prefab's root.
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (t.gameObject.activeInHierarchy || t.gameObject.m_asset)
				{
					Component c = t.gameObject.FindComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			GameObject holder = m_transform.m_parent != null && m_transform.m_parent.gameObject.IsPlaceholder ? m_transform.m_parent.gameObject : this;
			return IsPlaceholder && !m_destroyed && CanAdd(type) ? holder.GetComponent(type) : null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		internal List<Component> Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInto(list, type, children, includeInactive, true);
			return list;
		}

		void CollectInto(List<Component> list, Type type, bool children, bool includeInactive, bool first)
		{
			if (children && !includeInactive && !activeInHierarchy && !m_asset)
			{
				return;
			}
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
				{
					list.Add(c);
				}
			}
			if (children)
			{
				foreach (Transform t in m_transform.m_children)
				{
					t.gameObject.CollectInto(list, type, true, includeInactive, false);
				}
			}
		}

		static T[] Cast<T>(List<Component> list)
		{
			T[] a = new T[list.Count];
			for (int i = 0; i < a.Length; i++)
			{
				a[i] = (T)(object)list[i];
			}
			return a;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_destroyed)
				{
					received |= Engine.CallMessage(c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform t in m_transform.m_children.ToArray())
			{
				t.gameObject.BroadcastMessage(methodName, parameter, options);
			}
		}

		// Finds an active object by name, or by path "a/b" (a leading "/" anchors at a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.AllObjects(false))
			{
				if (MatchesPath(go.m_transform, parts, rooted))
				{
					return go;
				}
			}
			// A path that begins at a placeholder prefab's object names a part of that prefab: a missing one
			// is made there, as its transform.Find does.
			foreach (GameObject go in rooted || parts.Length == 1 ? new GameObject[0] : Engine.AllObjects(false))
			{
				if (go.m_placeholder && !go.m_inScene && go.name == parts[0])
				{
					Transform part = go.m_transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					return part == null ? null : part.gameObject;
				}
			}
			// The script on a placeholder prefab's own object looks up the prefab's objects by name: a
			// missing one is made under it, as transform.Find does there. A script deeper in the prefab
			// does so as it starts (its setup wires its own parts); else it, or a script on an object of
			// the scene, looks for objects outside it. An object named after a script is a prefab of its
			// own (the placeholders' rule), a screen the caller looks for outside.
			Component caller = Caller();
			if (!rooted && parts.Length == 1 && caller != null && LooksInItsPrefab(caller) && !(caller.gameObject.m_transform.parent == null && caller.gameObject.name == name)
				&& Engine.FindType(name, typeof(MonoBehaviour)) == null && Engine.FindType(char.ToUpperInvariant(name[0]) + name.Substring(1), typeof(MonoBehaviour)) == null)
			{
				return caller.transform.Find(name).gameObject;
			}
			return null;
		}

		static bool LooksInItsPrefab(Component caller)
		{
			for (Transform t = caller.transform; t != null; t = t.m_parent)
			{
				if (t.gameObject.m_placeholder)
				{
					return !t.gameObject.m_inScene && (t == caller.transform || caller == Engine.Starting);
				}
			}
			return false;
		}

		// The script whose code calls Find: the one whose message is running, or, where a placeholder's
		// script calls a method of another script, the live placeholder's script of that other class;
		// none where it calls a class that is no script.
		static Component Caller()
		{
			Component running = Engine.Running;
			if (running == null || !running.gameObject.IsPlaceholder)
			{
				return running;
			}
			foreach (System.Diagnostics.StackFrame frame in new System.Diagnostics.StackTrace().GetFrames())
			{
				Type type = frame.GetMethod() == null ? null : frame.GetMethod().DeclaringType;
				// a coroutine or a lambda is a class nested in its script's
				while (type != null && type.IsNested && !typeof(MonoBehaviour).IsAssignableFrom(type))
				{
					type = type.DeclaringType;
				}
				if (type == null || type.Assembly == typeof(GameObject).Assembly)
				{
					continue;
				}
				// code of a class that is no script (a manager the scripts call) looks outside any prefab
				if (!typeof(MonoBehaviour).IsAssignableFrom(type))
				{
					return null;
				}
				if (type.IsInstanceOfType(running))
				{
					return running;
				}
				// an active one first, else one that is hidden while its code runs
				Component found = null;
				foreach (GameObject go in Engine.AllObjects(true))
				{
					if (go.m_placeholder && go.FindComponent(type) != null && (found == null || go.activeInHierarchy || !found.gameObject.activeInHierarchy))
					{
						found = go.FindComponent(type);
					}
				}
				return found ?? running;
			}
			return running;
		}

		static bool MatchesPath(Transform t, string[] parts, bool rooted)
		{
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.name != parts[i])
				{
					return false;
				}
				t = t.m_parent;
			}
			return !rooted || t == null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.AllObjects(false))
			{
				if (go.tag == tag)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		// Legacy shortcuts that scripts still call
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}
}
