// Part of the stand-in for the Unity engine: input. No device is read: nothing is pressed or touched.
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition => Vector3.zero;
		public static bool anyKeyDown => false;
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];

		public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
		public static bool GetKey(KeyCode key) => false;
		public static bool GetKeyDown(KeyCode key) => false;
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
		/// <summary>
		/// Any button or axis name gives false or 0 here; Unity throws an ArgumentException for a
		/// name not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => false;
		public static bool GetButtonUp(string buttonName) => false;
		public static float GetAxis(string axisName) => 0f;
		public static float GetAxisRaw(string axisName) => 0f;
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Comma = 44,
		Period = 46,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		CapsLock = 301,
		ScrollLock = 302,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		RightCommand = 309,
		RightApple = 309,
		LeftCommand = 310,
		LeftApple = 310,
		LeftWindows = 311,
		RightWindows = 312,
		AltGr = 313,
		Print = 316,
		SysReq = 317,
		Break = 318,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324
	}
}
