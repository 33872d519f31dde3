/*
 * Drives the in-game UI of one play session: it switches pages (vehicle selection, shop, free
 * cash, pause, level complete, level failed, rate, share) by toggling GameObjects and starting
 * their PopUpAnimationHandler coroutines, and it routes every UI button through OnButtonClick. The
 * shared StaticVariables.mGameState decides which button names are acted on, and transitions set
 * it to None so clicks are ignored until the next page is up. During play, other scripts feed it
 * airtime, damage and gas values. The level-complete and level-failed pages turn those values into
 * coin rewards added to StaticVariables.iTotalCoins, and scene changes go through LoadingScene
 * after setting StaticVariables.str_SceneToLoad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI; 
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;
using Facebook.Unity;
using UnityEngine.Purchasing;

public class InGameUIHandler : MonoBehaviour 
{ 
	/// <summary>
	/// Static handle for other scripts. Awake and OnEnable set it and OnDisable clears it, so
	/// callers must check it for null once this object is disabled.
	/// </summary>
	public static InGameUIHandler			Instance;

	public Material							_mat;
	public Texture[]						_textures;
    public GameObject freemode;
    public GameObject[] 					_Levels;
    public GameObject mg_HelpObj;
    public GameObject mg_TaskObj;

    public static int						adType = 0;
    /// <summary>
    /// Page the shop was opened from. Only the CoinShop button in vehicle selection sets it, and
    /// the shop's Back button reopens vehicle selection only when it holds VehicleSelection.
    /// </summary>
    private eGameState 					mPrevState;
	/// <summary>
	/// Current alpha of the fade image. Fades start from this value rather than a fixed one, so a
	/// fade begun midway continues from where the last one left off.
	/// </summary>
	float 								alphaVal = 1f;
	/// <summary>
	/// Fixed bonus per level on level complete, indexed by iCurrentLevel - 1: level 1 gives 500 and
	/// level 15 gives 1500. With 15 entries, iCurrentLevel must lie in 1..15 when ShowLCPage runs,
	/// or the lookup throws.
	/// </summary>
	int[]								i_levelScoreArray = new int[]{500, 550, 600, 650, 700, 750, 800, 850, 900, 950, 1000, 1050, 1100, 1200, 1500};

	[Header("STORE BUTTONS:")]
	public GameObject						btn_UnlockVehicles_VS;
	public GameObject						btn_UnlockVehicles_LC;
	public GameObject						btn_UnlockLevels_LF;

	[Header("FADE ::")]
	public Image							_img;

	#region PAGES
	[Header("PAGES ::")]
	public GameObject						obj_Rate;
	public GameObject						obj_Share;
	public GameObject						obj_VS;
	public GameObject						obj_Shop;
	public GameObject						obj_CC;
	public GameObject						obj_InGame;
	public GameObject						obj_FreeCash;
	public GameObject						obj_CoinShop;
	public GameObject						obj_Free500;
	public GameObject						obj_Pause;
	public GameObject						obj_LC;
	public GameObject						obj_LF;
	#endregion

	#region _SOCIAL BUTTONS::
	[Header("SOCIAL BUTTONS:")]
	public GameObject btn_Rate;
	public GameObject btn_FC_FB, btn_FC_INSTA, btn_FC_TWEET,btn_FC_YOUTUBE;
    public GameObject obj_PlusButton;
	#endregion

	#region _After game coins..!
	public Text							txt_Rewards;
	public Text 						txt_AirTimeRewards;     
	public Text 						txt_DestructionRewards;
	public Text 						txt_LevelsRewards;

    public Text 						txt_Rewards_LF;
    public Text 						txt_AirTimeRewards_LF;
    public Text 						txt_DestructionRewards_LF;
    public Text 						txt_LevelsRewards_LF; 

    /// <summary>
    /// Reward parts of the last result page. ShowLCPage or ShowLFPage fills them, and the
    /// double-reward popup and on2XSuccess read rewards afterwards.
    /// </summary>
    private int                         rewards;
    private int                         airtimeRewards;
    private int                         levelRewards;
    private int                         destructionRewards;
	#endregion

	public Text							txt_AirTimeLC; 
	public Text 						txt_AirTimeLF;
    public GameObject 					_2XButton;
	public GameObject 					obj_bestScore;

    // doubleScore
    public GameObject preLCScoreDoublePopup;
    public Text doubleCoinsTxt;
    /// <summary>
    /// isShownDone lets the finishing branch of ScoreDoubleAnim run only once. animatingScore is
    /// the number shown while the doubled total counts up.
    /// </summary>
    bool isShownDone = false; int animatingScore = 0;
    /// <summary>
    /// Set when the player skips doubling. ShowUR_Admob reads it.
    /// </summary>
    bool isSkippedDouble = false;

   
    public Image 						img_DamageVal;

	#region _VEHICLE SELECTION RELATED::
	[Header("VC:")]
	public GameObject					obj_Locked;
	public GameObject 					obj_Unlocked;
	public GameObject                   obj_BuyBtn;
	public GameObject                   obj_ShareUnlockBtn;
	public GameObject                   obj_VideoUnlockBtn;

	/// <summary>
	/// Vehicle the player drives, fetched from InGameCarHandler in OnPlayClick and again in
	/// GamePlay. The result pages read its VehicleController damage.
	/// </summary>
	GameObject                          obj_SelectedVehicle;
	/// <summary>
	/// One-based vehicle number used to index _BuyCost, _VideoCount and the unlock string at
	/// selectedCarNo - 1. It starts at -1.
	/// </summary>
	int 								selectedCarNo           = -1;
	public CameraSmoothFollow 			_camScript;
	public Text 						txt_BuyVal;
	public Text 						txt_VideoVal;
    public GameObject 					_Player;
    #endregion

    #region _FREECASH RELATED
    public Text							txt_Rate;
	public Text							txt_Share;
	#endregion

	#region _AIRTIME RELATED
	public Text 						txt_AirTimeVal;
	public GameObject 					Airtime_val;
	/// <summary>
	/// Last airtime in seconds from UpdateAirTime. The result pages show it and turn it into coins.
	/// </summary>
	float 								i_AirtimeVal 			= 0;
	#endregion

	#region _GAS RELATED
	public Image 						_GasImg;
	#endregion


    #region _CONTROLS
    public RCC_MobileButtons script_RCC_Mobile;
    public Image 			mImg_btnControl;
    public Sprite      		msprite_Steering, msprite_Button;
	#endregion

	/// <summary>
	/// One cached instance reused by ScoreDoubleAnim, so each frame's wait allocates nothing new.
	/// </summary>
	WaitForEndOfFrame wtend = new WaitForEndOfFrame();


	void Awake ()
	{
		Instance = this;
		// The state starts as VehicleSelection, but Start calls GamePlay, which switches it to
		// GamePlay before the first Update.
		StaticVariables.mGameState = eGameState.VehicleSelection;
		FadeOut ();

		// In Levels mode, either the free-mode root or exactly one level root is activated.
		// _Levels is indexed by iCurrentLevel - 1, so level 1 is element 0, and only level 1 also
		// shows the help object.
		if (StaticVariables.mMode == eMODE.Levels) 
        {  
             if(MenuHandler.freemode)
            {
                freemode.SetActive(true);                              
            }
            else 
            {
                _Levels[StaticVariables.iCurrentLevel - 1].SetActive(true);
                if (StaticVariables.iCurrentLevel == 1)
                {
                    mg_HelpObj.SetActive(true);
                }                
             }
		}
	}

	void OnEnable()
	{
		// Awake has usually set Instance already. This covers re-enabling after OnDisable cleared
		// it.
		if (Instance == null)
			Instance = this;
        AudioListener.volume = StaticVariables.iSoundStatus;

		// Picks a random texture for the shared material each time the object is enabled.
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
		// come up, and _textures needs at least one entry.
		int index = UnityEngine.Random.Range (0, _textures.Length);
		_mat.mainTexture = _textures [index];
	}

	void OnDisable ()
	{
		if (Instance) 
			Instance = null;
	}

	// Use this for initialization
	void Start () 
	{
		// Setup order: button visibility and control scheme come first. Then GamePlay puts the
		// selected vehicle under player control and shows the HUD. Background music and the
		// in-game ad hook follow.
		SetUnlockButtonVisibility ();
		SetSocialButtonVisibility ();
		ControlsSet ();
        GamePlay();
        if (SoundsHandler.Instance)
			SoundsHandler.Instance.OnChangeBGSound (eBGSoundSource.GamePlay);
		if(AdManager.instance != null) AdManager.instance.RunActions(AdManager.PageType.InGame, 1, 0);
    }

    void CheckAdType()
    {
       
    }
    /// <summary>
    /// Shows the Unity Ads placement named video only when it reports ready, and only logs the
    /// result. When it is not ready, nothing happens.
    /// </summary>
    public void NormalVideo()
    {
               if (Advertisement.IsReady ("video"))
		{
			Advertisement.Show("video", new ShowOptions()
			{
				resultCallback = result =>
				{
					Debug.Log("UnityAdsss="+result.ToString());
					if(result.ToString() == "Finished")
					{
						print ("video shown");
					}

				}
			});
		}
		else
		{
			
		}
    }

    void ShowAd()
    { }

    /// <summary>
    /// Single entry point for UI buttons, which pass their name. The same name can mean different
    /// things per page, so the switch on mGameState picks the page first. State None has no case,
    /// which makes every click a no-op while a page transition is running.
    /// </summary>
    public void OnButtonClick (string _btnName)
	{
		if(SoundsHandler.Instance)
			SoundsHandler.Instance.OnPlayEffect (eEffectSoundSource.Button);
		Debug.Log ("::" + _btnName);

		switch (StaticVariables.mGameState) 
		{ 
		case eGameState.VehicleSelection:
			// Clearing the state right away stops a second Play click from scheduling OnPlayClick
			// twice during the half-second wait.
			if (_btnName == "Play")
			{
				StaticVariables.mGameState = eGameState.None;
				Invoke("OnPlayClick",.5f);
			}
			else if (_btnName.Equals ("CoinShop"))
			{
				// Recorded so the shop's Back button knows to reopen vehicle selection. The shop
				// starts opening at 0.03 s, slightly before vehicle selection closes at 0.05 s.
				mPrevState = eGameState.VehicleSelection;
				StaticVariables.mGameState = eGameState.None;
				StartCoroutine (CloseVehicleSelectionPage (.05f));
				StartCoroutine (ShowShopPage (.03f));
			}
				else if (_btnName == "Free500") 
			{ }
			else if (_btnName.Equals ("MoreGames")) 
                      {
                          Application.OpenURL ("market://search?q=pub:Sample Studio");
                      }
			else if (_btnName == "FreeCash")
			{
				StaticVariables.mGameState = eGameState.None;
				StartCoroutine (CloseVehicleSelectionPage (.05f));
				StartCoroutine (ShowFreeCashPage (.03f));
			}
			else if (_btnName == "Buy")
			{
				OnBuyClick (); }
			else if (_btnName == "VideoUnlock")
			{ }
			else if (_btnName == "ShareUnlock")
			{ }
			else if (_btnName == "UnlockVehicles")
			{ print ("unlock"); }
			else if (_btnName == "Menu")
			{ 
				StaticVariables.str_SceneToLoad = "F_Menu";
				SceneManager.LoadScene("LoadingScene");
			}
		break;
		
		case eGameState.FreeCash:
			if(_btnName == "Free500")
			{}
			else if(_btnName.Equals("MoreGames"))
			{ AdManager.instance.ShowMoreGames(); }
			else if(_btnName == "Back")
			{
				// The free cash page closes after 0.1 s, while vehicle selection starts opening
				// after 0.02 s, so the two overlap briefly.
				StaticVariables.mGameState = eGameState.None;
				StartCoroutine(CloseFreeCashPage(.1f));
				StartCoroutine(ShowVehicleSelectionPage(.02f));
			}
			else if(_btnName.Equals("FreeCashLike"))
			{ Invoke("SetSocialButtonVisibility",1); }
			else if(_btnName.Equals("FreeCashInsta"))
			{ Invoke("SetSocialButtonVisibility",1); }
			else if(_btnName.Equals("FreeCashTweet"))
			{ Invoke("SetSocialButtonVisibility",1); }
		    else if(_btnName.Equals("FreeCashYoutube"))
			{ Invoke("SetSocialButtonVisibility",1); }
            else if (_btnName.Equals("FreeCashVideo"))
			{ }
            break;
		
		case eGameState.Shop:
			if(_btnName == "Buy1")
			{}
			else if (_btnName == "Buy2")
			{}
			else if (_btnName == "Buy3")
			{}
			else if (_btnName == "Buy4")
			{}
			else if (_btnName == "Buy5")
			{}
			else if (_btnName == "FreeVideo")
			{}
			else if (_btnName == "Free500")
			{}
			else if(_btnName.Equals("MoreGames"))
			{AdManager.instance.ShowMoreGames(); }
			else if(_btnName == "Back")
			{
				StaticVariables.mGameState = eGameState.None;
				StartCoroutine(CloseShopPage(.1f)); 
				
				// When mPrevState holds any other state, Back only closes the shop and the state
				// stays None.
				if(mPrevState == eGameState.VehicleSelection)
				{
					StartCoroutine(ShowVehicleSelectionPage(.1f));
				}
			}
			break;
		
		case eGameState.GamePlay:
			if(_btnName == "Pause")
			{
				// ShowPausePage sets state Pause and freezes time. Resume goes through
				// ClosePausePage, which restores it.
				StaticVariables.mGameState = eGameState.None;
				StartCoroutine(ShowPausePage());
			}
			else if(_btnName == "Camera")
			{
				_camScript.OnCameraButtonChnageCameraPoint ();
			}
            else if (_btnName == "Controls")
			{
                ChangeControls();
			}
            
            break;

		case eGameState.Pause:
			if(_btnName == "Resume")
			{
				ClosePausePage();
			}
			else if(_btnName == "Menu")
			{
				// Time scale is reset before leaving, because Time.timeScale is global and a
				// paused value of 0 would otherwise carry into the next scene.
				Time.timeScale = 1;
				StaticVariables.str_SceneToLoad = "F_Menu";
				SceneManager.LoadScene("LoadingScene");
			}
			else if (_btnName == "Retry")
			{
				// Time must run again before ShowLFPage starts: its WaitForSeconds uses scaled
				// time and would never finish at timeScale 0.
				Time.timeScale = 1;
				StartCoroutine(ShowLFPage(.1f));
			}
			else if(_btnName.Equals("MoreGames"))
			{ AdManager.instance.ShowMoreGames(); }
			break;
			
		case eGameState.LevelWin:
			if(_btnName == "Menu")
			{
				Time.timeScale = 1;
				StaticVariables.str_SceneToLoad = "F_Menu";
				SceneManager.LoadScene("LoadingScene");
			}
			else if(_btnName == "Play")
			{
                OnNextClick();
			}
			else if(_btnName.Equals("MoreGames"))
			{AdManager.instance.ShowMoreGames(); }
			else if(_btnName.Equals("WhatsAppShare"))
			{ }
			else if(_btnName.Equals("FBShare"))
			{ }
			else if(_btnName == "Free500")
			{ }
			else if(_btnName.Equals("FreeGift"))
			{ }
			else if(_btnName == "UnlockVehicles")
			{ print ("unlock"); }
			else if(_btnName == "2X")
			{}
		break;
			
		case eGameState.LevelFailed:
			if(_btnName == "Menu")
			{
				Time.timeScale = 1;
				StaticVariables.str_SceneToLoad = "F_Menu";
				SceneManager.LoadScene("LoadingScene");
			}
			else if (_btnName == "Retry")
			{
                StaticVariables.str_SceneToLoad = "F_Upgrade";
                SceneManager.LoadScene("LoadingScene");
			}
			else if(_btnName.Equals("MoreGames"))
			{ AdManager.instance.ShowMoreGames(); }
			else if(_btnName == "Free500")
			{ }
			else if(_btnName == "UnlockLevels")
			{ }
			else if(_btnName.Equals("FreeGift"))
			{ }
		break;
		
		case eGameState.Rate:
			if(_btnName == "RateNow")
			{
				// Both choices lead to LoadNextScene after one second. The Share page below
				// behaves the same way.
				Invoke("LoadNextScene",1);
			}
			else if(_btnName == "RateLater")
			{
				Invoke("LoadNextScene",1);
			}
		break;
		
		case eGameState.Share:
			if(_btnName == "ShareNow")
			{
				Invoke("LoadNextScene",1);
			}
			else if(_btnName.Equals("ShareLater"))
			{
				Invoke("LoadNextScene",1);
			}
		break;
		}
	}

	void SetUnlockButtonVisibility ()
	{
		// strUnlockedVehicles holds one character per vehicle. Once it equals the reference
		// string, both vehicle-unlock buttons are hidden. The level-unlock button hides once
		// iUnlockLevels reaches iTotalLevels.
		if (StaticVariables.strUnlockedVehicles  ==  StaticVariables.strUnlockedVehiclesRef)
        {
            btn_UnlockVehicles_VS.SetActive(false);
            btn_UnlockVehicles_LC.SetActive(false);

            if (StaticVariables.mGameState == eGameState.VehicleSelection)
                OnTriggerCarEnter(selectedCarNo, obj_SelectedVehicle);
        }

        if (StaticVariables.iUnlockLevels == StaticVariables.iTotalLevels)
			btn_UnlockLevels_LF.SetActive(false);
	}

	public void FadeIn()
	{
		// Tweens the fade image's alpha from its current value to 1 over 0.25 s. iTween calls
		// OnValueChange on this object at each update.
		iTween.ValueTo (this.gameObject, iTween.Hash("from",alphaVal ,"to",1.0f,"time",.25f, "easetype",iTween.EaseType.linear,"onupdate","OnValueChange","onupdatetarget",this.gameObject));
	}

	public void FadeOut()
	{
		iTween.ValueTo (this.gameObject, iTween.Hash("from",alphaVal ,"to",0.0f,"time",.25f, "easetype",iTween.EaseType.linear,"onupdate","OnValueChange","onupdatetarget",this.gameObject));
	}

	/// <summary>
	/// Receives each tweened alpha, keeps it in alphaVal for the next fade, and applies it while
	/// leaving the colour channels untouched.
	/// </summary>
	public void OnValueChange (float valChange)
	{
		alphaVal = valChange;
		_img.color = new Color (_img.color.r,_img.color.g,_img.color.b,alphaVal);
	}

	void SetSocialButtonVisibility ()
	{
	}

	void SetPlusButtonState (bool Visibility)
	{
        obj_PlusButton.SetActive(Visibility);
        // The + button's parent needs a UIButtonClickAnimation component, or this throws.
        obj_PlusButton.transform.parent.GetComponent<UIButtonClickAnimation>().enabled = Visibility;
    }

	#region _INGAME COIN SHOP
	IEnumerator ShowShopPage (float delay = 0)
	{
		yield return new WaitForSeconds(delay);
		StaticVariables.mGameState = eGameState.None;
		SetPlusButtonState (false);
		obj_Shop.SetActive (true);
		StartCoroutine (obj_Shop.GetComponent<PopUpAnimationHandler> ().EntryAnimation (eGameState.Shop));
	}
	
	IEnumerator CloseShopPage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (obj_Shop.GetComponent<PopUpAnimationHandler> ().ExitAnimation ());
	}
	#endregion
	
	#region _PAUSE SCREEN
	IEnumerator ShowPausePage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.Pause;
		obj_Pause.SetActive (true);
		// Pausing freezes physics and scaled-time coroutines until ClosePausePage or a Menu/Retry
		// click sets timeScale back to 1.
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Restores time, hides the pause page and hands button handling back to the GamePlay case.
	/// </summary>
	void ClosePausePage (float delay = 0)
	{
		Time.timeScale = 1;
       
       obj_Pause.SetActive(false);
       StaticVariables.mGameState = eGameState.GamePlay;
	}
	#endregion
	
	#region _LEVEL COMLETE::
	/// <summary>
	/// Level complete page: hides the HUD, shows the page and coin shop, and zeroes the four
	/// counters. It then computes the rewards, credits them to iTotalCoins at once and shows the
	/// double-reward popup. After half a second it sets the counters to their final values.
	/// </summary>
	public IEnumerator ShowLCPage (float delay = 0f)
	{
		yield return new WaitForSeconds(delay);
        // State None blocks OnButtonClick here. The entry animation is handed LevelWin, the state
        // whose case handles this page's buttons.
        StaticVariables.mGameState = eGameState.None;
		obj_InGame.SetActive (false);
        Airtime_val.SetActive(false);
        obj_LC.SetActive(true);
        obj_CoinShop.SetActive(true);
        obj_Free500.SetActive(true);
        SetPlusButtonState (false);
        StartCoroutine(obj_LC.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.LevelWin));
	
		// Airtime shows with at least two integer digits and three decimals, so 2.5 s reads 02.500
		// sec.
		txt_AirTimeLC.text = string.Empty + i_AirtimeVal.ToString("00.000") + " sec";

        ChangeAirTimeRewards(0);
        ChangeLevelRewards(0);
        ChangeDestructionRewards(0);
        ChangeRewards(0);

        levelRewards = 100; 
        if (StaticVariables.mMode == eMODE.Levels) 
        {
		// Equals 50 * (level + 1): level 1 gives 100, level 3 gives 100 * (3 - 1) = 200, and level
		// 9 gives 500. From level 10 on, the raw value passes 500 (550 at level 10) and the cap
		// below holds it at 500. Outside Levels mode it stays 100.
		levelRewards =  Mathf.CeilToInt(100 * ( StaticVariables.iCurrentLevel - ((float)(StaticVariables.iCurrentLevel - 1)/2)));
		}
        if (levelRewards > 500) 
        {
			levelRewards = 500;
		}
  
        // Ceiling of airtime times 100, so 2.5 s gives 250 and 2.341 s gives 235.
        airtimeRewards =  Mathf.CeilToInt( i_AirtimeVal * 100);

        // Damage value times 2.5, rounded up: a damageVal of 40 gives 100.
        destructionRewards = Mathf.CeilToInt(obj_SelectedVehicle.GetComponent<VehicleController>().damageVal * 2.5f);
        

        // Example for level 3 with 2.5 s airtime and damageVal 40: 250 + 200 + 100 + 600 = 1150
        // coins. The per-level bonus is added in every mode, so iCurrentLevel must be a valid
        // index even in free roam.
        rewards = airtimeRewards + levelRewards + destructionRewards + i_levelScoreArray[StaticVariables.iCurrentLevel - 1];
        // Coins are credited here, before any popup choice. Doubling later adds rewards a second
        // time rather than recomputing it.
        StaticVariables.iTotalCoins += rewards;

        // ShowDoubleScore

        showPreLCScoreDouble();

        yield return new WaitForSeconds(0.5f);
        

        // With a time of 0, the counters get their final values without a visible count-up, right
        // after the half-second wait.
        iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", airtimeRewards, "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeAirTimeRewards", "onupdatetarget", this.gameObject));
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", levelRewards, "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeLevelRewards", "onupdatetarget", this.gameObject));
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", destructionRewards, "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeDestructionRewards", "onupdatetarget", this.gameObject));
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", rewards, "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeRewards", "onupdatetarget", this.gameObject));

		if (SoundsHandler.Instance)
			SoundsHandler.Instance.OnPlayEffect (eEffectSoundSource.LevelComplete);

        // Best score is tracked only in FreeRoam. PlayerPrefs returns 0 for a missing NEWBEST key,
        // so the first free-roam result counts as a new best whenever it is above 0.
        if (rewards > PlayerPrefs.GetInt("NEWBEST") && StaticVariables.mMode == eMODE.FreeRoam)
        {
            
            obj_bestScore.SetActive(true);
            PlayerPrefs.SetInt("NEWBEST", rewards);
        }
        // A level unlocks only when the player finishes the highest unlocked level and not all
        // levels are open. With 4 of 15 unlocked, finishing level 4 raises the count to 5, while
        // replaying level 2 changes nothing.
        if (StaticVariables.mMode == eMODE.Levels) {
			if (StaticVariables.iUnlockLevels < StaticVariables.iTotalLevels) {
				if (StaticVariables.iCurrentLevel == StaticVariables.iUnlockLevels) {
					StaticVariables.iUnlockLevels = StaticVariables.iUnlockLevels + 1;
				}
			}
		}
        print("coins to submit "+ StaticVariables.iTotalCoins);
		if(AdManager.instance != null) AdManager.instance.RunActions(AdManager.PageType.LC, StaticVariables.iUnlockLevels, 1500);
    }

    void showPreLCScoreDouble()
    {
        // Shows the reward total on the popup that offers doubling. The player then picks
        // doubleMyScoreWithVideo or doubleMyScore_Skip.
        doubleCoinsTxt.text = " " + rewards;      
        preLCScoreDoublePopup.SetActive(true);
    }


    /// <summary>
    /// Acts only after a rewarded video reports success, while the F_Game scene is loaded and the
    /// popup is still showing. It then adds rewards to iTotalCoins again, moves the total counter
    /// to twice the reward, and starts ScoreDoubleAnim on the popup text.
    /// </summary>
    public void doubleMyScoreWithVideo()
    {
        AdManager.instance.ShowRewardVideoWithCallback((result) => {
            if (result == true)
            {
                if (Application.loadedLevelName == "F_Game")
                {
                    if (preLCScoreDoublePopup.activeInHierarchy)
                    {
                        animatingScore = rewards;
                        StaticVariables.iTotalCoins = StaticVariables.iTotalCoins + rewards;
                        iTween.ValueTo(this.gameObject, iTween.Hash("from", rewards, "to", ((rewards) * 2), "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeRewards", "onupdatetarget", this.gameObject));

                        StartCoroutine(ScoreDoubleAnim());
                    }
                }
            }
        });
    }
    
    /// <summary>
    /// Starting from rewards = 1150, the number reaches 2300 on the 23rd frame. The isShownDone
    /// flag keeps the finishing steps to one run.
    /// </summary>
    IEnumerator ScoreDoubleAnim()
    {
        while (true)
        {
            yield return wtend;
            // The count rises 50 per frame until it reaches the doubled reward, shows it, and ends.
            animatingScore = animatingScore + 50;
            doubleCoinsTxt.text = animatingScore.ToString();
            if (animatingScore >= rewards * 2 && isShownDone == false)
            {
                print("Exists in this condition ...." + animatingScore + " _" + rewards * 2);
                doubleCoinsTxt.text = ""+ rewards * 2;
                Invoke("delayHide", 0.1f);
                ShowLCPage(0.3f);
                isShownDone = true;
                Invoke("ShowUR_Admob", 0.6f);
                yield break;
            }
        }

    }
    void delayHide()
    {
        preLCScoreDoublePopup.SetActive(false);
    }
    

    /// <summary>
    /// Skipping keeps the single reward already credited in ShowLCPage, hides the popup, and flags
    /// the skip for ShowUR_Admob half a second later.
    /// </summary>
    public void doubleMyScore_Skip()
    {
        preLCScoreDoublePopup.SetActive(false);
        ShowLCPage(0.3f);        
        isSkippedDouble = true;
        Invoke("ShowUR_Admob", 0.5f);
    }

    /// <summary>
    /// Only logs whether doubling was skipped.
    /// </summary>
    void ShowUR_Admob()
    {
        if(isSkippedDouble)
        {
            print("btm ads Video skipped..!");
        }
        else
        {
            print("btm ads Video not skipped..!");
        }

    }
    #endregion

    #region LEVEL_FAIL::
    /// <summary>
    /// Level failed page, following the same flow as ShowLCPage with these differences: the
    /// half-second wait comes before rewards are computed, the rates are lower, no per-level bonus
    /// is added, and no level is unlocked.
    /// </summary>
    public IEnumerator ShowLFPage (float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.None;
		obj_InGame.SetActive (false);
        Airtime_val.SetActive(false);
        obj_LF.SetActive(true);
        obj_CoinShop.SetActive(true);
        obj_Free500.SetActive(true);
        SetPlusButtonState (false);
        obj_Pause.SetActive(false);
		StartCoroutine (obj_LF.GetComponent<PopUpAnimationHandler> ().EntryAnimation (eGameState.LevelFailed));

		txt_AirTimeLF.text = string.Empty + i_AirtimeVal.ToString("00.000") + " sec";
		ChangeAirTimeRewards_LF (0);
		ChangeLevelRewards_LF (0);
		ChangeDestructionRewards_LF (0);
		ChangeRewards_LF (0);
		
		yield return new WaitForSeconds (.5f);

        
        // Equals 25 * (level + 1): level 1 gives 50, level 3 gives 100, and level 9 reaches the
        // 250 cap. Outside Levels mode it stays 50.
        levelRewards = 50;
        if (StaticVariables.mMode == eMODE.Levels)
        {
            levelRewards = Mathf.CeilToInt(50 * (StaticVariables.iCurrentLevel - ((float)(StaticVariables.iCurrentLevel - 1) / 2)));
        }
        if (levelRewards > 250)
        {
            levelRewards = 250;
        }

        // Half the complete-page rate, so 2.5 s gives 125. Damage pays 1.5 per point, so a
        // damageVal of 40 gives 60.
        airtimeRewards = Mathf.CeilToInt(i_AirtimeVal * 50);
        
        destructionRewards = Mathf.CeilToInt(obj_SelectedVehicle.GetComponent<VehicleController>().damageVal * 1.5f);

        // Level 3 with 2.5 s airtime and damageVal 40 gives 125 + 100 + 60 = 285 coins, credited
        // immediately.
        rewards = airtimeRewards + (levelRewards) + destructionRewards;

        StaticVariables.iTotalCoins = StaticVariables.iTotalCoins + rewards;

        iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", airtimeRewards, "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeAirTimeRewards_LF", "onupdatetarget", this.gameObject));
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", levelRewards, "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeLevelRewards_LF", "onupdatetarget", this.gameObject));
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", destructionRewards, "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeDestructionRewards_LF", "onupdatetarget", this.gameObject));
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", rewards, "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeRewards_LF", "onupdatetarget", this.gameObject));
		
		if (SoundsHandler.Instance)
			SoundsHandler.Instance.OnPlayEffect (eEffectSoundSource.LevelFail);
		if(AdManager.instance != null) AdManager.instance.RunActions(AdManager.PageType.LF, StaticVariables.iUnlockLevels, 1500);
    }
    #endregion

    #region _UPDATE_DAMAGE_VALUE::
	/// <summary>
	/// Sets the damage bar's fill. Image.fillAmount is clamped to 0..1, so val is expected as a
	/// fraction.
	/// </summary>
	public void UpdateDamageVal (float val)
	{
		if (img_DamageVal != null)
			img_DamageVal.fillAmount = val;
	}
	#endregion

	#region Rewards_LC
	/// <summary>
	/// These setters are called directly to zero the labels, and iTween also calls them by name as
	/// onupdate targets, so renaming them breaks the tweens.
	/// </summary>
	void ChangeRewards (int Val)
	{
		txt_Rewards.text = string.Empty + Val;
	}
	
	void ChangeAirTimeRewards (int Val)
	{
		txt_AirTimeRewards.text = string.Empty + Val;
	}
	
	void ChangeLevelRewards (int Val)
	{
		txt_LevelsRewards.text = string.Empty + Val;
	}
	
	void ChangeDestructionRewards (int Val)
	{
		txt_DestructionRewards.text = string.Empty + Val;
    }

	#endregion

	#region Rewards_LF

	/// <summary>
	/// Level-failed counterparts of the setters above, also referenced by name from iTween.
	/// </summary>
	void ChangeRewards_LF (int Val)
	{
		txt_Rewards_LF.text = string.Empty + Val;
	}
	
	void ChangeAirTimeRewards_LF (int Val)
	{
		txt_AirTimeRewards_LF.text = string.Empty + Val;
	}
	
	void ChangeLevelRewards_LF (int Val)
	{
		txt_LevelsRewards_LF.text = string.Empty + Val;
	}
	
	void ChangeDestructionRewards_LF (int Val)
	{
		txt_DestructionRewards_LF.text = string.Empty + Val;
	}
	#endregion

	#region 2X_REWARD
	/// <summary>
	/// Another doubling route: hides the 2X button, adds rewards to iTotalCoins once more, and
	/// moves the total counter from rewards to twice rewards.
	/// </summary>
	void on2XSuccess ()
	{
        _2XButton.SetActive(false);
		StaticVariables.iTotalCoins = StaticVariables.iTotalCoins + rewards;
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", rewards, "to", ((rewards) * 2), "time", 0.0f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeRewards", "onupdatetarget", this.gameObject));
	}
	#endregion

	/// <summary>
	/// Sets comingFrom to 1 and routes to F_Upgrade through LoadingScene.
	/// </summary>
	void OnNextClick ()
	{
		StaticVariables.comingFrom = 1;
        StaticVariables.str_SceneToLoad = "F_Upgrade";

        SceneManager.LoadScene ("LoadingScene");
    }

	void LoadNextScene ()
	{
		// Only Levels mode sets a target scene and the levels-page flag. In other modes,
		// str_SceneToLoad keeps whatever value it already had.
		if (StaticVariables.mMode == eMODE.Levels) {
			StaticVariables.isShowLevelsPage = true;
			
			StaticVariables.str_SceneToLoad = "F_Menu";
		}
		
		SceneManager.LoadScene ("LoadingScene");
	}

	#region VEHICLE SELECTION
	IEnumerator ShowVehicleSelectionPage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.None;
		SetPlusButtonState (true);
		obj_VS.SetActive (true);
		obj_CC.SetActive (true);
		StartCoroutine (obj_VS.GetComponent<PopUpAnimationHandler> ().EntryAnimation (eGameState.VehicleSelection));
	}

	/// <summary>
	/// Clears the state before waiting, so clicks are blocked even during the delay. The pages are
	/// deactivated directly, with no exit animation.
	/// </summary>
	IEnumerator CloseVehicleSelectionPage (float delay = 0)
	{ 
		StaticVariables.mGameState = eGameState.None; 
		yield return new WaitForSeconds (delay);
		
		obj_VS.SetActive (false);
		obj_CC.SetActive (false);
	}
	#endregion
	
	#region _OTHER GAMEPLAY CALLS::
	public void OnTriggerCarEnter (int carNo, GameObject selecVeh)
	{
	}
	
	public void OnTriggerCarExit ()
	{
		obj_Locked.SetActive (false);
		obj_Unlocked.SetActive (false);
	}
	
	/// <summary>
	/// Runs half a second after Play. Vehicles without a _carOpenPos go straight to GamePlay.
	/// Others get a short scene: the player model stands at the door point, the camera uses preset
	/// 3, and the door object appears before PlayOpenDoorAnimation.
	/// </summary>
	void OnPlayClick ()
	{
		obj_SelectedVehicle = InGameCarHandler.instance.GetCharSelected ();

		StartCoroutine (CloseVehicleSelectionPage ());
        obj_CoinShop.SetActive(false);
        obj_Free500.SetActive(false);
        if (obj_SelectedVehicle.GetComponent<VehicleController>()._carOpenPos == null) {
			GamePlay ();
		} else {
			_Player.SetActive (true);
			_Player.transform.position = obj_SelectedVehicle.GetComponent<VehicleController>()._carOpenPos.position;
			_Player.transform.rotation = obj_SelectedVehicle.GetComponent<VehicleController>()._carOpenPos.rotation;

			_camScript.gameObject.SetActive(true);
			_camScript.UpdateCameraDistanceVal(obj_SelectedVehicle.GetComponent<VehicleController>()._cameraVal[3]._fDistance);
			_camScript.UpdateCameraHeightVal(obj_SelectedVehicle.GetComponent<VehicleController>()._cameraVal[3]._fHeight);
			_camScript.ChangeTarget(obj_SelectedVehicle.transform);

			obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR.SetActive(true);

			Invoke("PlayOpenDoorAnimation", 0.5f);
		}
	}

	void PlayOpenDoorAnimation ()
	{
		_Player.GetComponent<Animator>().SetTrigger("EntryCar");

		// Timeline from this call: the door swings to 45 degrees local Y between 1 s and 2 s,
		// swings back to 0 between 3.5 s and 4.5 s, and GamePlay takes over at 5 s, hiding the
		// player and the door.
		iTween.RotateTo(obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR, iTween.Hash("y", 45, "time", 1f, "islocal", true, "delay", 1f, "easetype", iTween.EaseType.linear));
		iTween.RotateTo(obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR, iTween.Hash("y", 0, "time", 1f, "islocal", true, "delay", 3.5f));

		Invoke("GamePlay", 5f);
	}
	
	/// <summary>
	/// Hands control to the player. It re-fetches the selected vehicle, sets state GamePlay, shows
	/// the HUD and hides the player model. It then enables RCC_CarControllerV3 with canControl and
	/// points the camera at the car using camera preset 2.
	/// </summary>
	void GamePlay ()
	{

		obj_SelectedVehicle = InGameCarHandler.instance.GetCharSelected ();

		StaticVariables.mGameState = eGameState.GamePlay;
		ShowInGame ();
		
		if (_Player)
			_Player.SetActive (false);

		if (obj_SelectedVehicle != null)
		{
			
				obj_SelectedVehicle.GetComponent<RCC_CarControllerV3>().enabled = true;
				obj_SelectedVehicle.GetComponent<RCC_CarControllerV3>().canControl = true;
		}
		
		_camScript.gameObject.SetActive(true);
		_camScript.UpdateCameraDistanceVal(obj_SelectedVehicle.GetComponent<VehicleController>()._cameraVal[2]._fDistance);
		_camScript.UpdateCameraHeightVal(obj_SelectedVehicle.GetComponent<VehicleController>()._cameraVal[2]._fHeight);
		_camScript.ChangeTarget(obj_SelectedVehicle.transform);

		// Only some vehicles have a door object, hence the null check before hiding it.
		if (obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR != null)
		{
			obj_SelectedVehicle.GetComponent<VehicleController>()._carDOOR.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Buys vehicle selectedCarNo when the coin total covers _BuyCost[selectedCarNo - 1]. Otherwise
	/// it sends the CoinShop button, which opens the shop only while the state is VehicleSelection.
	/// </summary>
	void OnBuyClick ()
	{
		if (StaticVariables.iTotalCoins >= StaticVariables._BuyCost [selectedCarNo - 1])
		{
			StaticVariables.iTotalCoins = StaticVariables.iTotalCoins - StaticVariables._BuyCost [selectedCarNo - 1];
			
			// Unlocking sets this vehicle's character to '1' and rebuilds the string: with
			// selectedCarNo 3, "1100" becomes "1110".
			char[] tempCarArray = StaticVariables.strUnlockedVehicles.ToCharArray ();
			
			tempCarArray [selectedCarNo - 1] = '1';
			
			StaticVariables.strUnlockedVehicles = string.Empty;
			
			foreach (char caras in tempCarArray)
				StaticVariables.strUnlockedVehicles += caras.ToString ();

            Debug.Log(":::"+ StaticVariables.strUnlockedVehicles);
			OnTriggerCarEnter (selectedCarNo, obj_SelectedVehicle);
		}
		else 
		{
			OnButtonClick ("CoinShop");
		}
	}
	
	/// <summary>
	/// Counts rewarded videos per vehicle in PlayerPrefs under "videoSeen_" plus the number,
	/// starting from 0 when the key is missing. With a _VideoCount of 3, the third success unlocks
	/// the vehicle.
	/// </summary>
	void OnVideoSuccess ()
	{
		int seenVideoNumber = PlayerPrefs.GetInt ("videoSeen_" + selectedCarNo) + 1;
		
		PlayerPrefs.SetInt ("videoSeen_" + selectedCarNo, seenVideoNumber);
		
		if (seenVideoNumber >= StaticVariables._VideoCount [selectedCarNo - 1])
		{
			char[] tempCarArray = StaticVariables.strUnlockedVehicles.ToCharArray ();
			
			tempCarArray [selectedCarNo - 1] = '1';
			
			StaticVariables.strUnlockedVehicles = string.Empty;
			
			foreach (char caras in tempCarArray)
				StaticVariables.strUnlockedVehicles += caras.ToString ();
		}
		
		OnTriggerCarEnter (selectedCarNo, obj_SelectedVehicle);
	}
	
	void OnShareSuccess ()
	{
		char[] tempCarArray = StaticVariables.strUnlockedVehicles.ToCharArray ();
		
		// Share always unlocks the second vehicle slot (index 1), whatever selectedCarNo holds.
		tempCarArray [1] = '1';
		
		StaticVariables.strUnlockedVehicles = string.Empty;
		
		foreach (char caras in tempCarArray)
			StaticVariables.strUnlockedVehicles += caras.ToString ();
		
		OnTriggerCarEnter (selectedCarNo, obj_SelectedVehicle);
	}
	#endregion

	#region SHOW_INGAME
	void ShowInGame ()
	{
        obj_InGame.SetActive(true); 
    }
	#endregion

	#region _FREE_CASH
	IEnumerator ShowFreeCashPage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.None;
		SetPlusButtonState (false);
		SetSocialButtonVisibility ();
		obj_FreeCash.SetActive (true);
		StartCoroutine (obj_FreeCash.GetComponent<PopUpAnimationHandler> ().EntryAnimation (eGameState.FreeCash));
    }
	
	IEnumerator CloseFreeCashPage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (obj_FreeCash.GetComponent<PopUpAnimationHandler> ().ExitAnimation ());
	}
	#endregion

	#region _RATE
	IEnumerator ShowRatePage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.None;
		obj_Rate.SetActive (true);
		StartCoroutine (obj_Rate.GetComponent<PopUpAnimationHandler> ().EntryAnimation (eGameState.Rate));
    }
    
	IEnumerator CloseRatePage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (obj_Rate.GetComponent<PopUpAnimationHandler> ().ExitAnimation ());
	}
	#endregion
	
	#region _SHARE
	IEnumerator ShowSharePage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.None;
		obj_Share.SetActive (true);
		StartCoroutine (obj_Share.GetComponent<PopUpAnimationHandler> ().EntryAnimation (eGameState.Share));
    }
	
	IEnumerator CloseSharePage (float delay = 0)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (obj_Share.GetComponent<PopUpAnimationHandler> ().ExitAnimation ());
	}
	#endregion
	
	#region _UPDATE_AIRTIME
	/// <summary>
	/// Shows the airtime label and pulses its scale between its current size and 1.1x every 0.25 s,
	/// until DisableAirTime removes the tween.
	/// </summary>
	public void EnableAirTime ()
	{
        Airtime_val.SetActive (true);
		iTween.ScaleTo (Airtime_val, iTween.Hash ("scale",Vector3.one*1.10f, "time",0.25f, "easetype",iTween.EaseType.linear, "looptype",iTween.LoopType.pingPong));
    }

	/// <summary>
	/// Destroying the iTween component stops the pulse wherever it is. The label stays active and
	/// may keep a scale other than 1.
	/// </summary>
	public void DisableAirTime ()
	{
        Destroy(Airtime_val.GetComponent<iTween>());
       
    }
	
	/// <summary>
	/// The stored value feeds the result pages. The live label uses a minimum of one integer digit,
	/// so 2.5 reads 2.500 sec.
	/// </summary>
	public void UpdateAirTime (float val)
	{
		i_AirtimeVal = val;
		txt_AirTimeVal.text = string.Empty + val.ToString("0.000") + " sec";
	}
	#endregion

	#region _UPDATE_GAS_PROGRESS_BAR
	public void UpdateProgressBarOfGas (float val)
	{
		_GasImg.fillAmount = val;
	}
	#endregion
    
    #region _HIDE_INGAME_UI
    public void DisableInGameUI ()
	{
        obj_InGame.SetActive(false);
    }
	#endregion

    #region _CONTROLS::
    public void ControlsSet ()
	{
        script_RCC_Mobile.ControlsSet ();
    }
    
    public void ChangeControls()
	{
		script_RCC_Mobile.ChangeControls ();
    }

    /// <summary>
    /// Shows the sprite of the scheme not currently in use: steering mode gets the button sprite,
    /// and button mode gets the steering sprite.
    /// </summary>
    public void ChangeImage()
    {
        switch (StaticVariables.mControlState)
        {
            case eCONTROLS.Steering:
                mImg_btnControl.sprite = msprite_Button;
                break;
            case eCONTROLS.Button:
                mImg_btnControl.sprite = msprite_Steering;
                break;
        }

    }
    #endregion

    /// <summary>
    /// Help and task panels run in sequence on level 1: closing help opens the task panel, and
    /// closing that leaves neither panel showing.
    /// </summary>
    public void Close_HelpObj()
    {
        mg_HelpObj.SetActive(false);
        mg_TaskObj.SetActive(true);
    }
    public void Close_TaskObj()
    {
        mg_TaskObj.SetActive(false);
    }
}
