// Stand-in for the store's billing plugin (not rebuilt). It answers unpaid: no product is bought
// and none is owned, unless a test's own call marks it paid with MarkPaidForTest.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState
		{
			Purchased,
			Canceled,
			Refunded
		}

		public string productId;
		public GooglePurchaseState purchaseState;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported()
		{
			billingSupportedEvent?.Invoke();
		}

		internal static void InventoryQueried(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			queryInventorySucceededEvent?.Invoke(purchases, skus);
		}

		internal static void Purchased(GooglePurchase purchase)
		{
			purchaseSucceededEvent?.Invoke(purchase);
		}

		internal static void PurchaseFailed(string error)
		{
			purchaseFailedEvent?.Invoke(error, 1);
		}

		internal static void Consumed(GooglePurchase purchase)
		{
			consumePurchaseSucceededEvent?.Invoke(purchase);
		}

		internal static void ConsumeFailed(string error)
		{
			consumePurchaseFailedEvent?.Invoke(error);
		}
	}

	public static class GoogleIAB
	{
		static readonly HashSet<string> paid = new HashSet<string>();
		static readonly Dictionary<string, string> prices = new Dictionary<string, string>();

		// For tests only: nothing in the game, the host or a setting calls these.
		public static void MarkPaidForTest(string productId)
		{
			paid.Add(productId);
		}

		public static void SetPriceForTest(string productId, string price)
		{
			prices[productId] = price;
		}

		internal static void Clear()
		{
			paid.Clear();
			prices.Clear();
		}

		public static void init(string publicKey)
		{
			// The event is raised inside the call itself, before init returns; the real plugin
			// raises its events later, once the store has answered.
			GoogleIABManager.BillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			var purchases = new List<GooglePurchase>();
			var skuInfos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
			{
				skuInfos.Add(new GoogleSkuInfo { productId = sku, price = prices.TryGetValue(sku, out string price) ? price : string.Empty });
				if (paid.Contains(sku))
					purchases.Add(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			}
			GoogleIABManager.InventoryQueried(purchases, skuInfos);
		}

		public static void purchaseProduct(string sku)
		{
			if (paid.Contains(sku))
				GoogleIABManager.Purchased(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			else
				GoogleIABManager.PurchaseFailed("unpaid");
		}

		public static void consumeProduct(string sku)
		{
			if (paid.Contains(sku))
				GoogleIABManager.Consumed(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			else
				GoogleIABManager.ConsumeFailed("unpaid");
		}
	}
}
