/*
 * Runs a pooled pickup that, when the player touches it, tells MadBeeController about the smoke,
 * returns itself to ObjectPool, logs the collection and plays a sound. ReturnToPool calls
 * Initialize and Deactivate as the object enters and leaves play. These two methods keep a static
 * count of live smokers, which IsCurrentlySpawned reads. The initialized flag makes each spawn
 * change the count at most once.
 */
using UnityEngine;

namespace DorneBex
{
	public class BeeSmoker : MonoBehaviour, IObjectPoolInitialize, IObjectPoolDeactivate
	{
		/// <summary>
		/// Shared by all smokers; Initialize raises it, and Deactivate or OnDestroy lowers it.
		/// </summary>
		private static int							g_InstanceCount							= 0;

		private bool								m_IsInitialized;

		private Animation							m_Animation;
		private ParticleSystem						m_ParticleSystem;

		#region Properties
		public static bool							IsCurrentlySpawned						{ get { return g_InstanceCount > 0; } }
		#endregion
		#region Init
		/// <summary>
		/// Initialize can run before Start on a fresh spawn, so both fetch the components only if
		/// they are still missing.
		/// </summary>
		private void Start()
		{
			if (m_Animation == null)
			{
				m_Animation						= GetComponentInChildren<Animation>();
			}

			if (m_ParticleSystem == null)
			{
				m_ParticleSystem				= GetComponentInChildren<ParticleSystem>();
			}
		}

		private void OnDestroy()
		{
			// A live smoker destroyed with its scene leaves the count, so the next scene starts at zero.
			if (m_IsInitialized)
			{
				g_InstanceCount--;
			}
		}
		#endregion

		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			// Player test: for layer 8, 1 << 8 is 256, and the mask AND 256 equals 256 only when
			// bit 8 of PlayerMask is set.
			if ((GameConfiguration.Instance.PlayerMask.value & (1 << in_Other.gameObject.layer)) == (1 << in_Other.gameObject.layer) && !GameOver.Instance.IsGameOver)
			{
				MadBeeController.Instance.OnBeeSmoke();

				transform.position				= Vector3.zero;
				ObjectPool.Instance.Despawn(gameObject);

				EventTracker.Instance.TrackBeeSmokerCollect();

				PlayerSound.Instance.PlaySmoker ();
			}
		}

		public void Initialize()
		{
			if (!m_IsInitialized)
			{
				if (m_Animation == null)
				{
					m_Animation					= GetComponentInChildren<Animation>();
				}

				if (m_ParticleSystem == null)
				{
					m_ParticleSystem			= GetComponentInChildren<ParticleSystem>();
				}

				g_InstanceCount++;
				
				m_IsInitialized					= true;

				m_Animation.Play();

				// The particles start 0.1 seconds after the animation; Invoke calls FireUpSmoker
				// by name.
				Invoke("FireUpSmoker", 0.1f);
			}
		}

		private void FireUpSmoker()
		{
			m_ParticleSystem.Play ();
		}

		public void Deactivate()
		{
			if (m_IsInitialized)
			{
				g_InstanceCount--;
				
				m_IsInitialized = false;
			}

			m_Animation.Stop();
			m_ParticleSystem.Stop ();
		}
	}
}
