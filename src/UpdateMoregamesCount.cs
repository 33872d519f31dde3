using UnityEngine;
using UnityEngine.UI;
// to display MoreGames count  v..1.1
public class UpdateMoregamesCount : MonoBehaviour {
public Text _CountText;

	/// <summary>
	/// Falls back to a Text on the same object if none was assigned in the inspector.
	/// </summary>
	void OnEnable () {
		if (_CountText == null)
						_CountText = GetComponent<Text> ();
	}
}
