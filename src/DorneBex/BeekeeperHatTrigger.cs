/*
 * Runs the hat pickup: when a player-layer collider touches it outside game over, it turns on
 * BeekeeperHat, plays the pickup sound, returns itself to ObjectPool and logs the collection.
 * Initialize and Deactivate keep a static count of live pickups for IsCurrentlySpawned, and the
 * flag allows one increment and one decrement per spawn.
 */
using UnityEngine;

namespace DorneBex
{
	public class BeekeeperHatTrigger : MonoBehaviour, IObjectPoolInitialize, IObjectPoolDeactivate
	{
		private static int							g_InstanceCount							= 0;

		private bool								m_IsInitialized;

		#region Properties
		public static bool 							IsCurrentlySpawned						{ get { return g_InstanceCount > 0; } }
		#endregion

		#region Init
		private void OnDestroy()
		{
			// A live hat destroyed with its scene leaves the count, so the next scene starts at zero.
			if (m_IsInitialized)
			{
				g_InstanceCount--;
			}
		}
		#endregion
		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			// The hit counts only when the bit for the collider's layer is set in PlayerMask.
			if ((GameConfiguration.Instance.PlayerMask.value & (1 << in_Other.gameObject.layer)) == (1 << in_Other.gameObject.layer) && !GameOver.Instance.IsGameOver)
			{
				BeekeeperHat.Instance.IsActive			= true;

				PlayerSound.Instance.PlayPickUpHat();

				transform.position						= Vector3.zero;
				ObjectPool.Instance.Despawn(gameObject);

				EventTracker.Instance.TrackBeekepperHatCollect();
			}
		}

		public void Initialize()
		{
			if (!m_IsInitialized)
			{
				g_InstanceCount++;
				
				m_IsInitialized						= true;
			}
		}

		public void Deactivate()
		{
			if (m_IsInitialized)
			{
				g_InstanceCount--;
				
				m_IsInitialized						= false;
			}
		}
	}
}
