using UnityEngine;
// Game scene's cars: only the one chosen on the upgrade page is shown
public class InGameCarHandler : MonoBehaviour {
	public static InGameCarHandler instance;
	/// <summary>Indexed by StaticVariables.sv_icurrentCar.</summary>
	public GameObject[] mg_Cars;

	void Awake () {
		instance = this;
		for (int i = 0; i < mg_Cars.Length; i++)
			mg_Cars[i].SetActive(i == StaticVariables.sv_icurrentCar);
	}

	public GameObject GetCharSelected () {
		return mg_Cars[StaticVariables.sv_icurrentCar];
	}
}
