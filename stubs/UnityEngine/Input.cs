// Stand-in for the Unity engine's Input, Touch and TouchPhase (UnityEngine): touches and device tilt given by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Phase of a touch.
	/// </summary>
	public enum TouchPhase
	{
		/// <summary>The finger touched the screen this frame.</summary>
		Began = 0,
		/// <summary>The finger was lifted this frame.</summary>
		Ended = 3
	}

	/// <summary>
	/// One finger on the screen.
	/// </summary>
	public struct Touch
	{
		/// <summary>Identifies the finger while it touches.</summary>
		public int fingerId { get; set; }

		/// <summary>Screen position in pixels.</summary>
		public Vector2 position { get; set; }

		/// <summary>Phase in this frame.</summary>
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Touches and acceleration; a touch begun by the host is Began for one frame, Ended the next, then gone.
	/// </summary>
	public static class Input
	{
		#region Fields
		private static List<Touch> g_Touches = new List<Touch>();
		private static List<Vector2> g_NewTouches = new List<Vector2>();
		private static Vector3 g_Acceleration = Vector3.zero;
		#endregion

		#region Properties
		/// <summary>Number of touches this frame.</summary>
		public static int touchCount
		{
			get { return g_Touches.Count; }
		}

		/// <summary>Device acceleration (set by the host).</summary>
		public static Vector3 acceleration
		{
			get { return g_Acceleration; }
		}
		#endregion

		#region Public Methods
		/// <summary>The touch at that index this frame.</summary>
		public static Touch GetTouch(int index)
		{
			return g_Touches[index];
		}
		#endregion

		#region Internal Methods
		/// <summary>Host.BeginTouch: a touch begins next frame at that screen point.</summary>
		internal static void BeginTouch(Vector2 in_ScreenPoint)
		{
			g_NewTouches.Add(in_ScreenPoint);
		}

		/// <summary>Host.SetAcceleration.</summary>
		internal static void SetAcceleration(Vector3 in_Acceleration)
		{
			g_Acceleration = in_Acceleration;
		}

		/// <summary>Advances the touches: Ended ones go, Began ones end, new ones begin.</summary>
		internal static void BeginFrame()
		{
			g_Touches.RemoveAll(l_Touch => l_Touch.phase == TouchPhase.Ended);

			for (int i = 0; i < g_Touches.Count; i++)
			{
				Touch l_Touch = g_Touches[i];
				l_Touch.phase = TouchPhase.Ended;
				g_Touches[i] = l_Touch;
			}

			foreach (Vector2 l_Point in g_NewTouches)
			{
				int l_FingerId = 0;

				while (g_Touches.Exists(l_Touch => l_Touch.fingerId == l_FingerId))
				{
					l_FingerId++;
				}

				g_Touches.Add(new Touch { fingerId = l_FingerId, position = l_Point, phase = TouchPhase.Began });
			}

			g_NewTouches.Clear();
		}

		/// <summary>No touches, no tilt (Host.Reset).</summary>
		internal static void Reset()
		{
			g_Touches.Clear();
			g_NewTouches.Clear();
			g_Acceleration = Vector3.zero;
		}
		#endregion
	}
}
