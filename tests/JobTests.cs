// One short test a job that the scripts offer, each through the scene as example/ builds and
// runs it, then the rules those jobs rest on.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test first calls Start, which puts the shared static state back to a new run, so no test
/// depends on another's leftovers; the assembly attribute above runs them one at a time, because
/// they all write the same statics.
/// </summary>
public class JobTests {
	// The static state that a new run of the game starts with, as it was before any test.
	static readonly (FieldInfo, object)[] mv_NewRun = new[] { typeof(StaticVariables), typeof(MenuHandler), typeof(UpgradeManager), typeof(PlayerPrefs), typeof(Time), typeof(Application) }
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Select(f => (f, f.GetValue(null))).ToArray();

	/// <summary>A new run of the game, then the scene loaded and started.</summary>
	static void Start (string scene, Action setup = null) {
		// Each field gets its captured value back. A dictionary held in a field is still the same
		// object that earlier tests wrote into, so putting the reference back would keep those
		// entries; clearing it first makes the run start with an empty dictionary.
		foreach ((FieldInfo f, object v) in mv_NewRun) {
			if (v is IDictionary prefs) prefs.Clear();
			f.SetValue(null, v);
		}
		// The setup runs after the reset, so the reset cannot overwrite its values, and before the
		// scene loads, so the scene's startup code already reads them.
		if (setup != null) setup();
		Host.Load(scene);
	}

	/// <summary>
	/// Each line goes to Host in order, so a "wait" between two clicks lets time pass before the
	/// second one.
	/// </summary>
	static void Do (params string[] lines) {
		foreach (string line in lines) Host.Do(line);
	}

	/// <summary>
	/// First throws if no object has this name; if several do, the first one in EngineLoop.objects
	/// is used.
	/// </summary>
	static GameObject Obj (string name) { return EngineLoop.objects.First(g => g.name == name); }
	/// <summary>
	/// Uses activeInHierarchy, so this is false when the object or any of its parents is inactive.
	/// </summary>
	static bool Shown (string name) { return Obj(name).activeInHierarchy; }
	static string Text (string name) { return Obj(name).GetComponent<Text>().text; }
	/// <summary>
	/// The cast throws for an object that has a plain Transform rather than a RectTransform.
	/// </summary>
	static Vector2 At (string name) { return ((RectTransform)Obj(name).transform).anchoredPosition; }
	/// <summary>
	/// First(c =&gt; c) relies on UnityEngine.Object's bool conversion: objects without a T give a
	/// null component, which is skipped, so this returns the first T found.
	/// </summary>
	static T Find<T> () where T : Component { return EngineLoop.objects.Select(g => g.GetComponent<T>()).First(c => c); }

	#region Upgrade scene
	[Fact]
	public void OpenShowsCoinsVehicleAndPages () {
		Start("F_Upgrade", () => { StaticVariables.iTotalCoins = 700; StaticVariables.sv_icurrentCar = 1; });
		Do("wait 1");
		Assert.Equal("700", Text("Text_TotalCoins"));
		Assert.True(Shown("Vehicle1") && !Shown("Vehicle0"));
		Assert.True(Shown("Bnt_Buy"));
		Assert.Equal("1000", Text("Text_VehicleCost"));
		Assert.Equal(new Vector2(0f, 0f), At("mg_UpgradePanel"));
		Assert.Equal(new Vector2(0f, 0f), At("mg_BtnsPanel"));
		Assert.Equal(new Vector2(1500f, 0f), At("mg_StorePanel"));
		// A level-selection panel at x scale 0 is hidden until Play scales it to 1.
		Assert.Equal(0f, Obj("mg_LevelselectPanel").transform.localScale.x);
		Assert.Equal("Upgrade", SoundsHandler.Instance.mBGSource.clip.name);
		Assert.True(SoundsHandler.Instance.mBGSource.isPlaying);
	}

	[Fact]
	public void NextAndPrevBrowseVehicles () {
		Start("F_Upgrade");
		Assert.False(Shown("Btn_PrevUpgrade"));
		Do("OnBtnClick Btn_NextUpgrade");
		// Right after the click the old vehicle is still shown; only after the 0.3 s wait has the
		// switch finished.
		Assert.True(Shown("Vehicle0"));
		Do("wait 0.3");
		Assert.True(Shown("Vehicle1") && !Shown("Vehicle0"));
		Assert.True(Shown("Btn_PrevUpgrade"));
		Do("OnBtnClick Btn_PrevUpgrade", "wait 0.3");
		Assert.True(Shown("Vehicle0") && !Shown("Btn_PrevUpgrade"));
		// Starting from Vehicle0, five clicks would go past the last vehicle, so the fifth click
		// tests that browsing stops at Vehicle4 with Next hidden.
		for (int i = 0; i < 5; i++) Do("OnBtnClick Btn_NextUpgrade", "wait 0.3");
		Assert.True(Shown("Vehicle4") && !Shown("Btn_NextUpgrade"));
	}

	[Fact]
	public void BuyWithEnoughCoinsUnlocks () {
		Start("F_Upgrade", () => StaticVariables.iTotalCoins = 2000);
		// Vehicle 1 costs 1000, so 2000 coins leave 1000. In the unlock string, its second
		// character turns from 0 to 1: "10000" becomes "11000".
		Do("OnBtnClick Btn_NextUpgrade", "wait 0.3", "OnBtnClick Bnt_Buy");
		Assert.Equal(1000, StaticVariables.iTotalCoins);
		Assert.Equal("1000", Text("Text_TotalCoins"));
		Assert.Equal("11000", StaticVariables.strUnlockedVehicles);
		Assert.True(Shown("Btn_Play") && !Shown("Bnt_Buy"));
	}

	[Fact]
	public void BuyWithTooFewCoinsChangesNothing () {
		// 999 is one coin short of the 1000 cost.
		Start("F_Upgrade", () => StaticVariables.iTotalCoins = 999);
		Do("OnBtnClick Btn_NextUpgrade", "wait 0.3", "OnBtnClick Bnt_Buy");
		Assert.Equal(999, StaticVariables.iTotalCoins);
		Assert.Equal("10000", StaticVariables.strUnlockedVehicles);
		Assert.True(Shown("Bnt_Buy"));
	}

	[Fact]
	public void ShareUnlocksSecondVehicleAfterDelay () {
		Start("F_Upgrade");
		// At 1.4 s after the click nothing is unlocked yet; by 1.6 s vehicle 1 is, so the unlock
		// comes between the two.
		Do("OnBtnClick Btn_FBShare", "wait 1.4");
		Assert.Equal("10000", StaticVariables.strUnlockedVehicles);
		Do("wait 0.2");
		Assert.Equal("11000", StaticVariables.strUnlockedVehicles);
	}

	[Fact]
	public void PlayOpensLevelSelection () {
		Start("F_Upgrade", () => StaticVariables.iUnlockLevels = 3);
		Do("OnBtnClick Btn_Play", "wait 0.5");
		Assert.Equal(UpgradeManager.e_PageState.LevelSelection, UpgradeManager._instance.m_PageState);
		Assert.Equal(1f, Obj("mg_LevelselectPanel").transform.localScale.x);
		Assert.Equal(new Vector2(-1500f, 0f), At("mg_UpgradePanel"));
		Assert.False(Shown("mg_VehicleObj"));
		// With 3 levels unlocked, Level3's only child is inactive and Level4's is active, which
		// marks where the unlocked levels end.
		Assert.False(Obj("Level3").transform.Cast<Transform>().Single().gameObject.activeSelf);
		Assert.True(Obj("Level4").transform.Cast<Transform>().Single().gameObject.activeSelf);
	}

	[Fact]
	public void PlayOnLockedVehicleStaysLockedUnpaid () {
		Start("F_Upgrade");
		// Vehicle 1 is locked with no coins set, so Play neither buys it nor leaves the upgrade
		// page.
		Do("OnBtnClick Btn_NextUpgrade", "wait 0.3", "OnBtnClick Btn_Play", "wait 0.5");
		Assert.Equal("10000", StaticVariables.strUnlockedVehicles);
		Assert.Equal(UpgradeManager.e_PageState.Upgrade, UpgradeManager._instance.m_PageState);
	}

	[Fact]
	public void PlayInFreeModeLoadsFreeGame () {
		Start("F_Upgrade", () => MenuHandler.freemode = true);
		Do("OnBtnClick Btn_NextUpgrade", "wait 0.3", "OnBtnClick Btn_Play");
		Assert.Equal("Free_Game", EngineLoop.loadedScene);
		Assert.Equal(1, StaticVariables.sv_icurrentCar);
		Assert.True(Shown("freemode"));
	}

	[Fact]
	public void FreeRoamOnlyWithThePref () {
		Start("F_Upgrade");
		Do("OnBtnClick Btn_Freerome");
		Assert.Equal("F_Upgrade", EngineLoop.loadedScene);
		// The preference is set in the middle of the test; the same click that did nothing before
		// now loads the free game.
		PlayerPrefs.SetString("freemode", "true");
		Do("OnBtnClick Btn_Freerome");
		Assert.Equal("Free_Game", EngineLoop.loadedScene);
		Assert.True(MenuHandler.freemode);
	}

	[Fact]
	public void StoreBackAndMoreGames () {
		Start("F_Upgrade");
		Do("OnBtnClick Btn_Store", "wait 0.5");
		Assert.Equal(new Vector2(0f, 0f), At("mg_StorePanel"));
		Assert.Equal(new Vector2(-1500f, 0f), At("mg_UpgradePanel"));
		// From the store, Play and then back returns the upgrade panel to x 0 and shrinks level
		// selection back to 0.
		Do("OnBtnClick Btn_Play", "OnBtnClick Btn_LSBack", "wait 0.5");
		Assert.Equal(new Vector2(0f, 0f), At("mg_UpgradePanel"));
		Assert.Equal(0f, Obj("mg_LevelselectPanel").transform.localScale.x);
		Do("OnBtnClick Btn_MG");
		Assert.Equal("market://search?q=pub:Sample Studio", Application.openedURL);
		Do("OnBtnClick Btn_UpBack");
		// Leaving goes through LoadingScene, with F_Menu queued in str_SceneToLoad.
		Assert.Equal("LoadingScene", EngineLoop.loadedScene);
		Assert.Equal("F_Menu", StaticVariables.str_SceneToLoad);
	}

	[Fact]
	public void UnlockAllPopupsShowAndClose () {
		// With the vehicle and level counts set before load, the vehicle popup is up as soon as
		// the scene starts; the levels popup appears only after Play.
		Start("F_Upgrade", () => { UpgradeManager._iVehiclecount = 3; UpgradeManager._iLevelscount = 4; });
		Assert.True(Shown("mg_UAVehicles"));
		Do("OnBtnClick Btn_CloseUnlockVehicles", "OnBtnClick Btn_Play");
		Assert.False(Shown("mg_UAVehicles"));
		Assert.True(Shown("mg_UALevels"));
		Do("OnBtnClick Btn_CloseUnlockLevels");
		Assert.False(Shown("mg_UALevels"));
	}

	[Fact]
	public void OpenLevelLoadsGameAtThatLevel () {
		Start("F_Upgrade", () => StaticVariables.iUnlockLevels = 3);
		Do("OnBtnClick Btn_Play", "OnLevelBtnClick 3");
		Assert.Equal("F_Game", EngineLoop.loadedScene);
		Assert.Equal(3, StaticVariables.iCurrentLevel);
		Assert.True(Shown("Level3") && !Shown("Level1"));
	}

	[Fact]
	public void LockedLevelDoesNothing () {
		Start("F_Upgrade", () => StaticVariables.iUnlockLevels = 3);
		Do("OnBtnClick Btn_Play", "OnLevelBtnClick 4");
		// Level 4 is past the 3 unlocked, so no scene loads and the current level keeps its
		// default of 1.
		Assert.Equal("F_Upgrade", EngineLoop.loadedScene);
		Assert.Equal(1, StaticVariables.iCurrentLevel);
	}
	#endregion

	#region Game scene
	[Fact]
	public void LevelStartsWithChosenCarDriving () {
		Start("F_Game", () => StaticVariables.sv_icurrentCar = 2);
		Do("wait 0.3");
		Assert.True(Shown("Level1") && Shown("mg_HelpObj") && !Shown("freemode"));
		// The help and task panels are closed in turn: closing help opens the task panel.
		Do("Close_HelpObj");
		Assert.True(Shown("mg_TaskObj") && !Shown("mg_HelpObj"));
		Do("Close_TaskObj");
		Assert.False(Shown("mg_TaskObj"));
		InGameUIHandler ui = InGameUIHandler.Instance;
		Assert.Equal(0f, ui._img.color.a);
		Assert.Contains(ui._mat.mainTexture, ui._textures);
		Assert.True(Shown("Car2") && !Shown("Car0"));
		Assert.True(Obj("Car2").GetComponent<RCC_CarControllerV3>().canControl);
		Assert.Equal(Obj("Car2").transform, ui._camScript.target);
		// The default camera is distance 10 and height 4; CameraAndControlsSwitch expects 6 and 2
		// after one switch.
		Assert.Equal(10f, ui._camScript.distance);
		Assert.Equal(4f, ui._camScript.height);
		Assert.Equal(eGameState.GamePlay, StaticVariables.mGameState);
		Assert.True(Shown("obj_InGame"));
		Assert.Equal("GamePlay", SoundsHandler.Instance.mBGSource.clip.name);
		Assert.Equal("msprite_Button", ui.mImg_btnControl.sprite.name);
	}

	[Fact]
	public void FreeModeShowsFreeModeInsteadOfLevel () {
		Start("F_Game", () => MenuHandler.freemode = true);
		Assert.True(Shown("freemode"));
		Assert.False(Shown("Level1") || Shown("mg_HelpObj"));
	}

	[Fact]
	public void PauseResumeRetryAndMenu () {
		Start("F_Game");
		Do("OnButtonClick Pause", "wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("obj_Pause"));
		Do("OnButtonClick Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("obj_Pause"));
		Assert.Equal(eGameState.GamePlay, StaticVariables.mGameState);
		// Retry from pause must restore a time scale of 1 as well as show the level-failed page.
		Do("OnButtonClick Pause", "wait 0.1", "OnButtonClick Retry", "wait 0.2");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("obj_LF") && !Shown("obj_Pause"));
		// A second Start resets the statics and reloads, so the Menu path begins unpaused.
		Start("F_Game");
		Do("OnButtonClick Pause", "wait 0.1", "OnButtonClick Menu");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("F_Menu", StaticVariables.str_SceneToLoad);
		Assert.Equal("LoadingScene", EngineLoop.loadedScene);
	}

	[Fact]
	public void CameraAndControlsSwitch () {
		Start("F_Game");
		Do("OnButtonClick Camera");
		Assert.Equal(6f, InGameUIHandler.Instance._camScript.distance);
		Assert.Equal(2f, InGameUIHandler.Instance._camScript.height);
		Do("OnButtonClick Controls");
		Assert.Equal(eCONTROLS.Button, StaticVariables.mControlState);
		Assert.True(Shown("mg_Buttons") && !Shown("mg_SteeringWheel"));
		// After switching to buttons, the control button shows msprite_Steering instead of
		// msprite_Button.
		Assert.Equal("msprite_Steering", InGameUIHandler.Instance.mImg_btnControl.sprite.name);
	}

	[Fact]
	public void HudCalls () {
		Start("F_Game");
		Do("UpdateAirTime 2.5", "UpdateProgressBarOfGas 0.4", "UpdateDamageVal 0.3", "EnableAirTime", "wait 0.2");
		// The air time is shown with three decimals: 2.5 becomes "2.500 sec".
		Assert.Equal("2.500 sec", Text("txt_AirTimeVal"));
		Assert.Equal(0.4f, Obj("_GasImg").GetComponent<Image>().fillAmount);
		Assert.Equal(0.3f, Obj("img_DamageVal").GetComponent<Image>().fillAmount);
		Assert.True(Shown("Airtime_val"));
		float pulse = Obj("Airtime_val").transform.localScale.x;
		// While air time is enabled, its scale pulses above 1.
		Assert.True(pulse > 1f);
		Do("DisableAirTime", "wait 0.2");
		// After DisableAirTime the scale stays exactly where it was, so the pulse stopped at once
		// and was not put back.
		Assert.Equal(pulse, Obj("Airtime_val").transform.localScale.x);
		Do("DisableInGameUI");
		Assert.False(Shown("obj_InGame"));
	}

	[Fact]
	public void LevelCompleteAddsRewardAndUnlocksNext () {
		Start("F_Game", () => { StaticVariables.iCurrentLevel = 3; StaticVariables.iUnlockLevels = 3; StaticVariables.iTotalCoins = 50; });
		// The run starts with 50 coins and the page shows a reward of 1150, so coins end at 50 +
		// 1150 = 1200. Because the current level equals the unlocked count, 3 becomes 4.
		Do("UpdateAirTime 2.5", "set VehicleController.damageVal 40", "ShowLCPage", "wait 1");
		Assert.Equal(1200, StaticVariables.iTotalCoins);
		Assert.Equal(new[] { "250", "200", "100", "1150" }, new[] { "txt_AirTimeRewards", "txt_LevelsRewards", "txt_DestructionRewards", "txt_Rewards" }.Select(Text));
		Assert.True(Shown("obj_LC") && Shown("preLCScoreDoublePopup") && !Shown("obj_InGame"));
		Assert.Equal(4, StaticVariables.iUnlockLevels);
		Assert.Equal(eGameState.LevelWin, StaticVariables.mGameState);
		Do("OnButtonClick Play");
		Assert.Equal("F_Upgrade", EngineLoop.loadedScene);
	}

	[Theory]
	[InlineData(12, 12, eMODE.Levels, 1550, 13)]
	[InlineData(3, 5, eMODE.Levels, 800, 5)]
	[InlineData(15, 15, eMODE.Levels, 2000, 15)]
	[InlineData(1, 1, eMODE.FreeRoam, 600, 1)]
	public void LevelCompleteRules (int level, int unlocked, eMODE mode, int reward, int unlockedAfter) {
		// The rows check three cases. Finishing the highest unlocked level advances it (12 to 13).
		// Finishing an earlier one leaves the count as it is (5). At level 15 the count stays 15.
		// Only FreeRoam shows the best score and stores the reward under NEWBEST; the other modes
		// leave NEWBEST at 0.
		Start("F_Game", () => { StaticVariables.iCurrentLevel = level; StaticVariables.iUnlockLevels = unlocked; StaticVariables.mMode = mode; });
		Do("ShowLCPage", "wait 1");
		Assert.Equal(reward, StaticVariables.iTotalCoins);
		Assert.Equal(unlockedAfter, StaticVariables.iUnlockLevels);
		Assert.Equal(mode == eMODE.FreeRoam, Shown("obj_bestScore"));
		Assert.Equal(mode == eMODE.FreeRoam ? reward : 0, PlayerPrefs.GetInt("NEWBEST"));
	}

	[Fact]
	public void DoubleTheReward () {
		Start("F_Game");
		// The 600 reward from level 1 is doubled to 1200. doubleCoinsTxt shows 1200 only after a
		// further second.
		Do("ShowLCPage", "wait 1", "doubleMyScoreWithVideo", "wait 2");
		Assert.Equal(1200, StaticVariables.iTotalCoins);
		Assert.Equal("1200", Text("txt_Rewards"));
		Assert.False(Shown("preLCScoreDoublePopup"));
		Do("wait 1");
		Assert.Equal("1200", Text("doubleCoinsTxt"));
		Start("F_Game");
		// Skipping keeps the reward at 600 and still hides the double-reward popup.
		Do("ShowLCPage", "wait 1", "doubleMyScore_Skip");
		Assert.Equal(600, StaticVariables.iTotalCoins);
		Assert.False(Shown("preLCScoreDoublePopup"));
	}

	[Theory]
	[InlineData(4, 260, "125")]
	[InlineData(12, 385, "250")]
	public void LevelFailedAddsHalfBonusCapped (int level, int reward, string levelBonus) {
		// Coins start at 0, so the total equals the shown reward. Level 4 gives a level bonus of
		// 125 and a total of 260; level 12 gives 250 and 385.
		Start("F_Game", () => StaticVariables.iCurrentLevel = level);
		Do("UpdateAirTime 1.5", "set VehicleController.damageVal 40", "ShowLFPage", "wait 1");
		Assert.Equal(reward, StaticVariables.iTotalCoins);
		Assert.Equal(levelBonus, Text("txt_LevelsRewards_LF"));
		Assert.Equal(reward.ToString(), Text("txt_Rewards_LF"));
		Do("OnButtonClick Retry");
		Assert.Equal("F_Upgrade", EngineLoop.loadedScene);
	}
	#endregion

	#region Parts used by both
	[Fact]
	public void PressShakesScaleAndItComesBack () {
		Start("F_Upgrade");
		// ShakeScale changes the x scale at random, less and less as time passes, so 0.04 s in it
		// differs from 1. After the shake ends, the rest scale is put back exactly.
		Do("press Btn_Play", "wait 0.04");
		Assert.NotEqual(1f, Obj("Btn_Play").transform.localScale.x);
		Do("wait 0.2");
		Assert.Equal(Vector3.one, Obj("Btn_Play").transform.localScale);
	}

	[Fact]
	public void TweensSlideScaleFadeAndFillInAndOut () {
		Start("F_Game");
		Do("ShowLCPage", "wait 0.1");
		// 0.1 s into the pop-in, the panel's scale is between 0 and 1.
		Assert.True(Obj("obj_LCPanel").transform.localScale.x is > 0f and < 1f);
		Start("F_Upgrade");
		Do("wait 0.5");
		Assert.Equal(1f, Obj("UpgradeFade").GetComponent<Image>().color.a);
		Do("OnBtnClick Btn_Store", "wait 0.15");
		// 0.15 s after the click, the fade is partly done: alpha is strictly between 0 and 1. By
		// 0.5 s it has reached 0.
		Assert.True(Obj("UpgradeFade").GetComponent<Image>().color.a is > 0f and < 1f);
		Do("wait 0.35");
		Assert.Equal(new Vector2(0f, 0f), At("mg_StorePanel"));
		Assert.Equal(1f, Obj("StoreBar").GetComponent<Image>().fillAmount);
		Assert.Equal(0f, Obj("UpgradeFade").GetComponent<Image>().color.a);
		Do("OnBtnClick Btn_LSBack", "wait 0.5");
		Assert.Equal(new Vector2(1500f, 0f), At("mg_StorePanel"));
		Assert.Equal(0f, Obj("StoreBar").GetComponent<Image>().fillAmount);
		// A page hidden while slid out, then shown again, still slides back to where it rests.
		Obj("mg_Store").SetActive(false);
		Obj("mg_Store").SetActive(true);
		Do("OnBtnClick Btn_Store", "wait 0.5");
		Assert.Equal(new Vector2(0f, 0f), At("mg_StorePanel"));
	}

	[Fact]
	public void MoreGamesCountTakesItsOwnText () {
		Start("F_Upgrade");
		// Assert.Same checks that the component's _CountText is the very Text on the
		// MoreGamesCount object, not one somewhere else.
		Assert.Same(Obj("MoreGamesCount").GetComponent<Text>(), Find<UpdateMoregamesCount>()._CountText);
	}
	#endregion
}
