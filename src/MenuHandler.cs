using UnityEngine;
// The main menu's handler; its scene is not in this project, only the mode it leaves behind.
public class MenuHandler : MonoBehaviour {
	public static bool freemode;
}
