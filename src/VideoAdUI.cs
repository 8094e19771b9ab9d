/*
 * Shows the cheerleader bonus video prompt in two states on one panel: an offer with watch and
 * decline buttons, then a reward screen with only a back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoAdUI : GameClass {
	public Transform mainPanel;
	public Text titleText;
	public Text descText;
	public Text prizeText;
	public Button watchVideoButton;
	public Button nothanksButton;
	public Button backButton;
	
	public void ShowInitialPanel() {
		ShowPanel();
		titleText.text = "watch an ad";
		descText.text = "WAY TO GO MAYOR!  WATCH A VIDEO AND EARN THE CHEERLEADER BONUS OF...";
		// The bonus is fetched from the game manager each time, so both states show its current
		// value, formatted by ConvertNumberToNiceNumber after a green dollar sign.
		prizeText.text = "<color=#00ff00ff>$ </color>"+ConvertNumberToNiceNumber(GetGameManager().GetCheerleaderBonus(),false);
		watchVideoButton.gameObject.SetActive(true);
		nothanksButton.gameObject.SetActive(true);
		backButton.gameObject.SetActive(false);
	} // ends ShowInitialPanel
	
	public void ShowSecondaryPanel() {
		ShowPanel();
		titleText.text = "woo";
		descText.text = "mayor you're the best! For watching that ad you've earned a massive...";
		prizeText.text = "<color=#00ff00ff>$ </color>"+ConvertNumberToNiceNumber(GetGameManager().GetCheerleaderBonus(),false);
		watchVideoButton.gameObject.SetActive(false);
		nothanksButton.gameObject.SetActive(false);
		backButton.gameObject.SetActive(true);
	} // ends ShowSecondaryPanel
	
	/// <summary>
	/// Only toggles the main panel; button visibility is set by the two Show methods.
	/// </summary>
	public void ShowPanel() {mainPanel.gameObject.SetActive(true);} // ends ShowPanel
	public void HidePanel() {mainPanel.gameObject.SetActive(false);} // ends HidePanel
} // ends VideoAdUI Class
