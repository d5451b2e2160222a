/*
 * Shows or hides the player's hat, and spawns a flying hat from the pool when the hat is lost.
 * Awake registers the single Instance. If a Hat booster is active, Awake consumes it and shows the
 * hat at once. BeekeeperHatTrigger sets IsActive to true when its pickup is touched. Initialize
 * and Deactivate only play and stop the animation.
 */
using UnityEngine;
using System;

namespace DorneBex
{
	public class BeekeeperHat : MonoBehaviour, IObjectPoolInitialize, IObjectPoolDeactivate
	{
		private static BeekeeperHat					g_Instance								= null;
		
		private bool                     			m_IsActive       						= false;

		[SerializeField]
		private GameObject							m_FlyingHatPrefab;

		private  Animation							m_Animation;
		private SpriteRenderer						m_SpriteRenderer;

		#region Properties
		public static BeekeeperHat					Instance								{ get { return g_Instance; } }

		public bool                      			IsActive									{ get { return m_IsActive;}
			// Setting true only shows the sprite. Every assignment of false, even when the hat is
			// already hidden, spawns one flying hat, parents it at local (1, 1, 1) and plays the
			// sound.
			set
			{
				m_SpriteRenderer.enabled										= value;
				m_IsActive 														= value;

				if (!value)
				{
					GameObject flyingHat										= ObjectPool.Instance.Spawn(m_FlyingHatPrefab, transform.position);
					flyingHat.transform.parent									= transform;
					flyingHat.transform.localPosition							= new Vector3(1, 1, 1);
					flyingHat.GetComponentInChildren<FlyingHat>().Initialize();

					PlayerSound.Instance.PlayFlyingHat();
				}
			}
		}
		#endregion
		#region Init
		/// <summary>
		/// The renderer is fetched before the booster check because the IsActive setter uses it.
		/// </summary>
		private void Awake()
		{
			g_Instance									= this;

			if (m_Animation == null)
			{
				m_Animation								= GetComponentInChildren<Animation>();
			}

			if (m_SpriteRenderer == null)
			{
				m_SpriteRenderer						= GetComponentInChildren<SpriteRenderer>();
			}

			// atm you only get one hat per run
			if (PlayerData.Instance.ActiveBoosters.Contains(BoosterType.Hat))
			{
				PlayerData.Instance.RemoveBooster(BoosterType.Hat);
				IsActive								= true;
			}
		}
		#endregion
		public void Initialize()
		{
			if (m_Animation == null)
			{
				m_Animation								= GetComponentInChildren<Animation>();
			}

			m_Animation.Play();
		}

		public void Deactivate()
		{
			m_Animation.Stop();
		}
	}
}
