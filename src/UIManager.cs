/*
 * Holds references to each UI panel and coordinates opening the purchase and options screens,
 * which both enter the game manager's MTX mode and then refresh the shared panels.
 */
using UnityEngine;

public class UIManager : GameClass {
	
	public CoreUI coreUI;
	public BuildUI buildUI;
	public EntitySelectUI entitySelectUI;
	public PrizeUI prizeUI;
	public MtxUI mtxUI;
	public PatriotismUI patriotismUI;
	public TownHallUI townHallUI;
	public OfflineUI offlineUI;
	public VideoAdUI videoAdUI;
	public RateUI rateUI;
	public MayorUI mayorUI;
	public OptionsUI optionsUI;
	
	public CoreUI GetCoreUI() {return coreUI;} // ends GetCoreUI
	public BuildUI GetBuildUI() {return buildUI;} // ends GetBuildUI
	public EntitySelectUI GetEntitySelectUI() {return entitySelectUI;} // ends GetEntitySelectUI
	public PrizeUI GetPrizeUI() {return prizeUI;} // ends GetPrizeUI
	public PatriotismUI GetPatriotismUI() {return patriotismUI;} // ends GetPatriotismUI
	public OfflineUI GetOfflineUI() {return offlineUI;} // ends GetOfflineUI
	
	/// <summary>
	/// Refreshes the town hall, build and core panels, hides entity selection, leaves entity-select
	/// mode and closes the patriotism main panel.
	/// </summary>
	public void UpdatePanels() {
		townHallUI.UpdatePanel();
		entitySelectUI.HidePanel();
		buildUI.UpdatePanel();
		GetGameManager().ExitEntitySelectMode();
		coreUI.UpdatePanel();
		patriotismUI.ClostMainPanel();
	} // ends UpdatePanels
	
	public void OpenMTXUI(int panelNo) {
		// Ignored until the tutorial reaches step 42, when CanEarnCash turns true.
		if(GetTutorialManager().CanEarnCash()) {
			GetGameManager().EnterMTXMode();
			mtxUI.UpdatePanel(panelNo);
			UpdatePanels();
		}
	} // ends OpenMTXUI
	
	public void OpenOptions() {
		GetGameManager().EnterMTXMode();
		optionsUI.UpdatePanel();
		UpdatePanels();
	} // ends OpenOptions
	
} // ends UIManager Class
