/*
 * Runs the core game state: the app stamps the time on pause or quit, and on start or resume
 * converts the time away into offline dollars by walking modifier levels down, banking them in a
 * saved idle pool that CollectOfflineGold pays out. A one-second loop counts saved cheerleader
 * time. When the offer is due and no blocking mode is active, it opens a 15-second window for a
 * rewarded ad, and a Finished result pays a bonus. It also keeps premium cash and flags with
 * change events, in-memory mode flags that gate these flows, street resets, rating prompts and
 * scores.
 */
#pragma warning disable 618
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements; 

public class GameManager : GameClass
{
    /// <summary>
    /// Mode flags are not saved, so each launch starts with all of them false; StartOfflineGold and
    /// CanShowCheerleaderPanel read several of them to keep flows from overlapping.
    /// </summary>
    private bool mtxMode = false;
    private bool entitySelect = false;
    private bool offlineGold = false;
    private bool cheerLeaderMode = false;
    private bool cheerLeaderCountDownMode = false;
    private bool rateMode = false;
    private bool prizeMode = false;
    private bool confirmMode = false;

	/// <summary>
	/// Once RateGame saves this value as VersionNumberRate, ShouldShowRatePanel stays false until
	/// versionNumber differs from it.
	/// </summary>
	public int versionNumber;

	/// <summary>
	/// Raised after every save of the value; the null check skips it when nothing has subscribed.
	/// </summary>
	public delegate void UpdateGCash ();
	public event UpdateGCash updateGCash;

	public delegate void UpdateFlags();
	public event UpdateFlags updateFlags;

	/// <summary>
	/// The ToBinary timestamp stored under sysString is what CalculateTimeOffline parses back to
	/// measure the time away.
	/// </summary>
	void OnApplicationQuit()
	{
		GetSaveManager().SaveDataString("sysString",System.DateTime.Now.ToBinary().ToString());
		GetLevelManager().SaveDollars();
	} 

	/// <summary>
	/// Pausing saves the same way as quitting; resuming (state false) credits the time away through
	/// StartOfflineGold.
	/// </summary>
	void OnApplicationPause(bool state)
	{
		if(state)
		{
			GetSaveManager().SaveDataString("sysString",System.DateTime.Now.ToBinary().ToString());
			GetLevelManager().SaveDollars();
		}
		else
			StartOfflineGold();
	} 

	public static GameManager gameManager;
	public SaveManager saveManager;
	public UIManager uiManager;
	public CameraManager cameraManager;
	public BuildingManager buildingManager;
	public PersonManager personManager;
	public VehicleManager vehicleManager;
	public BackgroundManager backgroundManager ;
	public LevelManager levelManager;
	public PrizeManager prizeManager;
	public PatriotismManager patriotismManager;
	public MayorManager mayorManager;
	public SoundManager soundManager;
	public TutorialManager tutorialManager;
	public Flurry flurryManager;
	public GameCenter gameCenter;
	public InApp inApp;

	private System.DateTime currentDate;
	private System.DateTime oldDate;
	/// <summary>
	/// Scratch values shared by CalculateTimeOffline and the ReduceOfflineTime calls it makes.
	/// </summary>
	private double offlineTimeLeft;
	private double dollarsToEarn;
	/// <summary>
	/// Seconds left in the cheerleader countdown; it is set to 15, decremented once per second and
	/// shown by GetCheerleaderCountdownText.
	/// </summary>
	private int cheerLeaderCount;

	 
	/// <summary>
	/// Does nothing while a purchase screen or the cheerleader offer is open; when the tutorial
	/// blocks offline gold, it only calls SetModifierLevel.
	/// </summary>
	private void StartOfflineGold()
	{
		
		if(IsInMTXMode())
			return;
		
		if(IsInCheerleaderMode())
			return;
		
		if(GetTutorialManager().CanEarnOfflineGold())
			StartCoroutine(CheckOfflineGold());
		else
			GetLevelManager().SetModifierLevel();
	}

	/// <summary>
	/// Offline-gold mode is set before the 0.1-second wait, so CanShowCheerleaderPanel stays false
	/// during it. With a positive pool the mode is kept, purchase mode is cleared and the offline
	/// panel opens; otherwise the mode is dropped.
	/// </summary>
	private IEnumerator CheckOfflineGold()
	{
		EnterOfflineGoldMode();
		GetUIManager().UpdatePanels();
		yield return new WaitForSeconds(0.1f);
		
		CalculateTimeOffline();
		
		if(AnyOfflineDollars())
		{
			EnterOfflineGoldMode();
			ExitMTXMode();
			GetUIManager().mtxUI.UpdatePanel(0);
			GetUIManager().UpdatePanels();
			GetUIManager().GetOfflineUI().OpenPanel();
		}
		else
		{
			ExitOfflineGoldMode();
			GetUIManager().UpdatePanels();
		}
	}

	/// <summary>
	/// The pool is zeroed right after it is paid in, so the same gold is paid only once.
	/// </summary>
	public void CollectOfflineGold()
	{
		GetLevelManager().AddDollars(GetIdleGoldPool());
		GetLevelManager().SaveDollars();
		GetSaveManager().SaveDataDouble("IdleGoldPool",0);
		ExitOfflineGoldMode();
		GetUIManager().GetOfflineUI().ClosePanel();
		GetUIManager().UpdatePanels();
	}
 

	public bool AnyOfflineDollars()
	{
		if(GetIdleGoldPool() > 0)
			return true;
		
		else return false;
	}

	/// <summary>
	/// Skips everything when sysString is empty. Earnings are added to the existing pool and the
	/// timestamp moves to now, so the next resume only counts later time. If the clock went
	/// backwards, the difference is negative, no step runs and nothing is earned.
	/// </summary>
	public void CalculateTimeOffline()
	{
		currentDate = System.DateTime.Now;
		
		if(GetSaveManager().GetSaveDataString("sysString") != string.Empty)
		{
			long savedTime = System.Convert.ToInt64(GetSaveManager().GetSaveDataString("sysString"));
			System.DateTime oldDate = System.DateTime.FromBinary(savedTime);
			
			System.TimeSpan difference = currentDate.Subtract(oldDate);

			double offlineSeconds = difference.TotalSeconds;
			offlineTimeLeft = offlineSeconds;
			dollarsToEarn =0;
			
			GetLevelManager().SetModifierLevel();
			
			// At most 50 steps run; time still left after them is not paid.
			for(int u = 0; u < 50; u++)
			{
				if(offlineTimeLeft > 0)
				{
					ReduceOfflineTime();
				}
			}	
			GetLevelManager().SaveModififerLevel();

			GetSaveManager().SaveDataDouble("IdleGoldPool",GetIdleGoldPool() + dollarsToEarn);
			GetSaveManager().SaveDataString("sysString",currentDate.ToBinary().ToString());
			

		}	
	}

	/// <summary>
	/// The modifier value drains at reverseModifier per second, so value/reverseModifier is the
	/// number of seconds the current level lasts. Example: value 50 and GetNegativeValue -0.5 give
	/// 2.5 per second, which lasts 20 seconds. With 30 seconds left, those 20 seconds earn income
	/// per second times the multiplier, the value resets to 100, the level drops by one and 10
	/// seconds remain for the next step. At level 0, all remaining time is paid at once.
	/// </summary>
	private void ReduceOfflineTime()
	{
		
		float reverseModifier = GetLevelManager().GetNegativeValue() * -5;
		if( GetLevelManager().GetModifierValue()/reverseModifier >= offlineTimeLeft || GetLevelManager().GetModifierLevel() == 0)
		{
			dollarsToEarn += offlineTimeLeft * (GetBuildingManager().GetTotalSecondValue() * GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier());
			GetLevelManager().SetModifierValue(GetLevelManager().GetModifierValue()-(float)(offlineTimeLeft * reverseModifier));
			offlineTimeLeft=0;
		}
		else
		{
			dollarsToEarn += (GetLevelManager().GetModifierValue()/reverseModifier) * (GetBuildingManager().GetTotalSecondValue() * GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier());
			offlineTimeLeft -= GetLevelManager().GetModifierValue()/reverseModifier;
			GetLevelManager().SetModifierValue(100);
			
			if(GetLevelManager().GetModifierLevel() > 0)
				GetLevelManager().SetModifierLevel(GetLevelManager().GetModifierLevel()-1);
			else
				Debug.Log("ERROR");
		}
	}
	
	public double GetIdleGoldPool()
	{
		return GetSaveManager().GetSaveDataDouble("IdleGoldPool");
	}
	
	public void DoubleDollars()
	{
		GetSaveManager().SaveData("DoubleDollars",1);
		GetBuildingManager().UpdateAllBuildings();
	}
	
	public bool IsDoubleDollarsDoubled()
	{
		if(GetSaveManager().GetSaveData("DoubleDollars")==1)
			return true;
		
		else return false;
	}

	
	/// <summary>
	/// Unlike DoubleDollars, nothing is refreshed here; readers check IsStreetValueDoubled.
	/// </summary>
	public void DoubleStreetValue()
	{
		GetSaveManager().SaveData("DoubleStreetValue",1);
	}
	
	public bool IsStreetValueDoubled()
	{
		if(GetSaveManager().GetSaveData("DoubleStreetValue")==1)
			return true;
		
		else return false;
	}
	
	
	/// <summary>
	/// Awake treats a count of 0 as a fresh save.
	/// </summary>
	public int GetNumberOfStreets()
	{
		return GetSaveManager().GetSaveData("StreetNo");
	}

	public void IncreaseNumberOfStreets()
	{
		GetSaveManager().SaveData("StreetNo",GetNumberOfStreets() + 1);
	}

	/// <summary>
	/// Goes through SaveFlags so updateFlags fires; a negative amount subtracts with no floor.
	/// </summary>
	public void AddFlags(int flagsToAdd)
	{
		SaveFlags(flagsToAdd + GetFlags());
	}

	public void SaveFlags(int flagsToSave)
	{
		GetSaveManager().SaveData("Flags",flagsToSave);
		
		if (updateFlags != null) 
		{
			updateFlags();
		}
	}
	public int GetFlags()
	{
		return GetSaveManager().GetSaveData("Flags");
	}

	/// <summary>
	/// Same pattern as AddFlags, but raising updateGCash.
	/// </summary>
	public void AddGCash(int cashToAdd)
	{
		SaveGCash(cashToAdd + GetGCash());
	}
	
	public void SaveGCash(int cashToSave)
	{
		GetSaveManager().SaveData("GCash",cashToSave);

		if (updateGCash != null) 
		{
			updateGCash();
		}
	}
	
	public int GetGCash()
	{
		return GetSaveManager().GetSaveData("GCash");
	}

	/// <summary>
	/// The static instance is set first so later calls can use it. A fresh save gets street 1,
	/// music and sound on, and a first cheerleader target of 50 counted seconds. Then the frame
	/// rate is capped at 40, analytics starts, offline gold is checked and the one-second
	/// cheerleader loop begins.
	/// </summary>
	void Awake()
	{
		gameManager = this; 

		if(GetNumberOfStreets() == 0)
		{
			IncreaseNumberOfStreets();
			PlayerPrefs.SetInt("music",1);
			PlayerPrefs.SetInt("sound",1);
			SetCheerleaderTargetTime(50);
		}

		if(GetSaveManager().GetSaveData("CustomID") == 0)
		{
			// Random.Range with int bounds excludes int.MaxValue and may return 0, which would
			// leave this check true again on the next launch.
			GetSaveManager().SaveData("CustomID",Random.Range(0,int.MaxValue));
		}

		
		Application.targetFrameRate = 40;
		Prime31.FlurryAnalytics.startSession ("YOUR_FLURRY_API_KEY",false);

		StartOfflineGold();

		StartCoroutine(CheckForCheerleaderIEnumerator());
	}

	public bool IsInMTXMode()
	{
		return mtxMode;		
	}

	public void EnterMTXMode()
	{
		mtxMode = true;
	}
	
	public void ExitMTXMode()
	{
		mtxMode = false;
	}

	public bool IsInEntitySelectMode()
	{
		return entitySelect;		
	}
	
	public void EnterEntitySelectMode()
	{
		entitySelect = true;
	}
	
	public void ExitEntitySelectMode()
	{
		entitySelect = false;
	}
	
	public bool IsInOfflineGoldMode()
	{
		return offlineGold;		
	}
	
	public void EnterOfflineGoldMode()
	{
		offlineGold = true;
	}
	
	public void ExitOfflineGoldMode()
	{
		offlineGold = false;
	}
	
	/// <summary>
	/// Countdown mode covers the 15-second window; ShowCheerleaderPanel swaps it for cheerleader
	/// mode, and ReturnFromCheerleader clears both.
	/// </summary>
	public bool IsInCheerleaderCountdownMode()
	{	
		return cheerLeaderCountDownMode;
	}

	public bool IsInCheerleaderMode()
	{	
		return cheerLeaderMode;
	}

	public bool IsInRateMode()
	{	
		return rateMode;
	}

	public void ExitRateMode()
	{
		rateMode = false;
	}

	public bool IsInPrizeMode()
	{	
		return prizeMode;
	}
	
	public void ExitPrizeMode()
	{
		prizeMode = false;
	}
	
	public void EnterPrizeMode()
	{
		prizeMode = true;
	}

	public bool IsInConfirmMode()
	{	
		return confirmMode;
	}

	public void ExitConfirmMode()
	{
		confirmMode = false;
	}

	public void EnterConfirmMode()
	{
		confirmMode = true;
	}

	/// <summary>
	/// Premium cash, flags and the temporary score are taken from the street values before the
	/// managers reset and before CalculateStreetValue runs at the end. Tutorial step 27 or 30 jumps
	/// to 31.
	/// </summary>
	public void ResetStreet()
	{
		AddGCash(GetLevelManager().GetStreetCashValue());
		AddFlags(GetLevelManager().GetStreetFlagValue());

		SaveTemporaryScore();

		GetBuildingManager().ResetManager();
		GetPersonManager().ResetManager();
		GetVehicleManager().ResetManager();
		GetBuildingManager().UpdateAllBuildings();

		IncreaseNumberOfStreets();

		GetLevelManager().SetDollars(0);
		GetLevelManager().SaveDollars();
		
		if(GetTutorialManager().GetTutorialStep() == 27 || GetTutorialManager().GetTutorialStep() == 30)
		{
			GetTutorialManager().SetTutorialStep(31);
			GetTutorialManager().UpdateTutorial();
		}

		GetFlurryManager().LogNewStreet(GetNumberOfStreets());

		GetUIManager().townHallUI.ClosePanels();	
		
		GetLevelManager().CalculateStreetValue();
	}

	private void StartCheerleaderProcess()
	{
		GetFlurryManager().LogPressedCheerleader();
		cheerLeaderCountDownMode = true;
		cheerLeaderCount = 15;
		GetUIManager().GetCoreUI().UpdatePanel();
		StartCoroutine(CheerleaderCountdown());
	}
	
	/// <summary>
	/// Each tick waits a second, refreshes sysString and counts down. It continues only while
	/// countdown mode is on and the panel isn't open. At 0, ReturnFromCheerleader sets the next
	/// offer 200 seconds ahead; if ShowCheerleaderPanel ran meanwhile, the chain just stops.
	/// </summary>
	private IEnumerator CheerleaderCountdown()
	{
		yield return new WaitForSeconds(1);
		GetSaveManager().SaveDataString("sysString",System.DateTime.Now.ToBinary().ToString());
		cheerLeaderCount--;
		if(IsInCheerleaderMode() == false && IsInCheerleaderCountdownMode())
		{
			if(cheerLeaderCount > 0)
				StartCoroutine(CheerleaderCountdown());
			else
				ReturnFromCheerleader();
		}
		GetUIManager().GetCoreUI().UpdatePanel();
	}

	private float GetCheerleaderCurrentTime()
	{		
		return GetSaveManager().GetSaveDataFloat("CurrentTime");
	}

	private float GetCheerleaderTargetTime()
	{
		return GetSaveManager().GetSaveDataFloat("TargetTime");
	}

	private void SetCheerleaderCurrentTime(float amount)
	{
		GetSaveManager().SaveDataFloat("CurrentTime",amount);
	}

	private void SetCheerleaderTargetTime(float amount)
	{
		GetSaveManager().SaveDataFloat("TargetTime",amount);
	}

	/// <summary>
	/// Started once from Awake; it starts a fresh copy of itself every second.
	/// </summary>
	private IEnumerator CheckForCheerleaderIEnumerator()
	{
		yield return new WaitForSeconds(1);
		CheckForCheerleader();
		StartCoroutine(CheckForCheerleaderIEnumerator());
	}

	private void IncreaseStepToShowRatePanel()
	{
		GetSaveManager().SaveData("RateStep",GetSaveManager().GetSaveData("RateStep")+1);
	}

	/// <summary>
	/// Counted time is saved and only grows while the tutorial allows the mode. If the panel is
	/// blocked when the target is reached, the target moves to 2 seconds ahead. If the ad isn't
	/// ready, nothing changes and the next tick retries.
	/// </summary>
	private void CheckForCheerleader()
	{
		if(GetTutorialManager().CanDoCheeleaderMode())
			SetCheerleaderCurrentTime(GetCheerleaderCurrentTime() + 1);
		
		if(GetCheerleaderCurrentTime() < GetCheerleaderTargetTime())
			return;
		
		if(CanShowCheerleaderPanel() == false)
		{
			SetCheerleaderTargetTime(GetCheerleaderCurrentTime() + 2);
			return;
		}
		
		
		if(Advertisement.IsReady("rewardedVideoZone"))
		{
			StartCheerleaderProcess();
		}
	}
	
	public string GetCheerleaderCountdownText()
	{
		return cheerLeaderCount + " sec";
	}

	/// <summary>
	/// False while any other flow is active or while the tutorial disallows the mode.
	/// </summary>
	private bool CanShowCheerleaderPanel()
	{
		if(IsInEntitySelectMode())
			return false;
		
		if(IsInOfflineGoldMode())
			return false;
		
		if(IsInEntitySelectMode())
			return false;
		
		if(GetBuildingManager().IsTownHallSlot())
			return false;
		
		if(IsInCheerleaderMode())
			return false;
		
		if(IsInCheerleaderCountdownMode())
			return false;

		if(IsInRateMode())
			return false;

		if(GetLevelManager().IsInDoubleMode())
			return false;

		if(IsInPrizeMode())
			return false;

		if(GetTutorialManager().CanDoCheeleaderMode() == false)
			return false;
		
		return true;
	}

	/// <summary>
	/// Called only after a finished ad: the next offer is set 200 counted seconds ahead, and the
	/// bonus is paid and saved.
	/// </summary>
	private void CheerleaderReward()
	{
		SetCheerleaderTargetTime(GetCheerleaderCurrentTime() + 200);
		GetLevelManager().AddDollars(GetCheerleaderBonus());
		GetLevelManager().SaveDollars();
	}

	public void ShowCheerleaderAd()
	{
		if(Advertisement.IsReady("rewardedVideoZone"))
		{
			GetFlurryManager().LogStartedWatchingAdvert();
			PlayUnityVideoAd();
		} 
	}

	private void PlayUnityVideoAd()
	{
		ShowAd("rewardedVideoZone", true);
	}

	/// <summary>
	/// An empty zone becomes null, the SDK's default placement, which the warning shows as
	/// "default". Returns false without showing anything when the zone is not ready.
	/// </summary>
	public  bool ShowAd(string zone = null, bool pauseGameDuringAd = true)
	{
		if (string.IsNullOrEmpty(zone))
		{
			zone = null;
		}
		
		if (!Advertisement.IsReady(zone))
		{
			Debug.LogWarning(string.Format("Unable to show ad. The ad placement zone ({0}) is not ready.", zone == null ? "default" : zone));
			return false;
		}
		
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		
		
		
		Advertisement.Show(zone, options);
		return true;
	}

	/// <summary>
	/// Only Finished pays and shows the follow-up panel; skipped or failed ads are only logged.
	/// </summary>
	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			CheerleaderReward();
			GetUIManager().videoAdUI.ShowSecondaryPanel();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
			
		}
		
	}

	public void ReturnFromCheerleader()
	{
		cheerLeaderCountDownMode = false;
		cheerLeaderMode = false;

		SetCheerleaderTargetTime(GetCheerleaderCurrentTime() + 200);
		GetUIManager().GetCoreUI().UpdatePanel();
	}

	public void ShowCheerleaderPanel()
	{
		cheerLeaderMode = true;
		cheerLeaderCountDownMode = false;
	}

	/// <summary>
	/// Example: highest tap value 5 and 2 per second give 5*240 + 2*800 = 2800. InApp dollar packs
	/// pay multiples of this.
	/// </summary>
	public double GetCheerleaderBonus()
	{
		double tappingPower = GetBuildingManager().GetHighestTapValue()*120*2;
		double passivePower = GetBuildingManager().GetTotalSecondValue()*400*2;
		return passivePower + tappingPower;
	}

	public void OpenMoreGoldNow()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.DravaTro.MoreGoldNow");
		GetFlurryManager().LogClickedToMoreGoldNow();
	}

	public void RateGame()
	{
		GetFlurryManager().LogClickedToRate();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.dravatro.clickertown");	
		GetSaveManager().SaveData("VersionNumberRate",versionNumber);
	}

	/// <summary>
	/// Each call adds a step. At 15 or more steps with a saved version different from
	/// versionNumber, the counter resets and the panel opens. A matching version keeps the counter
	/// growing with no panel.
	/// </summary>
	public void TryToPushARating()
	{
		IncreaseStepToShowRatePanel();

		if(ShouldShowRatePanel())
		{
			rateMode = true;
			GetFlurryManager().LogShowRatingPanel();
			GetSaveManager().SaveData("RateStep",0);
			GetUIManager().coreUI.UpdatePanel();
			GetUIManager().rateUI.ShowPanel();	
		}
	}

	private bool ShouldShowRatePanel()
	{
		if(GetSaveManager().GetSaveData("RateStep")>=15)
		{
			if(GetSaveManager().GetSaveData("VersionNumberRate") == versionNumber)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each read also reports the total to gameCenter as a truncated long; after the fixed
	/// subtraction, the total can be negative.
	/// </summary>
	public float GetTotalScore()
	{
		float score = GetStoredScore() + GetDerivedScore() + GetTemporaryScore() ;
		score -=  23400;
		gameCenter.ReportScore((long)score);
		return score;
	}

	public float GetStoredScore()
	{
		return GetSaveManager().GetSaveDataFloat("Score");
	}

	/// <summary>
	/// Each x *= x*100 yields 100x², so 3 buildings add 900 and 2 mayors add 10000 (2500 per
	/// square); stat boosts are summed and scaled by 100. The squares use int arithmetic, which is
	/// unchecked by default.
	/// </summary>
	public float GetDerivedScore()
	{
		int buildings = GetBuildingManager().GetUnlockedEntityCount();
		buildings *= buildings* 100;

		int vehicles = GetVehicleManager().GetUnlockedEntityCount();
		vehicles *= vehicles* 100;

		int persons = GetPersonManager().GetUnlockedEntityCount();
		persons *= persons* 100;

		int mayors = GetMayorManager().GetUnlockedEntityCount();
		mayors *= mayors* 2500;

		int tapLevel = GetLevelManager().GetTapLevel();
		tapLevel *= tapLevel* 100;

		int perSecLevel = GetLevelManager().GetPerSecLevel();
		perSecLevel *= perSecLevel* 100;

		int modifierLevel = GetLevelManager().GetMaxModifierLevel();
		modifierLevel *= modifierLevel* 100;

		int maxVehicleLevel = GetVehicleManager().GetMaxLevel();
		maxVehicleLevel *= maxVehicleLevel* 100;

		int maxPersonLevel = GetPersonManager().GetMaxLevel();
		maxPersonLevel *= maxPersonLevel* 100;

		int maxBuildingLevel = GetBuildingManager().GetMaxLevel();
		maxBuildingLevel *= maxBuildingLevel* 100;

		float statBoosts = (GetLevelManager().GetServicesStat().GetPermanentStatBoost() +GetLevelManager().GetBusinessStat().GetPermanentStatBoost()+GetLevelManager().GetRestaurantStat().GetPermanentStatBoost()+GetLevelManager().GetResidentStat().GetPermanentStatBoost())*100;

		return buildings + vehicles + persons + mayors + statBoosts + maxBuildingLevel + maxPersonLevel + maxVehicleLevel + modifierLevel  + perSecLevel +  tapLevel;
	}

	/// <summary>
	/// Example: street cash 500 and 2 flags give 500 + 2000 = 2500.
	/// </summary>
	public float GetTemporaryScore()
	{
		float currentstreetvalue = GetLevelManager().GetStreetCashValue()*1;
		float cashFromFlags = GetLevelManager().GetStreetFlagValue()*1000;
		return currentstreetvalue + cashFromFlags;
	}

	/// <summary>
	/// ResetStreet calls this before the street is cleared.
	/// </summary>
	public void SaveTemporaryScore()
	{
		GetSaveManager().SaveDataFloat("Score",GetStoredScore() + GetTemporaryScore());
	}

	public void OpenFacebook()
	{
		Application.OpenURL("https://www.facebook.com/dravatro");
	}
}
