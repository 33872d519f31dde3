/*
 * Runs the vehicle upgrade screen, where the player picks a vehicle, buys it with coins and moves
 * on to level selection or the store. Start shows the coin total, selects
 * StaticVariables.sv_icurrentCar, opens the Upgrade page and fills in the vehicle details.
 * Call_Page switches pages by tweening each panel's PageAnimHandler in or out. Which vehicles are
 * unlocked is kept in StaticVariables.strUnlockedVehicles as one character per vehicle, where '1'
 * means unlocked. Buying, sharing and unlocking all rewrite that string and then refresh the
 * screen through Set_Details. UI buttons send their names as strings to OnBtnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
// Handlaer for upgrade page changes v..1.1
public class UpgradeManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake and used without null checks, so the manager that woke most recently is the one
	/// other code reaches.
	/// </summary>
	public static UpgradeManager _instance;
	public enum e_PageState {
		None,
		Upgrade,
		Store,
		LevelSelection,
	}
	public e_PageState m_PageState ;


	#region UI
	[Header ("UI Objs")]
	public Text Text_TotalCoins;

	public GameObject mg_Btns;
	public GameObject mg_Upgrade ;
	public GameObject mg_Store ;
	public GameObject mg_Levelselect;
	#endregion
	[Header ("Upgrade Details")]
	#region Upgradation
	public GameObject mg_VehicleObj;

	public int mi_VehicleID;
	public GameObject[] mg_Vehicles;
	public int[] mi_VehicleCost;
	public GameObject mg_BtnNext;
	public GameObject mg_BtnPrev;

	public GameObject mg_BtnFB;
	public GameObject mg_BtnBuy;
	public GameObject mg_BtnPlay;
	public Text Text_VehicleCost;
	 /// <summary>
	 /// Start opens the unlock-all-vehicles popup when this equals 3 and some vehicle is still
	 /// locked, then resets it to 0. Entering LevelSelection does the same with _iLevelscount at 4.
	 /// </summary>
	 public static int _iVehiclecount;
	public static int _iLevelscount;
	#endregion

	[Header (" InApp Texts")]
	#region InAppPurchases

	public	Text[] Text_InappText;

	#endregion
	[Header ("Extra Popups")]
	#region POPUP
	public GameObject mg_UAVehicles;
	public GameObject mg_UALevels;
	#endregion

	void Awake () {
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		if (AdManager.instance) {
			AdManager.instance.RunActions (AdManager.PageType.Upgrade, StaticVariables.iUnlockLevels , 0);
		}
		Update_CoinsText();
		mi_VehicleID = StaticVariables.sv_icurrentCar;
		Debug.Log("---- Selected Vehicle:::: " + mi_VehicleID);
		Call_Page(e_PageState.Upgrade);
		Set_Details();
		// When the unlocked string differs from the reference string, at least one vehicle is
		// still locked.
		if(StaticVariables.strUnlockedVehicles != StaticVariables.strUnlockedVehiclesRef && _iVehiclecount == 3) {

			_iVehiclecount = 0;
			Call_UnlockAllVehiclesPage(true);

		}
		AudioListener.volume = StaticVariables.iSoundStatus;
		if(SoundsHandler.Instance) {
			SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.Upgrade);
		}
		for(int i=0;i<Text_InappText.Length;i++) {

		}
	}

	void Call_AD () {
		Debug.LogError("call ad");
	}


	/// <summary>
	/// Records the state and animates the panels. The 3D vehicle object is shown only on the
	/// Upgrade page.
	/// </summary>
	void Call_Page(e_PageState mstate) {
		m_PageState = mstate;
		switch(mstate) {
						case e_PageState.Upgrade:
							mg_VehicleObj.SetActive(true);
						// DisplayVehicle tweens the button bar out and schedules Set_Details,
						// which tweens it back in after 0.25 s.
						DisplayVehicle();
						mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenIn();
						mg_Btns.GetComponent<PageAnimHandler>().Call_TweenIn();
						mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenOut();
						mg_Store.GetComponent<PageAnimHandler>().Call_TweenOut();
						break;
						case e_PageState.Store:
						mg_VehicleObj.SetActive(false);
						mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenOut();
						mg_Btns.GetComponent<PageAnimHandler>().Call_TweenOut();
						mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenOut();
						mg_Store.GetComponent<PageAnimHandler>().Call_TweenIn();
						break;
						case e_PageState.LevelSelection:
				if(StaticVariables.iUnlockLevels != StaticVariables.iTotalLevels && _iLevelscount == 4) {
					_iLevelscount = 0;
					Call_UnlockAllLevelsPage(true);
				}
						mg_VehicleObj.SetActive(false);
						mg_Levelselect.GetComponent<PageAnimHandler>().Call_TweenIn();
						mg_Upgrade.GetComponent<PageAnimHandler>().Call_TweenOut();
						mg_Btns.GetComponent<PageAnimHandler>().Call_TweenOut();
						mg_Store.GetComponent<PageAnimHandler>().Call_TweenOut();
						break;
						default:
						break;
		}
	}

	void Update_CoinsText(){
		// Appending the int to an empty string gives its decimal text; for example, 1250 becomes
		// "1250".
		Text_TotalCoins.text = string.Empty + StaticVariables.iTotalCoins;
	}

	public void OnBtnClick(string _str) {
				if(SoundsHandler.Instance) {
					SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);
				}
				Debug.Log("---- Sound");
				switch(_str) {
						case "Btn_Play" :
							// In free mode any vehicle is accepted without checking whether it is
							// unlocked, and the free scene loads through LoadingScene.
							if(MenuHandler.freemode == true){
								StaticVariables.sv_icurrentCar = mi_VehicleID;
								StaticVariables.str_SceneToLoad =  "Free_Game" ;
								SceneManager.LoadScene( "LoadingScene");
							}else{
								char[] charArray = StaticVariables.strUnlockedVehicles.ToCharArray();
								// Indexes the unlocked string by vehicle ID, so the string needs
								// at least as many characters as mg_Vehicles.
								if(charArray[mi_VehicleID] == '1') {
									Call_Page(e_PageState.LevelSelection);
									StaticVariables.sv_icurrentCar = mi_VehicleID ;
									Debug.Log("---- Play " );
								}
								else {
									Debug.Log("Veh Locked");
										AdManager.instance.BuyItem(2 , true , null );
								}
							}
							break;
						case "Btn_Freerome" :
							if(PlayerPrefs.GetString("freemode") == "true"){
									MenuHandler.freemode = true;
									StaticVariables.str_SceneToLoad =  "Free_Game" ;
									SceneManager.LoadScene( "LoadingScene");
							}else{

							}
							break;
						case "Btn_Store" :
							Call_Page(e_PageState.Store);
							Debug.Log("---- Play " );
							break;
						case "Btn_UpBack" :
							mg_VehicleObj.SetActive(false);
							StaticVariables.str_SceneToLoad =  "F_Menu";
							SceneManager.LoadScene( "LoadingScene");
							break;
						case "Bnt_Buy" :
							PurchaseCheck();
							break;
						case "Btn_FBShare" :
							// Unlocks after a fixed 1.5 s through Invoke by name. No share result
							// is checked in this code.
							Invoke ("OnShareSuccess", 1.5f);
							break;
						case "Btn_NextUpgrade" :
							// Stops at the last of mg_Vehicles, as DisplayVehicle's Next button does.
							if(mi_VehicleID < mg_Vehicles.Length - 1) {
								mi_VehicleID++;
								DisplayVehicle();
							}
							break;
						case "Btn_PrevUpgrade" :
							if(mi_VehicleID != 0) {
								mi_VehicleID--;
								DisplayVehicle();
							}
							break;
						case "Btn_MG" :
							AdManager.instance.ShowMoreGames();
							break;
						case "Btn_LSBack" :
							Call_Page(e_PageState.Upgrade);
							break;
						case "Btn_UnlockAllLevels" :
							break;
						case "Btn_UnlockAllUpgrades" :
							break;
						case "Btn_UnlockAll" :
							break;
						case "Btn_FreeCash" :
							break;
						case "Btn_CloseUnlockVehicles" :
							Call_UnlockAllVehiclesPage(false);
							break;
						case "Btn_CloseUnlockLevels" :
							Call_UnlockAllLevelsPage(false);
							break;
		}
	}

	/// <summary>
	/// Hides Next on the last vehicle and Prev on the first. For example, with 4 vehicles, ID 3
	/// hides Next and ID 0 hides Prev.
	/// </summary>
	void DisplayVehicle() {
						mg_Btns.GetComponent<PageAnimHandler>().Call_TweenOut();
						if(mi_VehicleID < mg_Vehicles.Length - 1) {
						mg_BtnNext.SetActive(true);
						}
						else {
						mg_BtnNext.SetActive(false);
						}

						if(mi_VehicleID < 1) {
							mg_BtnPrev.SetActive(false);
						}
						else {
							mg_BtnPrev.SetActive(true);
						}
						// Delayed by name, so quick repeated clicks queue several calls. Each one
						// reads mi_VehicleID as it stands when it runs.
						Invoke("Set_Details" ,0.25f);
	}

	/// <summary>
	/// Activates only the selected vehicle model. It then shows Play for an unlocked vehicle, or
	/// shows Buy with the cost for a locked one, and hides the FB button in both cases.
	/// </summary>
	void Set_Details()	{
						for(int i=0; i <mg_Vehicles.Length ; i++) {
								mg_Vehicles[i].SetActive(false);
						}
						mg_Vehicles[mi_VehicleID].SetActive(true);
						char[] charArray = StaticVariables.strUnlockedVehicles.ToCharArray();
						Debug.Log(charArray.Length );
						if(charArray[mi_VehicleID] == '1') {
								mg_BtnPlay.SetActive(true);
								mg_BtnBuy.SetActive(false);
								mg_BtnFB.SetActive(false);
						}
							else {
										Text_VehicleCost.text = string.Empty + mi_VehicleCost[mi_VehicleID];
										mg_BtnBuy.SetActive(true);
										mg_BtnFB.SetActive(false);
							}
							mg_Btns.GetComponent<PageAnimHandler>().Call_TweenIn();
							LevelSelectionHandler._instance.Check_BtnVis();
	}

	void PurchaseCheck() {
		// Equal amounts are enough. For example, with 500 coins and a cost of 500, the coin total
		// drops to 0 and the vehicle unlocks. When coins are short, this only logs.
		if(mi_VehicleCost[mi_VehicleID] <= StaticVariables.iTotalCoins) {
				Debug.Log("---- Purchase  Success");
				StaticVariables.iTotalCoins -= mi_VehicleCost[mi_VehicleID];
				Update_CoinsText();
								char[] charArray = StaticVariables.strUnlockedVehicles.ToCharArray();
								charArray[mi_VehicleID] = '1';
								// Rebuilds the string character by character, which gives the same
								// text as new string(charArray).
								StaticVariables.strUnlockedVehicles = string.Empty;
								foreach (var c in charArray) {
										StaticVariables.strUnlockedVehicles +=  c.ToString() ;
								}
								Set_Details();
		}
			else {
				Debug.Log("----  Call Inapp Purchase");
			}
	}

	void OnShareSuccess() {
						char[] charArray = StaticVariables.strUnlockedVehicles.ToCharArray();
						// Always unlocks the vehicle at index 1, whichever vehicle is selected.
						charArray[1] = '1';
						StaticVariables.strUnlockedVehicles = string.Empty;
						foreach (var c in charArray) {
								StaticVariables.strUnlockedVehicles +=  c.ToString() ;
						}
						Set_Details();
	}
	void UnlockAllUpgrades() {
					// Copying the reference string unlocks every vehicle at once.
					StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehiclesRef ;
					LevelSelectionHandler._instance.Check_BtnVis();
					Set_Details();
	}

	/// <summary>
	/// Shows or hides the unlock-all-vehicles popup, which Start opens and Btn_CloseUnlockVehicles
	/// closes.
	/// </summary>
	public void Call_UnlockAllVehiclesPage( bool _status ) {
		mg_UAVehicles.SetActive(_status);
	}

	public void Call_UnlockAllLevelsPage( bool _status ) {
		mg_UALevels.SetActive(_status);
	}
	
}
