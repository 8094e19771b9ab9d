/*
 * Drives the mayor panel for the mayor being browsed rather than the active one. It shows that
 * mayor's name and description, the street's cash and flag rewards, and the state of the start
 * button. Opening the panel refreshes it. With more than 8 placed buildings, locked cash-priced
 * mayors show a price and a purchase prompt, locked patriotism or prize mayors are disabled with a
 * reward label, and unlocked ones can be selected. With 8 or fewer, the button is disabled and the
 * label names the reward or the building requirement.
 */
using UnityEngine;
using UnityEngine.UI;

public class MayorUI : GameClass
{
    public Transform mainPanel;

    public Text rewardCash;
    public Text rewardFlags;

    public Text mayorName;
    public Text mayorDesc;
    public Text mayorFeedback;
    public Button startButton;

    public Transform costHolder;
    public Text startText;

    public Text cost;

    public Text desc1;
    public Text desc2;

    public Button leftButton;
    public Button rightButton;

    public void OpenMainPanel()
    {
        mainPanel.gameObject.SetActive(true);
        UpdatePanel();
    }

    public void CloseMainPanel()
    {
        mainPanel.gameObject.SetActive(false);
    }

    public void UpdatePanel()
    {
        MayorEntity activeMayorEntity = GetMayorManager().GetAllMayorEntity();
        mayorName.text = activeMayorEntity.GetEntityName();
        mayorDesc.text = activeMayorEntity.GetEntityDesc();

        // Both getters recompute the street value, and the flag getter also runs its tutorial
        // check.
        rewardCash.text = GetLevelManager().GetStreetCashValue().ToString("N0");
        rewardFlags.text = GetLevelManager().GetStreetFlagValue().ToString("N0");

        desc1.text = "CASH IN " + AddOrdinal(GetGameManager().GetNumberOfStreets()) + " STREET AND START A NEW ONE TO WIN these REWARDS";

        if (GetBuildingManager().GetTotalPlacedCount() > 8)
        {
            startText.gameObject.SetActive(true);
            costHolder.gameObject.SetActive(false);
            if (activeMayorEntity.costsCash & !activeMayorEntity.IsEntityUnlocked())
            {
                startText.gameObject.SetActive(false);
                costHolder.gameObject.SetActive(true);
                mayorFeedback.text = "<color=#00ff00ff>Purchase Mayor?</color>";
                startButton.interactable = true;
            }

            desc1.gameObject.SetActive(true);
            desc2.gameObject.SetActive(false);

            // Runs after the purchase block, so a mayor that is both cash-priced and patriotism or
            // prize ends up disabled with the reward label.
            if (activeMayorEntity.IsEntityUnlocked() == false)
            {
                if(activeMayorEntity.patriotism)
                {
                    startButton.interactable = false;
                    mayorFeedback.text = "<color=#ff0000>Patriots Reward</color>";
                }
                else if(activeMayorEntity.prize)
                {
                    startButton.interactable = false;
                    mayorFeedback.text = "<color=#ff0000>Investor Reward</color>";
                }
            }
            else
            {
                startButton.interactable = true;
                mayorFeedback.text = "<color=#00ff00ff>Select Mayor</color>";
            }
        }
        else
        {
            startText.gameObject.SetActive(true);
            costHolder.gameObject.SetActive(false);

            desc1.gameObject.SetActive(false);
            desc2.gameObject.SetActive(true);

            startButton.interactable = false;

            if (activeMayorEntity.IsEntityUnlocked() == false && (activeMayorEntity.patriotism || activeMayorEntity.prize))
            {
                if (activeMayorEntity.patriotism)
                {
                    mayorFeedback.text = "<color=#ff0000>Patriots Reward</color>";
                }
                else if (activeMayorEntity.prize)
                {
                    mayorFeedback.text = "<color=#ff0000>Investors Reward</color>";
                }
            }
            else
            {
                mayorFeedback.text = "<color=#ff0000>Req 8 buildings</color>";
            }
        }
    }
}
