using UnityEngine;
// A car's game details: its door, where the player walks in, its camera views and damage taken
public class VehicleController : MonoBehaviour {
	[System.Serializable]
	public class CameraPoint {
		public float _fDistance;
		public float _fHeight;
	}

	public Transform _carOpenPos;
	public GameObject _carDOOR;
	/// <summary>0 to 2 while driving, 3 for the walk-in.</summary>
	public CameraPoint[] _cameraVal;
	/// <summary>Raised by the car's collisions.</summary>
	public float damageVal;
}
