// Stand-in for the Unity engine API: GameObject and Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		internal bool dontDestroy;

		internal bool prefab;

		private bool m_active;

		private readonly Transform m_transform;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			this.name = name;
			m_active = active;
			m_transform = (Transform)AddRaw(typeof(Transform));
			EngineLoop.objects.Add(this);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_active; }
		}

		public bool activeInHierarchy
		{
			get { return m_active && !destroyed && !prefab && (m_transform.parentT == null || m_transform.parentT.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value)
			{
				return;
			}
			m_active = value;
			EngineLoop.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AddRaw(componentType);
			if (c is MonoBehaviour)
			{
				EngineLoop.Sync((MonoBehaviour)c);
			}
			return c;
		}

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy || prefab)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(tree, includeInactive);
				foreach (GameObject go in tree)
				{
					list.AddRange(go.GetComponents<T>());
				}
			}
			return list.ToArray();
		}

		internal void Collect(List<GameObject> list, bool includeInactive)
		{
			if (!includeInactive && !m_active)
			{
				return;
			}
			list.Add(this);
			foreach (Transform t in m_transform.children)
			{
				t.gameObject.Collect(list, includeInactive);
			}
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					received |= EngineLoop.Deliver((MonoBehaviour)c, methodName, value);
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.objects)
			{
				// Compares the whole name only, so a name containing '/' is not read as a
				// hierarchy path the way Unity's GameObject.Find reads it.
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;

		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		public Quaternion rotation = Quaternion.identity;

		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Adds the parent's position and ignores the parent's rotation and scale, which Unity
			// applies when mapping local to world position.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (parent == this)
			{
				return;
			}
			Vector3 world = position;
			if (parentT != null)
			{
				parentT.children.Remove(this);
			}
			parentT = parent ? parent : null;
			if (parentT != null)
			{
				parentT.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
			}
			EngineLoop.SyncTree(gameObject);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			// Matches direct children by name only, while Unity's Transform.Find also accepts a
			// path such as "a/b".
			return children.Find(c => c.gameObject.name == name);
		}
	}
}
