// Part of the Unity engine stand-in: Instantiate as a deep copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				return original.CloneAsset();
			}
			GameObject source = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.m_placeholder = source.IsPlaceholder;
			// A copy is a prefab instance of its own: what a placeholder makes up for it counts from it.
			copy.m_fillDepth = 0;
			copy.m_inScene = Engine.Building;
			copy.m_copyOf = source.m_asset ? null : source;
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			foreach (Object o in map.Values)
			{
				if (o is MonoBehaviour && !Engine.Building)
				{
					Engine.Fill((Component)o);
				}
			}
			Transform t = copy.transform;
			t.localPosition = position ?? source.transform.position;
			t.localRotation = rotation ?? source.transform.rotation;
			t.localScale = source.transform.localScale;
			Engine.AddRoot(copy);
			if (copy.activeInHierarchy)
			{
				Engine.Activate(copy);
			}
			return go != null ? (Object)copy : map[comp];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.m_asset = false;
			copy.m_activeSelf = source.m_activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_placeholder = source.m_placeholder;
			copy.m_fillDepth = source.m_fillDepth;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform st = source.transform;
			copy.transform.localPosition = st.localPosition;
			copy.transform.localRotation = st.localRotation;
			copy.transform.localScale = st.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
				{
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = copy;
				n.m_madeUp = c.m_madeUp;
				n.m_filled = c.m_filled;
				if (c is Behaviour)
				{
					((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				}
				copy.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_children)
			{
				if (child.m_destroyed)
				{
					continue;
				}
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.m_parent = copy.transform;
				copy.transform.m_children.Add(cc.transform);
			}
			return copy;
		}

		// The fields the engine would save: public or [SerializeField], not static, readonly or [NonSerialized].
		// The engine's own types keep all their data fields.
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			if (serialized.TryGetValue(type, out list))
			{
				return list;
			}
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool own = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					if (own || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
					{
						list.Add(f);
					}
				}
			}
			serialized[type] = list;
			return list;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			bool own = from.GetType().Assembly == engine;
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object v = f.GetValue(from);
				if (own || Serializable(f.FieldType))
				{
					f.SetValue(to, CopyValue(v, map, 0));
				}
			}
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Serializable(t.GetGenericArguments()[0]);
			}
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null value is copied as null here, whereas Unity's serializer gives the copy a new
			// instance for a null field of a serializable class and an empty array or list for a
			// null array or list.
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
			{
				return v;
			}
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (v.GetType().IsValueType)
			{
				return v;
			}
			// In this stub, nesting deeper than eight levels becomes null in the copy, whereas
			// Unity's own serializer allows a depth of ten.
			if (depth > 7)
			{
				return null;
			}
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				}
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in src)
				{
					n.Add(CopyValue(e, map, depth + 1));
				}
				return n;
			}
			if (Serializable(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object n = Activator.CreateInstance(t, true);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				{
					foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
						{
							f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
						}
					}
				}
				return n;
			}
			return v;
		}
	}
}
