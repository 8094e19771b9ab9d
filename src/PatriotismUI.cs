/*
 * Owns the patriotism screen and its three panels, filling each panel from the matching 1-based
 * slot of the patriotism manager. Panels are built on open and again when the manager calls back
 * after a purchase, so the cards follow the shifted queue.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatriotismUI : GameClass {

	public Transform mainPanel;
	public PatriotismPanel patriotismPanel1;
	public PatriotismPanel patriotismPanel2;
	public PatriotismPanel patriotismPanel3;

	#region Panel Methods
	
	public void OpenMainPanel()
	{
		mainPanel.gameObject.SetActive(true);
		BuildPatriotismPanels();
	}
	
	public void ClostMainPanel()
	{
		mainPanel.gameObject.SetActive(false);
	}


	public void BuildPatriotismPanels()
	{
		// Slots past the end of the queue come back null and show the coming-soon placeholder.
		patriotismPanel1.BuildPanel(GetPatriotismManager().GetPatriotismSlot(1));
		patriotismPanel2.BuildPanel(GetPatriotismManager().GetPatriotismSlot(2));
		patriotismPanel3.BuildPanel(GetPatriotismManager().GetPatriotismSlot(3));
	}
	
	#endregion
}
