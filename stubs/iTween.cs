// Stand-in for iTween, the outside tweening library: ValueTo, ScaleTo, RotateTo and ShakeScale with
// the arguments the game's scripts pass, written for this project from those calls (not iTween's
// code). Each tween is an iTween component on its target, driven by its Update, that removes itself
// when done; a new tween replaces one of the same kind on the same target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeOutBounce,
	}
	public enum LoopType {
		none,
		loop,
		pingPong,
	}

	string ms_Kind;
	Hashtable mh_Args;
	object mo_From, mo_To;
	float mf_Time, mf_Delay, mf_Elapsed;
	bool mb_Back;

	/// <summary>Name, value pairs; names match without regard to case.</summary>
	public static Hashtable Hash (params object[] args) {
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Calls "onupdate" on its target with each value, numbers or Vector2, then "oncomplete".</summary>
	public static void ValueTo (GameObject target, Hashtable args) { Add(target, args, "value"); }
	/// <summary>To "scale", or to "x" with y and z kept.</summary>
	public static void ScaleTo (GameObject target, Hashtable args) { Add(target, args, "scale"); }
	/// <summary>The local y angle to "y".</summary>
	public static void RotateTo (GameObject target, Hashtable args) { Add(target, args, "rotate"); }
	/// <summary>Shakes the x scale by up to "x", less and less, then puts it back.</summary>
	public static void ShakeScale (GameObject target, Hashtable args) { Add(target, args, "shake"); }

	static void Add (GameObject target, Hashtable args, string kind) {
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.ms_Kind == kind && Equals(old.mh_Args["onupdate"], args["onupdate"]))
				Destroy(old);
		iTween tween = target.AddComponent<iTween>();
		tween.ms_Kind = kind;
		tween.mh_Args = args;
		tween.mf_Time = Number(args["time"] ?? 1f);
		tween.mf_Delay = Number(args["delay"] ?? 0f);
	}

	static float Number (object value) { return Convert.ToSingle(value); }

	static object Value (object value) { return value is IConvertible ? Number(value) : value; }

	// The start is read when the tween starts, after its delay, as the target is then.
	void Begin () {
		Vector3 now = ms_Kind == "rotate" ? transform.localEulerAngles : transform.localScale;
		mo_From = ms_Kind == "value" ? Value(mh_Args["from"]) : now;
		if (ms_Kind == "value") mo_To = Value(mh_Args["to"]);
		else if (ms_Kind == "rotate") mo_To = new Vector3(now.x, Number(mh_Args["y"]), now.z);
		else if (mh_Args.Contains("scale")) mo_To = mh_Args["scale"];
		else mo_To = new Vector3(Number(mh_Args["x"]), now.y, now.z);
	}

	static object Lerp (object from, object to, float t) {
		if (from is float f) return f + ((float)to - f) * t;
		if (from is Vector2 v2) return v2 + ((Vector2)to - v2) * t;
		Vector3 v3 = (Vector3)from;
		return v3 + ((Vector3)to - v3) * t;
	}

	float Ease (float t) {
		if (!Equals(mh_Args["easetype"], EaseType.easeOutBounce)) return t;
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}

	void Update () {
		if ((mf_Delay -= Time.deltaTime) > 0f) return;
		if (mo_From == null) Begin();
		mf_Elapsed += Time.deltaTime;
		float t = mf_Time <= 0f ? 1f : Math.Min(mf_Elapsed / mf_Time, 1f);
		if (ms_Kind == "shake") {
			Vector3 rest = (Vector3)mo_From;
			transform.localScale = new Vector3(rest.x + Number(mh_Args["x"]) * UnityEngine.Random.Range(-1f, 1f) * (1f - t), rest.y, rest.z);
		}
		else {
			object value = Lerp(mo_From, mo_To, Ease(mb_Back ? 1f - t : t));
			if (ms_Kind == "value") ((mh_Args["onupdatetarget"] as GameObject) ?? gameObject).SendMessage((string)mh_Args["onupdate"], value);
			else if (ms_Kind == "scale") transform.localScale = (Vector3)value;
			else transform.localEulerAngles = (Vector3)value;
		}
		if (t < 1f) return;
		object loop = mh_Args["looptype"] ?? LoopType.none;
		if (loop.Equals(LoopType.none)) {
			Destroy(this);
			if (mh_Args.Contains("oncomplete")) ((mh_Args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage((string)mh_Args["oncomplete"]);
		}
		else {
			mf_Elapsed = 0f;
			mb_Back = loop.Equals(LoopType.pingPong) && !mb_Back;
		}
	}
}
