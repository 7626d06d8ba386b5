// Stand-in for Unity's Input, KeyCode and Touch (UnityEngine), written from their callers in src/.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_pendingAxes = new Dictionary<string, float>();
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		internal static void BeginFrame()
		{
			s_down = new HashSet<KeyCode>(s_pendingKeys);
			s_down.ExceptWith(s_held); // down only on the frame the key goes down
			s_held = new HashSet<KeyCode>(s_pendingKeys);
			s_pendingKeys.Clear();
			foreach (KeyValuePair<string, float> a in s_pendingAxes) s_axes[a.Key] = a.Value;
			s_pendingAxes.Clear();
		}
		internal static void Reset() { s_pendingKeys.Clear(); s_pendingAxes.Clear(); s_held.Clear(); s_down.Clear(); s_axes.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		/// <summary>
		/// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out float v) ? v : 0f; }

		/// <summary>
		/// Mouse, touch and accelerometer queries always report nothing here, unlike Unity, which
		/// reads the device.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return System.Array.Empty<Touch>(); } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}

	public struct Touch
	{
		public int fingerId { get; }
		public int tapCount { get; }
		public TouchPhase phase { get; }
		public Vector2 position { get; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		Escape = 27, Space = 32, A = 97, D = 100, P = 112, X = 120, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}
}
