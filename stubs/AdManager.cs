// Stand-in for the studio's ad and in-app-purchase manager, a plain one: it logs the pages, every
// purchase is answered unpaid, and a reward video is reported watched.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour {
	public static AdManager instance;
	public enum PageType {
		Upgrade,
		InGame,
		LC,
		LF,
	}

	void Awake () {
		instance = this;
	}

	public void RunActions (PageType _page, int _iLevel, int _iVal) {
		Debug.Log("ads: " + _page + " page");
	}

	public void BuyItem (int _iItem, bool _bConsume, Action<bool> _callback) {
		Debug.Log("in-app purchase " + _iItem + ": unpaid");
		if (_callback != null) _callback(false);
	}

	public void ShowMoreGames () {
		Application.OpenURL("market://search?q=pub:Sample Studio");
	}

	public void ShowRewardVideoWithCallback (Action<bool> _callback) {
		Debug.Log("ad: reward video watched");
		_callback(true);
	}
}
