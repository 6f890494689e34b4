// Stand-in for the in-app billing of the Stan's Assets mobile plug-ins (UM_InAppPurchaseManager,
// its client, products and results; the Google Play and iOS StoreKit purchase data). The store
// connects, but no payment is ever made: every purchase answers failed, on the frame loop.
// Only a test's own call to SetPurchasesPaid(true) makes purchases answer paid; nothing in the
// game, the host, a setting or the environment calls it.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_InAppPurchaseManager : Singleton<UM_InAppPurchaseManager>
{
	static bool purchasesPaid;

	public event Action<UM_BillingConnectionResult> OnServiceConnected;
	public event Action<UM_PurchaseResult> OnPurchaseFinished;

	/// <summary>For tests only: makes the store answer the next purchases paid (true) or unpaid.</summary>
	public static void SetPurchasesPaid(bool paid)
	{
		purchasesPaid = paid;
	}

	public static UM_InAppPurchaseManager Client
	{
		get { return Instance; }
	}

	/// <summary>The products the store sells; a purchase of another id is made for that id.</summary>
	public static List<UM_InAppProduct> InAppProducts { get; } = new List<UM_InAppProduct>();

	public void Connect()
	{
		UM_BillingConnectionResult result = new UM_BillingConnectionResult();
		result.isSuccess = true;
		EngineLoop.RunOnFrameLoop(() => OnServiceConnected?.Invoke(result));
	}

	public void Purchase(string productId)
	{
		UM_PurchaseResult result = new UM_PurchaseResult();
		result.product = InAppProducts.Find(p => p.id == productId || p.AndroidId == productId)
			?? new UM_InAppProduct { id = productId, AndroidId = productId };
		result.isSuccess = purchasesPaid;
		if (purchasesPaid)
		{
			string orderId = "GPA." + Guid.NewGuid().ToString("N");
			result.TransactionId = orderId;
			result.Google_PurchaseInfo = new GooglePurchaseTemplate();
			result.Google_PurchaseInfo.OrderId = orderId;
			result.Google_PurchaseInfo.OriginalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + result.product.AndroidId
				+ "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
			result.Google_PurchaseInfo.Signature = string.Empty;
		}
		else
		{
			// Google Play's USER_CANCELED: no payment was made.
			result.ResponceCode = 1;
		}
		EngineLoop.RunOnFrameLoop(() => OnPurchaseFinished?.Invoke(result));
	}
}

public class UM_InAppProduct
{
	public string id { get; set; }

	public string AndroidId { get; set; }

	public string LocalizedPrice { get; set; }
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
	public GooglePurchaseTemplate Google_PurchaseInfo;

	public int ResponceCode { get; internal set; }

	public string TransactionId { get; internal set; }
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class GooglePurchaseTemplate
{
	public string OrderId;
	public string OriginalJson;
	public string Signature;
}

public class IOSStoreKitResult
{
	public string Receipt { get; private set; }

	public string TransactionIdentifier { get; private set; }
}
