/*
 * Shows or hides a single panel object and keeps no other state.
 */
using UnityEngine.UI;
using UnityEngine;

public class RateUI : GameClass {
    public Transform panel;

    public void ShowPanel() {
        panel.gameObject.SetActive(true);
    }

    public void HidePanel() {
        panel.gameObject.SetActive(false);
    }
}
