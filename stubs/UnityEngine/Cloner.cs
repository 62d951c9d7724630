// Stands in for the Unity engine: Object.Instantiate, a deep copy of a game object's hierarchy whose
// references inside the copy point at the copied objects, as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Player.DeferAwake();
			try
			{
				GameObject copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.position = source.transform.position;
				copy.transform.rotation = source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { Player.FlushAwake(); }
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.activeFlag = src.activeSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) g.transform.SetParentLocal(parent);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.components.Add(n);
				Player.Added(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform) CopyTree(t.gameObject, g.transform, map);
			return g;
		}

		// The engine's own components copy all their state; the game's copy what Unity serializes.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			bool engine = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, Map(f.GetValue(src), map));
				}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			// Values that are not Unity objects, arrays or generic lists are assigned as they are,
			// so a class-typed field ends up shared by the original and the copy. Unity instead
			// gives the copy its own instance of a serializable class and leaves unserialized
			// types such as Dictionary at their initial value.
			return value;
		}
	}
}
