// Stand-in for Unity 4's Input on an Android device: touches, with the mouse simulated from the
// first touch as Unity does, and the keys (Escape is the device's back key). The host presses and
// releases them between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		P = 112,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289
	}

	public struct Touch
	{
		internal Vector2 m_position;
		internal TouchPhase m_phase;

		public Vector2 position { get { return m_position; } }
		public TouchPhase phase { get { return m_phase; } }
	}

	public static class Input
	{
		static bool s_touching;
		static Touch s_touch;
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

		internal static void Reset()
		{
			s_touching = false;
			s_held.Clear();
			s_up.Clear();
		}

		/// <summary>The host's finger: down at pos, or still down there.</summary>
		public static void Press(Vector2 pos)
		{
			s_touch.m_phase = !s_touching ? TouchPhase.Began : TouchPhase.Stationary;
			s_touch.m_position = pos;
			s_touching = true;
		}

		/// <summary>The finger lifts: the touch ends in the next frame.</summary>
		public static void Release()
		{
			if (s_touching)
				s_touch.m_phase = TouchPhase.Ended;
		}

		public static void PressKey(KeyCode key)
		{
			s_held.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			s_held.Remove(key);
			s_up.Add(key);
		}

		/// <summary>After each frame: a began touch stays down, an ended one is gone, and the key
		/// edges are cleared.</summary>
		internal static void EndFrame()
		{
			if (s_touching && s_touch.m_phase == TouchPhase.Ended)
				s_touching = false;
			else if (s_touching)
				s_touch.m_phase = TouchPhase.Stationary;
			s_up.Clear();
		}

		public static int touchCount { get { return s_touching ? 1 : 0; } }

		public static Touch GetTouch(int index) { return s_touch; }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

		public static bool GetMouseButton(int button) { return button == 0 && s_touching; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_touching && s_touch.m_phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_touching && s_touch.m_phase == TouchPhase.Ended; }

		public static Vector3 mousePosition { get { return new Vector3(s_touch.m_position.x, s_touch.m_position.y, 0f); } }
	}
}
