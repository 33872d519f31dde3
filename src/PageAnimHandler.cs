using UnityEngine;
// Plays the tweens of every TweenHandler under a page
public class PageAnimHandler : MonoBehaviour {

	public void Call_TweenIn () {
		foreach (TweenHandler t in GetComponentsInChildren<TweenHandler>())
			t.Call_Anim();
	}

	public void Call_TweenOut () {
		foreach (TweenHandler t in GetComponentsInChildren<TweenHandler>())
			t.Reverse_Anim();
	}
}
