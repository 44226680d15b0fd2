// Stand-in for UnityEngine.Input: keys pressed by the host or a test (PressKey: down this frame, up the next).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Menu
	}

	public static class Input
	{
		static readonly List<KeyCode> _pending = new List<KeyCode>();
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		static HashSet<KeyCode> _down = new HashSet<KeyCode>();
		static HashSet<KeyCode> _up = new HashSet<KeyCode>();

		/// Presses a key for one frame, starting with the next frame.
		public static void PressKey(KeyCode key) { _pending.Add(key); }

		internal static void NextFrame()
		{
			_up = new HashSet<KeyCode>(_held);
			_held.Clear();
			_down = new HashSet<KeyCode>(_pending);
			foreach (KeyCode k in _pending) { _held.Add(k); _up.Remove(k); }
			_pending.Clear();
		}

		internal static void Reset() { _pending.Clear(); _held.Clear(); _down.Clear(); _up.Clear(); }

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
	}
}
