// Stand-in for Unity's Application, SystemInfo, QualitySettings and Debug (UnityEngine), written from their callers in src/.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>
		/// Sets QuitRequested instead of ending the process; the host's loop stops on it.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Prints the URL instead of opening it.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}

	public enum RuntimePlatform { WindowsPlayer = 2, Android = 11 }

	public enum SystemLanguage { English = 10, Finnish = 12, French = 14, Korean = 23, Russian = 30, Ukrainian = 37 }

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Windows 7 Service Pack 1 (6.1.7601) 64bit"; } }
		public static string deviceModel { get { return "PC"; } }
	}

	public static class QualitySettings
	{
		public static int GetQualityLevel() { return 3; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
		internal static void LogException(Exception exception) { Log(exception.ToString()); }
	}
}
