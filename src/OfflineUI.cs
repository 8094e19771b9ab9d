/*
 * Shows the offline earnings popup, writing the current idle gold pool with a green "$ " prefix
 * into its text before making the panel visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineUI : GameClass {

	public Transform panel;
	public Text offlineGoldAmount;

	public void ClosePanel()
	{
		panel.gameObject.SetActive(false);
	}

	public void OpenPanel()
	{
		offlineGoldAmount.text = "<color=#00ff00ff>$ </color>" + ConvertNumberToNiceNumber(GetGameManager().GetIdleGoldPool(), false);
		panel.gameObject.SetActive(true);
	}
}
