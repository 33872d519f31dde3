// Game state shared by every scene; the menu (not in this project) would fill it from saved prefs.
public enum eGameState {
	None,
	VehicleSelection,
	FreeCash,
	Shop,
	GamePlay,
	Pause,
	LevelWin,
	LevelFailed,
	Rate,
	Share,
}

public enum eMODE {
	Levels,
	FreeRoam,
}

public enum eCONTROLS {
	Steering,
	Button,
}

public class StaticVariables {
	public static int iTotalCoins;
	/// <summary>
	/// One character per vehicle, '1' when unlocked; strUnlockedVehiclesRef has every one unlocked.
	/// </summary>
	public static string strUnlockedVehicles = "10000";
	public static string strUnlockedVehiclesRef = "11111";
	public static int iTotalLevels = 15;
	public static int iUnlockLevels = 1;
	public static int iCurrentLevel = 1;
	public static int sv_icurrentCar;
	public static int iSoundStatus = 1;
	public static string str_SceneToLoad;
	public static eGameState mGameState;
	public static eMODE mMode;
	public static eCONTROLS mControlState;
	public static int[] _BuyCost = new int[] { 0, 1000, 2000, 3000, 5000 };
	public static int[] _VideoCount = new int[] { 0, 2, 3, 4, 5 };
	public static int comingFrom;
	public static bool isShowLevelsPage;
}
