/*
 * Connects a pooled object to ObjectPool. Initialize runs once per spawn: it calls the object's
 * IObjectPoolInitialize components and child randomizers, then computes the x border past which
 * the pool's Update despawns the object. Deactivate runs when the object returns to the pool: it
 * clears the flags and, except for sections, calls each IObjectPoolDeactivate in its children.
 */
using UnityEngine;
using System;

namespace DorneBex
{
	public class ReturnToPool : MonoBehaviour
	{
		[SerializeField]
		private ReturnType										m_Type;

		private float											m_HalfScreenWidth;
		[SerializeField]
		private float											m_MiddleScreenBorder;

		private AbstractRandomizer[]							m_Randomizer;

		[SerializeField]
		private float											m_Width;

		private bool											m_IsInitialized;
		private IObjectPoolInitialize[]							m_ObjectToInit;
		private IObjectPoolDeactivate[]							m_ObjectsToDeactivate;
		
		/// <summary>
		/// Awake fetches this only for Bee objects; Initialize uses it for the extra bee margin.
		/// </summary>
		private BeeController2									m_BeeController;
		private bool											m_IsInPool						= true;

		[SerializeField]
		private bool											m_IsStaticDepth					= true;

		#region Properties
		public ReturnType										Type										{ get { return m_Type; } set { m_Type = value; } }
		public bool												IsInPool									{ get { return m_IsInPool; } }
		public float											Width										{ get { return m_Width; } set { m_Width = value;} }
		public float											MiddleScreenBorder							{ get { return m_MiddleScreenBorder; } }
		#endregion

		#region Init
		private void Awake()
		{
			if (ReturnType.Bee.Equals(m_Type))
			{
				m_BeeController								= GetComponent<BeeController2>();
			}
		}

		private void Start()
		{
			// Initialize can run before Start on a fresh spawn, so both fetch the randomizers if
			// they are still missing.
			if (m_Randomizer == null)
			{
				m_Randomizer								= GetComponentsInChildren<AbstractRandomizer>();
			}
		}
		#endregion
		
		public void Initialize()
		{
			if (!m_IsInitialized)
			{
				if (m_ObjectToInit == null)
				{
					// Only components on this GameObject are initialized, whereas Deactivate also
					// reaches the children.
					m_ObjectToInit							= GetComponents<IObjectPoolInitialize>();
				}

				for (int i = 0; i < m_ObjectToInit.Length; i++)
				{
					m_ObjectToInit[i].Initialize();
				}

				if (m_Randomizer == null)
				{
					m_Randomizer							= GetComponentsInChildren<AbstractRandomizer>();
				}

				foreach (AbstractRandomizer randomizer in m_Randomizer)
				{
					randomizer.Randomize();
				}

				// reevalute half screen width, if static depth is used, better performance
				if (m_HalfScreenWidth == 0f || !m_IsStaticDepth)
				{
					m_HalfScreenWidth						= Utils.GetHalfScreenWidth(transform.position.z);
				}
				
				// Border = x + half screen width + width. For x 100, half width 15 and width 30
				// the border is 145, so the pool despawns the object once the camera centre passes
				// 145.
				m_MiddleScreenBorder						= (transform.position.x + m_HalfScreenWidth);
				m_Width										= Utils.GetWidth(transform, m_Type);
				
				m_MiddleScreenBorder						+= m_Width;
				
				if (ReturnType.Bee.Equals(m_Type))
				{
					// Bees get extra margin from their speed and a local x capped at 200: speed 2
					// at local x 45 adds 2 × 50 × 0.12 = 12.
					m_MiddleScreenBorder					+= m_BeeController.DirectedSpeed * Mathf.Min(transform.localPosition.x + 5f, 200f) * 0.12f;
				}

				m_IsInPool									= false;
				m_IsInitialized								= true;
			}
		}

		/// <summary>
		/// Deactivates all componentns that implement the IObjectPool-Deactivate (example bee controller -> sleep) 
		/// </summary>
		public void Deactivate()
		{
			m_IsInPool										= true;
			m_IsInitialized									= false;

			// Sections skip their children's Deactivate calls but are still flagged as pooled.
			if (ReturnType.Section.Equals(m_Type))
			{
				return;
			}

			if (m_ObjectsToDeactivate == null)
			{
				m_ObjectsToDeactivate						= GetComponentsInChildren<IObjectPoolDeactivate>();
			}

			for (int i = 0; i < m_ObjectsToDeactivate.Length; i++)
			{
				m_ObjectsToDeactivate[i].Deactivate();
			}
		}

		/// <summary>
		/// Pushes the despawn border further right; the next Initialize recomputes the border from
		/// scratch.
		/// </summary>
		public void AddExtraOffset(float in_Offset)
		{
			m_MiddleScreenBorder							+= in_Offset;
		}
	}
}
