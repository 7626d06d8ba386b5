// Stand-in for the maker's in-app billing (AVInAppUnity, AVInAppID, AVInAppUnityIOS): answers unpaid; written from its callers in src/.
using System;
using UnityEngine;

public class AVInAppID
{
	public string Name;
	public string Display;
	public string Price = string.Empty;
	public Action OnBought;

	internal AVInAppID(string name, string display) { Name = name; Display = display; }
}

public class AVInAppUnity
{
	public static readonly AVInAppUnity Instance = new AVInAppUnity();

	public static readonly AVInAppID BronzePurchase = new AVInAppID("BronzePurchase", "4,999 Coins");
	public static readonly AVInAppID BronzePurchasePromo = new AVInAppID("BronzePurchasePromo", "9,999 Coins");
	public static readonly AVInAppID SilverPurchase = new AVInAppID("SilverPurchase", "50,000 Coins");
	public static readonly AVInAppID SilverPurchasePromo = new AVInAppID("SilverPurchasePromo", "75,000 Coins");
	public static readonly AVInAppID GoldPurchase = new AVInAppID("GoldPurchase", "300,000 Coins");
	public static readonly AVInAppID GoldLargePurchase = new AVInAppID("GoldLargePurchase", "1,000,000 Coins");
	public static readonly AVInAppID GoldSuperLargePurchase = new AVInAppID("GoldSuperLargePurchase", "2,200,000 Coins");
	public static readonly AVInAppID GoldSuperLargePurchasePromo = new AVInAppID("GoldSuperLargePurchasePromo", "2,200,000 Coins");
	public static readonly AVInAppID DiamondPurchase = new AVInAppID("DiamondPurchase", "Resources Pack");
	public static readonly AVInAppID ResourceProPurchase = new AVInAppID("ResourceProPurchase", "Resources Pro Pack");
	public static readonly AVInAppID GemPurchase1 = new AVInAppID("GemPurchase1", "30 Gems");
	public static readonly AVInAppID GemPurchase1Promo = new AVInAppID("GemPurchase1Promo", "50 Gems");
	public static readonly AVInAppID GemPurchase2 = new AVInAppID("GemPurchase2", "150 Gems");
	public static readonly AVInAppID GemPurchase3 = new AVInAppID("GemPurchase3", "450 Gems");
	public static readonly AVInAppID GemPurchase4 = new AVInAppID("GemPurchase4", "1,500 Gems");
	public static readonly AVInAppID DoubleCoinsPurchase = new AVInAppID("DoubleCoinsPurchase", "Double Coins");
	public static readonly AVInAppID Xmas12DaysPurchase = new AVInAppID("Xmas12DaysPurchase", "12 Days of Xmas");
	public static readonly AVInAppID Cupid7DaysPurchase = new AVInAppID("Cupid7DaysPurchase", "7 Days of Love");
	public static readonly AVInAppID Easter7DaysPurchase = new AVInAppID("Easter7DaysPurchase", "7 Days of Easter");
	public static readonly AVInAppID Football7DaysPurchase = new AVInAppID("Football7DaysPurchase", "7 Days of Football");
	public static readonly AVInAppID India7DaysPurchase = new AVInAppID("India7DaysPurchase", "7 Days of India");
	public static readonly AVInAppID SkeletonPurchase = new AVInAppID("SkeletonPurchase", "Skeleton Costume");

	public event Action<AVInAppID> PurchaseFailedHandle;

	public void RequestPurchase(AVInAppID product)
	{
		Debug.Log("In-app purchase of " + product.Name + " failed: billing is unavailable");
		if (PurchaseFailedHandle != null) PurchaseFailedHandle(product);
	}

	public void RequestPurchasePrices() { }

	public void RestorePurchases() { Debug.Log("Restore purchases: nothing to restore"); }

	// Tests only (InternalsVisibleTo GranRun.Tests): the store approves the purchase.
	internal void ApprovePurchase(AVInAppID product) { if (product.OnBought != null) product.OnBought(); }
}

public static class AVInAppUnityIOS
{
	public static bool CheckIfAppInstalled(string app) { return false; }
	public static void UnlockChar(string character) { }
	public static void OpenGame(string app) { }
}
