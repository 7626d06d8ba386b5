// Stand-in for the maker's native dialog box (AVMsgBox): prints the dialog; a YES_NO one stays open until Answer; written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AVMsgBoxType { YES_NO }

public enum AVMsgBoxResponse { YES = 0, NO = 1 }

public static class AVMsgBox
{
	private static readonly Queue<Action<AVMsgBoxResponse>> s_Open = new Queue<Action<AVMsgBoxResponse>>();

	public static void Show(string title, string message)
	{
		Debug.Log("[Dialog] " + title + ": " + message + " [OK]");
	}

	public static void Show(string title, string message, AVMsgBoxType type, Action<AVMsgBoxResponse> callback)
	{
		Debug.Log("[Dialog] " + title + ": " + message + " [YES/NO]");
		s_Open.Enqueue(callback);
	}

	public static bool IsShowingDialog() { return s_Open.Count > 0; }

	// The player's answer to the oldest open YES_NO dialog (host command `answer`, tests).
	public static void Answer(AVMsgBoxResponse response)
	{
		if (s_Open.Count == 0) return;
		Action<AVMsgBoxResponse> callback = s_Open.Dequeue();
		Debug.Log("[Dialog] answered " + response);
		if (callback != null) callback(response);
	}
}
