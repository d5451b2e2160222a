/*
 * Pooled pickup that turns on the magnet effect when a player-mask collider enters while the game
 * is not over, and then returns itself to the pool. A static count of initialized instances backs
 * IsCurrentlySpawned. m_IsInitialized makes each instance add to that count at most once and
 * remove itself once, on Deactivate or OnDestroy.
 */
using UnityEngine;

namespace DorneBex
{
	public class Magnet : MonoBehaviour, IObjectPoolInitialize, IObjectPoolDeactivate
	{
		private static int g_InstanceCount = 0;

		private bool m_IsInitialized;
		private Animation m_Animation;

		/// <summary>
		/// True while at least one magnet is initialized and not yet deactivated or destroyed.
		/// </summary>
		public static bool IsCurrentlySpawned
		{
			get { return g_InstanceCount > 0; }
		}

		private void Start()
		{
			if (m_Animation == null)
			{
				m_Animation = GetComponentInChildren<Animation>();
			}
		}

		private void OnDestroy()
		{
			// A live magnet destroyed with its scene leaves the count, so no count is left over
			// for the next scene.
			if (m_IsInitialized)
			{
				g_InstanceCount--;
			}
		}

		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			if ((GameConfiguration.Instance.PlayerMask.value & 1 << in_Other.gameObject.layer) == 1 << in_Other.gameObject.layer &&
				!GameOver.Instance.IsGameOver)
			{
				MagnetController.Instance.ActivateMagnet();

				transform.position = Vector3.zero;
				ObjectPool.Instance.Despawn(this.gameObject);
				EventTracker.Instance.TrackMagnetCollect();
			}
		}

		public void Initialize()
		{
			// A repeated call without a Deactivate in between changes nothing, so the count is
			// never raised twice for one instance.
			if (!m_IsInitialized)
			{
				if (m_Animation == null)
				{
					m_Animation = GetComponentInChildren<Animation>();
				}

				g_InstanceCount++;
				m_IsInitialized = true;
				m_Animation.Play();
			}
		}

		public void Deactivate()
		{
			if (m_IsInitialized)
			{
				g_InstanceCount--;
				m_IsInitialized = false;
			}

			m_Animation.Stop();
		}
	}
}
