/*
 * Runs the prize panel. OpenPanel shows the panel with stars, has the prize manager remove its
 * last prize, then sets the price-or-again toggle and refreshes the name and description. ShowWon
 * later reveals the won marker and a rarity label chosen from the entity's prize weighting.
 * UpdatePanel shows generic text whenever the prize manager has no last prize. Update runs every
 * frame and pulses the entity image's scale up and down between roughly 0.8 and 1.2.
 */
using UnityEngine.UI;
using UnityEngine;

public class PrizeUI : GameClass {
    // Main
    public Transform mainPanel;
    public Text entityName;
    public RawImage entityImage; public Text entityDesc;
    public Transform questionMark;
    public Transform stars;
    public Transform questionMarks;

    // Extra objects
    public Transform won;
    public Text rarity;
    public Transform price;
    public Text again;

    // Close button
    public Button prizeButton;

    public float targetScale = 0.9f;
    private float shrinkSpeed = 1f;
    /// <summary>
    /// Only one of these two flags is true at a time. Because growing starts true, the image scales
    /// up first from whatever scale it was laid out with.
    /// </summary>
    private bool upgradeShrinking = false;
    private bool upgradeGrowing = true;

    public void AdjustAgainText(string textToShow) {
        again.text = textToShow;
    }

    public void ShowWon(GameEntity entity) {
        won.gameObject.SetActive(true);
        rarity.gameObject.SetActive(true);

        // A lower weighting counts as rarer. A weighting of 1 or less shows Super Rare in gold.
        // Above 1 up to 3 shows Rare, and above 3 up to 5 shows Uncommon. For example, a weighting
        // of 3 reads Rare, while 6 or more hides the label entirely.
        if (entity.prizeWeighting <= 1) {
            rarity.text = "<color=#FFD700>Super Rare</color>";
        } else if (entity.prizeWeighting <= 3) {
            rarity.text = "Rare";
        } else if (entity.prizeWeighting <= 5) {
            rarity.text = "<color=#87CEEB>Uncommon</color>";
        } else {
            rarity.gameObject.SetActive(false);
        }
    }

    // Normal - Manual Methods
    public void ClosePanel() {
        mainPanel.gameObject.SetActive(false);
        // UpdatePanel runs even though the panel is now hidden, so the text already matches the
        // prize manager's state the next time it is shown.
        UpdatePanel();
    }

    public void UpdatePurchaseButton() {
        // In prize mode the price is hidden and the again text is shown; outside prize mode it is
        // the other way round.
        if (GetGameManager().IsInPrizeMode()) {
            price.gameObject.SetActive(false);
            again.gameObject.SetActive(true);
        } else {
            price.gameObject.SetActive(true);
            again.gameObject.SetActive(false);
        }
    }

    public void OpenPanel() {
        mainPanel.gameObject.SetActive(true);
        won.gameObject.SetActive(false);
        ShowStars();

        // Remove prize ready for the next spin
        GetPrizeManager().RemoveLastPrize();
        // These steps come after RemoveLastPrize, so the button state and the text reflect the
        // prize manager after the removal.
        UpdatePurchaseButton();
        UpdatePanel();
    }

    /// <summary>
    /// The stars and the question-mark group are shown one at a time by ShowStars and
    /// ShowQuestionMark, and HideQuestionMark hides both.
    /// </summary>
    public void ShowStars() {
        stars.gameObject.SetActive(true);
        questionMarks.gameObject.SetActive(false);
    }

    public void ShowQuestionMark() {
        stars.gameObject.SetActive(false);
        questionMarks.gameObject.SetActive(true);
    }

    public void HideQuestionMark() {
        stars.gameObject.SetActive(false);
        questionMarks.gameObject.SetActive(false);
    }

    public void UpdatePanel() {
        GameEntity lastPrize = GetPrizeManager().GetLastPrize();

        // With no last prize, generic prize text and the single question mark are shown; otherwise
        // the prize's own name and prize text replace them.
        if (lastPrize == null) {
            entityName.text = "Win Prizes";
            entityDesc.text = "Win buildings, people, vehicles or stats!";
            questionMark.gameObject.SetActive(true);
        } else {
            entityName.text = lastPrize.GetEntityName();
            entityDesc.text = lastPrize.GetPrizeText();
            questionMark.gameObject.SetActive(false);
        }
    }

    void Update() {
        // Animation
        if (upgradeGrowing) {
            // The scale changes by shrinkSpeed per second on all three axes together, so checking
            // x alone is enough. At speed 1, going from 0.8 to 1.2 takes about 0.4 seconds per
            // half-cycle.
            entityImage.transform.localScale += Vector3.one * Time.deltaTime * shrinkSpeed;
            if (entityImage.transform.localScale.x > 1.2f) {
                upgradeGrowing = false;
                upgradeShrinking = true;
            }

        } else if (upgradeShrinking) {
            entityImage.transform.localScale -= Vector3.one * Time.deltaTime * shrinkSpeed;
            if (entityImage.transform.localScale.x < 0.8f) {
                upgradeGrowing = true;
                upgradeShrinking = false;
            }
        }
    }
}
