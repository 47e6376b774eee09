// Plain stand-in for Unity's Input: the host sets one frame's key and mouse events; the mouse position stays.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		static KeyCode key;
		static bool down, up;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && k == key; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		internal static void Set(KeyCode k, bool mouseDown, bool mouseUp, Vector3 position) {
			key = k;
			down = mouseDown;
			up = mouseUp;
			mousePosition = position;
		}

		internal static void EndFrame() {
			key = KeyCode.None;
			down = false;
			up = false;
		}

		internal static void Reset() {
			EndFrame();
			mousePosition = Vector3.zero;
		}
	}
}
