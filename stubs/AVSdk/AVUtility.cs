// Stand-in for the maker's helpers (AVUtility, AVDebug, AVApplication); written from their callers in src/.
using System;
using System.Globalization;
using UnityEngine;

public static class AVUtility
{
	public static readonly Quaternion Quaternion90DegreesY = Quaternion.Euler(0f, 90f, 0f);
	public static readonly Quaternion Quaternion180DegreesY = Quaternion.Euler(0f, 180f, 0f);
	public static readonly Quaternion Quaternion270DegreesY = Quaternion.Euler(0f, 270f, 0f);

	public static void TweenPositionEaseInOut(GameObject go, float duration, Vector3 position)
	{
		TweenPosition.Begin(go, duration, position).method = UITweener.Method.EaseInOut;
	}

	public static void TweenScaleEaseInOut(GameObject go, float duration, Vector3 scale)
	{
		TweenScale.Begin(go, duration, scale).method = UITweener.Method.EaseInOut;
	}

	// Reverses the string and swaps each letter (ROT13) and digit (9-d): applying it twice gives the input back.
	public static string ScrambleStringFlip(string text)
	{
		char[] chars = new char[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[text.Length - 1 - i];
			if (c >= 'a' && c <= 'z') c = (char)('a' + (c - 'a' + 13) % 26);
			else if (c >= 'A' && c <= 'Z') c = (char)('A' + (c - 'A' + 13) % 26);
			else if (c >= '0' && c <= '9') c = (char)('9' - (c - '0'));
			chars[i] = c;
		}
		return new string(chars);
	}

	public static string NumberWithCommas(int number) { return number.ToString("#,0", CultureInfo.InvariantCulture); }

	public static string ShortenName(string name, int maxLength)
	{
		return name.Length <= maxLength ? name : name.Substring(0, maxLength - 3) + "...";
	}

	public static int RoundToNumber(int value, int step) { return (int)Math.Round(value / (double)step, MidpointRounding.AwayFromZero) * step; }

	public static int RoundFloatToInt(float value) { return Mathf.RoundToInt(value); }

	public static bool IsIOSDeviceGash() { return false; }

	public static GameObject CreateBillboardWithMaterial(Material material, float size)
	{
		GameObject billboard = new GameObject("Billboard");
		billboard.AddComponent<MeshRenderer>().material = material;
		billboard.transform.localScale = new Vector3(size, size, size);
		return billboard;
	}

	public static GameObject Instantiate(GameObject original) { return (GameObject)UnityEngine.Object.Instantiate(original); }
}

public static class AVDebug
{
	public static void Log(string message) { Debug.Log(message); }
	public static void LogWarning(string message) { Debug.LogWarning(message); }
	public static void LogError(string message) { Debug.LogError(message); }
}

public static class AVApplication
{
	public static bool HasKeyboard() { return true; }
	public static bool HasTouchscreen() { return false; }
	public static bool CanQuitToDesktop() { return true; }
}
