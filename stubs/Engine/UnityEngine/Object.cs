// Stand-in for the engine's object model: UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. It keeps a real object tree; AddComponent runs Awake (on an inactive object
// when it first becomes active) and OnEnable; SetActive runs OnEnable and OnDisable; StartCoroutine's
// routines go on in later frames (RunCoroutines). Also the scene's Camera, and the renderers,
// materials, lights, fog and shader globals, which hold their values and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal bool destroyed;

		/// <summary>
		/// Only a null reference or an object destroyed here converts to false; == is not
		/// overloaded, so unlike Unity a destroyed object still compares unequal to null.
		/// </summary>
		public static implicit operator bool(Object _o)
		{
			return _o != null && !_o.destroyed;
		}

		public static void Destroy(Object _o)
		{
			if (_o == null)
			{
				return;
			}
			// Destruction happens at once, unlike Unity, which waits for the end of the frame; no
			// OnDisable or OnDestroy is sent.
			_o.destroyed = true;
			if (_o is GameObject go)
			{
				GameObject.all.Remove(go);
				foreach (Transform child in go.transform.children.ToArray())
				{
					Object.Destroy(child.gameObject);
				}
				go.transform.SetParent(null);
			}
			else if (_o is Component c && c.gameObject != null)
			{
				c.gameObject.components.Remove(c);
			}
		}

		public static void DestroyObject(Object _o)
		{
			Object.Destroy(_o);
		}

		/// <summary>A copy of a transform's object, placed.</summary>
		public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
		{
			// Only a Transform is accepted here; a GameObject, which Unity also takes, throws
			// InvalidCastException.
			GameObject copy = (GameObject)Object.Instantiate(((Transform)_original).gameObject);
			copy.transform.position = _position;
			copy.transform.rotation = _rotation;
			return copy.transform;
		}

		/// <summary>A copy of a game object with copies of its components and children.</summary>
		public static Object Instantiate(Object _original)
		{
			GameObject original = (GameObject)_original;
			// The copy keeps the original's name, where Unity appends "(Clone)", and gets a fresh
			// transform at the origin instead of the original's placement.
			GameObject copy = new GameObject(original.name);
			copy.SetActive(original.activeSelf);
			foreach (Component c in original.components)
			{
				if (!(c is Transform))
				{
					// MemberwiseClone is shallow and copies the awoken flag; no Awake or OnEnable
					// reaches the clones, unlike Unity.
					Component clone = (Component)c.MemberwiseCloneComponent();
					clone.gameObject = copy;
					copy.components.Add(clone);
				}
			}
			foreach (Transform child in original.transform.children)
			{
				((GameObject)Object.Instantiate(child.gameObject)).transform.SetParent(copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the object across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object _o)
		{
		}

		public static Object FindObjectOfType(Type _type)
		{
			Object[] found = Object.FindObjectsOfType(_type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type _type)
		{
			List<Object> list = new List<Object>();
			// Inactive objects and disabled components are included, unlike Unity.
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (_type.IsInstanceOfType(go))
				{
					list.Add(go);
				}
				foreach (Component c in go.components.ToArray())
				{
					if (_type.IsInstanceOfType(c))
					{
						list.Add(c);
					}
				}
			}
			return list.ToArray();
		}

		public override string ToString()
		{
			return this.name;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();

		public readonly Transform transform;

		private bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string _name)
		{
			this.name = _name;
			this.transform = new Transform();
			this.transform.gameObject = this;
			this.transform.name = _name;
			this.components.Add(this.transform);
			GameObject.all.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return this.active; }
		}

		public bool activeInHierarchy
		{
			get { return this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool _value)
		{
			bool was = this.activeInHierarchy;
			this.active = _value;
			if (was != this.activeInHierarchy)
			{
				this.activeChanged(!was);
			}
		}

		/// <summary>This object and its own active children became active (Awake the first time, then OnEnable) or inactive (OnDisable).</summary>
		private void activeChanged(bool _nowActive)
		{
			foreach (Component c in this.components.ToArray())
			{
				c.activeChanged(_nowActive);
			}
			foreach (Transform child in this.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.activeChanged(_nowActive);
				}
			}
		}

		public Renderer renderer
		{
			get { return this.GetComponent<Renderer>() ?? this.AddComponent<Renderer>(); }
		}

		/// <summary>A light holds its values; it is made when first asked for.</summary>
		public Light light
		{
			get { return this.GetComponent<Light>() ?? this.AddComponent<Light>(); }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type)
		{
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.gameObject = this;
			c.name = this.name;
			this.components.Add(c);
			if (this.activeInHierarchy)
			{
				c.activeChanged(true);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Component GetComponent(Type _type)
		{
			return this.components.Find((Component c) => _type.IsInstanceOfType(c));
		}

		public T GetComponentInChildren<T>()
		{
			T c = this.GetComponent<T>();
			if (c != null)
			{
				return c;
			}
			foreach (Transform child in this.transform.children)
			{
				c = child.gameObject.GetComponentInChildren<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Inactive children are included, unlike Unity, which skips them unless asked.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in this.components)
			{
				if (c is T t)
				{
					list.Add(t);
				}
			}
			foreach (Transform child in this.transform.children)
			{
				list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return list.ToArray();
		}

		/// <summary>
		/// The options are ignored: a missing receiver is not reported, unlike Unity's
		/// RequireReceiver.
		/// </summary>
		public void SendMessage(string _method, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
		{
			foreach (Component c in this.components.ToArray())
			{
				c.CallMessage(_method);
			}
		}

		public void SendMessage(string _method, object _value, SendMessageOptions _options)
		{
			foreach (Component c in this.components.ToArray())
			{
				if (_value == null)
				{
					c.CallMessage(_method);
				}
				else
				{
					c.CallMessage(_method, _value);
				}
			}
		}

		public static GameObject Find(string _name)
		{
			return GameObject.all.Find((GameObject go) => go.name == _name && go.activeInHierarchy);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Component : Object
	{
		public GameObject gameObject;

		private bool awoken;

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		internal void activeChanged(bool _nowActive)
		{
			if (_nowActive && !this.awoken)
			{
				this.awoken = true;
				this.CallMessage("Awake");
			}
			if (!(this is Behaviour b) || b.enabled)
			{
				this.CallMessage(_nowActive ? "OnEnable" : "OnDisable");
			}
		}

		public T GetComponent<T>()
		{
			return this.gameObject.GetComponent<T>();
		}

		internal object MemberwiseCloneComponent()
		{
			return this.MemberwiseClone();
		}

		public Component GetComponent(Type _type)
		{
			return this.gameObject.GetComponent(_type);
		}

		public T GetComponentInChildren<T>()
		{
			return this.gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.gameObject.GetComponentsInChildren<T>();
		}

		/// <summary>The tree's components, active or not.</summary>
		public T[] GetComponentsInChildren<T>(bool _includeInactive)
		{
			return this.gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string _method, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
		{
			this.gameObject.SendMessage(_method, _options);
		}

		/// <summary>Calls the method on every component of this object and its children.</summary>
		public void BroadcastMessage(string _method, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
		{
			foreach (Component c in this.gameObject.GetComponentsInChildren<Component>())
			{
				c.CallMessage(_method);
			}
		}

		public BoxCollider collider
		{
			get { return this.GetComponent<BoxCollider>(); }
		}

		/// <summary>Every object can be drawn: its renderer is made when first asked for.</summary>
		public Renderer renderer
		{
			get { return this.gameObject.renderer; }
		}

		/// <summary>Calls the named message method (public or not, declared anywhere up the hierarchy) if this component has one.</summary>
		public bool CallMessage(string _method, params object[] _args)
		{
			for (Type t = this.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == _method && m.GetParameters().Length == _args.Length)
					{
						m.Invoke(this, _args);
						return true;
					}
				}
			}
			return false;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		private static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

		/// <summary>Runs the routine up to its first yield; RunCoroutines takes it on from there.</summary>
		public void StartCoroutine(IEnumerator _routine)
		{
			if (_routine.MoveNext())
			{
				MonoBehaviour.routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, _routine));
			}
		}

		/// <summary>The host calls this once a frame: each routine whose wait is over runs to its next yield.</summary>
		public static void RunCoroutines()
		{
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in MonoBehaviour.routines.ToArray())
			{
				WaitForSeconds wait = r.Value.Current as WaitForSeconds;
				if (wait != null && Time.time < wait.until && r.Key)
				{
					continue;
				}
				// Only a destroyed owner ends a routine early; Unity also stops it when the
				// owner's game object is deactivated.
				if (!r.Key || !r.Value.MoveNext())
				{
					MonoBehaviour.routines.Remove(r);
				}
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float until;

		public WaitForSeconds(float _seconds)
		{
			this.until = Time.time + _seconds;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();

		private Transform parentTransform;

		public Transform parent
		{
			get { return this.parentTransform; }
			set { this.SetParent(value); }
		}

		/// <summary>
		/// position and localPosition are separate fields that parenting never updates, unlike
		/// Unity.
		/// </summary>
		public Vector3 position;

		public Vector3 localPosition;

		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return this.rotation * new Vector3(0f, 0f, 1f); }
		}

		public Vector3 right
		{
			get { return this.rotation * new Vector3(1f, 0f, 0f); }
		}

		public Vector3 localScale = Vector3.one;

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int _index)
		{
			return this.children[_index];
		}

		public void SetParent(Transform _parent)
		{
			if (this.parentTransform != null)
			{
				this.parentTransform.children.Remove(this);
			}
			this.parentTransform = _parent;
			if (_parent != null)
			{
				_parent.children.Add(this);
			}
		}

		public Transform Find(string _name)
		{
			int slash = _name.IndexOf('/');
			string first = slash < 0 ? _name : _name.Substring(0, slash);
			Transform child = this.children.Find((Transform c) => c.gameObject.name == first);
			if (child == null || slash < 0)
			{
				return child;
			}
			return child.Find(_name.Substring(slash + 1));
		}

		public Transform FindChild(string _name)
		{
			return this.Find(_name);
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.ToArray().GetEnumerator();
		}
	}

	/// <summary>The scene's camera: main is the first one; a ray through the screen goes out along its forward.</summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return (Camera)Object.FindObjectOfType(typeof(Camera)); }
		}

		public Color backgroundColor;

		public CameraClearFlags clearFlags;

		public Ray ScreenPointToRay(Vector3 _screenPoint)
		{
			// The point is ignored, so every screen point gives the same ray, unlike Unity.
			return new Ray(this.transform.position, this.transform.forward);
		}
	}

	public enum CameraClearFlags
	{
		Skybox,
		SolidColor
	}

	/// <summary>Draws nothing; its material holds what it is given.</summary>
	public class Renderer : Component
	{
		public Material material = new Material();
	}

	/// <summary>Holds its colour, textures and values by name.</summary>
	public class Material
	{
		public Color color = Color.white;

		public Vector2 mainTextureScale;

		public readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();

		public void SetTexture(string _name, Texture2D _texture)
		{
			this.values[_name] = _texture;
		}

		public void SetFloat(string _name, float _value)
		{
			this.values[_name] = _value;
		}

		public void SetColor(string _name, Color _value)
		{
			this.values[_name] = _value;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;

		public Color color = Color.white;
	}

	public class MeshCollider : Component
	{
	}

	/// <summary>The scene's fog, which holds its values.</summary>
	public static class RenderSettings
	{
		public static Color fogColor;

		public static float fogDensity;

		public static float fogStartDistance;

		public static float fogEndDistance;
	}

	/// <summary>The shaders' global values, held by name.</summary>
	public static class Shader
	{
		public static readonly System.Collections.Generic.Dictionary<string, object> globals = new System.Collections.Generic.Dictionary<string, object>();

		public static void SetGlobalColor(string _name, Color _value)
		{
			Shader.globals[_name] = _value;
		}

		public static void SetGlobalVector(string _name, Vector3 _value)
		{
			Shader.globals[_name] = _value;
		}

		public static void SetGlobalFloat(string _name, float _value)
		{
			Shader.globals[_name] = _value;
		}
	}
}

/// <summary>The sun shafts image effect of the engine's standard assets: it holds the sun it follows and its colour.</summary>
public class SunShafts : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform sunTransform;

	public UnityEngine.Color sunColor;
}
