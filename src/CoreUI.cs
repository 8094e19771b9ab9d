/*
 * Drives the main game HUD: currency and street-value labels, the nine purchase progress bars and
 * the upgrade bar, tutorial dialogue boxes, floating text, and which panels show for the current
 * game mode and tutorial step. Start caches the bar widths set in the editor, subscribes
 * UpdateDollars, UpdateGCash, UpdateFlags and UpdateStreetValue to manager events, fills every
 * label once and starts a looping mayor-speech coroutine. UpdatePanel is the central refresh: it
 * sets the mode-driven panels, returns early for the full-screen confirm, offline-gold,
 * cheerleader and rate modes, fills the active building's details, then runs the visibility
 * helpers in a fixed order. Later helpers override earlier ones. Each dollar change goes through
 * UpdateDollars, which redraws the purchase bars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoreUI : GameClass
{
    /// <summary>
    /// Height in UI units for every people, building and vehicle purchase bar drawn in
    /// UpdateMultiplierProgressBar.
    /// </summary>
    private const float progressBarSize = 18f;
    public Transform mainPanel;
    public Text dollarText;
    public Text gcashText;
    public Text flagText;
    public Text buildingNameText;
    public Text buildingNameText2;
    public Text levelText;
    public Text levelText2;
    public RawImage entityIcon1;
    public RawImage entityIcon2;
    public Text upgradeText;
    public Text text1;
    public Text text2;
    public Text currentModifier;
    public Text nextModifier;
    public Text streetValueCash;
    public Text streetValueFlags;
    public Text streetNumber;
    public Transform upgradePanel;
    public Transform titlePanel;
    /// <summary>
    /// Read only by UpdatePanel, and only for a tappable building outside any mode: true shows the
    /// upgrade panel, false shows the title panel.
    /// </summary>
    private bool upgradePanelOpen;
    public RectTransform progressBar;
    /// <summary>
    /// UI width per percentage point of progressBar, cached in Start so the float overload of
    /// UpdateMultiplierProgressBar can map 0–100 onto the bar's editor width.
    /// </summary>
    private float percentageModifier;
    /// <summary>
    /// Full width of a purchase bar, taken from peopleProgressBar1 and used as the maximum for all
    /// nine purchase bars.
    /// </summary>
    private float proposedBarWidth;
    /// <summary>
    /// Full width of buildingUpgradeProgressBar as laid out in the editor, the maximum returned by
    /// GetUpgradePercentage.
    /// </summary>
    private float upgradeBarWidth;
    public Transform leftArrowButton;
    public Transform rightArrowButton;
    public Transform multiplierPanel;
    public Transform socialPanel;
    public RawImage buildingRawImage;
    public RawImage peopleRawImage;
    public RawImage vehicleRawImage;
    public RectTransform peopleProgressBar1;
    public RectTransform peopleProgressBar2;
    public RectTransform peopleProgressBar3;
    public RectTransform buildingProgressBar1;
    public RectTransform buildingProgressBar2;
    public RectTransform buildingProgressBar3;
    public RectTransform vehicleProgressBar1;
    public RectTransform vehicleProgressBar2;
    public RectTransform vehicleProgressBar3;
    public RectTransform buildingUpgradeProgressBar;
    public Transform peopleBuildingsVehiclesPanels;
    public Transform streetValue;
    public Transform mayorHolder;
    public MoveText tapText;
    public MoveText secText;
    public MoveText secTextLarge;
    public MoveText tapTextLarge;
    public MoveText peopleText;
    public Text mayorMessageText;
    public Text dollarsPerSec;
    public Text dollarsPerSec2;
    public Transform premiumHolder;
    /// <summary>
    /// Counter shared by all three spawn methods and incremented before each clone, so every
    /// floating text gets a larger value than the one before it, passed to ChangeTextValue.
    /// </summary>
    private int order;
    public Transform cheerleaderPanel;
    public Text cheerleaderCountdown;
    public Text valueText;
    public Transform builderPanel;
    public Transform claimText;
    public Button mainButton1;
    public Button mainButton2;
    public Button mainButton3;
    public Button mainButton4;
    public Button upgradeButton;
    public Button moreInfoButton;
    public Text bonusText;
    public RectTransform tutorialDialoguePanel;
    public Text tutorialDialogueMainMessage;
    public Text tutorialDialogueTitle;
    public Transform tutorialCash;
    public Transform tutorialMayor;
    public Transform cashPanel;
    public Transform flagPanel;
    public Transform personPanel;
    public Transform vehiclePanel;
    public Transform buildingPanel;
    public RectTransform mainPanelPosition;
    public Transform tutorialDialoguePanelSmall;
    public Text tutorialDialogueMainMessageSmall;
    public Transform tutorialHolder1;
    public Transform tutorialHolder2;
    public Transform dollarButton;
    public Transform cashButton;
    public Transform flagValueHolder;
    public RectTransform tutorialDialoguePanelLow;
    public Text tutorialDialogueMainMessageLow;
    /// <summary>
    /// Runs every frame, so the two tutorial holders follow entity-select mode at once, without
    /// waiting for UpdatePanel.
    /// </summary>
    private void Update()
    {
        if (GetGameManager().IsInEntitySelectMode())
        {
            tutorialHolder1.gameObject.SetActive(false);
            tutorialHolder2.gameObject.SetActive(false);
        }
        else
        {
            tutorialHolder1.gameObject.SetActive(true);
            tutorialHolder2.gameObject.SetActive(true);
        }
    }
    public void ShowDialogueMessageSmall(string messageToShow)
    {
        tutorialDialoguePanelSmall.gameObject.SetActive(true);
        tutorialDialogueMainMessageSmall.text = messageToShow;
    }
    public void HideDialogueMessageSmall()
    {
        tutorialDialoguePanelSmall.gameObject.SetActive(false);
    }
    /// <summary>
    /// Only one of the low and regular panels is active after this call, and only one of the cash
    /// and mayor figures. The message goes into both text fields, so whichever panel shows has it.
    /// Only the regular panel has a title.
    /// </summary>
    public void ShowDialogueMessage(string messageToShow, string titleToShow, bool isLow, bool isCash)
    {
        if(isLow)
        {
            tutorialDialoguePanelLow.gameObject.SetActive(true);
            tutorialDialoguePanel.gameObject.SetActive(false);
        }
        else
        {
            tutorialDialoguePanelLow.gameObject.SetActive(false);
            tutorialDialoguePanel.gameObject.SetActive(true);
        }
        if(isCash)
        {
            tutorialCash.gameObject.SetActive(true);
            tutorialMayor.gameObject.SetActive(false);
        }
        else
        {
            tutorialCash.gameObject.SetActive(false);
            tutorialMayor.gameObject.SetActive(true);
        }
        tutorialDialogueMainMessage.text = messageToShow;
        tutorialDialogueMainMessageLow.text = messageToShow;
        tutorialDialogueTitle.text = titleToShow;
    }
    public void HideDialogueMessage()
    {
        tutorialDialoguePanel.gameObject.SetActive(false);
        tutorialDialoguePanelLow.gameObject.SetActive(false);
    }
    /// <summary>
    /// Both per-second labels get the same string, a green dollar sign before the formatted amount
    /// and a " p/s" suffix.
    /// </summary>
    public void UpdateDollarsPerSec(double amount)
    {
        dollarsPerSec.text = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(amount, false) + " p/s";
        dollarsPerSec2.text = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(amount, false) + " p/s";
    }
    /// <summary>
    /// Clones the people-text template for one line of chatter and ties it to the speaking entity
    /// through attachedEntity.
    /// </summary>
    public void SpawnPeopleText(string chatter, GameEntity person)
    {
        GameObject peopleTextClone = Instantiate(peopleText.gameObject) as GameObject;
        MoveText peopleTextObject = peopleTextClone.GetComponent<MoveText>();
        order += 1;
        peopleTextObject.ChangeTextValue(chatter, order);
        peopleTextObject.attachedEntity = person;
        // The clone has no parent, so its local position is its world position. It starts three
        // units above the person.
        peopleTextObject.transform.localPosition = new Vector3(person.transform.position.x, person.transform.position.y + 3, person.transform.position.z);
    }
    /// <summary>
    /// Picks the template by textType: 1 secText, 2 tapText, 3 secTextLarge, 4 tapTextLarge.
    /// Callers must pass one of these four values, because GetComponent runs on the chosen clone.
    /// </summary>
    public void SpawnTapText(string tapTextAmount, int textType)
    {
        GameObject tapTextClone = null;
        if (textType == 2)
        {
            tapTextClone = Instantiate(tapText.gameObject) as GameObject;
        }
        else if (textType == 1)
        {
            tapTextClone = Instantiate(secText.gameObject) as GameObject;
        }
        else if (textType == 3)
        {
            tapTextClone = Instantiate(secTextLarge.gameObject) as GameObject;
        }
        else if (textType == 4)
        {
            tapTextClone = Instantiate(tapTextLarge.gameObject) as GameObject;
        }
        MoveText tapTextObject = tapTextClone.GetComponent<MoveText>();
        order += 1;
        tapTextObject.ChangeTextValue(tapTextAmount, order);
        // Only x follows the active building. Height 4 and depth -17 are fixed, so all tap texts
        // appear in the same plane.
        tapTextObject.transform.localPosition = new Vector3(GetActiveBuilding().transform.position.x, 4, -17);
    }
    /// <summary>
    /// Same as SpawnTapText with type 2, but carries level-up text in place of an amount.
    /// </summary>
    public void SpawnLevelText(string levelUpText)
    {
        GameObject tapTextClone = Instantiate(tapText.gameObject) as GameObject;
        MoveText tapTextObject = tapTextClone.GetComponent<MoveText>();
        order += 1;
        tapTextObject.ChangeTextValue(levelUpText, order);
        tapTextObject.transform.localPosition = new Vector3(GetActiveBuilding().transform.position.x, 4, -17);
    }
    /// <summary>
    /// Hides the seven HUD parts that OpenAllPanels shows. UpdatePanel calls it before returning
    /// early for full-screen modes.
    /// </summary>
    public void CloseAllPanels()
    {
        peopleBuildingsVehiclesPanels.gameObject.SetActive(false);
        socialPanel.gameObject.SetActive(false);
        mainPanel.gameObject.SetActive(false);
        leftArrowButton.gameObject.SetActive(false);
        rightArrowButton.gameObject.SetActive(false);
        multiplierPanel.gameObject.SetActive(false);
        streetValue.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows everything CloseAllPanels hides. UpdatePanel runs this on every refresh that gets past
    /// the confirm and offline-gold checks, and the helpers it calls afterward hide parts again as
    /// needed.
    /// </summary>
    public void OpenAllPanels()
    {
        peopleBuildingsVehiclesPanels.gameObject.SetActive(true);
        socialPanel.gameObject.SetActive(true);
        mainPanel.gameObject.SetActive(true);
        leftArrowButton.gameObject.SetActive(true);
        rightArrowButton.gameObject.SetActive(true);
        multiplierPanel.gameObject.SetActive(true);
        streetValue.gameObject.SetActive(true);
    }
    public void ClosePanel()
    {
        mainPanel.gameObject.SetActive(false);
    }
    public void OpenPanel()
    {
        mainPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Flips upgradePanelOpen through the open or close method, so the panels are redrawn at once.
    /// </summary>
    public void ToggleUpgradePanel()
    {
        if(upgradePanelOpen)
        {
            CloseUpgradePanel();
        }
        else
        {
            OpenUpgradePanel();
        }
    }
    public void OpenUpgradePanel()
    {
        upgradePanelOpen = true;
        UpdatePanel();
    }
    public void CloseUpgradePanel()
    {
        upgradePanelOpen = false;
        UpdatePanel();
    }
    /// <summary>
    /// Steps run in a set order. The bar widths are read from the editor layout before any event
    /// subscription, because the bar methods scale by these fields. The explicit calls after
    /// subscribing fill the labels now, without waiting for the first event.
    /// </summary>
    private void Start()
    {
        if (GetBuildingManager().placedEntities.Count > 0)
        {
            UpdatePanel();
        }
        // Converts the bar's full width into width per percent. For example, a 300-wide bar gives
        // 3, so 40 percent later draws 120 wide.
        percentageModifier = progressBar.sizeDelta.x / 100;
        proposedBarWidth = peopleProgressBar1.sizeDelta.x;
        upgradeBarWidth = buildingUpgradeProgressBar.sizeDelta.x;
        GetLevelManager().updateDollars += new LevelManager.UpdateDollars(UpdateDollars);
        GetGameManager().updateGCash += new GameManager.UpdateGCash(UpdateGCash);
        GetGameManager().updateFlags += new GameManager.UpdateFlags(UpdateFlags);
        GetLevelManager().updateStreetValue += new LevelManager.UpdateStreetValue(UpdateStreetValue);
        UpdatePanel();
        UpdateDollars();
        UpdateGCash();
        UpdateFlags();
        UpdateStreetValue();
        UpdateMultiplierProgressBar();
        StartCoroutine(MayorSpeechText());
    }
    /// <summary>
    /// Cycles every 20 seconds: hidden for 15, then a random phrase from the active mayor for 5. It
    /// then starts a fresh copy of itself and ends, so the loop repeats without a while loop.
    /// </summary>
    IEnumerator MayorSpeechText()
    {
        yield return new WaitForSeconds(15f);
        mayorMessageText.gameObject.SetActive(true);
        mayorMessageText.text = GetMayorManager().GetActiveMayor().GetRandomMayorPhrase();
        yield return new WaitForSeconds(5f);
        mayorMessageText.gameObject.SetActive(false);
        StartCoroutine(MayorSpeechText());
    }
    /// <summary>
    /// Starts the people, buildings and vehicles group as visible, then hides it in MTX, town-hall,
    /// entity-select or paused-dialogue mode. If the only active mode is a build slot, the group
    /// stays visible.
    /// </summary>
    private void UpdateVehiclePeopleBuildings()
    {
        peopleBuildingsVehiclesPanels.gameObject.SetActive(true);
        if(InMode())
        {
            if(GetGameManager().IsInMTXMode())
            {
                peopleBuildingsVehiclesPanels.gameObject.SetActive(false);
            }
            else if(GetBuildingManager().IsTownHallSlot())
            {
                peopleBuildingsVehiclesPanels.gameObject.SetActive(false);
            }
            else if(GetGameManager().IsInEntitySelectMode())
            {
                peopleBuildingsVehiclesPanels.gameObject.SetActive(false);
            }
            else if(GetTutorialManager().PausedDialogueMode())
            {
                peopleBuildingsVehiclesPanels.gameObject.SetActive(false);
            }
        }
        // Each sub-panel is reset to hidden and unlocked by tutorial step, cumulatively. At step
        // 9, people and vehicles show but buildings do not. From step 11 all three show.
        personPanel.gameObject.SetActive(false);
        vehiclePanel.gameObject.SetActive(false);
        buildingPanel.gameObject.SetActive(false);
        if(GetTutorialManager().GetTutorialStep() >= 5)
        {
            personPanel.gameObject.SetActive(true);
        }
        if (GetTutorialManager().GetTutorialStep() >= 9)
        {
            vehiclePanel.gameObject.SetActive(true);
        }
        if (GetTutorialManager().GetTutorialStep() >= 11)
        {
            buildingPanel.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Runs last in UpdatePanel, so in tutorial mode it overrides the social, mayor and multiplier
    /// states set earlier. The multiplier panel appears only on step 13. Outside the tutorial those
    /// three keep whatever UpdatePanel chose.
    /// </summary>
    private void UpdateTutorialMode()
    {
        if (GetTutorialManager().IsInTutorialMode())
        {
            socialPanel.gameObject.SetActive(false);
            mayorHolder.gameObject.SetActive(false);
            if (GetTutorialManager().GetTutorialStep() == 13)
            {
                multiplierPanel.gameObject.SetActive(true);
            }
            else
            {
                multiplierPanel.gameObject.SetActive(false);
            }
            dollarsPerSec.gameObject.SetActive(false);
            dollarsPerSec2.gameObject.SetActive(false);
        }
        else
        {
            dollarsPerSec.gameObject.SetActive(true);
            dollarsPerSec2.gameObject.SetActive(true);
        }
        // The dollar and cash buttons follow CanEarnCash, whether or not the tutorial is active.
        if (GetTutorialManager().CanEarnCash())
        {
            dollarButton.gameObject.SetActive(true);
            cashButton.gameObject.SetActive(true);
        }
        else
        {
            dollarButton.gameObject.SetActive(false);
            cashButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Any mode hides the main panel. In the tutorial it shows from step 2 on, except steps 5 and
    /// 6, raised to y 80. For example, step 1 is hidden, step 4 shown and step 6 hidden. Outside
    /// the tutorial it shows at y 20.
    /// </summary>
    private void ShouldMainPanelBeOpen()
    {
        if(InMode())
        {
            mainPanel.gameObject.SetActive(false);
        }
        else if(GetTutorialManager().IsInTutorialMode())
        {
            if(GetTutorialManager().GetTutorialStep() >= 2 && GetTutorialManager().GetTutorialStep() != 5 && GetTutorialManager().GetTutorialStep() != 6)
            {
                mainPanel.gameObject.SetActive(true);
                mainPanelPosition.anchoredPosition = new Vector3(-150f, 80f, 0f);
            }
            else
            {
                mainPanel.gameObject.SetActive(false);
            }
        }
        else
        {
            mainPanelPosition.anchoredPosition = new Vector3(-150f, 20f, 0f);
            mainPanel.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows or hides the flag panel and its value holder together, by the tutorial manager's
    /// CanShowFlags gate.
    /// </summary>
    private void CanShowFlags()
    {
        if(GetTutorialManager().CanShowFlags())
        {
            flagPanel.gameObject.SetActive(true);
            flagValueHolder.gameObject.SetActive(true);
        }
        else
        {
            flagPanel.gameObject.SetActive(false);
            flagValueHolder.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// The tutorial gate sets the cash panel and street value first. MTX, town-hall and
    /// entity-select modes then hide only the street value, leaving the cash panel as the gate left
    /// it. A build slot or paused dialogue alone changes nothing here.
    /// </summary>
    private void CanShowStreetValue()
    {
        if (GetTutorialManager().CanShowCashValue())
        {
            cashPanel.gameObject.SetActive(true);
            streetValue.gameObject.SetActive(true);
        }
        else
        {
            cashPanel.gameObject.SetActive(false);
            streetValue.gameObject.SetActive(false);
        }
        if (InMode())
        {
            if (GetGameManager().IsInMTXMode())
            {
                streetValue.gameObject.SetActive(false);
            }
            else if (GetBuildingManager().IsTownHallSlot())
            {
                streetValue.gameObject.SetActive(false);
            }
            else if (GetGameManager().IsInEntitySelectMode())
            {
                streetValue.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// InMode is true exactly when one of five conditions holds, and each has a branch below, so
    /// the arrow is set on every path. The build-slot check comes before the town-hall check, so a
    /// build slot hides the arrow even if the town-hall slot is also reported.
    /// </summary>
    private void ShouldShowRightArrow()
    {
        if (!InMode())
        {
            if (GetTutorialManager().CanShowRightArrow())
            {
                rightArrowButton.gameObject.SetActive(true);
            }
            else
            {
                rightArrowButton.gameObject.SetActive(false);
            }
        }
        else if (GetGameManager().IsInMTXMode())
        {
            rightArrowButton.gameObject.SetActive(false);
        }
        else if (GetGameManager().IsInEntitySelectMode())
        {
            rightArrowButton.gameObject.SetActive(false);
        }
        else if (GetBuildingManager().IsBuildSlot())
        {
            rightArrowButton.gameObject.SetActive(false);
        }
        else if (GetTutorialManager().PausedDialogueMode())
        {
            rightArrowButton.gameObject.SetActive(false);
        }
        else if(GetBuildingManager().IsTownHallSlot())
        {
            if (GetTutorialManager().CanShowRightArrow())
            {
                rightArrowButton.gameObject.SetActive(true);
            }
            else
            {
                rightArrowButton.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Outside any mode, only the building with entityNumber 2 changes the left arrow, showing it
    /// only if the town hall may be entered. Other buildings keep the state OpenAllPanels gave
    /// them. In modes, a build slot alone also leaves the arrow unchanged.
    /// </summary>
    private void ShouldShowLeftArrow()
    {
        if(!InMode())
        {
            if(GetActiveBuilding().entityNumber == 2)
            {
                if(GetTutorialManager().CanEnterTownHall())
                {
                    leftArrowButton.gameObject.SetActive(true);
                }
                else
                {
                    leftArrowButton.gameObject.SetActive(false);
                }
            }
        }
        else if(GetGameManager().IsInMTXMode())
        {
            leftArrowButton.gameObject.SetActive(false);
        }
        else if (GetBuildingManager().IsTownHallSlot())
        {
            leftArrowButton.gameObject.SetActive(false);
        }
        else if (GetGameManager().IsInEntitySelectMode())
        {
            leftArrowButton.gameObject.SetActive(false);
        }
        else if (GetTutorialManager().PausedDialogueMode())
        {
            leftArrowButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// True when any one of the build slot, town-hall slot, MTX mode, entity-select mode or paused
    /// tutorial dialogue is active. Several methods here treat all five as one state for hiding the
    /// normal building HUD.
    /// </summary>
    private bool InMode()
    {
        if(!GetBuildingManager().IsBuildSlot() && !GetBuildingManager().IsTownHallSlot() && !GetGameManager().IsInMTXMode() && !GetGameManager().IsInEntitySelectMode() && !GetTutorialManager().PausedDialogueMode())
        {
            return false;
        }
        return true;
    }
    public void UpdatePanel()
    {
        bool showTitle = false;
        bool showUpgrade = false;
        // Restores the multiplier and premium panels to visible on every refresh. The mode checks
        // below and UpdateTutorialMode then hide them where needed, so a mode that ends does not
        // leave them hidden.
        multiplierPanel.gameObject.SetActive(true);
        premiumHolder.gameObject.SetActive(true);
        if (GetGameManager().IsStreetValueDoubled())
        {
            valueText.text = "value (x2)";
        }
        else
        {
            valueText.text = "value";
        }
        // Cheerleader countdown wins over double mode, and both are ignored in the tutorial.
        // Exactly one of mayor, cheerleader and builder panels is active after this block.
        if (GetGameManager().IsInCheerleaderCountdownMode() && 
            !GetTutorialManager().IsInTutorialMode())
        {
            mayorHolder.gameObject.SetActive(false);
            cheerleaderPanel.gameObject.SetActive(true);
            builderPanel.gameObject.SetActive(false);
            cheerleaderCountdown.text = GetGameManager().GetCheerleaderCountdownText();
        }
        else if(GetLevelManager().IsInDoubleMode() && !GetTutorialManager().IsInTutorialMode())
        {
            mayorHolder.gameObject.SetActive(false);
            cheerleaderPanel.gameObject.SetActive(false);
            builderPanel.gameObject.SetActive(true);
        }
        else
        {
            mayorHolder.gameObject.SetActive(true);
            cheerleaderPanel.gameObject.SetActive(false);
            builderPanel.gameObject.SetActive(false);
        }
        socialPanel.gameObject.SetActive(true);
        // Each full-screen check either closes everything and stops, or reopens the panels.
        // Together these undo a close left over from an earlier refresh.
        if (GetGameManager().IsInConfirmMode())
        {
            CloseAllPanels();
            return;
        }
        else
        {
            OpenAllPanels();
        }
        if (GetGameManager().IsInOfflineGoldMode())
        {
            CloseAllPanels();
            return;
        }
        else
        {
            OpenAllPanels();
        }
        // Cheerleader and rate modes also hide the three header panels, on top of CloseAllPanels,
        // before stopping the refresh.
        if (GetGameManager().IsInCheerleaderMode())
        {
            mayorHolder.gameObject.SetActive(false);
            cheerleaderPanel.gameObject.SetActive(false);
            builderPanel.gameObject.SetActive(false);
            CloseAllPanels();
            return;
        }
        if (GetGameManager().IsInRateMode())
        {
            mayorHolder.gameObject.SetActive(false);
            cheerleaderPanel.gameObject.SetActive(false);
            builderPanel.gameObject.SetActive(false);
            CloseAllPanels();
            return;
        }
        // The claim text shows while eight or fewer entities are placed in total and hides from
        // the ninth on.
        if (GetBuildingManager().GetTotalPlacedCount() > 8)
        {
            claimText.gameObject.SetActive(false);
        }
        else
        {
            claimText.gameObject.SetActive(true);
        }
        // All four main buttons are disabled together while prize mode is active.
        if (GetGameManager().IsInPrizeMode())
        {
            mainButton1.interactable = false;
            mainButton2.interactable = false;
            mainButton3.interactable = false;
            mainButton4.interactable = false;

        }
        else
        {
            mainButton1.interactable = true;
            mainButton2.interactable = true;
            mainButton3.interactable = true;
            mainButton4.interactable = true;
        }
        // entityNumber 1 is the town hall. Higher numbers are shown one lower. For example,
        // entityNumber 3 reads "No 2, " followed by the ordinal street count and " Street".
        if (GetActiveBuilding() == null)
        {
            streetNumber.text = "Building Site";
        }
        else if (GetActiveBuilding().entityNumber == 1)
        {
            streetNumber.text = "Town Hall";
        }
        else
        {
            streetNumber.text = "No " + (GetActiveBuilding().entityNumber - 1) + ", " + AddOrdinal(GetGameManager().GetNumberOfStreets()) + " Street";
        }
        currentModifier.text = "x" + GetLevelManager().GetCurrentGameModifier().GetCurrentMultiplier();
        // A null next modifier means the highest multiplier is reached, shown as "Max".
        if (GetLevelManager().GetNextGameModifier() == null)
        {
            nextModifier.text = "Max";
        }
        else
        {
            nextModifier.text = "x" + GetLevelManager().GetNextGameModifier().GetCurrentMultiplier();
        }
        // Building details fill only when no mode is active. The icons are read from the active
        // building's entityClass before the null check that guards the text fields.
        if (!InMode())
        {
            entityIcon1.texture = GetLevelManager().GetStatIcon(GetActiveBuilding().entityClass);
            entityIcon2.texture = GetLevelManager().GetStatIcon(GetActiveBuilding().entityClass);
            if (GetActiveBuilding() != null)
            {

                buildingNameText.text = GetActiveBuilding().GetEntityName();
                buildingNameText2.text = GetActiveBuilding().GetEntityName();
                text1.text = GetActiveBuilding().GetPerTapText();
                text2.text = GetActiveBuilding().GetPerSecText();
                levelText.text = GetActiveBuilding().GetLevel().ToString("N0");
                levelText2.text = GetActiveBuilding().GetLevel().ToString("N0");
                // A non-tappable building shows its title and bonus text with no upgrade or
                // more-info buttons. A tappable one shows those buttons, and upgradePanelOpen
                // picks the upgrade panel or the title panel.
                if (!GetActiveBuilding().tappable)
                {
                    showTitle = true;
                    showUpgrade = false;
                    upgradeButton.gameObject.SetActive(false);
                    moreInfoButton.gameObject.SetActive(false);
                    bonusText.text = GetActiveBuilding().GetBonusText(0);
                    bonusText.gameObject.SetActive(true);
                }
                else
                {
                    bonusText.gameObject.SetActive(false);
                    upgradeButton.gameObject.SetActive(true);
                    moreInfoButton.gameObject.SetActive(true);
                    if (upgradePanelOpen)
                    {
                        showUpgrade = true;
                        showTitle = false;
                    }
                    else
                    {
                        showTitle = true;
                        showUpgrade = false;
                    }
                }
                // SetActive is called only when the wanted state differs from activeSelf, so a
                // panel that is already right is left untouched.
                if (titlePanel.gameObject.activeSelf == false)
                {
                    if (showTitle)
                    {
                        titlePanel.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (!showTitle)
                    {
                        titlePanel.gameObject.SetActive(false);
                    }
                }
                if (upgradePanel.gameObject.activeSelf == false)
                {
                    if (showUpgrade)
                    {
                        upgradePanel.gameObject.SetActive(true);
                    }

                }
                else
                {
                    if (!showUpgrade)
                    {
                        upgradePanel.gameObject.SetActive(false);
                    }

                }
            }
        }
        else if (GetGameManager().IsInMTXMode())
        {
            // In MTX mode the multiplier, mayor, social and cheerleader panels are hidden.
            // Town-hall and entity-select modes below hide the same set except the social panel.
            multiplierPanel.gameObject.SetActive(false);
            mayorHolder.gameObject.SetActive(false);
            socialPanel.gameObject.SetActive(false);
            cheerleaderPanel.gameObject.SetActive(false);
        }
        else if (GetBuildingManager().IsTownHallSlot())
        {
            multiplierPanel.gameObject.SetActive(false);
            mayorHolder.gameObject.SetActive(false);
            cheerleaderPanel.gameObject.SetActive(false);
        }
        else if (GetGameManager().IsInEntitySelectMode())
        {
            multiplierPanel.gameObject.SetActive(false);
            mayorHolder.gameObject.SetActive(false);
            cheerleaderPanel.gameObject.SetActive(false);
        }
        // The helpers run in this order. ShouldMainPanelBeOpen and UpdateTutorialMode come last,
        // so their main-panel and tutorial choices hold over anything set above.
        ShouldShowLeftArrow();
        ShouldShowRightArrow();
        UpdateVehiclePeopleBuildings();
        CanShowStreetValue();
        CanShowFlags();
        ShouldMainPanelBeOpen();
        UpdateTutorialMode();
    }
    /// <summary>
    /// Returns 1, 2 or 3 for how far the player can afford that type's offers. It returns 1 when
    /// there are no proposed icons or the first offer is too dear, 2 when only the first is
    /// affordable, and 3 when the second is also affordable. For example, 500 dollars with costs
    /// 300 and 800 gives 2. Costs are priced by the manager's placed count. Any other type gives 1.
    /// </summary>
    private int RawImageToShow(EntityType newType)
	{
        if(newType == EntityType.Building)
        {
            if(GetBuildingManager().NoProposedIcons())
            {
                return 1;
            }
            if (GetLevelManager().GetDollars() < GetBuildingManager().proposedEntity1.GetCost(GetBuildingManager().placedEntities.Count))
            {
                return 1;
            }
            else if (GetLevelManager().GetDollars() < GetBuildingManager().proposedEntity2.GetCost(GetBuildingManager().placedEntities.Count))
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
        else if(newType == EntityType.Vehicle)
        {
            if (GetVehicleManager().NoProposedIcons())
            {
                return 1;
            }
            if (GetLevelManager().GetDollars() < GetVehicleManager().proposedEntity1.GetCost(GetVehicleManager().placedEntities.Count))
            {
                return 1;
            }
            else if (GetLevelManager().GetDollars() < GetVehicleManager().proposedEntity2.GetCost(GetVehicleManager().placedEntities.Count))
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
        else if(newType == EntityType.Person)
        {
            if (GetPersonManager().NoProposedIcons())
            {
                return 1;
            }
            if (GetLevelManager().GetDollars() < GetPersonManager().proposedEntity1.GetCost(GetPersonManager().placedEntities.Count))
            {
                return 1;
            }
            else if (GetLevelManager().GetDollars() < GetPersonManager().proposedEntity2.GetCost(GetPersonManager().placedEntities.Count))
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
        return 1;
	}
    /// <summary>
    /// Redraws the purchase and upgrade bars with the label, because whether each is affordable
    /// depends on the dollar total.
    /// </summary>
    public void UpdateDollars()
    {
        dollarText.text = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(GetLevelManager().GetDollars(), false);
        UpdateMultiplierProgressBar();
    }
    private void UpdateGCash()
    {
        gcashText.text = GetGameManager().GetGCash().ToString("N0");
    }
    private void UpdateFlags()
    {
        flagText.text = GetGameManager().GetFlags().ToString("N0");
    }
    private void UpdateStreetValue()
    {
        streetValueCash.text = GetLevelManager().GetStreetCashValue().ToString("N0");
        streetValueFlags.text = GetLevelManager().GetStreetFlagValue().ToString("N0");
    }
	/// <summary>
	/// Returns a bar width, not a percentage: the share of the cost already held, capped at full
	/// width. For example, a 200 width with 50 dollars against a cost of 200 gives 50. With 300
	/// dollars it gives 200.
	/// </summary>
	private float GetProposedPercentage(double newCost)
	{
        if(GetLevelManager().GetDollars() / newCost >= 1)
        {
            return proposedBarWidth;
        }
		else
		{
            return (float)(proposedBarWidth * (GetLevelManager().GetDollars() / newCost));
		}
	}
    /// <summary>
    /// Same capped ratio as GetProposedPercentage, scaled to the upgrade bar's width.
    /// </summary>
    private float GetUpgradePercentage(double newCost)
    {
        if (GetLevelManager().GetDollars() / newCost >= 1)
        {
            return upgradeBarWidth;
        }
        else
        {
            return (float)(upgradeBarWidth * (GetLevelManager().GetDollars() / newCost));
        }
    }
    /// <summary>
    /// Each proposed slot sets its bar only when the offer exists. An empty slot keeps its previous
    /// size. Every bar is redrawn from the current dollar total.
    /// </summary>
    private void UpdateMultiplierProgressBar()
    {
        if(GetPersonManager().proposedEntity1 != null)
        {
            peopleProgressBar1.sizeDelta = new Vector2(GetProposedPercentage(GetPersonManager().proposedEntity1.GetCost(GetPersonManager().placedEntities.Count)), progressBarSize);
        }
        if (GetPersonManager().proposedEntity2 != null)
        {
            peopleProgressBar2.sizeDelta = new Vector2(GetProposedPercentage(GetPersonManager().proposedEntity2.GetCost(GetPersonManager().placedEntities.Count)), progressBarSize);
        }
        if (GetPersonManager().proposedEntity3 != null)
        {
            peopleProgressBar3.sizeDelta = new Vector2(GetProposedPercentage(GetPersonManager().proposedEntity3.GetCost(GetPersonManager().placedEntities.Count)), progressBarSize);
        }

        if (GetBuildingManager().proposedEntity1 != null)
        {
            buildingProgressBar1.sizeDelta = new Vector2(GetProposedPercentage(GetBuildingManager().proposedEntity1.GetCost(GetBuildingManager().placedEntities.Count)), progressBarSize);
        }
        if (GetBuildingManager().proposedEntity2 != null)
        {
            buildingProgressBar2.sizeDelta = new Vector2(GetProposedPercentage(GetBuildingManager().proposedEntity2.GetCost(GetBuildingManager().placedEntities.Count)), progressBarSize);
        }
        if (GetBuildingManager().proposedEntity3 != null)
        {
            buildingProgressBar3.sizeDelta = new Vector2(GetProposedPercentage(GetBuildingManager().proposedEntity3.GetCost(GetBuildingManager().placedEntities.Count)), progressBarSize);
        }

        if (GetVehicleManager().proposedEntity1 != null)
        {
            vehicleProgressBar1.sizeDelta = new Vector2(GetProposedPercentage(GetVehicleManager().proposedEntity1.GetCost(GetVehicleManager().placedEntities.Count)), progressBarSize);
        }
        if (GetVehicleManager().proposedEntity2 != null)
        {
            vehicleProgressBar2.sizeDelta = new Vector2(GetProposedPercentage(GetVehicleManager().proposedEntity2.GetCost(GetVehicleManager().placedEntities.Count)), progressBarSize);
        }
        if (GetVehicleManager().proposedEntity3 != null)
        {
            vehicleProgressBar3.sizeDelta = new Vector2(GetProposedPercentage(GetVehicleManager().proposedEntity3.GetCost(GetVehicleManager().placedEntities.Count)), progressBarSize);
        }

        // Each type's preview texture is picked by the affordability tier from RawImageToShow.
        buildingRawImage.texture = GetUIManager().GetEntitySelectUI().GetRenderTexture(EntityType.Building, RawImageToShow(EntityType.Building));
        peopleRawImage.texture = GetUIManager().GetEntitySelectUI().GetRenderTexture(EntityType.Person, RawImageToShow(EntityType.Person));
        vehicleRawImage.texture = GetUIManager().GetEntitySelectUI().GetRenderTexture(EntityType.Vehicle, RawImageToShow(EntityType.Vehicle));

        if (GetActiveBuilding() != null)
        {

            // The upgrade bar is 15 high, not the 18 of the purchase bars. The label turns green
            // only when the cost is strictly below the dollar total, so with exactly enough
            // dollars the bar is full but the label stays plain.
            buildingUpgradeProgressBar.sizeDelta = new Vector2(GetUpgradePercentage(GetActiveBuilding().GetUpgradeCost()), 15f);
            if (GetActiveBuilding().GetUpgradeCost() < GetLevelManager().GetDollars())
            {
                upgradeText.text = "<color=#00ff00ff>upgrade</color>";
            }
            else
            {
                upgradeText.text = "upgrade";
            }
        }

    }
    /// <summary>
    /// Takes a percentage, usually 0 to 100, and sets a 16-high bar. For example, with
    /// percentageModifier 3, 40 gives width 120.
    /// </summary>
    public void UpdateMultiplierProgressBar(float percentage)
    {
        progressBar.sizeDelta = new Vector2(percentage * percentageModifier, 16f);
    }
}
