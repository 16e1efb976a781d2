// Stand-in for the Unity player loop: lifecycle messages called by reflection, coroutines, the
// frame loop with fixed steps, box triggers, scene loading by registered builders, Resources,
// Instantiate copies and deferred Destroy. The host calls Frame to advance time and Reset to start afresh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly HashSet<KeyValuePair<BoxCollider, BoxCollider>> touching = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int building, frame;
		static bool inFrame;
		static string pendingScene;
		static float fixedTime;

		/// <summary>Every object in creation order, assets and objects destroyed this frame included: callers
		/// that only read test activeInHierarchy, which leaves both out.</summary>
		internal static List<GameObject> Objects() { return objects; }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Makes obj an asset served by Resources.Load; a GameObject leaves the scene.</summary>
		public static void RegisterAsset(string name, Object obj)
		{
			assets[name] = obj;
			if (obj is GameObject g) g.isAsset = true;
		}

		internal static Object Asset(string name) { Object o; return assets.TryGetValue(name, out o) ? o : null; }

		/// <summary>Clears every object, coroutine, asset, scene, input and the clock.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			scenes.Clear();
			assets.Clear();
			touching.Clear();
			pendingScene = null;
			building = 0;
			frame = 0;
			fixedTime = 0;
			inFrame = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Application.quitRequested = false;
			Services.Reset();
		}

		// Lifecycle ---------------------------------------------------------------------------

		internal static void Created(GameObject g) { objects.Add(g); }

		internal static void Added(Component c)
		{
			if (building == 0 && c is MonoBehaviour b && c.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enableCalled = true;
				Call(b, "OnEnable");
			}
		}

		static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (!g.activeInHierarchy) return;
				if (c is MonoBehaviour b && !b.destroyed) Wake(b);
			}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.activeSelf && g.activeInHierarchy) Activate(child.gameObject);
		}

		static void Deactivate(GameObject g)
		{
			coroutines.RemoveAll(r => r.owner.gameObject == g);
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b && b.enableCalled)
				{
					b.enableCalled = false;
					Call(b, "OnDisable");
				}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void ActivityChanged(GameObject g, bool was)
		{
			if (building > 0) return;
			bool now = g.activeInHierarchy;
			if (!was && now) Activate(g);
			else if (was && !now) Deactivate(g);
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (building > 0 || !b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b);
			else if (b.enableCalled)
			{
				b.enableCalled = false;
				Call(b, "OnDisable");
			}
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length == args) { m = candidate; break; }
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message on b as Unity does, with or without its argument; false when b has no such method.</summary>
		internal static bool Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args.Length);
			if (m == null && args.Length == 1) { m = Method(b.GetType(), name, 0); args = new object[0]; }
			if (m == null) return false;
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator routine) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed) list.Add(b);
			return list;
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Running())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Running())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		// Coroutines --------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.FindAll(r => r.owner == owner && r.routine == routine)) c.done = true;
			coroutines.RemoveAll(r => r.done);
		}

		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
					c.done = true;
					break;
				}
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				// Anything else yielded, such as WaitForEndOfFrame, simply resumes in the next
				// frame's pass after Update, where Unity resumes it at the end of the frame or
				// after the fixed step.
				c.waitingFor = y is WaitForSeconds w ? (object)(Time.time + w.seconds) : y;
				c.yieldedFrame = frame;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.yieldedFrame == frame) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (c.waitingFor is float until && Time.time < until) continue;
				if (c.waitingFor is Coroutine other && !other.done) continue;
				Step(c);
			}
		}

		// Frame loop --------------------------------------------------------------------------

		/// <summary>Runs one frame of unscaledStep seconds: Start, FixedUpdate, triggers, Update, coroutines, LateUpdate, OnGUI.</summary>
		public static void Frame(float unscaledStep)
		{
			inFrame = true;
			frame++;
			Time.Advance(unscaledStep);
			RunStarts();
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Send("FixedUpdate");
			}
			// Triggers are tested once a frame after all fixed steps, whereas Unity runs physics,
			// and sends trigger messages, within each fixed step.
			Triggers();
			RunStarts();
			Send("Update");
			ResumeCoroutines();
			Send("LateUpdate");
			Send("OnGUI");
			Destroys();
			Input.EndFrame();
			inFrame = false;
			if (pendingScene != null)
			{
				string next = pendingScene;
				pendingScene = null;
				Load(next);
			}
		}

		// Physics -----------------------------------------------------------------------------

		static void Bounds(BoxCollider c, out Vector3 min, out Vector3 max)
		{
			// Rotation is ignored: each box is tested as axis-aligned, where Unity tests oriented
			// boxes.
			Vector3 scale = c.transform.lossyScale;
			Vector3 center = c.transform.position + Vector3.Scale(scale, c.center);
			Vector3 half = Vector3.Scale(scale, c.size) * 0.5f;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = center - half;
			max = center + half;
		}

		/// <summary>
		/// Only BoxCollider pairs of one solid and one trigger collider are tested, and neither
		/// needs a Rigidbody, unlike Unity, which requires one and also reports two triggers
		/// touching.
		/// </summary>
		static void Triggers()
		{
			List<BoxCollider> solid = new List<BoxCollider>(), triggers = new List<BoxCollider>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is BoxCollider box && box.enabled && !box.destroyed) (box.isTrigger ? triggers : solid).Add(box);
			HashSet<KeyValuePair<BoxCollider, BoxCollider>> now = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();
			foreach (BoxCollider a in solid)
			{
				Vector3 amin, amax;
				Bounds(a, out amin, out amax);
				foreach (BoxCollider b in triggers)
				{
					if (a.gameObject == b.gameObject) continue;
					Vector3 bmin, bmax;
					Bounds(b, out bmin, out bmax);
					if (amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z)
						now.Add(new KeyValuePair<BoxCollider, BoxCollider>(a, b));
				}
			}
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in now)
				if (!touching.Contains(pair)) Touch(pair, "OnTriggerEnter");
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in touching)
				if (!now.Contains(pair) && pair.Key.gameObject.activeInHierarchy && pair.Value.gameObject.activeInHierarchy)
					Touch(pair, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Touch(KeyValuePair<BoxCollider, BoxCollider> pair, string message)
		{
			foreach (Component c in pair.Value.gameObject.components.ToArray())
				if (c is MonoBehaviour b && b.enabled && !b.destroyed) Call(b, message, pair.Key);
			foreach (Component c in pair.Key.gameObject.components.ToArray())
				if (c is MonoBehaviour b && b.enabled && !b.destroyed) Call(b, message, pair.Value);
		}

		// Scenes, destroy and copies ------------------------------------------------------------

		internal static void LoadLevel(string name)
		{
			if (inFrame) pendingScene = name;
			else Load(name);
		}

		static void Load(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keepOnLoad && !g.isAsset) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			int first = objects.Count;
			Debug.Log("Loading scene " + name);
			building++;
			try { scenes[name](); }
			finally { building--; }
			foreach (GameObject g in objects.GetRange(first, objects.Count - first))
				if (g.transform.parent == null && g.activeInHierarchy) Activate(g);
			// The index passed is the scene's position among the registered names, where Unity
			// passes the scene's build index.
			foreach (MonoBehaviour b in Running()) Call(b, "OnLevelWasLoaded", new List<string>(scenes.Keys).IndexOf(name));
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void Destroys()
		{
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (Time.time >= d.Value)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			objects.RemoveAll(g => g.destroyed);
		}

		/// <summary>
		/// No OnDestroy message is sent, unlike Unity, which calls it on each destroyed script.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject g = obj as GameObject;
			if (g == null)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour b && b.enableCalled && c.gameObject.activeInHierarchy) { b.enableCalled = false; Call(b, "OnDisable"); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(r => r.owner == c);
				return;
			}
			if (g.activeInHierarchy) Deactivate(g);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
		}

		/// <summary>Instantiate: copies a GameObject tree with its components, pointing references inside it at the copies.</summary>
		internal static Object Copy(Object original)
		{
			GameObject root = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(root, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			copy.name = root.name + "(Clone)";
			if (building == 0 && copy.activeInHierarchy) Activate(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject to = new GameObject(from.name);
			to.tag = from.tag;
			to.layer = from.layer;
			if (!from.activeSelf) to.SetActive(false);
			if (from.transform is RectTransform) to.AddComponent<RectTransform>();
			to.transform.SetParentRaw(parent);
			map[from] = to;
			map[from.transform] = to.transform;
			foreach (Component c in from.components)
				if (!(c is Transform))
				{
					Component made = (Component)Activator.CreateInstance(c.GetType(), true);
					map[c] = to.Attach(made);
				}
			foreach (Transform child in from.transform.children) CopyTree(child.gameObject, to.transform, map);
			return to;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every writable field is copied, private ones included, whereas Unity's
					// Instantiate copies only serialized fields.
					if (f.IsInitOnly || f.Name == "parentTransform") continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (to is MonoBehaviour b) { b.awoken = b.started = b.enableCalled = false; }
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Lists and other objects come across as the same reference, so the copy shares them
			// with its original; Unity deep-copies serialized lists and classes.
			return value;
		}
	}
}
