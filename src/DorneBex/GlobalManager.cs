using System;
using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Persistent root of the managers, kept across scenes; it also gives the device ids.
	/// </summary>
	public class GlobalManager : MonoBehaviour
	{
		#region Fields
		private static GlobalManager g_Instance = null;
		#endregion

		#region Properties
		/// <summary>The managers' root.</summary>
		public static GlobalManager Instance { get { return g_Instance; } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			// A second root, as when the first scene is loaded again, goes away with its managers.
			if (g_Instance != null && g_Instance != this)
			{
				DestroyImmediate(gameObject);
				return;
			}

			g_Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The device's own identifier.
		/// </summary>
		public static string GetUniqueDeviceID()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		/// <summary>
		/// The game's own identifier of this installation: a new GUID, saved with the player data
		/// the first time it is asked for.
		/// </summary>
		public static string GetSuperUniqueDeviceID()
		{
			if (string.IsNullOrEmpty(PlayerData.Instance.AdvertisingID))
			{
				PlayerData.Instance.AdvertisingID = Guid.NewGuid().ToString();
				PlayerData.Instance.Save(false);
			}

			return PlayerData.Instance.AdvertisingID;
		}
		#endregion
	}
}
