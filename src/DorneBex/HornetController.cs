using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Hornet enemy; it holds the flag that keeps hornets idle until the level is started with GO.
	/// </summary>
	public class HornetController : MonoBehaviour
	{
		#region Fields
		private static bool g_IsGameStarted = false;
		#endregion

		#region Properties
		/// <summary>Whether the run has started, so hornets may move.</summary>
		public static bool IsGameStarted
		{
			set { g_IsGameStarted = value; }
		}
		#endregion
	}
}
