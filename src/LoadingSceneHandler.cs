using UnityEngine;
using UnityEngine.SceneManagement;
// LoadingScene: loads the scene that the last one asked for
public class LoadingSceneHandler : MonoBehaviour {

	void Start () {
		SceneManager.LoadScene(StaticVariables.str_SceneToLoad);
	}
}
