// Stand-in for the Unity engine's objects and frame loop: only the members the game's scripts call,
// written for this project from those callers (not Unity's code). A host (example/) builds a scene,
// then drives it through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool mb_Destroyed;

		// As in Unity, a destroyed object compares equal to null and tests false.
		public static implicit operator bool (Object o) { return !ReferenceEquals(o, null) && !o.mb_Destroyed; }
		public static bool operator == (Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static void Destroy (Object o) {
			if (!o) return;
			o.mb_Destroyed = true;
			if (o is Component c) c.gameObject.components.Remove(c);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<RectTransform>();
			EngineLoop.objects.Add(this);
		}

		/// <summary>
		/// Calls OnDisable, or Awake (the first time) and OnEnable, on the scripts whose object
		/// leaves or joins the active hierarchy.
		/// </summary>
		public void SetActive (bool value) {
			MonoBehaviour[] before = EngineLoop.LiveScripts(this);
			activeSelf = value;
			MonoBehaviour[] after = EngineLoop.LiveScripts(this);
			foreach (MonoBehaviour b in before.Except(after)) b.Call("OnDisable");
			foreach (MonoBehaviour b in after.Except(before)) b.Wake();
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (EngineLoop.live && c is MonoBehaviour b && b.enabled && activeInHierarchy) b.Wake();
			return c;
		}

		public T[] GetComponents<T> () { return components.OfType<T>().ToArray(); }
		public T GetComponent<T> () { return GetComponents<T>().FirstOrDefault(); }

		/// <summary>This object's and its children's, active ones only, as Unity's default.</summary>
		public T[] GetComponentsInChildren<T> () {
			if (!activeInHierarchy) return new T[0];
			return GetComponents<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) b.Call(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		bool mb_Awoken;
		internal bool mb_Started;

		internal void Wake () {
			if (!mb_Awoken) {
				mb_Awoken = true;
				Call("Awake");
			}
			Call("OnEnable");
		}

		/// <summary>
		/// Calls a method of this script by name, of any access, converting the value to its
		/// parameter's type; an exception is logged, as Unity's console does, and the frame goes on.
		/// </summary>
		internal void Call (string method, object value = null) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			ParameterInfo[] p = m.GetParameters();
			try {
				m.Invoke(this, p.Length == 0 ? null : new[] { value is IConvertible ? Convert.ChangeType(value, p[0].ParameterType) : value });
			}
			catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		public void Invoke (string methodName, float time) {
			StartCoroutine(Later(methodName, time));
		}

		IEnumerator Later (string methodName, float time) {
			yield return new WaitForSeconds(time);
			Call(methodName);
		}

		public void StartCoroutine (IEnumerator routine) {
			EngineLoop.Routine r = new EngineLoop.Routine { owner = this, it = routine };
			EngineLoop.routines.Add(r);
			EngineLoop.Step(r);
		}

		public static void print (object message) { Debug.Log(message); }
	}

	/// <summary>Enumerates its children, as Unity's does.</summary>
	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform mt_Parent;
		public Transform parent {
			get { return mt_Parent; }
			set {
				if (mt_Parent != null) mt_Parent.children.Remove(this);
				mt_Parent = value;
				if (value != null) value.children.Add(this);
			}
		}
		public IEnumerator GetEnumerator () { return children.GetEnumerator(); }
	}

	/// <summary>Every object here has one, so UI and 3D objects are built alike.</summary>
	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}

	public class WaitForSeconds {
		internal float mf_Seconds;
		public WaitForSeconds (float seconds) { mf_Seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
	}

	/// <summary>
	/// Stand-in only: the loaded scene's objects and the frame loop. A frame is 1/30 s of game
	/// time, scaled by Time.timeScale.
	/// </summary>
	public static class EngineLoop {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator it;
			public float wait;
			public bool endOfFrame;
		}

		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static bool live;
		public static string loadedScene;
		/// <summary>Set by SceneManager.LoadScene; the host loads it after the command or frame.</summary>
		public static string sceneToLoad;

		/// <summary>Unloads the scene: its objects are destroyed and the next one's are built.</summary>
		public static void Clear (string scene) {
			foreach (GameObject g in objects) {
				g.mb_Destroyed = true;
				g.components.ForEach(c => c.mb_Destroyed = true);
			}
			objects.Clear();
			routines.Clear();
			live = false;
			loadedScene = scene;
			sceneToLoad = null;
		}

		/// <summary>Once the builder has set the fields: Awake and OnEnable of the active scripts.</summary>
		public static void Begin () {
			live = true;
			foreach (MonoBehaviour b in objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray()) if (Runs(b)) b.Wake();
		}

		internal static MonoBehaviour[] LiveScripts (GameObject g) {
			if (!live) return new MonoBehaviour[0];
			return g.GetComponentsInChildren<MonoBehaviour>().Where(b => b.enabled).ToArray();
		}

		static bool Runs (MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Start (once), Update, the coroutines and Invokes that are due, LateUpdate, then end of frame.</summary>
		public static void Frame () {
			Time.deltaTime = Time.timeScale / 30f;
			Routine[] due = routines.ToArray();
			MonoBehaviour[] scripts = objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in scripts) {
				if (Runs(b) && !b.mb_Started) {
					b.mb_Started = true;
					b.Call("Start");
				}
			}
			foreach (MonoBehaviour b in scripts) if (Runs(b)) b.Call("Update");
			Resume(due, false);
			foreach (MonoBehaviour b in scripts) if (Runs(b)) b.Call("LateUpdate");
			Resume(due, true);
		}

		// A coroutine ends with its object's deactivation or destruction, as in Unity.
		static void Resume (Routine[] due, bool endOfFrame) {
			foreach (Routine r in due) {
				if (!routines.Contains(r)) continue;
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.endOfFrame == endOfFrame && (endOfFrame || (r.wait -= Time.deltaTime) <= 0)) Step(r);
			}
		}

		internal static void Step (Routine r) {
			if (!r.it.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.endOfFrame = r.it.Current is WaitForEndOfFrame;
			r.wait = r.it.Current is WaitForSeconds w ? w.mf_Seconds : 0f;
		}
	}
}
