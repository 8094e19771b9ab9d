/*
 * Drives the in-app purchase screen: which sub-panel is visible, how many dollars each pack
 * grants, the store price on each button, and which buttons can be pressed. UpdatePanel(int) picks
 * visibility from the game manager's mode and then falls through to UpdatePanel(). The one
 * exception is offline gold mode, where it closes the panel and returns. UpdatePanel() reads the
 * purchasing and restoring flags of inApp, so it must be called again whenever those flags change
 * for the buttons to follow them. Prices are filled only by UpdatePrices, which is separate and
 * must be called on its own.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MtxUI : GameClass {

	public Transform cashPanel;
	public Transform dollarsPanel;
	public Transform mainPanel;

	public Text smallDollarsAmount;
	public Text medDollarsAmount;
	public Text largeDollarsAmount;

	public Text smallDollars;
	public Text medDollars;
	public Text largeDollars;

	public Text smallCash;
	public Text medCash;
	public Text largeCash;
	public Text hugeCash;

	public Text doubleDollars;
	public Text doubleStreetValue;

	public Button smallDollarsButton;
	public Button medDollarsButton;
	public Button largeDollarsButton;
	public Button smallCashButton;
	public Button medCashButton;
	public Button largeCashButton;
	public Button hugeCashButton;
	public Button doubleDollarsButton;
	public Button doubleStreetValueButton;
	public Button restoreButton;

	public Transform purchaseStreetDouble;
	public Transform purchaseDollarDouble;

	void Start()
	{
		// With no buildings placed yet, the screen opens on the cash panel at startup.
		if(GetBuildingManager().placedEntities.Count == 0)
		{
			UpdatePanel(0);
		}

		// Android mode hides the restore button entirely instead of only disabling it.
		if(IsInAndroidMode())
		{
			restoreButton.gameObject.SetActive(false);
		}
	}
	
	public void UpdatePanel(int panelNo)
	{
		if(GetGameManager().IsInOfflineGoldMode())
		{
			// Returns early, so amounts and button states are not refreshed in this mode.
			CloseMainPanel();
			return;
		}
		else if(GetGameManager().IsInMTXMode())
		{
			OpenMainPanel();

			// 0 selects the cash panel; any other value selects the dollars panel.
			if(panelNo == 0)
			{
				dollarsPanel.gameObject.SetActive(false);
				cashPanel.gameObject.SetActive(true);
			}
			else
			{
				dollarsPanel.gameObject.SetActive(true);
				cashPanel.gameObject.SetActive(false);
			}
		}
		else
		{
			CloseMainPanel();
		}

		UpdatePanel();
	}

	public void UpdatePanel()
	{
		// While a purchase is in progress, every buy button is made non-interactable.
		bool buttonInteractable = true;

		if(GetGameManager().inApp.purchasing)
		{
			buttonInteractable = false;
		}

		// Pack amounts scale with the cheerleader bonus: with a bonus of 2 the three packs show
		// 10, 200 and 5000.
		smallDollarsAmount.text = ConvertNumberToNiceNumber(GetGameManager().GetCheerleaderBonus()*5d, false);
		medDollarsAmount.text = ConvertNumberToNiceNumber(GetGameManager().GetCheerleaderBonus()*100d, false);
		largeDollarsAmount.text = ConvertNumberToNiceNumber(GetGameManager().GetCheerleaderBonus()*2500d, false);

		smallDollarsButton.interactable = buttonInteractable;
		medDollarsButton.interactable = buttonInteractable;
		largeDollarsButton.interactable = buttonInteractable;
		smallCashButton.interactable = buttonInteractable;
		medCashButton.interactable = buttonInteractable;
		largeCashButton.interactable = buttonInteractable;
		hugeCashButton.interactable = buttonInteractable;
		doubleDollarsButton.interactable = buttonInteractable;
		doubleStreetValueButton.interactable = buttonInteractable;

		bool restoreButtonInteractable = true;
		
		// The restore button follows only the restoring flag, independent of any pending purchase.
		if(GetGameManager().inApp.restoring)
		{
			restoreButtonInteractable = false;
		}
		
		restoreButton.interactable = restoreButtonInteractable;


		// These checks run after the blanket assignment above, so an owned doubler's button stays
		// non-interactable even when no purchase is pending; moving them earlier would re-enable
		// it.
		if(GetGameManager().IsDoubleDollarsDoubled())
		{
			purchaseDollarDouble.gameObject.SetActive(true);
			doubleDollarsButton.interactable = false;
		}
		else
		{
			purchaseDollarDouble.gameObject.SetActive(false);
		}

		if(GetGameManager().IsStreetValueDoubled())
		{
			purchaseStreetDouble.gameObject.SetActive(true);
			doubleStreetValueButton.interactable = false;
		}
		else
		{
			purchaseStreetDouble.gameObject.SetActive(false);
		}
	}

	public void UpdatePrices()
	{
		// Each price text is filled from inApp by its bundle ID.
		smallDollars.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.SmallDollarsID);
		medDollars.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.MedDollarsID);
		largeDollars.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.LargeDollarsID);
		smallCash.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.SmallCashID);
		medCash.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.MedCashID);
		largeCash.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.LargeCashID);
		hugeCash.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.HugeCashID);
		doubleDollars.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.DoubleDollarsID);
		doubleStreetValue.text = GetGameManager().inApp.GetPackagePrice(MTXBundles.DoubleStreetID);
	}

	public void OpenMainPanel()
	{
		mainPanel.gameObject.SetActive(true);
	}
	
	public void CloseMainPanel()
	{
		mainPanel.gameObject.SetActive(false);
	}
}
