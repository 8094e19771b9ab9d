/*
 * Controls the town hall screen. Five sub-views (overview, bonus, unlock, upgrade and patriotism)
 * are tracked as flags, and each Open call sets exactly one of them. Every Open, Toggle and Close
 * call clears the other flags and then calls UpdatePanel. UpdatePanel rebuilds the whole screen
 * from the managers: it hides the screen outside the town hall slot and in tutorial, offline gold,
 * MTX or confirm modes. Otherwise it shows or hides each sub-view, enables the tab buttons and
 * fills in stat, mayor, happiness and upgrade text. Start records the happiness bar's laid-out
 * width, which UpdateProgressBar scales against.
 */
using UnityEngine.UI;
using UnityEngine;

public class TownHallUI : GameClass {
    public Text score;
    public Transform mainPanel;

    public Transform overviewPanel;
    /// <summary>
    /// Only the bonus and upgrade sub-views are objects this class shows directly; the overview,
    /// unlock and patriotism views belong to the mayor, prize and patriotism UI objects.
    /// </summary>
    public Transform bonusPanel;
    public Transform upgradePanel;
    bool panelOpen = false;
    bool overviewPanelOpen = false;
    bool bonusPanelOpen = false;
    bool unlockPanelOpen = false;
    bool upgradePanelOpen = false;
    bool patriotismOpen = false;

    // Main Panel - Bonus Panel
    public Text residentStat;
    public Text restaurantStat;
    public Text servicesStat;
    public Text businessStat;
    public Text happinessStat;
    public Text mayorName;
    public Text mayorDesc;

    // Main Panel - Unlock Panel
    public Text numberOfBuildingsUnlocked;
    public Text numberOfPeopleUnlocked;
    public Text numberOfVehiclesUnlocked;
    public Text numberOfMayorsUnlocked;

    // Main Panel - Buttons
    public Button mainButton1;
    public Button mainButton2;
    public Button mainButton3;
    public Button mainButton4;
    public Button mainButton5;
    public Transform buttons;

    // Main Panel - Upgrade Panel
    public Text perTap;
    public Text perSec;

    public Text currentMaxModifier;
    public Text nextMaxModifier;
    public Text maxModifierCost;
    public Button maxModifierButton;

    public Text currentTapModifier;
    public Text nextTapModifier;
    public Text tapModifierCost;
    public Button tapModifierButton;

    public Text currentPerSecModifier;
    public Text nextPerSecModifier;
    public Text perSecModifierCost;
    public Button perSecModifierButton;

    public Text currentMaxHouses;
    public Text nextMaxHouses;
    public Text maxHousesCost;
    public Button maxHousesButton;

    public Text currentMaxPeople;
    public Text nextMaxPeople;
    public Text maxPeopleCost;
    public Button maxPeopleButton;

    public Text currentMaxVehicles;
    public Text nextMaxVehicles;
    public Text maxVehiclesCost;
    public Button maxVehiclesButton;

    // HAPPINESS PROGRESS BAR
    public RectTransform happinessProgressBar;
    /// <summary>
    /// The bar's full width as laid out, captured in Start before any resize. UpdateProgressBar
    /// overwrites sizeDelta, so this is the only record of the full width.
    /// </summary>
    float happinessBarWidth;

    void Start() {
        happinessBarWidth = happinessProgressBar.sizeDelta.x;
        UpdateProgressBar();
    }

    public void UpdateProgressBar() {
        // Happiness is treated as a percentage of the full width: a recorded width of 300 and
        // happiness of 50 give a bar 150 wide. The height is always set to 20, whatever height the
        // bar was laid out with.
        happinessProgressBar.sizeDelta = new Vector2(GetLevelManager().GetTotalHappiness() / 100.0f * happinessBarWidth, 20);
    }

    public void ClosePanel() {
        mainPanel.gameObject.SetActive(false);
    }

    public void OpenPanel() {
        mainPanel.gameObject.SetActive(true);
    }

    // OVERVIEW PANEL
    public void ToggleOverviewPanel() {
        // Toggling a sub-view that is already open closes every sub-view; otherwise it switches to
        // that view and closes the rest.
        if (overviewPanelOpen) {
            ClosePanels();
        } else {
            OpenOverviewPanel();
        }
    }

    /// <summary>
    /// Setting one flag and clearing the other four leaves at most one sub-view showing after
    /// UpdatePanel.
    /// </summary>
    public void OpenOverviewPanel() {
        overviewPanelOpen = true;
        bonusPanelOpen = false;
        unlockPanelOpen = false;
        upgradePanelOpen = false;
        patriotismOpen = false;
        UpdatePanel();
    }

    /// <summary>
    /// Clears every sub-view flag. Whether the main town hall panel itself stays open is still
    /// decided by UpdatePanel.
    /// </summary>
    public void ClosePanels() {
        overviewPanelOpen = false;
        bonusPanelOpen = false;
        unlockPanelOpen = false;
        upgradePanelOpen = false;
        patriotismOpen = false;
        UpdatePanel();
    }

    // BONUS PANEL
    public void ToggleBonusPanel() {
        if (bonusPanelOpen) {
            ClosePanels();
        } else {
            OpenBonusPanel();
        }
    }

    public void OpenBonusPanel() {
        overviewPanelOpen = false;
        bonusPanelOpen = true;
        unlockPanelOpen = false;
        upgradePanelOpen = false;
        patriotismOpen = false;
        UpdatePanel();
    }

    // UNLOCK PANEL
    public void ToggleUnlockPanel() {
        if (unlockPanelOpen) {
            ClosePanels();
        } else {
            OpenUnlockPanel();
        }
    }

    public void OpenUnlockPanel() {
        overviewPanelOpen = false;
        bonusPanelOpen = false;
        unlockPanelOpen = true;
        upgradePanelOpen = false;
        patriotismOpen = false;
        UpdatePanel();
        // The unlock counts are refreshed only when this view opens, not on every UpdatePanel
        // call.
        UpdateUnlocks();

        // Opening the unlock view also opens the prize panel, and the prize panel's OpenPanel
        // removes the prize manager's last prize before redrawing.
        if (unlockPanelOpen) {
            GetUIManager().prizeUI.OpenPanel();
        }
    }

    // UPGRADE PANEL
    public void ToggleUpgradePanel() {
        if (upgradePanelOpen) {
            ClosePanels();
        } else {
            OpenUpgradePanel();
        }
    }

    public void OpenUpgradePanel() {
        overviewPanelOpen = false;
        bonusPanelOpen = false;
        unlockPanelOpen = false;
        upgradePanelOpen = true;
        patriotismOpen = false;
        UpdatePanel();
    }

    // PATRIOTISM
    public void TogglePatriotismPanel() {
        if (patriotismOpen) {
            ClosePanels();
        } else {
            OpenPatriotismPanel();
        }
    }

    public void OpenPatriotismPanel() {
        overviewPanelOpen = false;
        bonusPanelOpen = false;
        unlockPanelOpen = false;
        upgradePanelOpen = false;
        patriotismOpen = true;
        UpdatePanel();
    }

    /// <summary>
    /// Shows a class's total bonus as a percentage, in green when part of it comes from beyond the
    /// permanent bonus. For example, a total of 15 with a permanent bonus of 15 shows plain 15%,
    /// while a total of 20 with a permanent bonus of 15 shows a green 20%. A total of zero or less
    /// shows 0%.
    /// </summary>
    string GetStatString(EntityClass newClass) {
        if (GetLevelManager().GetTotalStatBonus(newClass) > 0) {
            if (GetLevelManager().GetTotalStatBonus(newClass) - GetLevelManager().GetPermanentStatBonus(newClass) == 0) {
                return GetLevelManager().GetTotalStatBonus(newClass) + "%";
            } else {
                return "<color=#00ff00ff>" + GetLevelManager().GetTotalStatBonus(newClass) + "%</color>";
            }
        } else {
            return "0%";
        }
    }

    public void UpdateUnlocks() {
        // Each line reads unlocked over total from the matching manager, for example 4/12.
        numberOfBuildingsUnlocked.text = GetBuildingManager().GetUnlockedEntityCount() + "/" + GetBuildingManager().GetTotalEntityCount();
        numberOfPeopleUnlocked.text = GetPersonManager().GetUnlockedEntityCount() + "/" + GetPersonManager().GetTotalEntityCount();
        numberOfVehiclesUnlocked.text = GetVehicleManager().GetUnlockedEntityCount() + "/" + GetVehicleManager().GetTotalEntityCount();
        numberOfMayorsUnlocked.text = GetMayorManager().GetUnlockedEntityCount() + "/" + GetMayorManager().GetTotalEntityCount();
    }

    public void UpdatePanel() {
        // Nothing is refreshed outside the town hall slot. Inside it, each mode check below hides
        // the screen and returns early, skipping every later update.
        if (GetBuildingManager().IsTownHallSlot()) {
            if (GetTutorialManager().IsInTutorialMode()) {
                ClosePanel();
                return;
            }

            // The score is set after the tutorial check but before the offline gold and MTX
            // checks, so it stays current in those two modes even while the screen is hidden.
            score.text = "Score: " + GetGameManager().GetTotalScore().ToString("N0");

            if (GetGameManager().IsInOfflineGoldMode()) {
                ClosePanel();
                return;
            }

            if (GetGameManager().IsInMTXMode()) {
                ClosePanel();
                return;
            }

            // The panel is opened here and then closed again if confirm mode is active. Sub-views
            // and text below are refreshed only when the screen stays open.
            OpenPanel();

            if (GetGameManager().IsInConfirmMode()) {
                ClosePanel();
                return;
            } else {
                OpenPanel();
            }

            // The prize panel is redrawn, not reopened, while the unlock view is active;
            // OpenUnlockPanel is the call that opens it.
            if (unlockPanelOpen) {
                GetUIManager().prizeUI.UpdatePanel();
            } else {
                GetUIManager().prizeUI.ClosePanel();
            }

            // Views owned by other UI objects are opened or closed through them, while the bonus
            // and upgrade panels are switched directly.
            if (overviewPanelOpen) {
                GetUIManager().mayorUI.OpenMainPanel();
            } else {
                GetUIManager().mayorUI.CloseMainPanel();
            }

            if (bonusPanelOpen) {
                bonusPanel.gameObject.SetActive(true);
            } else {
                bonusPanel.gameObject.SetActive(false);
            }

            if (upgradePanelOpen) {
                upgradePanel.gameObject.SetActive(true);
            } else {
                upgradePanel.gameObject.SetActive(false);
            }

            if (patriotismOpen) {
                GetUIManager().patriotismUI.OpenMainPanel();
            } else {
                GetUIManager().patriotismUI.ClostMainPanel();
            }

            // Check if in prize mode
            if (GetGameManager().IsInPrizeMode()) {
                mainButton1.interactable = false;
                mainButton2.interactable = false;
                mainButton3.interactable = false;
                mainButton4.interactable = false;
                mainButton5.interactable = false;
            } else {
                mainButton1.interactable = true;

                if (GetTutorialManager().CanSeeTownHallNewStreet()) {
                    mainButton2.interactable = true;
                } else {
                    mainButton2.interactable = false;
                }

                if (GetTutorialManager().CanSeeTownHallPatriots()) {
                    mainButton3.interactable = true;
                } else {
                    mainButton3.interactable = false;
                }

                if (GetTutorialManager().CanSeeTownHallRewards()) {
                    mainButton4.interactable = true;
                } else {
                    mainButton4.interactable = false;
                }

                if (GetTutorialManager().CanSeeTownHallUpgrade()) {
                    mainButton5.interactable = true;
                } else {
                    mainButton5.interactable = false;
                }
            }

            // Main Panel - Value Text
            if (GetLevelManager().GetTotalBonusTapValue() == 0) {
                perTap.text = "+" + (GetLevelManager().GetTapModifier() + GetLevelManager().GetTotalBonusTapValue()) + "%";
            } else {
                perTap.text = "<color=#00ff00ff>+" + (GetLevelManager().GetTapModifier() + GetLevelManager().GetTotalBonusTapValue()) + "%</color>";
            }

            if (GetLevelManager().GetTotalBonusPerSecValue() == 0) {
                perSec.text = "+" + (GetLevelManager().GetPerSecModifier() + GetLevelManager().GetTotalBonusPerSecValue()) + "%";
            } else {
                perSec.text = "<color=#00ff00ff>+" + (GetLevelManager().GetPerSecModifier() + GetLevelManager().GetTotalBonusPerSecValue()) + "%</color>";
            }

            // Main Panel - Bonus
            residentStat.text = GetStatString(EntityClass.Resident);
            restaurantStat.text = GetStatString(EntityClass.Restaurant);
            servicesStat.text = GetStatString(EntityClass.Services);
            businessStat.text = GetStatString(EntityClass.Business);
            happinessStat.text = GetLevelManager().GetTotalHappiness().ToString("N0");

            // The active mayor is used without a null check, so one must exist whenever this code
            // runs.
            MayorEntity currentMayor = GetMayorManager().GetActiveMayor();

            mayorName.text = currentMayor.GetEntityName();
            mayorDesc.text = currentMayor.GetEntityDesc();

            // Happiness - UPDATE PROGRESS BAR
            UpdateProgressBar();

            // Main Panel - Upgrades
            currentMaxModifier.text = "Current: <color=#00ff00ff>" + GetLevelManager().GetMaxModifier() + "</color>";
            nextMaxModifier.text = "Next: <color=#00ff00ff>" + GetLevelManager().GetNextMaxModifier() + "</color>";
            // A maxed upgrade shows NA and disables its button. Otherwise the cost is shown in N0
            // format, with thousands separators and no decimals, and the button is enabled. Each
            // upgrade row below repeats this pattern.
            if (GetLevelManager().IsMaxModifierMaxed()) {
                maxModifierCost.text = "NA";
                maxModifierButton.interactable = false;
            } else {
                maxModifierCost.text = GetLevelManager().GetMaxModifierCost().ToString("N0");
                maxModifierButton.interactable = true;
            }

            // The houses, people and vehicles rows take their current, next and cost values from
            // their own manager, not from the level manager.
            currentMaxHouses.text = "Current: <color=#00ff00ff>" + GetBuildingManager().GetMaxNumberOfEntities() + "</color>";
            nextMaxHouses.text = "Next: <color=#00ff00ff>" + GetBuildingManager().GetNextMaxModifier() + "</color>";
            if (GetBuildingManager().IsMaxMaxed()) {
                maxHousesCost.text = "NA";
                maxHousesButton.interactable = false;
            } else {
                maxHousesCost.text = GetBuildingManager().GetMaxCost().ToString("N0");
                maxHousesButton.interactable = true;
            }

            currentMaxPeople.text = "Current: <color=#00ff00ff>" + GetPersonManager().GetMaxNumberOfEntities() + "</color>";
            nextMaxPeople.text = "Next: <color=#00ff00ff>" + GetPersonManager().GetNextMaxModifier() + "</color>";
            if (GetPersonManager().IsMaxMaxed()) {
                maxPeopleCost.text = "NA";
                maxPeopleButton.interactable = false;
            } else {
                maxPeopleCost.text = GetPersonManager().GetMaxCost().ToString("N0");
                maxPeopleButton.interactable = true;
            }

            currentMaxVehicles.text = "Current: <color=#00ff00ff>" + GetVehicleManager().GetMaxNumberOfEntities() + "</color>";
            nextMaxVehicles.text = "Next: <color=#00ff00ff>" + GetVehicleManager().GetNextMaxModifier() + "</color>";
            if (GetVehicleManager().IsMaxMaxed()) {
                maxVehiclesCost.text = "NA";
                maxVehiclesButton.interactable = false;
            } else {
                maxVehiclesCost.text = GetVehicleManager().GetMaxCost().ToString("N0");
                maxVehiclesButton.interactable = true;
            }

            // TAP
            currentTapModifier.text = "Current: <color=#00ff00ff>" + GetLevelManager().GetTapModifier() + "%</color>";
            nextTapModifier.text = "Next: <color=#00ff00ff>" + GetLevelManager().GetNextTap() + "</color>";
            if (GetLevelManager().IsTapMaxed()) {
                tapModifierCost.text = "NA";
                tapModifierButton.interactable = false;
            } else {
                tapModifierCost.text = GetLevelManager().GetTapCost().ToString("N0");
                tapModifierButton.interactable = true;
            }

            // PER SEC
            currentPerSecModifier.text = "Current: <color=#00ff00ff>" + GetLevelManager().GetPerSecModifier() + "%</color>";
            nextPerSecModifier.text = "Next: <color=#00ff00ff>" + GetLevelManager().GetNextPerSec() + "</color>";
            if (GetLevelManager().IsPerSecMaxed()) {
                perSecModifierCost.text = "NA";
                perSecModifierButton.interactable = false;
            } else {
                perSecModifierCost.text = GetLevelManager().GetPerSecCost().ToString("N0");
                perSecModifierButton.interactable = true;
            }
        } else {
            // Outside the town hall slot only the main panel is hidden. The sub-view flags and the
            // other UI objects keep their current state.
            ClosePanel();
        }
    }
}
