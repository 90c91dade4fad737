// Stand-in for the Unity player loop (Unity engine; not Unity API): keeps the scene's objects, sends the messages
// Unity sends by method name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnLevelWasLoaded,
// OnDisable, OnDestroy), runs the physics step after FixedUpdate, runs coroutines and Invoke timers, destroys
// objects at the end of a frame and loads scenes by name through the host's scene builder. The host and the
// tests drive it with Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly List<Behaviour> updatables = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly List<GameObject> deferredActivation = new List<GameObject>();
		static string pendingScene;
		static readonly List<KeyValuePair<string, AsyncOperation>> pendingAdditive = new List<KeyValuePair<string, AsyncOperation>>();
		static int suspendAwake;
		internal static bool buildingAsset;

		/// <summary>Folder holding the game's Resources files.</summary>
		public static string resourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Set by the host: builds the named scene's objects.</summary>
		public static Action<string> sceneBuilder;
		/// <summary>Raised at the start of each frame, before any Update (plug-ins update their state here).</summary>
		public static event Action frameStart;
		/// <summary>The platform Application.platform reports (the game is a mobile game).</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>Exceptions thrown by game code inside messages, coroutines and invokes, and Debug.LogError texts.</summary>
		public static readonly List<string> errors = new List<string>();
		/// <summary>URLs passed to Application.OpenURL.</summary>
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>0: print Debug.Log and above; 1: warnings and errors; 2: errors only; 3: nothing.</summary>
		public static int logLevel = 2;
		public static bool quitRequested;
		public static string loadedLevelName = "";
		static bool inFrame;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) markDestroyed(go);
			sceneObjects.Clear(); pendingStart.Clear(); updatables.Clear(); coroutines.Clear(); invokes.Clear();
			pendingDestroy.Clear(); deferredActivation.Clear(); pendingAdditive.Clear(); sceneNames.Clear();
			pendingScene = null; suspendAwake = 0; buildingAsset = false;
			errors.Clear(); openedUrls.Clear(); quitRequested = false; loadedLevelName = "";
			Time.reset(); Physics.reset(); Input.reset(); PlayerPrefs.reset(); Resources.reset(); Application.reset();
			Random.Reseed(1); // the same seed at each Reset, so a run can be repeated
		}

		static void markDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		// ---------------------------------------------------------------- registry

		internal static void register(GameObject go) { sceneObjects.Add(go); Physics.changed(); }
		internal static GameObject[] sceneObjectsSnapshot() { return sceneObjects.ToArray(); }

		internal static void componentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (go.isAsset) return;
			Physics.changed();
			if (isUpdatable(c)) updatables.Add((Behaviour)c);
			if (suspendAwake > 0) { if (!deferredActivation.Contains(go)) deferredActivation.Add(go); return; }
			if (go.activeInHierarchy) awake(c);
		}

		static bool isUpdatable(Component c) { return c is Behaviour && hasAny(c.GetType(), "Update", "LateUpdate", "FixedUpdate"); }

		static void registerTree(GameObject go)
		{
			foreach (Component c in go.components)
				if (isUpdatable(c) && !updatables.Contains((Behaviour)c)) updatables.Add((Behaviour)c);
			foreach (Transform t in go.transform.children) registerTree(t.gameObject);
		}

		// A copy made by Instantiate: registered as a scene object, then woken up if active.
		internal static void activateNew(GameObject root)
		{
			registerTree(root);
			if (suspendAwake > 0) { deferredActivation.Add(root); return; }
			if (root.activeInHierarchy) awakeTree(root);
		}

		static void awake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			invokeMessage(c, "Awake", null);
			if (c.destroyed) return;
			if (c is Behaviour b && b.enabledField) invokeMessage(c, "OnEnable", null);
			if (hasAny(c.GetType(), "Start")) pendingStart.Add(c);
		}

		static void awakeTree(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (!c.awoken) awake(c);
				else if (c is Behaviour b && b.enabledField) invokeMessage(c, "OnEnable", null);
			}
			foreach (Transform t in go.transform.children.ToArray()) awakeTree(t.gameObject);
		}

		internal static void activeChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (go.isAsset || wasActive == now) return;
			if (suspendAwake > 0) { if (now && !deferredActivation.Contains(go)) deferredActivation.Add(go); return; }
			if (now) awakeTree(go); else disableTree(go);
		}

		static void disableTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb) stopCoroutines(mb, null);
				if (c.awoken && c is Behaviour b && b.enabledField) invokeMessage(c, "OnDisable", null);
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) disableTree(t.gameObject);
		}

		internal static void enabledChanged(Behaviour b)
		{
			if (b.gameObject == null || b.gameObject.isAsset || !b.gameObject.activeInHierarchy || !b.awoken) return;
			invokeMessage(b, b.enabledField ? "OnEnable" : "OnDisable", null);
		}

		/// <summary>Runs the builder with Awake deferred (as Unity loads a whole scene before waking it), then
		/// wakes what it built.</summary>
		public static void Build(Action builder)
		{
			suspendAwake++;
			try { builder(); }
			finally { suspendAwake--; }
			if (suspendAwake == 0) flushDeferred();
		}

		static void flushDeferred()
		{
			GameObject[] list = deferredActivation.ToArray();
			deferredActivation.Clear();
			foreach (GameObject go in list) {
				registerTree(go);
				if (go.activeInHierarchy) awakeTree(go);
			}
		}

		// ---------------------------------------------------------------- destroy

		internal static void scheduleDestroy(Object obj, float t)
		{
			if (t <= 0f && !inFrame && !(obj is GameObject) && !(obj is Component)) { destroyNow(obj); return; }
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
		}

		internal static void destroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) { destroyGameObject(go); return; }
			if (obj is Component c) {
				// Destroying a Transform here destroys its whole game object, where Unity refuses
				// to destroy a Transform and logs an error.
				if (c is Transform) { destroyGameObject(c.gameObject); return; }
				destroyComponent(c);
				return;
			}
			obj.destroyed = true;
		}

		static void destroyComponent(Component c)
		{
			GameObject go = c.gameObject;
			bool active = go != null && go.activeInHierarchy;
			if (c is MonoBehaviour mb) stopTimers(mb);
			if (active && c.awoken && c is Behaviour b && b.enabledField) invokeMessage(c, "OnDisable", null);
			if (c.awoken) invokeMessage(c, "OnDestroy", null);
			c.destroyed = true;
			go?.components.Remove(c);
		}

		static void destroyGameObject(GameObject go)
		{
			if (go.destroyed) return;
			if (go.activeInHierarchy) disableTree(go);
			destroyTree(go);
			go.transform.attachTo(null);
		}

		static void destroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) destroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb) stopTimers(mb);
				if (c.awoken && !(c is Transform)) invokeMessage(c, "OnDestroy", null);
				c.destroyed = true;
			}
			go.destroyed = true;
			sceneObjects.Remove(go);
		}

		static void stopTimers(MonoBehaviour mb) { stopCoroutines(mb, null); cancelInvoke(mb); }

		static void processDestroys()
		{
			for (int i = 0; i < pendingDestroy.Count; i++) {
				if (pendingDestroy[i].Value > Time.time) continue;
				Object o = pendingDestroy[i].Key;
				pendingDestroy.RemoveAt(i--);
				destroyNow(o);
			}
		}

		// ---------------------------------------------------------------- scenes

		public static void LoadScene(string name)
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parentField == null && !go.dontDestroyOnLoad) destroyGameObject(go);
			pendingDestroy.RemoveAll(kv => kv.Key.destroyed);
			loadedLevelName = name;
			if (!sceneNames.Contains(name)) sceneNames.Add(name);
			Build(() => sceneBuilder?.Invoke(name));
			// OnLevelWasLoaded gets the order in which each scene name was first loaded since
			// Reset (the first scene is 0), not Unity's build index.
			int index = sceneNames.IndexOf(name);
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && c.awoken && !c.destroyed) invokeMessage(c, "OnLevelWasLoaded", index);
		}

		internal static void requestLoad(string name) { pendingScene = name; }

		internal static AsyncOperation requestLoadAdditive(string name)
		{
			AsyncOperation op = new AsyncOperation();
			pendingAdditive.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		// ---------------------------------------------------------------- frame loop

		public static void Frames(int n, float dt = 1f / 30f) { for (int i = 0; i < n && !quitRequested; i++) Frame(dt); }

		public static void Frame(float dt = 1f / 30f)
		{
			inFrame = true;
			try {
				Time.advance(dt);
				Input.beginFrame();
				frameStart?.Invoke();
				// An additive load asked for during one frame is built whole at the start of the
				// next frame and marked done at once, where Unity loads it in the background
				// across frames.
				foreach (KeyValuePair<string, AsyncOperation> kv in pendingAdditive.ToArray()) {
					pendingAdditive.Remove(kv);
					string scene = kv.Key;
					Build(() => sceneBuilder?.Invoke(scene));
					kv.Value.done = true;
				}
				runStarts();
				// FixedUpdate and the physics step run exactly once per frame with that frame's
				// delta time, where Unity runs them on a fixed timestep, zero or more times per
				// frame.
				runUpdates("FixedUpdate");
				Physics.step(Time.deltaTime);
				runUpdates("Update");
				runInvokes();
				runCoroutines();
				runUpdates("LateUpdate");
				processDestroys();
				Input.endFrame();
			}
			finally { inFrame = false; }
			if (pendingScene != null) {
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
		}

		static void runStarts()
		{
			for (int guard = 0; guard < 10 && pendingStart.Count > 0; guard++) {
				Component[] list = pendingStart.ToArray();
				bool any = false;
				foreach (Component c in list) {
					if (c.destroyed) { pendingStart.Remove(c); continue; }
					bool ready = c is Behaviour b ? b.isActiveAndEnabled : c.gameObject.activeInHierarchy;
					if (!ready) continue;
					pendingStart.Remove(c);
					c.started = true;
					any = true;
					invokeMessage(c, "Start", null);
				}
				if (!any) break;
			}
		}

		static void runUpdates(string message)
		{
			foreach (Behaviour b in updatables.ToArray()) {
				if (b.destroyed) { updatables.Remove(b); continue; }
				if (!b.started && hasAny(b.GetType(), "Start")) continue;
				if (!b.awoken || !b.isActiveAndEnabled) continue;
				invokeMessage(b, message, null);
			}
		}

		// ---------------------------------------------------------------- messages

		// A method found by name, with the type of its one parameter (null when it takes none).
		class Message
		{
			public MethodInfo method;
			public Type argType;
			public object[] args(object value)
			{
				if (argType == null) return null;
				return new object[] { value == null && argType.IsValueType ? Activator.CreateInstance(argType) : value };
			}
		}

		static readonly Dictionary<(Type, string), Message> messageCache = new Dictionary<(Type, string), Message>();

		static Message findMessage(Type type, string name)
		{
			if (messageCache.TryGetValue((type, name), out Message msg)) return msg;
			for (Type t = type; t != null && t != typeof(Object) && msg == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] p = mi.GetParameters();
					if (mi.Name == name && p.Length <= 1 && !mi.IsGenericMethodDefinition) {
						msg = new Message { method = mi, argType = p.Length == 0 ? null : p[0].ParameterType };
						break;
					}
				}
			messageCache[(type, name)] = msg;
			return msg;
		}

		static bool hasAny(Type type, params string[] names)
		{
			foreach (string n in names) if (findMessage(type, n) != null) return true;
			return false;
		}

		// Calls the named method if the object has one; a method returning IEnumerator runs as a coroutine.
		// Returns false when there is no such method.
		internal static bool invokeMessage(Object target, string name, object value)
		{
			Message m = findMessage(target.GetType(), name);
			if (m == null) return false;
			try {
				object r = m.method.Invoke(target, m.args(value));
				// Any message that returns an IEnumerator runs as a coroutine here, Update
				// included, where Unity reports an error for an Update written as a coroutine.
				if (r is IEnumerator routine && target is MonoBehaviour mb) startCoroutine(mb, routine, null);
			}
			catch (TargetInvocationException e) { reportException(target, name, e.InnerException); }
			catch (ArgumentException e) { reportException(target, name, e); }
			return true;
		}

		internal static void reportException(object target, string where, Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + " (in " + target?.GetType().Name + "." + where + ")\n" + e.StackTrace;
			errors.Add(text);
			if (logLevel < 3) Console.Error.WriteLine("[exception] " + text);
		}

		// ---------------------------------------------------------------- coroutines

		internal static IEnumerator invokeForRoutine(MonoBehaviour mb, string methodName)
		{
			Message m = findMessage(mb.GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			try {
				return m.method.Invoke(mb, m.args(null)) as IEnumerator;
			}
			catch (TargetInvocationException e) { reportException(mb, methodName, e.InnerException); return null; }
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			if (owner.gameObject == null || !owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return co;
			}
			coroutines.Add(co);
			step(co);
			return co;
		}

		static void step(Coroutine co)
		{
			co.waitingFor = null;
			co.lastStepFrame = Time.frameCount;
			while (co.stack.Count > 0 && !co.stopped) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { reportException(co.owner, co.methodName ?? "coroutine", e); co.stopped = true; break; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) { co.waitingFor = Time.time + w.seconds; return; }
				co.waitingFor = y;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static bool ready(Coroutine co)
		{
			object w = co.waitingFor;
			if (w is float t) return Time.time >= t;
			if (w is Coroutine other) return other.done || other.stopped;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void runCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.stopped || co.owner.destroyed) { coroutines.Remove(co); co.stopped = true; continue; }
				if (co.lastStepFrame == Time.frameCount) continue;
				if (ready(co)) step(co);
			}
		}

		internal static void stopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!ReferenceEquals(co.owner, owner)) continue;
				if (methodName != null && co.methodName != methodName) continue;
				co.stopped = true;
				coroutines.Remove(co);
			}
		}

		// ---------------------------------------------------------------- invoke

		internal static void addInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void cancelInvoke(MonoBehaviour owner)
		{
			invokes.RemoveAll(e => ReferenceEquals(e.owner, owner));
		}

		static void runInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray()) {
				if (!invokes.Contains(e)) continue;
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				if (Time.time < e.time) continue;
				if (e.repeat > 0f) e.time += e.repeat; else invokes.Remove(e);
				if (!invokeMessage(e.owner, e.method, null))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		// ---------------------------------------------------------------- types by name

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		// Finds a class by its full name in the loaded assemblies (the game's classes have no namespace), else
		// an engine class of that name.
		internal static Type findType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (typeCache.TryGetValue(name, out Type found)) return found;
			foreach (string fullName in new[] { name, "UnityEngine." + name })
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if (!a.IsDynamic && (found = a.GetType(fullName, false)) != null) {
						typeCache[name] = found;
						return found;
					}
			typeCache[name] = null;
			return null;
		}
	}
}
