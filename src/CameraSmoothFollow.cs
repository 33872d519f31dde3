using UnityEngine;
// Game camera: follows its target from behind at the distance and height it is given
public class CameraSmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance;
	public float height;
	/// <summary>The target's VehicleController._cameraVal in use: 0 to 2 while driving.</summary>
	public int mi_CameraVal = 2;

	public void UpdateCameraDistanceVal (float _fVal) {
		distance = _fVal;
	}

	public void UpdateCameraHeightVal (float _fVal) {
		height = _fVal;
	}

	public void ChangeTarget (Transform _target) {
		target = _target;
	}

	public void OnCameraButtonChnageCameraPoint () {
		mi_CameraVal = (mi_CameraVal + 1) % 3;
		VehicleController.CameraPoint point = target.GetComponent<VehicleController>()._cameraVal[mi_CameraVal];
		UpdateCameraDistanceVal(point._fDistance);
		UpdateCameraHeightVal(point._fHeight);
	}

	void LateUpdate () {
		if (target)
			transform.position = target.position + new Vector3(0f, height, -distance);
	}
}
