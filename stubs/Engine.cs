// Stand-in for the Unity engine: objects, components, transforms, lifecycle messages, coroutines,
// scenes and the frame loop. host/ builds the scenes and drives the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public string name
		{
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
		}

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object o)
		{
			// Destroys at once in this stub, unlike Unity, which defers destruction to the end of
			// the current frame.
			if (Dead(o)) return;
			if (o is GameObject g) g.DestroyTree();
			else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); c.StopRoutines(); Engine.version++; }
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			// Marks the root of a child object as persistent, unlike Unity, where
			// DontDestroyOnLoad works only on root objects.
			g.transform.root.gameObject.persistent = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, null, position, rotation);
		}
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			return Instantiate(original, parent, src.transform.localPosition, src.transform.localRotation);
		}

		static T Instantiate<T>(T original, Transform parent, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			Engine.building++;
			GameObject copy = Clone(src, map);
			copy.transform.SetParent(parent);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Object o in map.Values.ToList()) if (o is Component c) Remap(c, map);
			Engine.building--;
			Engine.Wake(copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? typeof(RectTransform) : null);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyFrom(src.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// Every field is copied shallowly, and only Object references, Object arrays and
				// generic lists of Objects are redirected to the copy; Unity instead copies
				// serialized fields, and non-serialized ones start at their defaults.
				var n = (Component)c.MemberwiseClone();
				n.gameObject = go;
				n.Cloned();
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) Clone(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						var b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) b.SetValue(m, i);
						f.SetValue(c, b);
					}
					else if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						var b = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in l) b.Add(e is Object x && map.TryGetValue(x, out Object m) ? m : e);
						f.SetValue(c, b);
					}
				}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched, so typeof(GameObject) finds nothing here, unlike
			// Unity, which returns the active GameObjects.
			var found = Engine.Active<Component>().Where(type.IsInstanceOfType).ToList();
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	public sealed class GameObject : Object
	{
		public Transform transform;
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, persistent, template;
		internal List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			types = types ?? new Type[0];
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			template = Engine.buildingTemplates;
			Engine.objects.Add(this);
			Engine.version++;
			foreach (Type t in types) if (t != null && t != typeof(RectTransform)) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return !destroyed && !transform.root.gameObject.template; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.version++;
			// Only Awake is sent on activation; OnEnable and OnDisable are never called in this
			// stub, unlike Unity.
			if (!was && activeInHierarchy) Engine.Wake(this);
			else if (was && !value)
				foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>(true)) m.StopRoutines();
		}

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			Engine.version++;
			if (Engine.building == 0 && live && activeInHierarchy) Engine.Wake(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(t.IsInstanceOfType); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> list)
		{
			if (!inactive && !g.activeInHierarchy) return;
			list.AddRange(g.components.OfType<T>());
			foreach (Transform c in g.transform.children.ToList()) Collect(c.gameObject, inactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				// Also returns components on inactive objects, unlike Unity, whose default skips
				// them.
				if (c != null && !(c is Object o && !o)) return c;
			}
			return default(T);
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty result in this stub, unlike Unity, which throws.
			return Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		internal void DestroyTree()
		{
			// No OnDestroy message is sent, unlike Unity, which calls it on each destroyed script.
			foreach (Transform c in transform.children.ToList()) c.gameObject.DestroyTree();
			destroyed = true;
			foreach (Component c in components) { c.destroyed = true; c.StopRoutines(); }
			transform.SetParent(null);
			Engine.objects.Remove(this);
			Engine.version++;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		internal virtual void Cloned() { }
		internal virtual void StopRoutines() { }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> routines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		internal override void Cloned() { awoken = started = false; routines = new List<Coroutine>(); }
		internal override void StopRoutines() { foreach (Coroutine c in routines) c.done = true; routines.Clear(); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = this, methodName = methodName };
			c.stack.Push(routine);
			routines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { Stop(c => c.stack.Contains(routine)); }
		public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
		public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }
		public void StopAllCoroutines() { StopRoutines(); }
		void Stop(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in routines.Where(which).ToList()) { c.done = true; routines.Remove(c); }
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object wait;
		float until;
		long mark;

		internal void Advance()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; owner.routines.Remove(this); }
					continue;
				}
				wait = top.Current;
				if (wait is IEnumerator e) { stack.Push(e); continue; }
				if (wait is WaitForSeconds s) until = Time.time + s.seconds;
				if (wait is WaitForSecondsRealtime r) until = Time.realtimeSinceStartup + r.seconds;
				mark = wait is WaitForFixedUpdate ? Engine.fixedSteps : wait is WaitForEndOfFrame ? Engine.frameEnds : Engine.frame;
				return;
			}
		}

		internal bool Ready(Engine.Phase phase)
		{
			switch (wait)
			{
				case WaitForFixedUpdate _: return phase == Engine.Phase.Fixed && Engine.fixedSteps > mark;
				case WaitForEndOfFrame _: return phase == Engine.Phase.EndOfFrame && Engine.frameEnds > mark;
				case WaitForSeconds _: return phase == Engine.Phase.Update && Time.time >= until - 1e-4f;
				case WaitForSecondsRealtime _: return phase == Engine.Phase.Update && Time.realtimeSinceStartup >= until - 1e-4f;
				case Coroutine c: return c.done;
				default: return phase == Engine.Phase.Update && Engine.frame > mark;
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		/// <summary>
		/// Only position and rotation about z are kept; there is no scale, unlike Unity's full 3D
		/// transform.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			float angle = rotation.z;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			Engine.version++;
			if (worldPositionStays) { position = pos; rotation = Quaternion.Euler(0, 0, angle); }
		}

		public void SetAsFirstSibling()
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(0, this);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : Quaternion.Euler(0, 0, parentTransform.rotation.z + localRotation.z); }
			set { localRotation = Quaternion.Euler(0, 0, parentTransform == null ? value.z : value.z - parentTransform.rotation.z); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = Quaternion.Euler(0, 0, rotation.z) * p;
			return position + r;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return Quaternion.Euler(0, 0, -rotation.z) * (p - position);
		}

		internal virtual void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMax;
		public Rect rect;

		internal override void CopyFrom(Transform t)
		{
			base.CopyFrom(t);
			offsetMax = ((RectTransform)t).offsetMax;
			rect = ((RectTransform)t).rect;
		}
	}

	public struct Rect
	{
		public float width, height;
		/// <summary>
		/// Keeps only width and height and drops x and y, unlike Unity's Rect.
		/// </summary>
		public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
	}

	// The frame loop that host/ drives: 60 frames a second of game time, a fixed step of 0.02 s.
	public static class Engine
	{
		public enum Phase { Fixed, Update, EndOfFrame }

		internal static List<GameObject> objects = new List<GameObject>();
		public static int building;
		internal static bool buildingTemplates;
		internal static long frame, fixedSteps, frameEnds;
		static float fixedAccumulator;
		static double scaledTime;
		static string pendingScene;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static Action<string> sceneBuilder;
		public static string activeScene = "";

		// A new run: no objects, time from zero.
		public static void Reset()
		{
			objects.Clear();
			version++;
			frame = fixedSteps = frameEnds = 0;
			fixedAccumulator = 0;
			scaledTime = 0;
			pendingScene = null;
			activeScene = "";
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = 1;
		}

		// What a change of objects, components, parents or activity invalidates.
		internal static int version;
		static int cached = -1;
		static List<GameObject> live;
		static readonly Dictionary<Type, IList> active = new Dictionary<Type, IList>();

		public static IEnumerable<GameObject> Live() { Cache(); return live; }

		// The components of type T on active objects of the scene, as a list that stays as it is.
		internal static List<T> Active<T>()
		{
			Cache();
			if (!active.TryGetValue(typeof(T), out IList list))
				active[typeof(T)] = list = live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
			return (List<T>)list;
		}

		static void Cache()
		{
			if (cached == version) return;
			live = objects.Where(g => g.live).ToList();
			active.Clear();
			cached = version;
		}

		// Objects made inside this call are prefab templates: outside every scene, no messages.
		public static T Template<T>(Func<T> make)
		{
			buildingTemplates = true;
			try { return make(); } finally { buildingTemplates = false; }
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.persistent)) Object.Destroy(g);
			activeScene = name;
			building++;
			sceneBuilder(name);
			building--;
			foreach (GameObject g in Live().Where(g => g.transform.parent == null)) Wake(g);
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		internal static void Wake(GameObject root)
		{
			if (building > 0 || !root.live) return;
			foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>())
				if (!m.awoken && !m.destroyed && m.gameObject.activeInHierarchy)
				{
					m.awoken = true;
					Call(m, "Awake");
				}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
			return methods[key] = found;
		}

		// Sends a message to one script, as the engine does: a coroutine return is started,
		// an exception is logged and the game goes on.
		public static void Call(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo method = Method(m.GetType(), name);
			if (method != null) Call(m, method, args);
		}

		public static void Call(MonoBehaviour m, MethodInfo method, object[] args)
		{
			try
			{
				object r = method.Invoke(m, method.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator e) m.StartCoroutine(e);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogError(ex.InnerException);
			}
		}

		public static void SendMessage(GameObject g, string name, params object[] args)
		{
			// Missing methods are skipped silently, unlike Unity's SendMessage, whose default logs
			// an error when no script receives the message.
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
				if (m.awoken && !m.destroyed) Call(m, name, args);
		}

		static List<MonoBehaviour> Scripts() { return Active<MonoBehaviour>(); }

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour m in Scripts())
				if (m.started && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, message);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour m in Scripts())
				if (m.awoken && !m.started && !m.destroyed && m.gameObject.activeInHierarchy)
				{
					m.started = true;
					Call(m, "Start");
				}
		}

		static void Resume(Phase phase)
		{
			foreach (MonoBehaviour m in Scripts())
				foreach (Coroutine c in m.routines.ToList())
					if (!c.done && c.Ready(phase)) c.Advance();
		}

		public static void Step()
		{
			float dt = 1f / 60f;
			frame++;
			Time.realtimeSinceStartup = frame / 60f;
			RunStarts();
			fixedAccumulator += dt * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Step();
				fixedSteps++;
				Resume(Phase.Fixed);
			}
			Time.deltaTime = dt * Time.timeScale;
			scaledTime += Time.deltaTime;
			Time.time = (float)scaledTime;
			RunStarts();
			Broadcast("Update");
			Resume(Phase.Update);
			foreach (Animator a in Active<Animator>()) a.Tick(dt);
			frameEnds++;
			Resume(Phase.EndOfFrame);
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = 0, n = Mathf.RoundToInt(seconds * 60); i < n; i++) Step();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
