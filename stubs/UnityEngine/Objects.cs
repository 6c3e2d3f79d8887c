// Stand-in for the Unity engine: objects, components and the scripts' messages (Awake, Start, Update, OnGUI).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void DontDestroyOnLoad(Object a_target)
		{
			GameObject gameObject = a_target as GameObject ?? ((Component)a_target).gameObject;
			gameObject._bKeepOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject gameObject in GameObject.s_live)
				found.AddRange(gameObject.GetComponents<T>());
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> s_live = new List<GameObject>();
		internal bool _bKeepOnLoad;
		private readonly List<Component> _components = new List<Component>();

		public Transform transform { get; }

		public GameObject(string a_strName)
		{
			name = a_strName;
			transform = AddComponent<Transform>();
			s_live.Add(this);
		}

		public static GameObject Find(string a_strName)
		{
			return s_live.Find(a_gameObject => a_gameObject.name == a_strName);
		}

		/// <summary>
		/// Only Awake is sent when a script is added; Unity also sends OnEnable at this point.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			_components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in _components)
				if (component is T found)
					return found;
			return default(T);
		}

		internal List<T> GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in _components)
				if (component is T item)
					found.Add(item);
			return found;
		}

		/// <summary>
		/// a_bIncludeInactive is ignored; this stub has no inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool a_bIncludeInactive)
		{
			List<T> found = GetComponents<T>();
			foreach (Transform child in transform._children)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>(a_bIncludeInactive));
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool a_bIncludeInactive)
		{
			return gameObject.GetComponentsInChildren<T>(a_bIncludeInactive);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> _children = new List<Transform>();
		private Transform _parent;

		/// <summary>
		/// position is a plain field: setting parent, or moving a parent, leaves the children's
		/// positions as they were, unlike Unity, where children follow their parent.
		/// </summary>
		public Vector3 position;

		public Transform parent
		{
			get { return _parent; }
			set { _parent?._children.Remove(this); _parent = value; value?._children.Add(this); }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _bStarted;

		// calls the script's message, as the engine does, and logs what it throws
		internal void Call(string a_strMessage)
		{
			MethodInfo method = GetType().GetMethod(a_strMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				method?.Invoke(this, null);
			}
			catch (TargetInvocationException exception)
			{
				Debug.Log(exception.InnerException);
			}
		}
	}

	public class Renderer : Component
	{
		public Material[] materials { get; set; } = { new Material() };
		public Material material { get { return materials[0]; } }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public void SetColor(string a_strName, Color a_color)
		{
			_colors[a_strName] = a_color;
		}

		public Color GetColor(string a_strName)
		{
			_colors.TryGetValue(a_strName, out Color color);
			return color;
		}

		// no renderer here: the offset changes nothing that can be seen
		public void SetTextureOffset(string a_strName, Vector2 a_v2Offset)
		{
		}
	}

	public class Camera : Behaviour
	{
	}

	// no sound device here: Play only marks the source as playing
	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Texture : Object
	{
	}

	// art is missing: a texture is a blank placeholder
	public class Texture2D : Texture
	{
		public Texture2D(int a_iWidth, int a_iHeight)
		{
		}
	}

	public class GUISkin : Object
	{
	}

	public class TouchScreenKeyboard
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
