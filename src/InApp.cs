/*
 * Wraps Google Play billing through the Prime31 plugin. Start initializes billing, billing support
 * triggers an inventory query for the product IDs, and a successful query opens the store, caches
 * the SKUs, re-applies owned doubling upgrades and consumes leftover consumables. On a successful
 * purchase, doubling products apply at once, while currency packs are consumed and rewarded only
 * in the consume-success handler. The purchasing and storeOpen flags track progress and are pushed
 * to the purchase UI after each change.
 */
#pragma warning disable 618
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class InApp : GameClass {

	/// <summary>
	/// _skus stays null until the first successful inventory query, and GetPackagePrice iterates it
	/// directly, so prices can only be read once inventory has arrived.
	/// </summary>
	List<GoogleSkuInfo> _skus;
	List<GooglePurchase> _products;
	
	string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	/// <summary>
	/// purchasing is set in Start and cleared by inventory success, purchase success or purchase
	/// failure; storeOpen becomes true only after a successful inventory query.
	/// </summary>
	public bool restoring = false;
	public bool purchasing = false;
	bool storeOpen = false;
	
	/// <summary>
	/// These IDs are what GetPackageID returns, what billingSupportedEvent queries and what every
	/// handler compares against.
	/// </summary>
	public const string doubleStreetValueID = "com.dravatro.clickertown.doublestreetvalue";
	public const string doubleDollarsID = "com.dravatro.clickertown.doubledollars";

	public const string smallDollarsID = "com.dravatro.clickertown.smalldollars";
	public const string medDollarsID = "com.dravatro.clickertown.mediumdollars";
	public const string largeDollarsID = "com.dravatro.clickertown.largedollars";


	public const string smallCashID = "com.dravatro.clickertown.smallcash";
	public const string medCashID = "com.dravatro.clickertown.mediumcash";
	public const string largeCashID = "com.dravatro.clickertown.largecash";
	public const string hugeCashID = "com.dravatro.clickertown.hugecash";

	/// <summary>
	/// Returns the price string of the matching cached SKU, or string.Empty when the bundle maps to
	/// no ID or the SKU wasn't returned.
	/// </summary>
	public string GetPackagePrice(MTXBundles mtxBundle)
	{
		string packageID = GetPackageID((int)mtxBundle);
		
		for (int i = 0; i < _skus.Count; i++)
		{
			if(_skus[i].productId == packageID)
			{
				return _skus[i].price;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Any value outside the handled bundles yields string.Empty.
	/// </summary>
	public string GetPackageID(int mtxBundle)
	{
		string packageID = string.Empty;

		if(mtxBundle == (int)MTXBundles.DoubleStreetID)
			packageID = doubleStreetValueID;
		else if(mtxBundle == (int)MTXBundles.DoubleDollarsID)
			packageID = doubleDollarsID;
		else if(mtxBundle == (int)MTXBundles.SmallDollarsID)
			packageID = smallDollarsID;
		else if(mtxBundle == (int)MTXBundles.MedDollarsID)
			packageID = medDollarsID;
		else if(mtxBundle == (int)MTXBundles.LargeDollarsID)
			packageID = largeDollarsID;
		else if(mtxBundle == (int)MTXBundles.SmallCashID)
			packageID = smallCashID;
		else if(mtxBundle == (int)MTXBundles.MedCashID)
			packageID = medCashID;
		else if(mtxBundle == (int)MTXBundles.LargeCashID)
			packageID = largeCashID;
		else if(mtxBundle == (int)MTXBundles.HugeCashID)
			packageID = hugeCashID;
		
		return packageID;

	}

	public bool IsStoreOpen()
	{
		return storeOpen;
	}

	/// <summary>
	/// Logs the attempt, then sends the purchase only when the store is open and at least one SKU
	/// has loaded; otherwise nothing is sent to billing.
	/// </summary>
	public void PurchasePackage(int mtxBundle)
	{
		GetFlurryManager().LogPurchaseStarted(mtxBundle);
			purchasing = true;
		if(IsStoreOpen() && _skus != null && _skus.Count >0)
		{

			purchasing = true;
			GetUIManager().mtxUI.UpdatePanel();
		Prime31.GoogleIAB.purchaseProduct(GetPackageID(mtxBundle));
		}
		
	}

	/// <summary>
	/// The purchasing flag stays set from here until an inventory or purchase callback clears it.
	/// </summary>
	void Start () 
	{
			purchasing = true;
			GetUIManager().mtxUI.UpdatePanel();
		GoogleIAB.init( key );
	}


	#region event listener management

	/// <summary>
	/// Handlers are attached on enable and removed on disable, so callbacks only reach an enabled
	/// component and don't pile up across re-enables.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	/// <summary>
	/// Inventory is queried only after support is confirmed; the list holds every ID GetPackageID
	/// can return, so each bundle can get a price.
	/// </summary>
	void billingSupportedEvent()
	{
		string[] productList = new string[] {doubleStreetValueID ,doubleDollarsID ,smallDollarsID,medDollarsID,largeDollarsID,smallCashID,medCashID,largeCashID,hugeCashID};
		GoogleIAB.queryInventory( productList );
	}


	void billingNotSupportedEvent( string error )
	{
		storeOpen = false;
	
		GetUIManager().mtxUI.UpdatePanel();
	}


	/// <summary>
	/// Every successful query writes recorded doubling upgrades into saved data again; writing 1
	/// again leaves the flag unchanged. Consumables still listed as purchased are consumed, and
	/// their reward comes from consumePurchaseSucceededEvent.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		storeOpen = true;
		purchasing = false;
		GetUIManager().mtxUI.UpdatePanel();
		_products = purchases;
		_skus = skus;

		if(_products.Count > 0)
		{
			for (int i = 0; i < _products.Count; i++)
			{
				if(_products[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
				{
					if(_products[i].productId == doubleStreetValueID)
					{
						GetGameManager().DoubleStreetValue();
					}
					else if( _products[i].productId == doubleDollarsID)
					{
						GetGameManager().DoubleDollars();
					}
					else if(_products[i].productId == smallDollarsID || 
					        _products[i].productId == medDollarsID ||
					        _products[i].productId == largeDollarsID ||
					        _products[i].productId == smallCashID ||
					        _products[i].productId == medCashID ||
					        _products[i].productId == largeCashID ||
					        _products[i].productId == hugeCashID)
					{
						GoogleIAB.consumeProduct(_products[i].productId);
					}
					
				}
			}
		}
		
		GetUIManager().mtxUI.UpdatePrices();
		GetUIManager().mtxUI.UpdatePanel();
		
	}


	/// <summary>
	/// Keeps purchasing true and the store closed after a failed query.
	/// </summary>
	void queryInventoryFailedEvent( string error )
	{
		storeOpen = false;
		purchasing = true;
		GetUIManager().mtxUI.UpdatePanel();
	}


	/// <summary>
	/// Only logs the data and signature; no reward is granted here.
	/// </summary>
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}


	/// <summary>
	/// purchaseSuccessID stays 99 for an unrecognized product and is what gets logged. Doubling
	/// products apply immediately; currency packs are only consumed here, and the consume callback
	/// grants the amount.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		int purchaseSuccessID = 99;
		if(purchase.productId == doubleStreetValueID)
		{
			GetGameManager().DoubleStreetValue();
			purchaseSuccessID = (int)MTXBundles.DoubleStreetID;
		}
		
		if(purchase.productId == smallCashID)
		{
			GoogleIAB.consumeProduct(smallCashID);
			purchaseSuccessID = (int)MTXBundles.SmallCashID;
		}
		if(purchase.productId == medCashID)
		{
			GoogleIAB.consumeProduct(medCashID);
			purchaseSuccessID = (int)MTXBundles.MedCashID;
		}
		if(purchase.productId == largeCashID)
		{
			GoogleIAB.consumeProduct(largeCashID);
			purchaseSuccessID = (int)MTXBundles.LargeCashID;
		} 
		if(purchase.productId == hugeCashID)
		{
			GoogleIAB.consumeProduct(hugeCashID);
			purchaseSuccessID = (int)MTXBundles.HugeCashID;
		}
		if(purchase.productId == smallDollarsID)
		{
			GoogleIAB.consumeProduct(smallDollarsID);
			purchaseSuccessID = (int)MTXBundles.SmallDollarsID;
		}
		if(purchase.productId == medDollarsID)
		{
			GoogleIAB.consumeProduct(medDollarsID);
			purchaseSuccessID = (int)MTXBundles.MedDollarsID;
		}
		if(purchase.productId == largeDollarsID)
		{
			GoogleIAB.consumeProduct(largeDollarsID);
			purchaseSuccessID = (int)MTXBundles.LargeDollarsID;
		}
		
		if(purchase.productId == doubleDollarsID)
		{
			GetGameManager().DoubleDollars();
			purchaseSuccessID = (int)MTXBundles.DoubleDollarsID;
		}
		
		GetFlurryManager().LogPurchaseComplete(purchaseSuccessID);
		
		purchasing = false;
		GetUIManager().mtxUI.UpdatePanel();
	}


	/// <summary>
	/// Logs the error, clears purchasing and refreshes the panel.
	/// </summary>
	void purchaseFailedEvent( string error, int response )
	{
		GetFlurryManager().LogPurchaseFailed(error);
		purchasing = false;
		GetUIManager().mtxUI.UpdatePanel();
	}


	/// <summary>
	/// Cash packs add fixed premium amounts (500, 1500, 5000, 15000). Dollar packs add the current
	/// cheerleader bonus times 5, 100 or 2500, so they scale with income; a bonus of 2800 makes the
	/// medium pack 280000. This also runs for consumes started by the inventory query.
	/// </summary>
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		if(purchase.productId == smallCashID)
		{
			GetGameManager().AddGCash(500);
		}
		if(purchase.productId == medCashID)
		{
			GetGameManager().AddGCash(1500);
		}
		if(purchase.productId == largeCashID)
		{
			GetGameManager().AddGCash(5000);
		} 
		if(purchase.productId == hugeCashID)
		{
			GetGameManager().AddGCash(15000);
		}
		if(purchase.productId == smallDollarsID)
		{
			GetLevelManager().AddDollars(GetGameManager().GetCheerleaderBonus()*5);
		}
		if(purchase.productId == medDollarsID)
		{
			GetLevelManager().AddDollars(GetGameManager().GetCheerleaderBonus()*100);
		}
		if(purchase.productId == largeDollarsID)
		{
			GetLevelManager().AddDollars(GetGameManager().GetCheerleaderBonus()*2500);
		}

		GetUIManager().mtxUI.UpdatePanel();
	}


	/// <summary>
	/// A failed consume only logs and grants nothing; the next successful inventory query tries
	/// again if the product is still listed as purchased.
	/// </summary>
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
	

	#endregion
}
