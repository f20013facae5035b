// Stand-in for the game engine's player loop (UnityEngine): the scene's objects, the messages in
// the engine's order, coroutines, frames of 0.02 s, scene loading, and the clock, input, screen
// and application settings that the scripts read. The host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Coroutine {
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal long resumeFrame;
		internal double wakeTime;
		internal bool done;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The host's side of the engine: scenes, prefabs and frames.</summary>
	public static class Engine {
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<string> sceneNames = new List<string>();
		private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Object> toDestroy = new List<Object>();
		private static List<Action> later = new List<Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static string pendingScene;
		private static int building;
		internal static long frame;

		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

		/// <summary>Scenes take build indices in the order they are registered.</summary>
		public static void RegisterScene(string name, Action build) {
			sceneNames.Add(name);
			sceneBuilders[name] = build;
		}

		/// <summary>Takes an object out of the scene; with a path, Resources.Load finds it.</summary>
		public static void Prefab(GameObject go, string path) {
			roots.Remove(go);
			if (path != null) prefabs[path] = go;
		}

		/// <summary>Services that answer later (sign-in, posts) call back at the end of the frame,
		/// after its scripts and coroutines.</summary>
		internal static void Later(Action action) { later.Add(action); }

		internal static bool Refuses(string service) {
			string refused = Environment.GetEnvironmentVariable("STANDIN_REFUSE") ?? "";
			return Array.IndexOf(refused.ToLowerInvariant().Split(',', ' '), service) >= 0;
		}

		public static void Frame() {
			frame++;
			Time.Advance();
			foreach (MonoBehaviour b in Live()) if (Running(b)) Started(b);
			if (Time.timeScale > 0) {
				// FixedUpdate runs exactly once per frame whenever timeScale is above zero,
				// whatever its value; Unity instead runs it zero or more times a frame to keep
				// pace with the fixed time step.
				foreach (MonoBehaviour b in Live()) if (Running(b) && Started(b)) Call(b, "FixedUpdate");
				Physics2D.Step(FrameTime);
			}
			// Update is the last per-frame script message: LateUpdate is never sent by this stub,
			// unlike Unity, which sends it to each running behaviour after all Update calls.
			foreach (MonoBehaviour b in Live()) if (Running(b) && Started(b)) Call(b, "Update");
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (frame >= co.resumeFrame && Time.now >= co.wakeTime - 1e-6) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			List<Action> answers = later;
			later = new List<Action>();
			foreach (Action a in answers) Guard(a);
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				Load(scene);
			}
		}

		private static bool Running(MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		private static bool Started(MonoBehaviour b) {
			if (!b.started) {
				b.started = true;
				Call(b, "Start");
			}
			return Running(b);
		}

		private static List<MonoBehaviour> Live() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject root in roots.ToArray()) CollectLive(root, list);
			return list;
		}

		private static void CollectLive(GameObject go, List<MonoBehaviour> list) {
			if (!go.active) return;
			foreach (Component c in go.components) if (c is MonoBehaviour b && b.enabled) list.Add(b);
			foreach (Transform child in go.transform.children) CollectLive(child.gameObject, list);
		}

		internal static bool InScene(GameObject go) {
			Transform t = go.transform;
			while (t.parent != null) t = t.parent;
			return !go.destroyed && roots.Contains(t.gameObject);
		}

		// Awake (once) and OnEnable when an object becomes active; OnDisable when it goes. The
		// caller decides for the object itself; its children go with it when they are active.
		private static void Walk(GameObject go, bool on) {
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour b)) continue;
				if (on) {
					if (!b.awoken) {
						b.awoken = true;
						Call(b, "Awake");
					}
					if (b.enabled) Call(b, "OnEnable");
				} else {
					if (b.enabled) Call(b, "OnDisable");
					StopCoroutines(b, null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.active) Walk(child.gameObject, on);
		}

		internal static void ActiveChanged(GameObject go, bool was) {
			if (building > 0 || !InScene(go) || was == go.activeInHierarchy) return;
			Walk(go, !was);
		}

		internal static void Added(Component c) {
			if (building > 0 || !(c is MonoBehaviour b) || !InScene(c.gameObject) || !c.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled) Call(b, "OnEnable");
		}

		internal static void EnabledChanged(Behaviour c) {
			if (building > 0 || !(c is MonoBehaviour b) || !b.awoken || !InScene(c.gameObject) || !c.gameObject.activeInHierarchy) return;
			Call(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		// ---- messages ----

		private static MethodInfo Method(Type type, string name) {
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour b, string name) {
			MethodInfo m = Method(b.GetType(), name);
			return m == null ? null : Invoke(b, m, null, false);
		}

		private static object Invoke(MonoBehaviour b, MethodInfo m, object value, bool hasValue) {
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1) {
				if (!hasValue || (value != null && !ps[0].ParameterType.IsInstanceOfType(value))) {
					Debug.LogError("Failed to call function " + m.Name + " of class " + b.GetType().Name + ": the argument does not fit " + ps[0].ParameterType.Name);
					return null;
				}
				args[0] = value;
			}
			try {
				return m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + m.Name + ")");
				return null;
			}
		}

		private static void Guard(Action a) {
			try {
				a();
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message);
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver) {
			bool received = false;
			if (go.activeInHierarchy) {
				foreach (Component c in go.components.ToArray()) {
					if (!(c is MonoBehaviour b)) continue;
					MethodInfo m = Method(b.GetType(), name);
					if (m == null) continue;
					received = true;
					Invoke(b, m, value, hasValue);
				}
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasValue) {
			MethodInfo m = Method(owner.GetType(), methodName);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(owner, Invoke(owner, m, value, hasValue) as IEnumerator, methodName);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, methodName = methodName, routine = routine };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
			foreach (Coroutine co in coroutines) {
				if (co.owner == owner && (methodName == null || co.methodName == methodName)) co.done = true;
			}
		}

		private static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + co.owner.GetType().Name + " coroutine)");
				more = false;
			}
			if (!more) {
				co.done = true;
				return;
			}
			co.resumeFrame = frame + 1;
			// Only WaitForSeconds sets a wake time; any other yielded value, including a nested
			// Coroutine or IEnumerator, resumes next frame here, whereas Unity waits for a nested
			// coroutine to finish and runs WaitForEndOfFrame or WaitForFixedUpdate at their own
			// points.
			co.wakeTime = co.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
		}

		// ---- destroy, clone, scenes ----

		internal static void Destroy(Object obj) {
			if (!ReferenceEquals(obj, null)) toDestroy.Add(obj);
		}

		/// <summary>
		/// OnDestroy is never sent in this stub, whether a component or a whole object is
		/// destroyed, unlike Unity, which sends it to each destroyed behaviour that had awoken.
		/// </summary>
		private static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is Component c) {
				if (c is MonoBehaviour b && c.gameObject.activeInHierarchy && b.enabled && InScene(c.gameObject)) Call(b, "OnDisable");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			GameObject go = (GameObject)obj;
			if (InScene(go) && go.activeInHierarchy) Walk(go, false);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
			MarkDestroyed(go);
		}

		private static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy = Copy(source, null, map);
			foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) Remap(c, map);
			building--;
			copy.transform.position = position ?? source.transform.position;
			copy.transform.eulerAngles = rotation.HasValue ? rotation.Value.euler : source.transform.eulerAngles;
			if (InScene(copy) && copy.activeInHierarchy) Walk(copy, true);
			return map[original];
		}

		private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			go.tag = source.tag;
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component clone = c.CloneFor(go);
				go.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, map);
			return go;
		}

		// References inside the copied tree point at the copies, as the engine does.
		private static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) {
						f.SetValue(c, mapped);
					} else if (value is Object[] array) {
						Array copy = (Array)array.Clone();
						for (int i = 0; i < array.Length; i++) {
							if (array[i] is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						}
						f.SetValue(c, copy);
					}
				}
			}
		}

		internal static void LoadLevel(string name) {
			if (!sceneBuilders.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingScene = name;
		}

		internal static void LoadLevel(int index) {
			if (index < 0 || index >= sceneNames.Count) {
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingScene = sceneNames[index];
		}

		private static void Load(string name) {
			foreach (GameObject root in roots.ToArray()) if (!root.keep) DestroyNow(root);
			foreach (Coroutine co in coroutines) if (co.owner.destroyed) co.done = true;
			List<GameObject> before = new List<GameObject>(roots);
			building++;
			sceneBuilders[name]();
			building--;
			Application.loadedLevel = sceneNames.IndexOf(name);
			Console.WriteLine("[scene] " + name);
			foreach (GameObject root in roots.ToArray()) if (!before.Contains(root) && root.active) Walk(root, true);
		}
	}

	public static class Time {
		internal static double now;
		public static float timeScale = 1;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }

		internal static void Advance() { now += Engine.FrameTime * timeScale; }
	}

	public enum SystemLanguage { English, Spanish, ChineseSimplified }

	public static class Application {
		public static int loadedLevel = -1;
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		/// <summary>
		/// Prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		/// <summary>GAME_DATA, else ./savedata; always a full path.</summary>
		public static string persistentDataPath {
			get { return System.IO.Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "savedata"); }
		}

		/// <summary>From LANG: es… Spanish, zh… ChineseSimplified, else English.</summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang.StartsWith("es")) return SystemLanguage.Spanish;
				if (lang.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
				return SystemLanguage.English;
			}
		}
	}

	/// <summary>Buttons pressed by the host are down for one frame; axes hold until changed.</summary>
	public static class Input {
		private static readonly HashSet<string> down = new HashSet<string>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// A button name not pressed this frame reads false and an axis never held reads 0, with no
		/// smoothing, whereas Unity throws for names missing from its input settings and eases
		/// keyboard axes toward their value.
		/// </summary>
		public static bool GetButtonDown(string button) { return down.Contains(button); }
		public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0; }
		public static void Press(string button) { down.Add(button); }
		public static void Hold(string axis, float value) { axes[axis] = value; }
		internal static void EndFrame() { down.Clear(); }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public class Camera : Behaviour {
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Includes disabled cameras on active objects, since GetComponentsInChildren skips only
		/// inactive objects; Unity's allCameras lists enabled cameras only.
		/// </summary>
		public static Camera[] allCameras {
			get {
				List<Camera> found = new List<Camera>();
				foreach (GameObject root in Engine.roots) found.AddRange(root.GetComponentsInChildren<Camera>());
				return found.ToArray();
			}
		}
	}

	public class Display {
		public static Display[] displays = { new Display() };
		public int renderingWidth { get { return Screen.width; } }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}
}
