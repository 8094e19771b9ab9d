/*
 * Shows a panel with the street's flag and cash values, formatted with "N0" as whole numbers with
 * the current culture's group separators.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmUI : GameClass
{
    public Transform panel;
    public Text flagAmount;
    public Text cashAmount;

    public void ShowPanel()
    {
        panel.gameObject.SetActive(true);

        flagAmount.text = GetLevelManager().GetStreetFlagValue().ToString("N0");
        cashAmount.text = GetLevelManager().GetStreetCashValue().ToString("N0");
    }

    public void HidePanel()
    {
        panel.gameObject.SetActive(false);
    }
}
