// Stand-in for the Unity engine (UnityEngine), which does not run here: an in-memory scene of GameObjects with
// components, message methods, coroutines and frames, driven by a host (example/). Nothing is drawn, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object _o) { return !ReferenceEquals(_o, null) && !_o.destroyed; }

		/// <summary>
		/// Only a GameObject can be cloned here, since a component passed in fails the cast; Unity
		/// clones the component's whole object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object _original) { return ((GameObject)_original).Clone(true); }

		/// <summary>
		/// Destruction is immediate in this stub, while Unity delays it until after the current
		/// frame's update loop.
		/// </summary>
		public static void Destroy(Object _o)
		{
			Component c = _o as Component;
			if (c != null) { c.gameObject.components.Remove(c); c.destroyed = true; return; }
			GameObject g = (GameObject)_o;
			g.transform.parent = null;
			g.Tear();
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal virtual Component Copy(GameObject _g) { Component c = (Component)MemberwiseClone(); c.gameObject = _g; return c; }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator _routine) { Engine.StartCoroutine(this, _routine); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string _name)
		{
			name = _name;
			// Every object gets a RectTransform here, where Unity gives a plain Transform to
			// objects outside a UI canvas.
			transform = AddComponent<RectTransform>();
			Engine.Objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { activeSelf = value; } }
		public void SetActive(bool _value) { activeSelf = _value; }

		public void SetActiveRecursively(bool _value)
		{
			activeSelf = _value;
			foreach (Transform c in transform.children.ToArray()) c.gameObject.SetActiveRecursively(_value);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type _type)
		{
			// Unity sends Awake at once to a component added to an active object; here only Load
			// sends Awake, so components added later never get it.
			Component c = (Component)Activator.CreateInstance(_type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Only an exact name matches here, while Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string _name) { return Engine.Objects.FirstOrDefault(g => g.name == _name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string _tag) { return Engine.Objects.FirstOrDefault(g => g.tag == _tag && g.activeInHierarchy); }

		internal GameObject Clone(bool _root)
		{
			GameObject g = new GameObject(_root ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			// Member-wise copies keep their references into the original hierarchy, while Unity
			// points references inside the cloned hierarchy at the clones.
			g.components = components.Select(c => c.Copy(g)).ToList();
			g.transform = (Transform)g.components[0];
			foreach (Transform c in transform.children) c.gameObject.Clone(false).transform.parent = g.transform;
			return g;
		}

		internal void Tear()
		{
			destroyed = true;
			Engine.Objects.Remove(this);
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform c in transform.children) c.gameObject.Tear();
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition, localScale, eulerAngles;

		public Transform parent
		{
			get { return _parent; }
			// The local position is kept when the parent changes, so the world position moves;
			// Unity's parent setter keeps the world position.
			set { if (_parent != null) _parent.children.Remove(this); _parent = value; if (value != null) value.children.Add(this); }
		}

		public Vector3 position
		{
			// Only the parents' offsets add up here; unlike Unity, their rotation and scale are
			// ignored.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform FindChild(string _name) { return children.FirstOrDefault(c => c.name == _name); }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int _index) { return children[_index]; }

		public void LookAt(Vector3 _point)
		{
			Vector3 d = _point - position;
			float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
			eulerAngles = new Vector3(-(float)Math.Atan2(d.y, flat) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		internal override Component Copy(GameObject _g)
		{
			Transform t = (Transform)base.Copy(_g);
			t.children = new List<Transform>();
			t._parent = null;
			return t;
		}
	}

	public class RectTransform : Transform { public Vector2 sizeDelta; }

	/// <summary>The host's side: scenes, frames, coroutines and held keys.</summary>
	public static class Engine
	{
		public static List<GameObject> Objects = new List<GameObject>();
		public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		static Dictionary<int, KeyValuePair<string, Action>> Scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> Routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static int PendingLevel = -1;

		public static void AddScene(int _index, string _name, Action _build) { Scenes[_index] = new KeyValuePair<string, Action>(_name, _build); }

		/// <summary>Destroys the current scene, builds the new one and wakes its behaviours.</summary>
		public static void Load(int _index)
		{
			PendingLevel = -1;
			foreach (GameObject g in Objects.ToArray()) g.Tear();
			Routines.Clear();
			Application.loadedLevelName = Scenes[_index].Key;
			Scenes[_index].Value();
			// Unity wakes only behaviours on active objects, but here inactive ones get Awake as
			// well.
			foreach (MonoBehaviour b in Behaviours(false)) Send(b, "Awake");
		}

		public static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours(true)) if (!b.started) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours(true)) Send(b, "Update");
			// Each routine advances one step per frame whatever it yields, so a Unity wait that
			// spans seconds lasts one frame here.
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in Routines.ToArray())
				if (!r.Key || !r.Key.gameObject.activeInHierarchy || !r.Value.MoveNext()) Routines.Remove(r);
			foreach (MonoBehaviour b in Behaviours(true)) Send(b, "LateUpdate");
			if (PendingLevel >= 0) { int level = PendingLevel; PendingLevel = -1; Load(level); }
		}

		internal static void StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			if (_routine.MoveNext()) Routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(_owner, _routine));
		}

		static MonoBehaviour[] Behaviours(bool _active)
		{
			return Objects.Where(g => !_active || g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => !_active || b.enabled).ToArray();
		}

		static void Send(MonoBehaviour _b, string _message)
		{
			MethodInfo m = _b.GetType().GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null && _b) m.Invoke(_b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName;
		/// <summary>Carried out at the end of the current frame, as Unity does.</summary>
		public static void LoadLevel(int _index) { Engine.PendingLevel = _index; }
		public static void OpenURL(string _url) { Console.WriteLine("OpenURL " + _url); }
	}

	public static class Debug { public static void Log(object _message) { Console.WriteLine(_message); } }

	/// <summary>
	/// This is fixed at a tenth of a second per frame, while Unity measures each frame.
	/// </summary>
	public static class Time { public static float deltaTime = 0.1f; }

	public enum KeyCode { None, C }

	public static class Input { public static bool GetKey(KeyCode _key) { return Engine.Keys.Contains(_key); } }

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> Values = new Dictionary<string, object>();
		public static bool HasKey(string _key) { return Values.ContainsKey(_key); }
		public static float GetFloat(string _key, float _default = 0) { object v; return Values.TryGetValue(_key, out v) ? (float)v : _default; }
		public static int GetInt(string _key, int _default = 0) { object v; return Values.TryGetValue(_key, out v) ? (int)v : _default; }
		public static string GetString(string _key, string _default = "") { object v; return Values.TryGetValue(_key, out v) ? (string)v : _default; }
		public static void SetFloat(string _key, float _value) { Values[_key] = _value; }
		public static void SetInt(string _key, int _value) { Values[_key] = _value; }
		public static void SetString(string _key, string _value) { Values[_key] = _value; }
		public static void Save() { }
		public static void DeleteAll() { Values.Clear(); }
	}

	public class TextAsset : Object { public string text; }

	/// <summary>Text assets are read from the Resources folder beside the build; GameObjects are prefabs that the host registers.</summary>
	public static class Resources
	{
		static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

		public static void Register(string _path, GameObject _prefab)
		{
			Engine.Objects.Remove(_prefab);
			foreach (Transform c in _prefab.transform.children) Register(null, c.gameObject);
			if (_path == null) return;
			Prefabs[_path] = _prefab;
		}

		public static Object Load(string _path, Type _type)
		{
			GameObject prefab;
			if (_type == typeof(GameObject)) return Prefabs.TryGetValue(_path, out prefab) ? prefab : null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", _path + ".txt");
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
		}
	}

	public struct Vector2 { public float x, y; }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	/// <summary>Held as Euler angles in degrees; applied to a vector in Unity's order: z, then x, then y.</summary>
	public struct Quaternion
	{
		Vector3 angles;
		public static Quaternion Euler(float _x, float _y, float _z) { return new Quaternion { angles = new Vector3(_x, _y, _z) }; }

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double z = q.angles.z * Mathf.Deg2Rad, x = q.angles.x * Mathf.Deg2Rad, y = q.angles.y * Mathf.Deg2Rad;
			v = new Vector3((float)(v.x * Math.Cos(z) - v.y * Math.Sin(z)), (float)(v.x * Math.Sin(z) + v.y * Math.Cos(z)), v.z);
			v = new Vector3(v.x, (float)(v.y * Math.Cos(x) - v.z * Math.Sin(x)), (float)(v.y * Math.Sin(x) + v.z * Math.Cos(x)));
			return new Vector3((float)(v.x * Math.Cos(y) + v.z * Math.Sin(y)), v.y, (float)(v.z * Math.Cos(y) - v.x * Math.Sin(y)));
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color white = new Color(1, 1, 1);
		public Color(float _r, float _g, float _b, float _a = 1f) { r = _r; g = _g; b = _b; a = _a; }
		public override string ToString() { return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }

		public static float DeltaAngle(float current, float target)
		{
			float delta = (target - current) % 360f;
			if (delta < 0) delta += 360f;
			return delta > 180f ? delta - 360f : delta;
		}

		/// <summary>The critically damped spring that Unity documents, with no speed limit.</summary>
		public static float SmoothDampAngle(float current, float target, ref float velocity, float smoothTime)
		{
			target = current + DeltaAngle(current, target);
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * Time.deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (velocity + omega * change) * Time.deltaTime;
			velocity = (velocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (target - current > 0f == output > target) { output = target; velocity = 0f; }
			return output;
		}
	}

	public static class Random
	{
		static System.Random Source = new System.Random();
		public static int Range(int min, int max) { return Source.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)Source.NextDouble() * (max - min); }
		public static int RandomRange(int min, int max) { return Range(min, max); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type _type) { } }

	public class AnimationCurve { }
	public class Material { public Color color = Color.white; }
	public class Camera : Behaviour { public float depth; }
	public class AudioSource : Behaviour { }
	public class Rigidbody : Component { public float mass = 1f; public Vector3 velocity; }

	/// <summary>Like Unity's, <c>material</c> is the renderer's own copy of the shared material, made on first use.</summary>
	public class MeshRenderer : Component
	{
		public Material sharedMaterial = new Material();
		Material own;
		public Material material { get { return own ?? (own = new Material { color = sharedMaterial.color }); } }
	}

	public struct WheelFrictionCurve { public float extremumSlip; }
	public class WheelCollider : Component { public WheelFrictionCurve sidewaysFriction; }
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic { public string text; }
	public class Image : Graphic { }
	public struct ColorBlock { public Color normalColor, highlightedColor, pressedColor; }
	public class Selectable : MonoBehaviour { public ColorBlock colors; }
	public class Button : Selectable { }
	public class Slider : Selectable { public float value; }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject;
		void Awake() { current = this; }
		public void SetSelectedGameObject(GameObject _selected) { currentSelectedGameObject = _selected; }
	}

	public class TouchInputModule : MonoBehaviour { }
}
