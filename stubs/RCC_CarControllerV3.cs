// Stand-in for RCC_CarControllerV3 of the outside car-controller kit: only whether the player may
// drive. The car physics is not rebuilt here.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
	public bool canControl;
}
