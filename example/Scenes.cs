// What the Unity editor's scene files would hold: each scene built from the game's real classes,
// with the fields the scripts use set. Missing art and sound are named placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clear leaves EngineLoop.live false, so while a builder runs AddComponent and SetActive wake no
/// script. Awake and OnEnable wait for the host's EngineLoop.Begin, which comes after every field
/// below is set.
/// </summary>
public static class Scenes {
	/// <summary>Unloads the scene and builds the named one; false for a scene not built here.</summary>
	public static bool Build (string name) {
		// An unknown name returns before Clear, so the scene already loaded stays as it was.
		if (name != "F_Upgrade" && name != "F_Game" && name != "Free_Game" && name != "LoadingScene")
			return false;
		// Destroys the old scene's objects and coroutines, records the name as loadedScene and
		// drops any pending sceneToLoad.
		EngineLoop.Clear(name);
		// F_Game and Free_Game get the same build.
		if (name == "F_Upgrade") Upgrade();
		else if (name == "LoadingScene") Obj("LoadingScene").AddComponent<LoadingSceneHandler>();
		else Game();
		return true;
	}

	/// <summary>
	/// The GameObject constructor adds the object to EngineLoop.objects. Setting transform.parent
	/// also adds it to the parent's children, which is the list that GetComponentsInChildren and
	/// the host's show command walk.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	static T Add<T> (string name, GameObject parent = null) where T : Component, new() {
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>Each GameObject, Text, Image or Sprite field left unset gets one named after it, under the component's object.</summary>
	static void Fill (Component c) {
		foreach (FieldInfo f in c.GetType().GetFields()) {
			// Fields that are already set keep their values, so Upgrade and Game call Fill only
			// after their own assignments.
			if (f.GetValue(c) != null) continue;
			// Each placeholder is a child of the component's object with the field's name. Find,
			// Under and Hide rely on that name later.
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.gameObject));
			else if (f.FieldType == typeof(Text)) f.SetValue(c, Add<Text>(f.Name, c.gameObject));
			else if (f.FieldType == typeof(Image)) f.SetValue(c, Add<Image>(f.Name, c.gameObject));
			else if (f.FieldType == typeof(Sprite)) f.SetValue(c, new Sprite { name = f.Name });
		}
	}

	/// <summary>
	/// First throws when no object has the name. When several objects share a name, the one created
	/// first wins.
	/// </summary>
	static GameObject Find (string name) { return EngineLoop.objects.First(g => g.name == name); }

	/// <summary>
	/// Names are split on single spaces, and each must exist. For example, Under(ui.Airtime_val,
	/// "txt_AirTimeVal") moves a Fill-made child of InGameUI under Airtime_val.
	/// </summary>
	static void Under (GameObject parent, string names) {
		foreach (string n in names.Split(' ')) Find(n).transform.parent = parent.transform;
	}

	static void Hide (string names) {
		// The scene is not live yet, so this only clears activeSelf. No OnDisable runs.
		foreach (string n in names.Split(' ')) Find(n).SetActive(false);
	}

	static GameObject Tween (string name, GameObject parent, TweenHandler.e_EffectType type, TweenHandler.e_SlideFrom from = TweenHandler.e_SlideFrom.None) {
		GameObject g = Obj(name, parent);
		// Only these two effect types get an Image beside the TweenHandler.
		if (type == TweenHandler.e_EffectType.AlphaFade || type == TweenHandler.e_EffectType.ImageFill) g.AddComponent<Image>();
		TweenHandler t = g.AddComponent<TweenHandler>();
		t.m_EffectType = type;
		t.m_SlideFrom = from;
		t.mf_Time = 0.3f;
		t.mf_AlphaVal = 1f;
		t.mf_FillVal = 1f;
		return g;
	}

	/// <summary>
	/// Makes name and its child name + "Panel", which holds the TweenHandler that PageAnimHandler
	/// reaches through GetComponentsInChildren. Page("mg_Btns") gives mg_Btns/mg_BtnsPanel, which
	/// Upgrade then looks up with Find.
	/// </summary>
	static GameObject Page (string name, GameObject parent, TweenHandler.e_EffectType type, TweenHandler.e_SlideFrom from = TweenHandler.e_SlideFrom.None) {
		GameObject page = Obj(name, parent);
		page.AddComponent<PageAnimHandler>();
		Tween(name + "Panel", page, type, from);
		return page;
	}

	static GameObject Button (string name, GameObject parent) {
		GameObject g = Obj(name, parent);
		g.AddComponent<UIButtonClickAnimation>().mf_EffectVal = 0.2f;
		return g;
	}

	static void Common () {
		Obj("AdManager").AddComponent<AdManager>();
		SoundsHandler s = Add<SoundsHandler>("SoundsHandler");
		s.mBGSource = Add<AudioSource>("BGSource", s.gameObject);
		s.mEffectSource = Add<AudioSource>("EffectSource", s.gameObject);
		// One placeholder clip per enum name, in the order GetNames returns.
		s.mBGClips = Enum.GetNames(typeof(eBGSoundSource)).Select(n => new AudioClip { name = n }).ToArray();
		s.mEffectClips = Enum.GetNames(typeof(eEffectSoundSource)).Select(n => new AudioClip { name = n }).ToArray();
	}

	static void Upgrade () {
		Common();
		GameObject canvas = Obj("Canvas");
		UpgradeManager um = canvas.AddComponent<UpgradeManager>();
		um.mg_Upgrade = Page("mg_Upgrade", canvas, TweenHandler.e_EffectType.Slide, TweenHandler.e_SlideFrom.Left);
		Tween("UpgradeFade", um.mg_Upgrade, TweenHandler.e_EffectType.AlphaFade);
		um.mg_Btns = Page("mg_Btns", canvas, TweenHandler.e_EffectType.Slide, TweenHandler.e_SlideFrom.Down);
		GameObject btns = Find("mg_BtnsPanel");
		um.mg_BtnNext = Button("Btn_NextUpgrade", btns);
		um.mg_BtnPrev = Button("Btn_PrevUpgrade", btns);
		um.mg_BtnFB = Button("Btn_FBShare", btns);
		um.mg_BtnBuy = Button("Bnt_Buy", btns);
		um.mg_BtnPlay = Button("Btn_Play", btns);
		um.Text_VehicleCost = Add<Text>("Text_VehicleCost", um.mg_BtnBuy);
		um.mg_Store = Page("mg_Store", canvas, TweenHandler.e_EffectType.Slide, TweenHandler.e_SlideFrom.Right);
		Tween("StoreBar", um.mg_Store, TweenHandler.e_EffectType.ImageFill);
		um.Text_InappText = new[] { Add<Text>("Text_Inapp1", um.mg_Store), Add<Text>("Text_Inapp2", um.mg_Store) };
		um.mg_Levelselect = Page("mg_Levelselect", canvas, TweenHandler.e_EffectType.Scale);
		LevelSelectionHandler ls = um.mg_Levelselect.AddComponent<LevelSelectionHandler>();
		// Level i's lock sits at index i - 1, matching Check_BtnVis. With iUnlockLevels 1, only
		// Level1's lock is hidden. The count is iTotalLevels at build time.
		ls.mg_LevelLocks = Enumerable.Range(1, StaticVariables.iTotalLevels).Select(i => Obj("Lock", Obj("Level" + i, Find("mg_LevelselectPanel")))).ToArray();
		um.mg_VehicleObj = Obj("mg_VehicleObj");
		// One object per character of strUnlockedVehicles: "10000" gives Vehicle0 to Vehicle4. The
		// characters themselves are not read here.
		um.mg_Vehicles = StaticVariables.strUnlockedVehicles.Select((c, i) => Obj("Vehicle" + i, um.mg_VehicleObj)).ToArray();
		// The array is shared, not copied, so a change made through either field shows in both.
		um.mi_VehicleCost = StaticVariables._BuyCost;
		Button("Btn_MG", canvas);
		Add<Text>("MoreGamesCount", canvas).gameObject.AddComponent<UpdateMoregamesCount>();
		Fill(um);
		// Both names come from Fill, so this call must follow it.
		Hide("mg_UAVehicles mg_UALevels");
	}

	static void Game () {
		Common();
		GameObject canvas = Obj("InGameUI");
		InGameUIHandler ui = canvas.AddComponent<InGameUIHandler>();
		ui._mat = new Material { name = "Road" };
		ui._textures = Enumerable.Range(0, 3).Select(i => new Texture { name = "Road" + i }).ToArray();
		GameObject levels = Obj("Levels");
		// Always 15 levels, whatever iTotalLevels holds.
		ui._Levels = Enumerable.Range(1, 15).Select(i => Obj("Level" + i, levels)).ToArray();
		string popups = "obj_LC obj_LF obj_VS obj_Shop obj_FreeCash obj_Rate obj_Share";
		foreach (string n in popups.Split(' ')) {
			GameObject p = Obj(n, canvas);
			p.AddComponent<PopUpAnimationHandler>();
			Tween(n + "Panel", p, TweenHandler.e_EffectType.Scale);
			// Each popup name must also be a public field of InGameUIHandler; if it is not,
			// GetField returns null and this line throws.
			typeof(InGameUIHandler).GetField(n).SetValue(ui, p);
		}
		ui.obj_PlusButton = Obj("obj_PlusButton", Button("PlusButton", canvas));
		ui._camScript = Add<CameraSmoothFollow>("Camera");
		ui._Player = Add<Animator>("Player").gameObject;
		ui.script_RCC_Mobile = Add<RCC_MobileButtons>("RCC_MobileButtons");
		Fill(ui.script_RCC_Mobile);
		InGameCarHandler cars = Add<InGameCarHandler>("Cars");
		// Car i matches StaticVariables.sv_icurrentCar == i, which InGameCarHandler uses to pick
		// the car.
		cars.mg_Cars = StaticVariables.strUnlockedVehicles.Select((c, i) => Car("Car" + i, cars.gameObject)).ToArray();
		Fill(ui);
		// obj_InGame, like Airtime_val, obj_LC's children and preLCScoreDoublePopup, is a Fill
		// placeholder, so these Under calls must follow Fill(ui).
		Under(ui.obj_InGame, "Airtime_val _GasImg img_DamageVal mImg_btnControl PlusButton");
		Under(ui.Airtime_val, "txt_AirTimeVal");
		Under(ui.obj_LC, "txt_Rewards txt_AirTimeRewards txt_DestructionRewards txt_LevelsRewards txt_AirTimeLC _2XButton obj_bestScore btn_UnlockVehicles_LC");
		Under(ui.obj_LF, "txt_Rewards_LF txt_AirTimeRewards_LF txt_DestructionRewards_LF txt_LevelsRewards_LF txt_AirTimeLF btn_UnlockLevels_LF");
		Under(ui.preLCScoreDoublePopup, "doubleCoinsTxt");
		// These stay inactive through Begin, so their scripts get Awake only when SetActive(true)
		// first shows them.
		Hide(popups + " Airtime_val freemode mg_HelpObj mg_TaskObj obj_Pause obj_InGame obj_CC obj_CoinShop obj_Free500 preLCScoreDoublePopup obj_bestScore obj_Locked obj_Unlocked");
		foreach (GameObject l in ui._Levels) l.SetActive(false);
	}

	static GameObject Car (string name, GameObject parent) {
		VehicleController v = Add<VehicleController>(name, parent);
		v._carDOOR = Obj("Door", v.gameObject);
		v._carOpenPos = Obj("OpenPos", v.gameObject).transform;
		// Entries 0 to 2 are the driving views and 3 is the walk-in. CameraSmoothFollow cycles (i
		// + 1) % 3, so from 2 it goes to 0: distance 6, height 2.
		v._cameraVal = new[] { (6f, 2f), (8f, 3f), (10f, 4f), (4f, 1.5f) }.Select(p => new VehicleController.CameraPoint { _fDistance = p.Item1, _fHeight = p.Item2 }).ToArray();
		// Disabled, it is skipped by Begin and Frame, and canControl stays false.
		v.gameObject.AddComponent<RCC_CarControllerV3>().enabled = false;
		return v.gameObject;
	}
}
