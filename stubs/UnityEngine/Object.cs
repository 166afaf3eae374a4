// Stand-in for the Unity engine API: Object (null rules, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_name;

		internal bool destroyed;

		internal bool dying;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override bool Equals(object other)
		{
			return (other == null || other is Object) && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static void Destroy(Object obj)
		{
			EngineLoop.QueueDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go == null)
			{
				return;
			}
			Transform t = go.transform;
			while (t.parentT != null)
			{
				t = t.parentT;
			}
			t.gameObject.dontDestroy = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineLoop.objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T)
				{
					found.Add((T)(Object)go);
				}
				foreach (Component c in go.components)
				{
					if (c is T)
					{
						found.Add((T)(Object)c);
					}
				}
			}
			return found.ToArray();
		}

		private static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if ((object)source == null)
			{
				// Objects that are not GameObjects or components, other than Material, get a
				// shallow MemberwiseClone, so lists and arrays are shared with the original.
				// Unity's Instantiate copies their serialized contents instead.
				Object copy = original is Material ? new Material((Material)original) : (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = place ? position : source.transform.position;
			if (place)
			{
				root.transform.rotation = rotation;
			}
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			EngineLoop.SyncTree(root);
			return (Object)map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, source.activeSelf);
			Transform t = go.transform;
			Transform s = source.transform;
			map[source] = go;
			map[s] = t;
			if (parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
			}
			t.localPosition = s.localPosition;
			t.rotation = s.rotation;
			t.localScale = s.localScale;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					map[c] = go.AddRaw(c.GetType());
				}
			}
			foreach (Transform child in s.children)
			{
				CopyTree(child.gameObject, t, map);
			}
			return go;
		}

		private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// Every declared instance field is copied, private and unserialized ones included,
				// and delegate fields are cleared. Unity's Instantiate carries over only
				// serialized fields.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(dst, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : Remap(f.GetValue(src), map));
				}
			}
			if (src is Behaviour)
			{
				((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			}
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Object)
			{
				object copy;
				return map.TryGetValue(value, out copy) ? copy : value;
			}
			if (value is Array)
			{
				Array copy = (Array)((Array)value).Clone();
				if (copy.Rank == 1 && !copy.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(Remap(copy.GetValue(i), map), i);
					}
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}
	}
}
