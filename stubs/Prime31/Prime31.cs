// Stand-in for Prime31's Android plug-ins: Google Play billing (GoogleIAB and its events), its JSON
// helper, and EtceteraAndroid's notifications and toast (printed, as the device would show them).
// Billing is supported and the inventory holds no purchase; a purchase answers unpaid. Only a test's
// own call (OwnForTest, SellForTest) makes the store own or sell an item. Answers come on the next
// frame, as the plug-in's messages do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public override string ToString() => "<GooglePurchase> productId: " + productId;
	}

	public class GoogleSkuInfo
	{
		public string productId;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		/// <summary>
		/// This stub never raises this event, nor billingNotSupportedEvent.
		/// </summary>
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() => billingSupportedEvent?.Invoke();
		internal static void InventoryAnswered(List<GooglePurchase> p, List<GoogleSkuInfo> s) => queryInventorySucceededEvent?.Invoke(p, s);
		internal static void PurchaseSucceeded(GooglePurchase p) => purchaseSucceededEvent?.Invoke(p);
		internal static void PurchaseFailed(string error, int response) => purchaseFailedEvent?.Invoke(error, response);
		internal static void ConsumeSucceeded(GooglePurchase p) => consumePurchaseSucceededEvent?.Invoke(p);
		internal static void ConsumeFailed(string error) => consumePurchaseFailedEvent?.Invoke(error);

		internal static void Reset()
		{
			billingSupportedEvent = null; billingNotSupportedEvent = null; queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null; purchaseCompleteAwaitingVerificationEvent = null; purchaseSucceededEvent = null;
			purchaseFailedEvent = null; consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
		}
	}

	public static class GoogleIAB
	{
		static readonly HashSet<string> owned = new HashSet<string>();
		static readonly HashSet<string> sold = new HashSet<string>();

		public static void OwnForTest(string sku) => owned.Add(sku);
		public static void SellForTest(string sku) => sold.Add(sku);

		internal static void Reset()
		{
			owned.Clear();
			sold.Clear();
			GoogleIABManager.Reset();
		}

		public static void init(string publicKey)
		{
			// The publicKey is ignored here, unlike the real plug-in, which hands it to the
			// billing service.
			Debug.Log("[store] billing service bound");
			Engine.Later(GoogleIABManager.BillingSupported);
		}

		public static void queryInventory(string[] skus)
		{
			Debug.Log("[store] inventory asked: " + string.Join(", ", skus));
			var purchases = skus.Where(owned.Contains).Select(s => new GooglePurchase { productId = s }).ToList();
			// Each asked SKU comes back with only its productId; the real GoogleSkuInfo also
			// carries the store's title, price and description.
			var infos = skus.Select(s => new GoogleSkuInfo { productId = s }).ToList();
			Engine.Later(() => GoogleIABManager.InventoryAnswered(purchases, infos));
		}

		public static void purchaseProduct(string sku) => purchaseProduct(sku, string.Empty);

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (owned.Contains(sku))
			{
				Debug.Log("[store] purchase refused: already owned " + sku);
				Engine.Later(() => GoogleIABManager.PurchaseFailed("Unable to buy item (response: 7:Item Already Owned)", 7));
			}
			else if (sold.Contains(sku))
			{
				owned.Add(sku);
				Debug.Log("[store] purchase paid: " + sku);
				Engine.Later(() => GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku }));
			}
			else
			{
				Debug.Log("[store] purchase not paid: " + sku);
				Engine.Later(() => GoogleIABManager.PurchaseFailed("Unable to buy item (response: 1:User Canceled)", 1));
			}
		}

		public static void consumeProduct(string sku)
		{
			bool had = owned.Remove(sku);
			Engine.Later(() => { if (had) GoogleIABManager.ConsumeSucceeded(new GooglePurchase { productId = sku }); else GoogleIABManager.ConsumeFailed("not owned: " + sku); });
		}

		public static void unbindService() => Debug.Log("[store] billing service unbound");
	}

	public static class Json
	{
		/// <summary>Objects come back as Hashtable, arrays as ArrayList.</summary>
		public static object jsonDecode(string json)
		{
			try { return Convert(JsonDocument.Parse(json).RootElement); }
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var h = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = Convert(p.Value);
					return h;
				case JsonValueKind.Array: return new ArrayList(e.EnumerateArray().Select(Convert).ToList());
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

public static class EtceteraAndroid
{
	static int lastId;

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		lastId++;
		// Only logs and returns a counting id; the real call schedules an Android notification.
		Debug.Log(string.Format("[notification] #{0} scheduled in {1} s: {2}: {3}", lastId, secondsFromNow, title, subtitle));
		return lastId;
	}

	public static void cancelNotification(int notificationId) => Debug.Log("[notification] #" + notificationId + " cancelled");

	/// <summary>
	/// useShortDuration is ignored, and the text is only logged instead of shown as a toast.
	/// </summary>
	public static void showToast(string text, bool useShortDuration) => Debug.Log("[toast] " + text);
}
