/*
 * Pooled collectible: when an object tagged Player enters, it spawns an optional explosion offset
 * from itself, adds m_Value to the score, and returns to the pool. It then plays the sound and
 * tracking event chosen by its value. Initialize and Deactivate start and stop its child animation
 * and particles across reuses.
 */
using UnityEngine;

namespace DorneBex
{
	public class Honey : MonoBehaviour, IObjectPoolInitialize, IObjectPoolDeactivate
	{
		[SerializeField]
		private GameObject m_ExplodePrefab;

		[SerializeField]
		private int m_Value = 1;
		[SerializeField]
		private Vector3 m_ExplosionOffset = new Vector3(1.5f, 1.5f, 0f);

		private Animation m_Animation;
		private ParticleSystem m_ParticleSystem;

		public void Awake()
		{
			if (m_Animation == null)
			{
				m_Animation = GetComponentInChildren<Animation>();
			}

			if (m_ParticleSystem == null)
			{
				m_ParticleSystem = GetComponentInChildren<ParticleSystem>();
			}
		}

		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			// Only the Player tag counts; the collectible ignores every other trigger contact.
			if (in_Other.tag == "Player")
			{
				if (m_ExplodePrefab != null)
				{
					ObjectPool.Instance.Spawn(m_ExplodePrefab, this.transform.position + m_ExplosionOffset);
				}

				Score.Instance.CountHoney(m_Value);
				// The position is reset to the origin before the object goes back into the pool.
				transform.position = Vector3.zero;
				ObjectPool.Instance.Despawn(this.gameObject);

				// A value of exactly 1 counts as a single honey; any other value uses the hive
				// sound and tracking event.
				if (m_Value == 1)
				{
					PlayerSound.Instance.PlayCollect();
					EventTracker.Instance.TrackHoneyCollect();
				}
				else
				{
					PlayerSound.Instance.PlayCollectHive();
					EventTracker.Instance.TrackHiveCollect();
				}
			}
		}

		public void Initialize()
		{
			if (m_Animation == null)
			{
				m_Animation = GetComponentInChildren<Animation>();
			}

			if (m_ParticleSystem == null)
			{
				m_ParticleSystem = GetComponentInChildren<ParticleSystem>();
			}

			m_Animation.Play();
			m_ParticleSystem.Play();
		}

		public void Deactivate()
		{
			m_Animation.Stop();
			m_ParticleSystem.Stop();
		}
	}
}
