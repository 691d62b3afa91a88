// Stands in for UnityEngine.Input, Touch and TouchPhase: one pointer fed by EngineHost.SetPointer. Each frame
// derives the touch phase (Began/Moved/Stationary/Ended); the mouse button 0 and "Fire1" follow the same
// pointer (touch devices simulate the mouse); a desktop device reports no touches.
namespace UnityEngine
{
	/// <summary>
	/// mFrame latches the host's pointer each frame; a press released before it still reads as held
	/// for that frame.
	/// </summary>
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		static bool sRawDown, sPendingPress, sDown, sPrevDown;
		static Vector2 sRawPos, sPos, sPrevPos;

		internal static void mSetPointer(bool aDown, Vector2 aPos)
		{
			if (aDown && !sRawDown) sPendingPress = true;
			sRawDown = aDown;
			sRawPos = aPos;
		}

		internal static void mFrame()
		{
			sPrevDown = sDown;
			sPrevPos = sPos;
			sDown = sRawDown || (sPendingPress && !sPrevDown);
			sPendingPress = false;
			sPos = sRawPos;
		}

		internal static void mReset()
		{
			sRawDown = sPendingPress = sDown = sPrevDown = false;
			sRawPos = sPos = sPrevPos = new Vector2(0f, 0f);
		}

		static bool mTouching { get { return (sDown || sPrevDown) && EngineHost.DeviceType != DeviceType.Desktop; } }

		public static int touchCount { get { return mTouching ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || !mTouching) throw new System.ArgumentException("Index out of bounds.");
			Touch t = new Touch();
			t.position = sPos;
			if (sDown && !sPrevDown) t.phase = TouchPhase.Began;
			else if (!sDown) t.phase = TouchPhase.Ended;
			else t.phase = sPos.x != sPrevPos.x || sPos.y != sPrevPos.y ? TouchPhase.Moved : TouchPhase.Stationary;
			return t;
		}

		public static Vector3 mousePosition { get { return new Vector3(sPos.x, sPos.y, 0f); } }

		/// <summary>
		/// Other buttons always give false, unlike Unity, which also reports right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && sDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sDown && !sPrevDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !sDown && sPrevDown; }

		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && sDown; }
	}
}
