// Stand-in for the OpenIAB billing plugin (OnePF) and its OpenIABEventManager: billing is supported, a
// purchase answers unpaid unless a test's own call to PayNext made the store pay for the next one; a paid
// purchase is held in the store's inventory until it is consumed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF
{
	public class Purchase
	{
		public string Sku { get; }
		public Purchase(string sku) => Sku = sku;
		public override string ToString() => "Purchase " + Sku;
	}

	public class Inventory
	{
		internal readonly List<Purchase> purchases = new List<Purchase>();
		public List<Purchase> GetAllPurchases() => purchases.ToList();
		public override string ToString() => "Inventory [" + string.Join(", ", purchases.Select(p => p.Sku)) + "]";
	}

	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }

	public class Options
	{
		public int checkInventoryTimeoutMs, discoveryTimeoutMs;
		public bool checkInventory = true;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
		public string[] prefferedStoreNames;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play", STORE_AMAZON = "com.amazon.apps", STORE_YANDEX = "com.yandex.store";
	}

	public static class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}

	public static class OpenIAB
	{
		static readonly HashSet<string> mapped = new HashSet<string>();
		static readonly Inventory inventory = new Inventory();
		static bool payNext;

		/// <summary>For a test's own call only: the store pays for the next purchase.</summary>
		public static void PayNext() => payNext = true;

		public static void mapSku(string sku, string storeName, string storeSku) => mapped.Add(sku);

		public static void init(Options options)
		{
			OpenIABEventManager.billingSupportedEvent?.Invoke();
			if (options.checkInventory)
				queryInventory();
		}

		public static void queryInventory() => OpenIABEventManager.queryInventorySucceededEvent?.Invoke(inventory);

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!mapped.Contains(sku))
				OpenIABEventManager.purchaseFailedEvent?.Invoke(-1008, "unknown sku " + sku);
			else if (!payNext)
				OpenIABEventManager.purchaseFailedEvent?.Invoke(-1005, "not paid");
			else
			{
				payNext = false;
				Purchase purchase = new Purchase(sku);
				inventory.purchases.Add(purchase);
				OpenIABEventManager.purchaseSucceededEvent?.Invoke(purchase);
			}
		}

		public static void consumeProduct(Purchase purchase) => inventory.purchases.Remove(purchase);
	}
}

public static class OpenIABEventManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<OnePF.Purchase> purchaseSucceededEvent;
	public static Action<int, string> purchaseFailedEvent;
	public static Action<OnePF.Inventory> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
}
