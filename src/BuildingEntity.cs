/*
 * Models a placed building that earns dollars per tap and per second, scaled by its slot number,
 * its saved level and many bonuses. It also prices upgrades, builds its UI text and plays scale
 * animations. UpdateValues caches the current-level and next-level earnings. TapBuilding, the
 * PerSecond loop and the text getters read only those caches, so UpdateValues must run after a
 * level, a bonus or the building order changes. The level is kept only in save data, keyed by
 * entity number. LateUpdate animates the scale from four flags set by taps, per-second ticks and
 * upgrades.
 */
using System.Collections;
using UnityEngine;
using System;

public class BuildingEntity : GameEntity
{
    /// <summary>
    /// When false, taps are ignored and the per-second loop is never started.
    /// </summary>
    public bool    tappable = true;
    /// <summary>
    /// Spacing added on this building's side when BuildingManager places a neighbour or aims the
    /// camera past the last building.
    /// </summary>
    public float   buildingSize;
    /// <summary>
    /// Smallest scale reached by the tap squash before the building grows back to 1.
    /// </summary>
    public float   targetScale = 0.9f;
    /// <summary>
    /// Scale change per second in every animation phase; at 1, a squash from 1 to 0.9 takes about
    /// 0.1 s.
    /// </summary>
    private float  shrinkSpeed = 1;
    /// <summary>
    /// Base tap earning before slot, level and bonus factors; a value of 0 also removes the tap
    /// line from the entity text.
    /// </summary>
    public double  tapAmount;
    public double  perSecAmount;

    public string  bonusText;

    private double slotModifier;

    /// <summary>
    /// Tap squash phases: shrink to targetScale, then grow back to 1.
    /// </summary>
    private bool   shrinking;
    private bool   growing;
    /// <summary>
    /// Upgrade pulse phases: grow to 1.2, then shrink back to 1. LateUpdate gives them priority
    /// over the tap squash.
    /// </summary>
    private bool   upgradeGrowing;
    private bool   upgradeShrinking;

    /// <summary>
    /// Camera offset used by CameraManager when this building is active. It is fixed once in Awake.
    /// </summary>
    private Vector3 buildingCameraOffset;

    /// <summary>
    /// Earnings at the current level, filled only by UpdateValues and 0 before it runs.
    /// </summary>
    private double tapModifier;
    private double perSecModifier;
    /// <summary>
    /// Earnings at the next level, filled by UpdateValues and shown by the text getters while
    /// placed is true.
    /// </summary>
    private double nextTapModifier;
    private double nextPerSecModifier;

    /// <summary>
    /// Selects whether the text getters show cached next-level values or a fresh estimate for the
    /// next free slot.
    /// </summary>
    private bool placed;

    private void Awake()
    {
        // The integer overload of Random.Range excludes its maximum, so the camera height is 8 or
        // 9.
        buildingCameraOffset = new Vector3(0, UnityEngine.Random.Range(0,2) + 8, -35);
        placed = true;
    }

    void Start()
    {
        // Only tappable buildings with a nonzero base per-second amount start the loop; after
        // that, the loop reschedules itself.
        if (tappable && perSecAmount > 0)
        {
            StartCoroutine(PerSecond());
        }
    }


    public Vector3 GetBuildingOffset()
    {
        return buildingCameraOffset;
    }

    public override void OnReset()
    {
        // The stored level 0 reads back as level 1, because GetLevel adds one.
        SetLevel(0);
    }

    public double GetUpgradeCost()
    {
        // The base price grows with the slot number and entityCostModifier, then with the next
        // level. A twentieth of the building's own cost is added on top.
        double baseCost = 20;

        baseCost *= GetModifier(entityNumber, 10);
        baseCost *= (0.5f + (entityCostModifier / 2));

        double value = baseCost * GetModifier(GetLevel() +1, 2.3f);
        
        value += (GetCost(entityNumber) / 20);

        return value;
    }

    public double GetTapModifier(int numberToCheck, int level)
    {
        // The level factor is added to 1 through the second term, so the result is tapAmount ×
        // slot factor × (level factor + 1).
        double mod = GetModifier(level, 1.3f);

        double tapValue = tapAmount * GetModifier(numberToCheck, 10) * mod;

        tapValue += (tapAmount * GetModifier(numberToCheck, 10));

        // The five percentage bonuses compound by multiplying rather than adding; for example, two
        // factors of 1.5 give 2.25, not 2.
        tapValue *= 1 + (GetLevelManager().GetBuildingSpecificBonus(entityID) / 100);
        tapValue *= 1 + (GetLevelManager().GetTotalStatBonus(entityClass) / 100);
        tapValue *= 1 + (GetLevelManager().GetTotalHappiness() / 100);
        tapValue *= 1 + (GetLevelManager().GetTapModifier() / 100);
        tapValue *= 1 + (GetLevelManager().GetTotalBonusTapValue() / 100);

        tapValue /= 100;

        // Up to three separate doublings can stack, to at most 8 times the bonus-adjusted value.
        if (GetTutorialManager().TutorialBoost())
        {
            tapValue *= 2;
        }

        if (ShouldDoubleBonus())
        {
            tapValue *= 2;
        }

        if(GetGameManager().IsDoubleDollarsDoubled())
        {
            tapValue *= 2;
        }

        return tapValue;
    }

    public double GetPerSecModifier(int numberToCheck, int level)
    {
        // Differs from the tap formula in three ways: the level factor uses 1.25, the second term
        // uses a slot factor of 8, and the sum is multiplied by 6.
        double mod = GetModifier(level, 1.25f);

        double perSecValue = perSecAmount * GetModifier(numberToCheck, 10) * mod;

        perSecValue += (perSecAmount * GetModifier(numberToCheck, 8));

        perSecValue *= 6;

        perSecValue *= 1 + (GetLevelManager().GetBuildingSpecificBonus(entityID) / 100);
        perSecValue *= 1 + (GetLevelManager().GetTotalStatBonus(entityClass) / 100);
        perSecValue *= 1 + (GetLevelManager().GetTotalHappiness() / 100);
        perSecValue *= 1 + (GetLevelManager().GetPerSecModifier() / 100);
        perSecValue *= 1 + (GetLevelManager().GetTotalBonusPerSecValue() / 100);

        perSecValue /= 100;

        if(GetTutorialManager().TutorialBoost())
        {
            perSecValue *= 2;
        }

        if (ShouldDoubleBonus())
        {
            perSecValue *= 2;
        }

        if (GetGameManager().IsDoubleDollarsDoubled())
        {
            perSecValue *= 2;
        }

        return perSecValue;
    }

    public double GetTapAmount()
    {
        // Cached value; it stays stale until UpdateValues runs again.
        return tapModifier;
    }

    public double GetPerSecAmount()
    {
        return perSecModifier;
    }

    public void SetLevel(int level)
    {
        // The save stores the level minus one. The key joins "Building", the entity number and
        // "LVL".
        GetSaveManager().SaveData("Building" + GetEntityNumber() + "LVL", level);
    }

    public int GetLevel()
    {
        // A building with nothing saved reads as level 1.
        return GetSaveManager().GetSaveData("Building" + GetEntityNumber() + "LVL") + 1;
    }

    /// <summary>
    /// Does nothing when dollars are short. It does not refresh the cached earnings, which
    /// BuildingManager.UpgradeBuilding does afterwards.
    /// </summary>
    public void UpgradeBuilding()
    {
        if (GetLevelManager().GetDollars() >= GetUpgradeCost())
        {
            GetTutorialManager().CheckTutorialSubStep(2);

            // The cost is read again before the level changes, so the amount charged equals the
            // amount that was checked.
            GetLevelManager().AddDollars(GetUpgradeCost() * -1);
            GetLevelManager().SaveDollars();
            // Writes the level that is read back next time minus one; for example, stored 2 reads
            // as 3, SetLevel(3) stores 3, and the level then reads as 4.
            SetLevel(GetLevel());
            GetLevelManager().CalculateStreetValue();
            upgradeGrowing = true;
            GetUIManager().coreUI.SpawnLevelText("<color=#00ff00ff>+1 lvl</color>");
        }
    }

    public bool ShouldDoubleBonus()
    {
            // entityNumber is 1-based, and the town hall gets 1, so index entityNumber - 2 is the
            // building before this one. The first building has no predecessor to check.
            if (entityNumber > 1)
            {
                if (GetBuildingManager().placedEntities[entityNumber - 2].bonusType.Length > 0)
                {
                for (int i = 0; i < GetBuildingManager().placedEntities[entityNumber - 2].bonusType.Length; i++)
                {
                    if (GetBuildingManager().placedEntities[entityNumber - 2].bonusType[i] == BonusType.DoubleNextBuilding)
                    {
                        return true;
                    }
                }
            }

            }

            // Index entityNumber is the building after this one. So DoubleNextBuilding on either
            // neighbour doubles this building.
            if (entityNumber < GetBuildingManager().placedEntities.Count)
            {
                if (GetBuildingManager().placedEntities[entityNumber].bonusType.Length > 0)
                {
                   for (int i = 0; i < GetBuildingManager().placedEntities[entityNumber].bonusType.Length; i++)
                    {
                        if (GetBuildingManager().placedEntities[entityNumber].bonusType[i] == BonusType.DoubleNextBuilding)
                        {
                            return true;
                        }
                    }
                }

            }

        return false;
    }

    public string GetPerTapText()
    {
        // A placed building shows the next-level gain. Otherwise the text estimates level 1 in the
        // slot after the last placed building.
        if(placed)
        {
            // The current game multiplier is applied only for display here; the cached value
            // itself excludes it.
            string text = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(nextTapModifier * GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier()) + " tap";
            return text;
        }

        double nextValue = GetTapModifier(GetBuildingManager().placedEntities.Count + 1, 1);

        string newText = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(nextValue * GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier()) + " tap";
        return newText;
    }

    public string GetPerSecText()
    {

        if (placed)
        {
            string text = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(nextPerSecModifier * GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier()) + " sec";
            return text;
        }

        double nextValue = GetPerSecModifier(GetBuildingManager().placedEntities.Count + 1, 1);

        string newText = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(nextValue * GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier()) + " sec";
        return newText;

    }

    public override string GetEntityText()
    {
        // The three lines fill in order. With tap and per-second amounts: tap, per-second, then
        // bonus 0. With one of them: that amount, then bonuses 0 and 1. With neither: bonuses 0, 1
        // and 2.
        return GetEntityText1() + GetEntityText2() + GetEntityText3();
    }

    public override string GetPrizeText()
    {
        // Reads bonusType for its check, while the text lines below check bonusAmount.
        if (bonusType.Length > 0)
        {
            return GetBonusText(0);
        }

        return GetEntityText1();
    }

    public override string GetEntityText1()
    {
        string currentText = string.Empty;

        if (tapAmount != 0)
        {
            currentText = GetPerTapText();
        }
        else if (perSecAmount != 0)
        {
            currentText = GetPerSecText();
        }
        else if (bonusAmount.Length > 0)
        {
            currentText = GetBonusText(0);
        }


        return currentText;
    }

    public override string GetEntityText2()
    {
        string currentText = string.Empty;

        if ((tapAmount != 0) && (perSecAmount != 0))
        {
            // Each later line starts with a newline, so the three parts stack when joined.
            currentText = "\n" + GetPerSecText();
        }
        else if ((tapAmount != 0 && perSecAmount == 0) || (tapAmount == 0 && perSecAmount != 0))
        {
            if (bonusAmount.Length > 0)
            {
                currentText = "\n" + GetBonusText(0);
            }
        }
        else if (bonusAmount.Length > 1)
        {
            {
                currentText = "\n" + GetBonusText(1);
            }

        }

        return currentText;
    }

    public override string GetEntityText3()
    {
        string currentText = string.Empty;

        if ((tapAmount != 0) && (perSecAmount != 0))
        {
            if (bonusAmount.Length > 0)
            {
                currentText = "\n" + GetBonusText(0);
            }
            else
            {
                currentText = string.Empty;
            }
        }
        else if ((tapAmount != 0 && perSecAmount == 0) || (tapAmount == 0 && perSecAmount != 0))
        {
            if (bonusAmount.Length > 1)
            {
                currentText = "\n" + GetBonusText(1);
            }
            else
            {
                currentText = string.Empty;
            }
        }
        else
        {
            if(bonusAmount.Length > 2)
            {
                currentText = "\n" + GetBonusText(2);
            }
            else
            {
                currentText = string.Empty;
            }
        }

        return currentText;
    }

    public override void UpdateValues()
    {
        // Next-level values use the same slot with the level plus one; the text getters read them.
        nextTapModifier = GetTapModifier(entityNumber, GetLevel() + 1);
        nextPerSecModifier = GetPerSecModifier(entityNumber, GetLevel() + 1);

        tapModifier = GetTapModifier(entityNumber, GetLevel());
        perSecModifier = GetPerSecModifier(entityNumber, GetLevel());
    }

    private void TutorialChecks()
    {
        GetTutorialManager().AdvanceTutorial(0);
    }

    /// <summary>
    /// In the tutorial, the tutorial step advances even when CanTap then blocks the tap.
    /// </summary>
    public void TapBuilding()
    {
        if(!tappable)
        {
            return;
        }

        if(GetTutorialManager().IsInTutorialMode())
        {
            TutorialChecks();
            if (!GetTutorialManager().CanTap())
            {
                return;
            }
        }


        GetSoundManager().PlayTapSound();
        GetLevelManager().RegisterATap();
        ShrinkBuilding();

        double tapValueDouble = GetTapAmount();
        int textType = 2;

        // The game multiplier is read before UpdateGameModifier runs below, so this tap pays at
        // the multiplier from before the tap.
        tapValueDouble *= GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier();

        // Double mode doubles the payout and switches the floating text to style 3.
        if(GetLevelManager().IsInDoubleMode())
        {
            tapValueDouble *= 2;
            textType = 3;
        }

        GetLevelManager().AddDollars(tapValueDouble);
        GetLevelManager().UpdateGameModifier();

        string tapValueString = ConvertNumberToNiceNumber(tapValueDouble);
        GetUIManager().coreUI.SpawnTapText(tapValueString, textType);
    }

    private void ShrinkBuilding()
    {
        shrinking = true;
    }

    /// <summary>
    /// Each run waits one second, then starts the next run, so one chain keeps ticking while the
    /// object lives, even when no payout happens.
    /// </summary>
    IEnumerator PerSecond()
    {
        yield return new WaitForSeconds(1);

        if (GetTutorialManager().CanGeneratePerSec() && GetPerSecAmount() > 0 && this.isActiveAndEnabled)
        {
            // A tick starts a squash only when no animation is running, so it never restarts a tap
            // squash or an upgrade pulse.
            if (!shrinking && !growing && !upgradeShrinking && !upgradeGrowing)
            {
                ShrinkBuilding();
            }

            double newSecAmount = GetPerSecAmount();
            int textType = 1;

            // Text style 1, or 4 in double mode, marks per-second income.
            newSecAmount *= GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier();

            if (GetLevelManager().IsInDoubleMode())
            {
                newSecAmount *= 2;
                textType = 4;
            }

            GetLevelManager().AddDollars(newSecAmount);

           if(GetActiveBuilding() != null)
            {
                // Dollars are added for every building, but the floating text appears only for the
                // building GetActiveBuilding returns, compared by instance ID.
                if(GetActiveBuilding().GetInstanceID() == this.GetInstanceID())
                {
                    string secondValueString = ConvertNumberToNiceNumber(newSecAmount);
                    GetUIManager().coreUI.SpawnTapText(secondValueString, textType);
                }

            }
        }

        StartCoroutine(PerSecond());
    }

    private void LateUpdate()
    {
        // The upgrade pulse takes priority, so a tap during the pulse only sets shrinking, which
        // plays after the pulse ends.
        if (upgradeGrowing || upgradeShrinking)
        {
            if (upgradeGrowing)
            {
                // At speed 1 this grows from 1 past 1.2 in about 0.2 s; the scale is then clamped
                // to exactly 1.2.
                this.holder.localScale += ((Vector3.one * Time.deltaTime) * shrinkSpeed);
                if (this.holder.localScale.x > 1.2f)
                {
                    upgradeGrowing = false;
                    upgradeShrinking = true;
                    this.holder.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
            }
            else if (upgradeShrinking)
            {
                this.holder.localScale -= ((Vector3.one * Time.deltaTime) * shrinkSpeed);
                if (this.holder.localScale.x <= 1f)
                {
                    upgradeShrinking = false;
                    upgradeGrowing = false;
                    this.holder.localScale = new Vector3(1, 1, 1);
                }
            }
        }
        else if (shrinking)
        {
            this.holder.localScale -= ((Vector3.one * Time.deltaTime) * shrinkSpeed);
            // Clamping to targetScale prevents a slow frame from overshooting; for example, at 60
            // fps each frame changes the scale by about 0.017.
            if (this.holder.localScale.x < targetScale)
            {
                shrinking = false;
                growing = true;
                this.holder.localScale = new Vector3(targetScale, targetScale, targetScale);
            }
        }
        else if (growing)
        {
            this.holder.localScale += ((Vector3.one * Time.deltaTime) * shrinkSpeed);
            if (this.holder.localScale.x >= 1f)
            {
                shrinking = false;
                growing = false;
                this.holder.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
