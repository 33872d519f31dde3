using UnityEngine;
using UnityEngine.SceneManagement;
// Level selection page: the level buttons, locked or open
public class LevelSelectionHandler : MonoBehaviour {
	public static LevelSelectionHandler _instance;
	/// <summary>The lock shown on each level's button, level 1 first.</summary>
	public GameObject[] mg_LevelLocks;

	void Awake () {
		_instance = this;
	}

	public void Check_BtnVis () {
		for (int i = 0; i < mg_LevelLocks.Length; i++)
			mg_LevelLocks[i].SetActive(i >= StaticVariables.iUnlockLevels);
	}

	/// <summary>Levels are 1-based; a locked one does nothing.</summary>
	public void OnLevelBtnClick (int _iLevel) {
		if (_iLevel > StaticVariables.iUnlockLevels)
			return;
		StaticVariables.iCurrentLevel = _iLevel;
		StaticVariables.str_SceneToLoad = "F_Game";
		SceneManager.LoadScene("LoadingScene");
	}
}
