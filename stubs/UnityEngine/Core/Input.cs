// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity engine). No device: no touches, mouse at
// (0,0,0), no acceleration, axes 0. The values have setters so a player program can inject input.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		static Touch[] s_aTouches = new Touch[0];
		static readonly Dictionary<string, float> s_dicAxes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> s_setKeysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static Touch[] touches
		{
			get { return (Touch[])s_aTouches.Clone(); }
			set { s_aTouches = value ?? new Touch[0]; }
		}

		public static int touchCount { get { return s_aTouches.Length; } }

		public static Touch GetTouch(int index)
		{
			return s_aTouches[index];
		}

		public static float GetAxis(string axisName)
		{
			float fValue;
			return axisName != null && s_dicAxes.TryGetValue(axisName, out fValue) ? fValue : 0f;
		}

		public static void SetAxis(string axisName, float value)
		{
			s_dicAxes[axisName] = value;
		}

		// True during the frame after SetKeyDown; EngineLoop.Frame clears it at the frame's end.
		public static bool GetKeyDown(KeyCode key)
		{
			return s_setKeysDown.Contains(key);
		}

		public static void SetKeyDown(KeyCode key)
		{
			s_setKeysDown.Add(key);
		}

		internal static void EndFrame()
		{
			s_setKeysDown.Clear();
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
