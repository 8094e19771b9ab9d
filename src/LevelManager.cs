/*
 * Tracks the player's dollars in the current street, a decaying multiplier meter, three upgrades
 * bought with GCash, and the street's cash-out value, and persists them through the save manager.
 * Start loads the saved dollars and seeds the meter on the first run. It then launches four
 * coroutines that restart themselves: meter decay every 0.2 s, a dollars-per-second readout every
 * 1 s, tap-burst detection every 2 s, and saving dollars and meter state every 1 s. All three
 * upgrade purchases follow one pattern: do nothing when maxed, spend GCash and raise a saved level
 * when affordable, or call OpenMTXUI(0) when short. The bonus getters sum the building, person and
 * vehicle managers, and some also add the active mayor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;

public class LevelManager : GameClass
{
    //DIFFICULTY MODIFIERS
    public GameModifier[] gameModifiers;
    /// <summary>
    /// Index of the active entry in gameModifiers. It pairs with modifierValue, a 0 to 100 meter
    /// within that level that rolls over into the next or previous level.
    /// </summary>
    private int modifierLevel;
    private float modifierValue;

    //PRIZE STATS
    public StatEntity businessStat;
    public StatEntity residentStat;
    public StatEntity servicesStat;
    public StatEntity restaurantStat;

    //PRIZE ICONS
    public RenderTexture businessIcon;
    public RenderTexture residentIcon;
    public RenderTexture servicesIcon;
    public RenderTexture restaurantIcon;

    //MODIFIER COSTS
    public int[] maxModifierCost;
    /// <summary>
    /// Price tables indexed by the current saved level of each upgrade, so each needs an entry for
    /// every level below its cap of 20.
    /// </summary>
    public int[] tapModifierCost;
    public int[] perSecModifierCost;

    /// <summary>
    /// Dollars earned since the last one-second readout. AddDollars accumulates it, and
    /// CheckDollarsPerSecond reports it and then zeroes it.
    /// </summary>
    private double dollarsThisSecond;
    /// <summary>
    /// Persisted by SaveDollars rather than on every AddDollars, so up to a second of earnings
    /// lives only in memory.
    /// </summary>
    private double dollars;

    /// <summary>
    /// Taps counted in the current two-second window of CheckTapsPerSecond.
    /// </summary>
    private int tapsThisWindow;
    /// <summary>
    /// Windows left before another tap burst can start double mode.
    /// </summary>
    private int tapCoolDown;

    /// <summary>
    /// Windows of double mode remaining; IsInDoubleMode is true while this is above zero.
    /// </summary>
    private int tapReward;

    public delegate void UpdateDollars();
    public event UpdateDollars updateDollars;

    public delegate void UpdateStreetValue();
    public event UpdateStreetValue updateStreetValue;

    /// <summary>
    /// Both results are discarded here. Listeners re-read them through GetStreetCashValue and
    /// GetStreetFlagValue, which recompute them.
    /// </summary>
    public void CalculateStreetValue()
    {
        CalculateStreetCashValue();
        CalculateStreetFlagValue();

        if (updateStreetValue != null)
        {
            updateStreetValue();
        }
    }

    /// <summary>
    /// Indexed by the purchased level, so level 0 reads maxModifierCost[0].
    /// </summary>
    public int GetMaxModifierCost()
    {
        return maxModifierCost[GetMaxModifierLevel()];
    }

    public string GetMaxModifier()
    {
        // Shows the multiplier at the ceiling index; at purchased level 0 that is entry 10.
        return "x" + gameModifiers[GetMaxModifierLevelOffset()].GetCurrentMultiplier();
    }

    /// <summary>
    /// True once no entry exists past the current ceiling. With 15 modifiers this happens at level
    /// 4, since 4 + 10 + 1 = 15.
    /// </summary>
    public bool IsMaxModifierMaxed()
    {
        if(GetMaxModifierLevelOffset() + 1 >= gameModifiers.Length)
        {
            return true;
        }
        return false;
    }

    public string GetNextMaxModifier()
    {
        if(IsMaxModifierMaxed())
        {
            return "Max";
        }
        return "x" + gameModifiers[GetMaxModifierLevelOffset() + 1].GetCurrentMultiplier();
    }

    /// <summary>
    /// The purchased level plus 10 is the highest gameModifiers index the meter may reach: level 0
    /// caps at index 10, and level 2 at index 12.
    /// </summary>
    public int GetMaxModifierLevelOffset()
    {
        return GetMaxModifierLevel() + 10;
    }

    public int GetMaxModifierLevel()
    {
        return GetSaveManager().GetSaveData("MaxModifierLevel");
    }

    /// <summary>
    /// Spends GCash by adding the negative cost, then saves the raised level. When maxed the call
    /// does nothing, and when GCash is short it calls OpenMTXUI(0) instead.
    /// </summary>
    public void IncreaseMaxModifierLevel()
    {
        if (IsMaxModifierMaxed())
        {
        }
        else if (GetGameManager().GetGCash() >= GetMaxModifierCost())
        {
            GetGameManager().AddGCash(GetMaxModifierCost() * -1);
            GetSaveManager().SaveData("MaxModifierLevel", GetMaxModifierLevel() + 1);
        }
        else
        {
            GetUIManager().OpenMTXUI(0);
        }
    }

    public int GetTapCost()
    {
        return tapModifierCost[GetTapLevel()];
    }

    /// <summary>
    /// Level 20 is the cap, which gives a 200% tap modifier.
    /// </summary>
    public bool IsTapMaxed()
    {
        if(GetTapLevel() >= 20)
        {
            return true;
        }
        return false;
    }

    public string GetNextTap()
    {
        if (IsTapMaxed())
        {
            return "Max";
        }
        // Previews the percentage at the next level; for example, level 3 shows "40%".
        return ((GetTapLevel() + 1) * 10).ToString("N0") + "%";
    }

    /// <summary>
    /// Ten percent per level, as a whole-number percentage.
    /// </summary>
    public int GetTapModifier()
    {
        return GetTapLevel() * 10;
    }

    public int GetTapLevel()
    {
        return GetSaveManager().GetSaveData("TapLevel");
    }

    public void IncreaseTapLevel()
    {
        if(IsTapMaxed())
        {
        }
        else if(GetGameManager().GetGCash() >= GetTapCost())
        {
            GetGameManager().AddGCash(GetTapCost() * -1);
            GetSaveManager().SaveData("TapLevel", GetTapLevel() + 1);
            // Buildings recompute their output so the new tap level takes effect at once.
            GetBuildingManager().UpdateAllBuildings();
        }
        else
        {
            GetUIManager().OpenMTXUI(0);
        }
    }

    /// <summary>
    /// Indexes perSecModifierCost, the per-second upgrade's own price table, by the per-second level.
    /// </summary>
    public int GetPerSecCost()
    {
        return perSecModifierCost[GetPerSecLevel()];
    }

    public bool IsPerSecMaxed()
    {
        if (GetPerSecLevel() >= 20)
        {
            return true;
        }
        return false;
    }

    public string GetNextPerSec()
    {
        if (IsPerSecMaxed())
        {
            return "Max";
        }
        return ((GetPerSecLevel() + 1) * 10).ToString("N0") + "%";
    }

    public int GetPerSecModifier()
    {
        return GetPerSecLevel() * 10;
    }

    public int GetPerSecLevel()
    {
        return GetSaveManager().GetSaveData("PerSecLevel");
    }

    public void IncreasePerSecLevel()
    {
        if (IsPerSecMaxed())
        {
        }
        else if (GetGameManager().GetGCash() >= GetPerSecCost())
        {
            GetGameManager().AddGCash(GetPerSecCost() * -1);
            GetSaveManager().SaveData("PerSecLevel", GetPerSecLevel() + 1);
            // Buildings recompute their output with the new per-second level.
            GetBuildingManager().UpdateAllBuildings();
        }
        else
        {
            GetUIManager().OpenMTXUI(0);
        }
    }

    //STREET STATS
    public int GetStreetCashValue()
    {
        return CalculateStreetCashValue();
    }

    public int GetStreetFlagValue()
    {
        return CalculateStreetFlagValue();
    }

    /// <summary>
    /// Divides total building levels by 15, then adds n + n²/7 for people, n + n²/6 for vehicles
    /// and n + n²/5 for buildings. The sum is scaled by 1 + b³/30000 for b buildings, bonus cash is
    /// added, and the result is multiplied by the percentage bonus, doubled if active, and reduced
    /// by 2. Example: 10 buildings with 30 levels, 4 people, 3 vehicles and no bonuses give 2 +
    /// 6.29 + 4.5 + 30 = 42.79, times 1.033 = 44.21, minus 2 = 42.21, returned as 42.
    /// </summary>
    public int CalculateStreetCashValue()
    {
        double total = 0;

        double value = GetBuildingManager().GetTotalPlacedCount();

        total = GetBuildingManager().TotalLevels();
        total /= 15;

        double valuePerson = GetPersonManager().GetTotalPlacedCount();
        double valueVehicle = GetVehicleManager().GetTotalPlacedCount();

        total += valuePerson + (valuePerson * valuePerson) / 7;
        total += valueVehicle + (valueVehicle * valueVehicle) / 6;

        total += value + ((value * value) / 5);

        // The cubic term grows fast: 30 buildings multiply everything so far by 1.9.
        total = (1 + ((value * value * value) / 30000)) * total;
        total += GetTotalAddCash();
        // The bonus is a percentage, and float division keeps fractions, so a bonus of 25
        // multiplies by 1.25.
        total *= 1 +  (GetTotalBonusSteetValue() / 100);

        if (GetGameManager().IsStreetValueDoubled())
        {
            total *= 2;
        }

        // An empty street with no bonus cash therefore returns -2.
        total -= 2;

        return (int)total;
    }

    /// <summary>
    /// Gives no flags below 26 buildings. From 26 on it gives one flag plus one per further 5
    /// buildings, so 26 to 30 buildings give 1 and 31 give 2.
    /// </summary>
    public int CalculateStreetFlagValue()
    {
        int flagValue = 0;

        if(GetBuildingManager().GetTotalPlacedCount() < 26)
        {
            flagValue = 0;
        }
        else
        {
            int value = GetBuildingManager().GetTotalPlacedCount() - 26;

            flagValue = (value / 5) + 1;
        }

        flagValue += GetTotalBonusFlags();
        // The multiplier is cast to int, so bonuses under 100 leave flags unchanged and bonuses of
        // 100 to 199 double them.
        flagValue *= (int)(1 + (GetTotalBonusSteetValue() / 100));

        if(GetGameManager().IsStreetValueDoubled())
        {
            flagValue *= 2;
        }

        // Reports tutorial sub-step 42 whenever at least one flag is earned. This runs on every
        // recalculation, including reads through GetStreetFlagValue.
        if (flagValue >= 1)
        {
            GetTutorialManager().CheckTutorialSubStep(42);
        }

        return flagValue;
    }

    public StatEntity GetBusinessStat()
    {
        return businessStat;
    }

    public StatEntity GetResidentStat()
    {
        return residentStat;
    }

    public StatEntity GetServicesStat()
    {
        return servicesStat;
    }

    public StatEntity GetRestaurantStat()
    {
        return restaurantStat;
    }

    public RenderTexture GetStatIcon(EntityClass classToCheck)
    {
        // Stays null for any class the switch does not list.
        RenderTexture statIcon = null;

        switch (classToCheck)
        {
            case EntityClass.Business:
                statIcon = businessIcon;
                break;
            case EntityClass.Resident:
                statIcon = residentIcon;
                break;
            case EntityClass.Restaurant:
                statIcon = restaurantIcon;
                break;
            case EntityClass.Services:
                statIcon = servicesIcon;
                break;
        }

        return statIcon;
    }

    public void SetDollars(double dollarsToSet)
    {
        // Unlike AddDollars, this persists immediately.
        dollars = dollarsToSet;

        SaveDollars();

        if (updateDollars != null)
        {
            updateDollars();
        }
    }

    public void AddDollars(double dollarsToAdd)
    {
        dollars = dollarsToAdd + GetDollars();
        // Both totals grow by the same amount, so a negative amount also lowers the per-second
        // readout.
        dollarsThisSecond += dollarsToAdd;

        if (updateDollars != null)
        {
            updateDollars();
        }
    }

    public void SaveDollars()
    {
        GetSaveManager().SaveDataDouble("Dollars", GetDollars());
    }

    public double GetDollars()
    {
        return dollars;
    }

    public void UpdateGameModifier()
    {
        // Pushes the meter up by the current modifier's positive amount, which depends on the
        // present meter value.
        this.UpdateGameModifierValue(GetCurrentGameModifier().GetPositiveAmount(modifierValue));   
    }

    /// <summary>
    /// Ignored in tutorial mode. Crossing 100 moves to the next level at value 1 when
    /// GetNextGameModifier allows it, otherwise the meter pins at 100. Dropping below 0 falls back
    /// a level at 99, or pins at 0 on level 0. Example: 98 plus 5 is 103, so the level rises and
    /// the meter restarts at 1. Only one level changes per call, however large the value is.
    /// </summary>
    public void UpdateGameModifierValue(float value)
    {
        if(GetTutorialManager().IsInTutorialMode())
        {
            return;
        }

        modifierValue += value;

        if (modifierValue > 100)
        {
            if (GetNextGameModifier() != null)
            {
                modifierLevel++;
                modifierValue = 1;

                GetUIManager().coreUI.UpdatePanel();
            }
            else
            {
                modifierValue = 100;
            }
        }
        
        // The over-100 branch always leaves 1 or 100, so this check cannot undo it in the same
        // call.
        if(modifierValue < 0)
        {
            if(modifierLevel > 0)
            {
                modifierLevel--;
                modifierValue = 99;

                GetUIManager().coreUI.UpdatePanel();
            }
            else
            {
                modifierValue = 0;
            }
        }

        GetUIManager().coreUI.UpdateMultiplierProgressBar(modifierValue);
    }

    public void SetModifierValue(float newModifierValue)
    {
        modifierValue = newModifierValue;
    }

    public float GetModifierValue()
    {
        return modifierValue;
    }

    public void SetModifierLevel(int newModifierLevel)
    {
        modifierLevel = newModifierLevel;
    }

    public int GetModifierLevel()
    {
        return modifierLevel;
    }

    public GameModifier GetCurrentGameModifier()
    {
        // Clamps to the last entry when the level exceeds the array.
        if (modifierLevel >= gameModifiers.Length)
        {
            return gameModifiers[gameModifiers.Length - 1];
        }
        return gameModifiers[modifierLevel];
    }

    public GameModifier GetNextGameModifier()
    {
        // Levels above the purchased ceiling are unreachable, even when more entries exist in the
        // array.
        if((modifierLevel + 1) > GetMaxModifierLevelOffset())
        {
            return null;
        }

        // Also stops at the end of the array when the purchased ceiling is higher than the table.
        if ((modifierLevel + 1) >= gameModifiers.Length)
        {
            return null;
        }
        return gameModifiers[modifierLevel + 1];
    }

    /// <summary>
    /// Starting meter state for a new save, applied once by Start.
    /// </summary>
    public void SetUpInitialModifier()
    {
        modifierLevel = 6;
        modifierValue = 30;
    }

	// Use this for initialization
	void Start ()
    {
        // SetDollars re-saves the loaded amount and notifies listeners.
        SetDollars(GetSaveManager().GetSaveDataDouble("Dollars"));

        // The saved flag makes the starting modifier apply only on the first run.
        if(GetSaveManager().GetSaveData("LevelManagerInitialized") == 0)
        {
            SetUpInitialModifier();
            GetSaveManager().SaveData("LevelManagerInitialized", 1);
        }

        GetUIManager().coreUI.UpdatePanel();

        CalculateStreetValue();

        // Each coroutine waits, does its work and then starts a fresh copy of itself, so each
        // repeats indefinitely at its own interval.
        StartCoroutine(ReduceGameModifierIEnumerator());
        StartCoroutine(CheckDollarsPerSecond());
        StartCoroutine(CheckTapsPerSecond());

        GetUIManager().coreUI.UpdateDollarsPerSec(dollarsThisSecond);

        GetBuildingManager().UpdateAllBuildings();

        StartCoroutine(SaveDollarsIEnumerator());
    }

    public void SetModifierLevel()
    {
        // Loads the meter level and value written by SaveModififerLevel; this overload takes no
        // argument, unlike SetModifierLevel(int).
        modifierLevel = GetSaveManager().GetSaveData("ModifierLevel");
        modifierValue = GetSaveManager().GetSaveDataFloat("ModifierValue");
    }

    public void SaveModififerLevel()
    {
        GetSaveManager().SaveData("ModifierLevel", modifierLevel);
        GetSaveManager().SaveDataFloat("ModifierValue", modifierValue);
    }

    IEnumerator SaveDollarsIEnumerator()
    {
        yield return new WaitForSeconds(1);

        SaveDollars();
        SaveModififerLevel();

        StartCoroutine(SaveDollarsIEnumerator());
    }

    public bool IsInDoubleMode()
    {
        if(tapReward > 0)
        {
            return true;
        }
        return false;
    }

    public void RegisterATap()
    {
        tapsThisWindow++;
    }

    public void TurnDoubleModeOff()
    {
        tapReward = 0;
    }

    /// <summary>
    /// Every two seconds, 12 or more taps with no cooldown start double mode with a reward of 5 and
    /// a cooldown of 15, and any window under 12 taps ends it. Both counters then tick down in the
    /// same pass. A burst therefore leaves reward 4 and cooldown 14, double mode survives three
    /// more busy windows, and a new burst can start 15 windows later.
    /// </summary>
    IEnumerator CheckTapsPerSecond()
    {
        yield return new WaitForSeconds(2);

        if (!GetGameManager().IsInCheerleaderCountdownMode())
        {
            if (GetTutorialManager().CanDoDoubleMode())
            {
                if (tapCoolDown == 0 && tapsThisWindow >= 12)
                {
                    tapReward = 5;
                    tapCoolDown = 15;
                }

                if (tapsThisWindow < 12)
                {
                    tapReward = 0;
                }

                if (tapCoolDown > 0)
                {
                    tapCoolDown--;
                }

                if (tapReward > 0)
                {
                    tapReward--;
                }

                // Taps are reset only on this path, so while the cheerleader countdown or the
                // tutorial blocks the check, they keep accumulating into the next window.
                tapsThisWindow = 0;
            }

            GetUIManager().GetCoreUI().UpdatePanel();
        }

        StartCoroutine(CheckTapsPerSecond());
    }

    IEnumerator CheckDollarsPerSecond()
    {
        yield return new WaitForSeconds(1);

        GetUIManager().coreUI.UpdateDollarsPerSec(dollarsThisSecond);
        dollarsThisSecond = 0;

        StartCoroutine(CheckDollarsPerSecond());
    }

    IEnumerator ReduceGameModifierIEnumerator()
    {
        // Drains the meter five times a second by the current modifier's negative amount.
        yield return new WaitForSeconds(0.2f);

        UpdateModifierValueNegative();

        StartCoroutine(ReduceGameModifierIEnumerator());
    }

    public void UpdateModifierValueNegative()
    {
        this.UpdateGameModifierValue(GetCurrentGameModifier().GetNegativeAmount(modifierValue));
    }

    public float GetNegativeValue()
    {
        // Previews the amount the next decay tick applies without changing the meter.
        return GetCurrentGameModifier().GetNegativeAmount(modifierValue);
    }

    public float GetTotalHappiness()
    {
        // Starts from a base of 5, and the sum is clamped to 0 to 100 below.
        float happiness = 5f;

        happiness += GetBuildingManager().GetHappiness();
        happiness += GetPersonManager().GetHappiness();
        happiness += GetVehicleManager().GetHappiness();

        if(GetMayorManager().GetActiveMayor() != null)
        {
            happiness += GetMayorManager().GetActiveMayor().GetBonusHappiness();
        }

        if (happiness > 100)
        {
            happiness = 100;
        }
        else if (happiness < 0)
        {
            happiness = 0;
        }

        return happiness;
    }

    public int GetTotalIncreaseMax(EntityType typeToCheck)
    {
        // This and the following aggregators sum the same query across the building, person and
        // vehicle managers. The street value, stat and building-specific totals also add the
        // active mayor when one is set.
        int max = 0;

        max += GetBuildingManager().GetIncreaseMax(typeToCheck);
        max += GetPersonManager().GetIncreaseMax(typeToCheck);
        max += GetVehicleManager().GetIncreaseMax(typeToCheck);

        return max;
    }

    public float GetTotalBonusPerSecValue()
    {
        float total = 0f;

        total += GetBuildingManager().GetBonusPerSecValue();
        total += GetPersonManager().GetBonusPerSecValue();
        total += GetVehicleManager().GetBonusPerSecValue();

        return total;
    }

    public float GetTotalBonusTapValue()
    {
        float total = 0f;

        total += GetBuildingManager().GetBonusTapValue();
        total += GetPersonManager().GetBonusTapValue();
        total += GetVehicleManager().GetBonusTapValue();

        return total;
    }

    public int GetTotalBonusFlags()
    {
        int total = 0;

        total += GetBuildingManager().GetBonusFlags();
        total += GetPersonManager().GetBonusFlags();
        total += GetVehicleManager().GetBonusFlags();

        return total;
    }

    public float GetTotalIncreaseChance(EntityClass classToCheck)
    {
        float total = 0f;

        total += GetBuildingManager().GetIncreaseChance(classToCheck);
        total += GetPersonManager().GetIncreaseChance(classToCheck);
        total += GetVehicleManager().GetIncreaseChance(classToCheck);

        return total;
    }

    public float GetTotalReduceCostByClass(EntityClass classToCheck)
    {
        float total = 0f;

        total += GetBuildingManager().GetReduceCostByClass(classToCheck);
        total += GetPersonManager().GetReduceCostByClass(classToCheck);
        total += GetVehicleManager().GetReduceCostByClass(classToCheck);

        return total;
    }
    public float GetTotalReduceCostByType(EntityType typeToCheck)
    {
        float total = 0f;

        total += GetBuildingManager().GetReduceCostByType(typeToCheck);
        total += GetPersonManager().GetReduceCostByType(typeToCheck);
        total += GetVehicleManager().GetReduceCostByType(typeToCheck);

        return total;
    }

    public int GetTotalAddCash()
    {
        int total = 0;

        total += GetBuildingManager().GetBonusCash();
        total += GetPersonManager().GetBonusCash();
        total += GetVehicleManager().GetBonusCash();

        return total;
    }

    public float GetTotalBonusSteetValue()
    {
        // The result is a percentage that both street calculations apply as 1 + total / 100.
        float total = 0;

        total += GetBuildingManager().GetBonusStreetValue();
        total += GetPersonManager().GetBonusStreetValue();
        total += GetVehicleManager().GetBonusStreetValue();

        if(GetMayorManager().GetActiveMayor() != null)
        {
            total += GetMayorManager().GetActiveMayor().GetBonusStreetValue();   
        }

        return total;
    }

    public float GetTotalStatBonus(EntityClass statBonus)
    {
        // The permanent part comes from the class's StatEntity; the temporary part comes from
        // placed entities and the mayor.
        return GetPermanentStatBonus(statBonus) + GetTemporaryStatBonus(statBonus);
    }

    public float GetPermanentStatBonus(EntityClass statBonus)
    {
        // Classes outside the four listed give 0.
        float total = 0f;

        switch(statBonus)
        {
            case EntityClass.Business:
                total = GetBusinessStat().GetPermanentStatBoost();
                break;
            case EntityClass.Resident:
                total = GetResidentStat().GetPermanentStatBoost();
                break;
            case EntityClass.Restaurant:
                total = GetRestaurantStat().GetPermanentStatBoost();
                break;
            case EntityClass.Services:
                total = GetServicesStat().GetPermanentStatBoost();
                break;
        }

        return total;
    }

    public float GetTemporaryStatBonus(EntityClass statBonus)
    {
        float total = 0f;

        total += GetBuildingManager().GetStatBonus(statBonus);
        total += GetPersonManager().GetStatBonus(statBonus);
        total += GetVehicleManager().GetStatBonus(statBonus);

        if (GetMayorManager().GetActiveMayor() != null)
        {
            total += GetMayorManager().GetActiveMayor().GetBonusStatBonus(statBonus);
        }

        return total;
    }

    public float GetBuildingSpecificBonus(EntityID buildingSpecific)
    {
        float total = 0f;

        total += GetBuildingManager().GetBuildingSpecificBonus(buildingSpecific);
        total += GetPersonManager().GetBuildingSpecificBonus(buildingSpecific);
        total += GetVehicleManager().GetBuildingSpecificBonus(buildingSpecific);

        if (GetMayorManager().GetActiveMayor() != null)
        {
            total += GetMayorManager().GetActiveMayor().GetBuildingSpecficBonus(buildingSpecific);
        }

        return total;
    }
}
