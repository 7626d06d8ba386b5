// Stand-in for the analytics services (Flurry, GoogleAnalytics): each event is written to the debug log; written from their callers in src/.
using UnityEngine;

public static class Flurry
{
	public static void TrackEvent(string name, params string[] parameters)
	{
		Debug.Log("Flurry: " + name + (parameters.Length > 0 ? " [" + string.Join(", ", parameters) + "]" : string.Empty));
	}
}

public class GoogleAnalytics
{
	public const string CATEGORY_COSTUMESCREEN = "Costume Screen";
	public const string CATEGORY_RESURRECTION = "Resurrection";
	public const string CATEGORY_MISSIONS = "Missions";
	public const string CATEGORY_DAILYTASK = "Daily Task";

	public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("GoogleAnalytics: " + category + " / " + action + " / " + label + " / " + value);
	}

	public static void TrackEvent(string category, string action, string label, long value = 0) { Instance.LogEvent(category, action, label, value); }
	public static void TrackTutorialFailed(string stage) { TrackEvent("Tutorial", "Failed", stage); }
	public static void TrackMoreCoinsScreenOpenLocation(string location) { TrackEvent("More Coins", "Open", location); }
	public static void TrackGetJarScreenOpenLocation(string location) { TrackEvent("GetJar", "Open", location); }
	public static void TrackUpgradeStorePurchase(int level, string item, int price) { TrackEvent("Store", "Upgrade " + item + " " + level, item, price); }
	public static void TrackConsumableStorePurchase(string item, int price) { TrackEvent("Store", "Consumable", item, price); }
	public static void TrackPermanentStorePurchase(string item, int price) { TrackEvent("Store", "Permanent", item, price); }
}
