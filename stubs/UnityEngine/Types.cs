// Stand-in for the rest of the Unity engine API that the game's scripts call: values, logging,
// prefs, assets, sound, scenes, UI, pointer events and the ad and store SDK namespaces. Written for
// this project from those callers (not Unity's code); assets are named placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public override string ToString () { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
	}

	/// <summary>Only carried from one transform to another here.</summary>
	public struct Quaternion { }

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public static class Mathf {
		public static int CeilToInt (float f) { return (int)Math.Ceiling(f); }
	}

	public static class Random {
		static System.Random mr_Random = new System.Random();
		public static int Range (int min, int max) { return mr_Random.Next(min, max); }
		public static float Range (float min, float max) { return min + (float)mr_Random.NextDouble() * (max - min); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.WriteLine("error: " + message); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> md_Prefs = new Dictionary<string, object>();
		public static string GetString (string key) { return md_Prefs.TryGetValue(key, out object v) ? (string)v : ""; }
		public static void SetString (string key, string value) { md_Prefs[key] = value; }
		public static int GetInt (string key) { return md_Prefs.TryGetValue(key, out object v) ? (int)v : 0; }
		public static void SetInt (string key, int value) { md_Prefs[key] = value; }
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object {
		public Texture mainTexture;
	}

	/// <summary>No animation is played here.</summary>
	public class Animator : Behaviour {
		public void SetTrigger (string name) { }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	/// <summary>No sound is made: playing a clip is logged.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play () {
			isPlaying = true;
			Debug.Log("sound: " + clip.name);
		}
	}

	public static class Application {
		public static string loadedLevelName { get { return EngineLoop.loadedScene; } }
		/// <summary>Stand-in only: the last address opened.</summary>
		public static string openedURL;
		public static void OpenURL (string url) {
			openedURL = url;
			Debug.Log("open URL: " + url);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (string sceneName) { EngineLoop.sceneToLoad = sceneName; }
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : MonoBehaviour {
		public Color color = Color.white;
		public float fillAmount = 1f;
		public Sprite sprite;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp (PointerEventData eventData); }
}

// The ad SDK, a plain stand-in: its video is always ready and is reported watched to the end.
namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool IsReady (string placementId) { return true; }
		public static void Show (string placementId, ShowOptions showOptions) {
			Debug.Log("ad: " + placementId + " shown");
			showOptions.resultCallback(ShowResult.Finished);
		}
	}
}

// Named by the scripts' using lines only.
namespace UnityEngine.Purchasing { class Unused { } }
namespace Facebook.Unity { class Unused { } }
