using UnityEngine;
using System.Collections;
// Tweens a popup in or out; the game gets the popup's state once it is in
public class PopUpAnimationHandler : MonoBehaviour {
	public float mf_AnimTime = 0.5f;

	public IEnumerator EntryAnimation (eGameState _state) {
		gameObject.SetActive(true);
		foreach (TweenHandler t in GetComponentsInChildren<TweenHandler>())
			t.Call_Anim();
		yield return new WaitForSeconds(mf_AnimTime);
		StaticVariables.mGameState = _state;
	}

	public IEnumerator ExitAnimation () {
		foreach (TweenHandler t in GetComponentsInChildren<TweenHandler>())
			t.Reverse_Anim();
		yield return new WaitForSeconds(mf_AnimTime);
		gameObject.SetActive(false);
	}
}
