// The start: does the engine's part. Builds the scene named on the command line (F_Upgrade by
// default), starts it, then takes one command a line from standard input (see README).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host {
	public static void Main (string[] args) {
		Load(args.Length > 0 ? args[0] : "F_Upgrade");
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			try {
				Do(line);
			}
			catch (Exception e) {
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	public static void Load (string scene) {
		EngineLoop.sceneToLoad = scene;
		LoadAsked();
	}

	// As in Unity, a scene that the code asks for is loaded once the command or frame is over; it
	// starts with Awake and OnEnable, then a first frame runs its Start.
	static void LoadAsked () {
		while (EngineLoop.sceneToLoad != null) {
			string scene = EngineLoop.sceneToLoad;
			EngineLoop.sceneToLoad = null;
			if (!Scenes.Build(scene)) {
				Console.WriteLine("scene " + scene + ": asked for, not built in this example");
				return;
			}
			Console.WriteLine("scene " + scene + " loaded");
			EngineLoop.Begin();
			EngineLoop.Frame();
		}
	}

	static GameObject[] Active () { return EngineLoop.objects.Where(g => g.activeInHierarchy).ToArray(); }

	static object Parse (string value, Type type) {
		return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	public static void Do (string line) {
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : null;
		switch (words[0]) {
			case "":
				return;
			case "press":
				GameObject button = Active().First(g => g.name == arg);
				foreach (IPointerDownHandler h in button.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
				foreach (IPointerUpHandler h in button.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
				break;
			case "wait":
				for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 30); i > 0; i--) {
					EngineLoop.Frame();
					LoadAsked();
				}
				break;
			case "set":
				string[] set = arg.Split(' ', 2);
				int dot = set[0].LastIndexOf('.');
				Type type = typeof(StaticVariables).Assembly.GetType(set[0].Substring(0, dot));
				FieldInfo f = type.GetField(set[0].Substring(dot + 1));
				object target = f.IsStatic ? null : Active().SelectMany(g => g.GetComponents<Component>()).First(c => type.IsInstanceOfType(c));
				f.SetValue(target, Parse(set[1], f.FieldType));
				break;
			case "show":
				Show();
				break;
			default:
				Call(words[0], arg);
				break;
		}
		LoadAsked();
	}

	/// <summary>The scene's first public method of that name; one that returns IEnumerator is started as a coroutine.</summary>
	static void Call (string method, string arg) {
		foreach (MonoBehaviour b in EngineLoop.objects.SelectMany(g => g.GetComponents<MonoBehaviour>())) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (m == null) continue;
			object result = m.Invoke(b, m.GetParameters().Select(p => arg == null ? p.DefaultValue : Parse(arg, p.ParameterType)).ToArray());
			if (result is IEnumerator routine) b.StartCoroutine(routine);
			return;
		}
		Console.WriteLine("no method " + method + " in the scene");
	}

	static void Show () {
		Console.WriteLine("scene " + EngineLoop.loadedScene + ", Time.timeScale " + Time.timeScale);
		foreach (FieldInfo f in typeof(StaticVariables).GetFields()) {
			object v = f.GetValue(null);
			Console.WriteLine("  StaticVariables." + f.Name + " = " + (v is int[] a ? string.Join(",", a) : v));
		}
		foreach (GameObject g in EngineLoop.objects.Where(o => o.transform.parent == null)) Show(g.transform, "");
	}

	/// <summary>An active object and its active children, each with its path and what it shows.</summary>
	static void Show (Transform t, string path) {
		GameObject g = t.gameObject;
		if (!g.activeSelf) return;
		string s = "  " + (path += g.name);
		Text text = g.GetComponent<Text>();
		if (text) s += " text \"" + text.text + "\"";
		Image image = g.GetComponent<Image>();
		if (image) s += " fill " + image.fillAmount.ToString("0.##") + " alpha " + image.color.a.ToString("0.##") + (image.sprite ? " sprite " + image.sprite.name : "");
		if (!t.localScale.Equals(Vector3.one)) s += " scale " + t.localScale;
		if (!((RectTransform)t).anchoredPosition.Equals(new Vector2())) s += " at " + ((RectTransform)t).anchoredPosition;
		if (!t.position.Equals(new Vector3())) s += " position " + t.position;
		Console.WriteLine(s);
		foreach (Transform c in t) Show(c, path + "/");
	}
}
