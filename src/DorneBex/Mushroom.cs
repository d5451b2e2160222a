/*
 * Pooled bounce object: Boing fires the Animator's Jump trigger, when an Animator exists, and
 * disables the collider. Initialize turns the collider back on and restarts the child animation,
 * so each spawn can be bounced on once.
 */
using UnityEngine;

namespace DorneBex
{
	public class Mushroom : MonoBehaviour, IObjectPoolInitialize, IObjectPoolDeactivate
	{
		private Animator m_AnimationController;
		private Collider2D m_Collider2D;
		private Animation m_Animation;

		public void Awake()
		{
			if (m_AnimationController == null)
			{
				m_AnimationController = GetComponent<Animator>();
			}

			if (m_Animation == null)
			{
				m_Animation = GetComponentInChildren<Animation>();
			}

			if (m_Collider2D == null)
			{
				m_Collider2D = GetComponent<Collider2D>();
			}
		}

		public void Boing()
		{
			if (m_AnimationController != null)
			{
				m_AnimationController.SetTrigger("Jump");
			}

			// Once the collider is off, nothing touches the mushroom again until Initialize turns
			// it back on.
			m_Collider2D.enabled = false;
		}

		public void Initialize()
		{
			if (m_AnimationController == null)
			{
				m_AnimationController = GetComponent<Animator>();
			}

			if (m_Animation == null)
			{
				m_Animation = GetComponentInChildren<Animation>();
			}

			if (m_Collider2D == null)
			{
				m_Collider2D = GetComponent<Collider2D>();
			}

			m_Animation.Play();
			m_Collider2D.enabled = true;
		}

		public void Deactivate()
		{
			// Only the animation stops here; the collider keeps whatever state Boing left it in.
			m_Animation.Stop();
		}
	}
}
