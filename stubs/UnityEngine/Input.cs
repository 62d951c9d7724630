// Stands in for the Unity engine: the device's input, fed by the host program through Player.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, LeftAlt, B, C }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
			deltaTime = Time.fixedDeltaTime;
		}
		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public float deltaTime { get; private set; }
		public TouchPhase phase { get; private set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static bool mouse, lastMouse;
		static Touch[] _touches = new Touch[0];

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static int touchCount { get { return _touches.Length; } }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static float GetAxisRaw(string axisName)
		{
			// Only the arrow keys drive these axes here, whereas Unity's default Horizontal and
			// Vertical axes also read the A, D, W and S keys and joysticks.
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
			throw new System.ArgumentException("Input Axis " + axisName + " is not setup.");
		}
		public static bool GetButton(string buttonName)
		{
			if (buttonName == "Jump") return GetKey(KeyCode.Space);
			if (buttonName == "Fire2") return GetKey(KeyCode.LeftAlt);
			throw new System.ArgumentException("Input Button " + buttonName + " is not setup.");
		}
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always give false, unlike Unity, which
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !lastMouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && lastMouse; }

		// ---- fed by the host ----
		internal static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		internal static void SetMouse(Vector3 position, bool down) { mousePosition = position; mouse = down; }
		internal static void SetAcceleration(Vector3 a) { acceleration = a; }
		internal static void SetTouches(Touch[] t) { _touches = t; }
		internal static void EndFrame()
		{
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			lastMouse = mouse;
		}
		internal static void Reset()
		{
			keys.Clear(); lastKeys.Clear();
			mouse = lastMouse = false;
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			_touches = new Touch[0];
		}
	}
}
