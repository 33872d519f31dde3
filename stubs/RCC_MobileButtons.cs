// Stand-in for RCC_MobileButtons of the outside car-controller kit, written from its callers: shows
// the steering wheel or the pedal buttons by StaticVariables.mControlState.
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour {
	public GameObject mg_SteeringWheel;
	public GameObject mg_Buttons;

	public void ControlsSet () {
		mg_SteeringWheel.SetActive(StaticVariables.mControlState == eCONTROLS.Steering);
		mg_Buttons.SetActive(StaticVariables.mControlState == eCONTROLS.Button);
		InGameUIHandler.Instance.ChangeImage();
	}

	public void ChangeControls () {
		StaticVariables.mControlState = StaticVariables.mControlState == eCONTROLS.Steering ? eCONTROLS.Button : eCONTROLS.Steering;
		ControlsSet();
	}
}
