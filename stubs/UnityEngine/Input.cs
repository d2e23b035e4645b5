// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine is not available here): one
// finger fed by the host (Host.TouchDown/TouchMove/TouchUp, mirrored on mouse button 0) and keys pressed for
// one frame (Host.KeyDown); the state advances once per frame through Input.NextFrame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static Vector2 _hostPosition;
		private static bool _downPending, _upPending, _active;
		private static Touch _touch;
		private static Vector3 _mousePosition;
		private static HashSet<KeyCode> _keysPending = new HashSet<KeyCode>(), _keys = new HashSet<KeyCode>();

		public static int touchCount
		{
			// Reports at most one finger, driven by the host; Unity reports every touch the device
			// has.
			get { return _active ? 1 : 0; }
		}

		public static Touch[] touches
		{
			get { return _active ? new[] { _touch } : new Touch[0]; }
		}

		public static Vector3 mousePosition
		{
			// This moves only while a finger is down and keeps its last value otherwise; Unity
			// follows the pointer even when no button is held.
			get { return _mousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && _active && _touch.phase != TouchPhase.Ended;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && _active && _touch.phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && _active && _touch.phase == TouchPhase.Ended;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _keys.Contains(key);
		}

		internal static void Press(Vector2 position)
		{
			_hostPosition = position;
			_downPending = true;
			_upPending = false;
		}

		internal static void Move(Vector2 position)
		{
			_hostPosition = position;
		}

		internal static void Release()
		{
			_upPending = _downPending || _active;
		}

		internal static void PressKey(KeyCode key)
		{
			_keysPending.Add(key);
		}

		// Called by the frame loop at the start of each frame.
		internal static void NextFrame()
		{
			_keys = _keysPending;
			_keysPending = new HashSet<KeyCode>();
			if (_active && _touch.phase == TouchPhase.Ended)
				_active = false;
			if (_downPending)
			{
				_downPending = false;
				_active = true;
				_touch = new Touch { position = _hostPosition, phase = TouchPhase.Began };
			}
			else if (_active)
			{
				_touch.deltaPosition = _hostPosition - _touch.position;
				_touch.position = _hostPosition;
				_touch.phase = _upPending ? TouchPhase.Ended : _touch.deltaPosition != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
				_upPending = false;
			}
			if (_active)
				_mousePosition = new Vector3(_touch.position.x, _touch.position.y, 0f);
		}

		internal static void Clear()
		{
			_downPending = _upPending = _active = false;
			_touch = default(Touch);
			_mousePosition = Vector3.zero;
			_keysPending.Clear();
			_keys.Clear();
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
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
		Escape = 27
	}
}
