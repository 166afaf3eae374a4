// Stand-in for the Unity engine API: components and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				if (this is MonoBehaviour)
				{
					EngineLoop.Sync((MonoBehaviour)this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		internal bool enabledSent;

		internal bool started;

		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Begin(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.Pick(GetType(), methodName, value != null, typeof(IEnumerator));
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(this, EngineLoop.Args(m, value));
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
				return null;
			}
			return Begin(routine, methodName);
		}

		private Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + this.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			routines.Add(c);
			EngineLoop.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.name == methodName)
				{
					c.Stop();
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
			{
				routine.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				c.Stop();
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		private Material m_shared;

		private Material m_own;

		public Material material
		{
			get
			{
				if (m_own == null || (object)m_own != m_shared)
				{
					m_own = m_shared != null ? new Material(m_shared) : new Material("Default-Material");
					m_own.name = m_own.name + " (Instance)";
					m_shared = m_own;
				}
				return m_own;
			}
			set { m_shared = m_own = value; }
		}

		public Material sharedMaterial
		{
			get { return m_shared; }
			set { m_shared = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// A writable field, where Unity's CharacterController.velocity is read-only.
		/// </summary>
		public Vector3 velocity;
	}

	public class Camera : Behaviour
	{
	}

	public class NetworkView : Behaviour
	{
	}

	public class AnimationState
	{
		public float time;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		private string current = "";

		private bool playing;

		/// <summary>
		/// A name with no state gets a new empty state here, where Unity returns null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					states[name] = s = new AnimationState();
				}
				return s;
			}
		}

		/// <summary>
		/// Stays true from the first Play on, since nothing here ever ends a clip, unlike Unity.
		/// </summary>
		public bool isPlaying
		{
			get { return playing; }
		}

		public bool Play()
		{
			return Play(current);
		}

		/// <summary>
		/// Always answers true and needs no clip of that name, where Unity returns false when it
		/// can't play.
		/// </summary>
		public bool Play(string animation)
		{
			current = animation;
			playing = true;
			return true;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			// this stand-in keeps no pixels, so the size is not needed
		}
	}

	public sealed class Sprite : Object
	{
		internal Sprite()
		{
		}
	}

	public class TextAsset : Object
	{
		public string text;

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		/// <summary>
		/// Takes the argument as the material's name, whereas Unity's Material(string) reads it as
		/// shader source.
		/// </summary>
		public Material(string name)
		{
			this.name = name;
		}

		public Material(Material source)
		{
			this.name = source.name;
			foreach (KeyValuePair<string, Texture> pair in source.textures)
			{
				textures[pair.Key] = pair.Value;
			}
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Texture GetTexture(string name)
		{
			Texture t;
			return textures.TryGetValue(name, out t) ? t : null;
		}

		public void SetTexture(string name, Texture value)
		{
			textures[name] = value;
		}
	}
}
