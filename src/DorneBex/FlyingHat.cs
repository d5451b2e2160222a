/*
 * Pooled object whose child animation restarts each time the pool initializes it; DoDestroy moves
 * it back to the origin and returns its parent object to the pool.
 */
using UnityEngine;

namespace DorneBex
{
	public class FlyingHat : MonoBehaviour, IObjectPoolInitialize
	{
		private Animation m_Animation;

		private void Awake()
		{
			if (m_Animation == null)
			{
				m_Animation = GetComponentInChildren<Animation>();
			}
		}

		public void DoDestroy()
		{
			transform.position = Vector3.zero;
			ObjectPool.Instance.Despawn(transform.parent.gameObject);
		}

		public void Initialize()
		{
			if (m_Animation == null)
			{
				m_Animation = GetComponentInChildren<Animation>();
			}
			m_Animation.Play();
		}
	}
}
