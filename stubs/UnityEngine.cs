// Stand-in for the Unity engine (UnityEngine), which is not here. It is not the engine: no physics,
// rendering or audio output. It holds the objects, components and script lifecycle that the game's
// scripts call and runs them as Unity does: messages found by name, coroutines, scene loads at the
// end of the frame. Engine, at the bottom, is its driving surface for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		/// <summary>
		/// Destroy and DontDestroyOnLoad take only a GameObject here: a component makes the cast
		/// throw InvalidCastException, where Unity accepts a component too.
		/// </summary>
		public static void Destroy(Object o) => Engine.doomed.Add((GameObject)o);
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).keep = true;
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position, rotation);
		public static Object FindObjectOfType(Type type) => Engine.Live.SelectMany(g => g.comps).FirstOrDefault(type.IsInstanceOfType);
		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; internal set; }
		internal readonly List<Component> comps = new List<Component>();
		internal readonly List<GameObject> children = new List<GameObject>();
		internal GameObject parent;
		internal bool self = true, keep;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.all.Add(this);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (parent == null || parent.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) Engine.Switch(this, value);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			comps.Add(c);
			return c;
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
		internal IEnumerable<GameObject> Tree() => children.SelectMany(c => c.Tree()).Prepend(this);
		public bool CompareTag(string t) => tag == t;
		public static GameObject FindGameObjectWithTag(string t) => Engine.Live.FirstOrDefault(g => g.tag == t);

		/// <summary>
		/// A message that no script on the object has is dropped silently, where Unity's
		/// SendMessage by default logs an error for a message without a receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var m in GetComponents<MonoBehaviour>()) m.Send(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		bool on = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
			}
		}

		// A script message: the method of that name, whatever its access, with the values converted.
		internal void Send(string message, params object[] args)
		{
			var key = (GetType(), message);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			var values = m.GetParameters().Select((p, i) => args[i] is IConvertible ? Convert.ChangeType(args[i], p.ParameterType) : args[i]).ToArray();
			try { m.Invoke(this, values); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Begin(this, routine);
		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName);
		}
	}

	// Positions and rotations are world values: moving a parent leaves its children where they are.
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 up => rotation * Vector3.up;

		/// <summary>
		/// An old parent keeps the object in its child list here, where Unity takes it out when the
		/// object is parented elsewhere.
		/// </summary>
		public void SetParent(Transform p)
		{
			gameObject.parent = p.gameObject;
			p.gameObject.children.Add(gameObject);
		}

		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);

		public void LookAt(Transform target)
		{
			var d = (target.position - position).normalized;
			rotation = Quaternion.Euler((float)-Math.Asin(d.y) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = InverseTransformDirection(p - position);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public bool IsChildOf(Transform p) => this == p || gameObject.parent != null && gameObject.parent.transform.IsChildOf(p);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal string scene;
		/// <summary>
		/// Never read here: LoadSceneAsync's scene comes in within 50 frames whatever its value,
		/// where Unity holds the scene back at 90% progress while it is false.
		/// </summary>
		public bool allowSceneActivation;
		public bool isDone { get; internal set; }
	}

	// The driving surface: scenes are built by code registered by name; the host runs frames of
	// Step seconds of unscaled time, presses keys and buttons, and reports collisions.
	public static class Engine
	{
		public const float Step = 0.02f;
		const int AsyncLoadFrames = 50;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Action> nextFrame = new List<Action>();
		static float time;
		static int frame, asyncFrames;
		static bool building;
		static AsyncOperation loading;
		internal static KeyCode? keyDown;
		static KeyCode? keyPressed;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public float until;
			public int frame;
		}

		public static IEnumerable<GameObject> Objects => all.ToArray();
		internal static IEnumerable<GameObject> Live => all.Where(g => g.activeInHierarchy).ToArray();

		public static void Register(string scene, Action build) => scenes[scene] = build;

		// A new run: everything goes, kept objects too, and the scene is built.
		public static void Start(string scene)
		{
			foreach (var g in all) g.keep = false;
			routines.Clear();
			nextFrame.Clear();
			loading = null;
			keyPressed = null;
			doomed.Clear();
			Time.timeScale = 1;
			Load(scene);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
		}

		public static void PressKey(KeyCode key) => keyPressed = key;

		public static bool Press(UI.Button button)
		{
			if (!button.gameObject.activeInHierarchy || !button.interactable) return false;
			button.onClick?.Invoke();
			return true;
		}

		// Both objects get OnCollisionEnter with the other: one contact point between them, on the
		// receiver's side, its normal pointing from the other to the receiver, and speed along it.
		public static void Collide(GameObject a, GameObject b, float speed)
		{
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				var d = self.transform.position - other.transform.position;
				var n = d.normalized;
				var contact = new ContactPoint { point = self.transform.position - n * Math.Min(1f, d.magnitude / 2), normal = n };
				var collision = new Collision { gameObject = other, relativeVelocity = n * speed, contacts = new[] { contact } };
				if (self.activeInHierarchy)
					foreach (var m in self.GetComponents<MonoBehaviour>()) m.Send("OnCollisionEnter", collision);
			}
		}

		public static void Frame()
		{
			frame++;
			time += Time.deltaTime;
			keyDown = keyPressed;
			keyPressed = null;
			foreach (var act in nextFrame.ToArray()) { nextFrame.Remove(act); act(); }
			Each(b => { if (!b.started) { b.started = true; b.Send("Start"); } });
			Each(b => { if (b.started) b.Send("Update"); });
			foreach (var r in routines.ToArray())
			{
				if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < frame && time >= r.until - 1e-4f) Resume(r);
			}
			Each(b => { if (b.started) b.Send("LateUpdate"); });
			keyDown = null;
			foreach (var g in doomed.ToArray()) Kill(g);
			doomed.Clear();
			if (loading != null && --asyncFrames <= 0)
			{
				var op = loading;
				Load(op.scene);
				op.isDone = true;
			}
		}

		static void Each(Action<MonoBehaviour> act)
		{
			foreach (var b in Live.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray())
				if (b.enabled && b.awoken && b.gameObject.activeInHierarchy) act(b);
		}

		internal static void LoadAtEndOfFrame(string scene, int frames)
		{
			loading = new AsyncOperation { scene = scene };
			asyncFrames = frames;
		}

		internal static AsyncOperation LoadAsync(string scene)
		{
			LoadAtEndOfFrame(scene, AsyncLoadFrames);
			return loading;
		}

		internal static void Later(Action act) => nextFrame.Add(act);

		static void Load(string scene)
		{
			loading = null;
			foreach (var g in all.Where(g => g.parent == null && !g.keep).ToArray()) Kill(g);
			Application.loadedLevelName = scene;
			RenderSettings.skybox = null;
			int first = all.Count;
			building = true;
			try { scenes[scene](); }
			finally { building = false; }
			foreach (var g in all.Skip(first).Where(g => g.parent == null).ToArray())
				if (g.activeInHierarchy) Switch(g, true);
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			bool was = g.activeInHierarchy;
			var tree = g.Tree().ToArray();
			foreach (var t in tree) t.destroyed = true;
			if (was) Switch(g, false);
			foreach (var t in tree)
			{
				all.Remove(t);
				foreach (var c in t.comps) c.destroyed = true;
			}
			g.parent?.children.Remove(g);
		}

		// Awake once, when first active; OnEnable or OnDisable as the object turns on or off.
		internal static void Switch(GameObject g, bool on)
		{
			if (building) return;
			foreach (var b in g.comps.OfType<Behaviour>().ToArray())
			{
				if (on && !b.awoken) { b.awoken = true; b.Send("Awake"); }
				if (b.enabled && b.awoken && g.activeInHierarchy == on) b.Send(on ? "OnEnable" : "OnDisable");
			}
			foreach (var c in g.children.ToArray())
				if (c.self) Switch(c, on);
		}

		internal static void Begin(MonoBehaviour owner, IEnumerator it) => Resume(new Routine { owner = owner, it = it });

		static void Resume(Routine r)
		{
			routines.Remove(r);
			if (!r.it.MoveNext()) return;
			// Only WaitForSeconds delays a coroutine here; any other yielded value, a nested
			// IEnumerator too, waits one frame, where Unity runs a yielded IEnumerator as a nested
			// coroutine.
			r.until = time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
			r.frame = frame;
			routines.Add(r);
		}

		// Clones the whole hierarchy; references inside it point at the clone's own objects, arrays
		// are copied and each clone has its own mesh.
		internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var source = original as GameObject ?? ((Component)(object)original).gameObject;
			var map = new Dictionary<object, object>();
			bool was = building;
			building = true;
			var root = CopyTree(source, null, map);
			building = was;
			foreach (var c in map.Values.OfType<Component>().ToArray())
				foreach (var f in Fields(c.GetType())) f.SetValue(c, Map(f.GetValue(c), map));
			var shift = position - source.transform.position;
			foreach (var g in root.Tree()) g.transform.position += shift;
			root.transform.rotation = rotation;
			root.name += "(Clone)";
			if (root.activeInHierarchy) Switch(root, true);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject g, GameObject parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(g.name) { tag = g.tag, self = g.self, parent = parent };
			map[g] = copy;
			parent?.children.Add(copy);
			copy.comps.Clear();
			foreach (var c in g.comps)
			{
				var k = (Component)c.Copy();
				k.gameObject = copy;
				if (k is Behaviour b) b.awoken = b.started = false;
				copy.comps.Add(k);
				map[c] = k;
			}
			copy.transform = (Transform)map[g.transform];
			foreach (var child in g.children) CopyTree(child, copy, map);
			return copy;
		}

		static IEnumerable<FieldInfo> Fields(Type t) => t == typeof(Object) ? Enumerable.Empty<FieldInfo>()
			: t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Concat(Fields(t.BaseType));

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Mesh mesh) return map[v] = new Mesh { vertices = mesh.vertices };
			if (!(v is Array a)) return v;
			var copy = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
			return copy;
		}
	}
}
