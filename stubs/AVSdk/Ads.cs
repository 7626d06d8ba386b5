// Stand-in for the maker's advertising services (banners, interstitials, house ads, push notifications): no advert is ever ready; written from their callers in src/.
using System;
using UnityEngine;

public class AVAdwhirlManager
{
	public enum BannerAdSlot { MainMenu }

	public static readonly AVAdwhirlManager Instance = new AVAdwhirlManager();

	public void ShowAdvertAtBase(BannerAdSlot slot) { }
	public void HideAdvert() { }
}

public class AVAdvertisingManager
{
	public static readonly AVAdvertisingManager Instance = new AVAdvertisingManager();

	public Action InterstitialPresentedAction;
	public Action InterstitialDismissedAction;

	public void CreateManager() { }
	public bool IsInterstitialReady() { return false; }
	public void ShowInterstitial() { }
	public void ShowVideoInterstitial() { }
	public void CancelAutoShowInterstitial() { }
	public void CancelAutoShowVideoInterstitial() { }
}

public static class AVAndroidInterface
{
	public static class Interstitials
	{
		public static bool isInterstitialReady() { return false; }
	}

	public static class AppUtility
	{
		public static bool CheckIfAppInstalled(string package) { return false; }
	}
}

public class AVHouseAd
{
	public string slotId;
	public bool active;
	public Texture2D image;
	public string adURL;
}

public class AVHouseAdManager
{
	public static readonly AVHouseAdManager Manager = new AVHouseAdManager();

	public event Action<string> advertImageDownloaded;

	public void GetXMLFromServer(bool force) { }
	public AVHouseAd GetAdvertAtSlot(string slot) { return null; }
}

public static class AVHouseAdInterface
{
	public static void OpenHouseAdUrl(string url, string slot) { }
}

public class AVPushNotificationManager
{
	public static readonly AVPushNotificationManager Instance = new AVPushNotificationManager();

	public void OnStart() { }
}
