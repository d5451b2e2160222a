/*
 * Holds the in-game audio sources and offers one method per sound through a static Instance. Awake
 * points Instance at the newest object, which is not kept across scenes, and starts the music when
 * music is enabled. Every Play method plays its source only when sound is enabled. StopMusic
 * always stops, while StopMagnet also depends on the sound setting.
 */
using UnityEngine;

namespace DorneBex
{
	public class PlayerSound : MonoBehaviour
	{
        #region member variable
        /// <summary>
        /// Overwritten by every Awake, so when there are several objects, callers reach the last
        /// one to wake.
        /// </summary>
        private static PlayerSound g_Instance;

		/// <summary>
		/// Music source, started only in Awake; nothing in this class starts it again after
		/// StopMusic.
		/// </summary>
		[SerializeField]
		private AudioSource m_Music;

        [SerializeField]
        private AudioSource m_Ouch;

        [SerializeField]
        private AudioSource m_GameOver;

        [SerializeField]
        private AudioSource m_Collect;

        [SerializeField]
        private AudioSource m_CollectHive;

        [SerializeField]
        private AudioSource m_PickUpHat;

        [SerializeField]
        private AudioSource m_MushroomJump;

        [SerializeField]
        private AudioSource m_Jump;

        [SerializeField]
        private AudioSource m_BeeJump;

        [SerializeField]
        private AudioSource m_Landing;

        [SerializeField]
        private AudioSource m_Smoker;

        [SerializeField]
        private AudioSource m_BreakingPot;

        [SerializeField]
        private AudioSource m_RockFall;

        [SerializeField]
        private AudioSource m_FlyingHat;

        [SerializeField]
        private AudioSource m_Victory;

        [SerializeField]
        private AudioSource m_HornetHit;

        /// <summary>
        /// The only effect with a matching stop method.
        /// </summary>
        [SerializeField]
        private AudioSource m_Magnet;

        [SerializeField]
        private AudioSource m_BreakingPlank;
        #endregion

        #region member methods
        #region unity methods
        /// <summary>
        /// Runs when the object is created, so the music starts as soon as the gameplay object
        /// exists, based on the music setting at that moment.
        /// </summary>
        private void Awake()
        {
			g_Instance = this;

			if(PlayerData.Instance.IsMusicEnabled)
			{
				this.m_Music.Play();
			}
        }
        #endregion

        /// <summary>
        /// Stops the music without looking at the music setting.
        /// </summary>
        public void StopMusic()
		{
			this.m_Music.Stop();
		}

        /// <summary>
        /// Each effect method reads IsSoundEnabled when it is called, so a changed setting applies
        /// to the next sound without a restart.
        /// </summary>
        public void PlayOuch()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Ouch.Play();
            }
        }

        public void PlayGameOver()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_GameOver.Play();
            }
        }

        public void PlayCollect()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Collect.Play();
            }
        }

        public void PlayCollectHive()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_CollectHive.Play();
            }
        }

        public void PlayPickUpHat()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_PickUpHat.Play();
            }
        }

        public void PlayMushroomJump()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_MushroomJump.Play();
            }
        }

        public void PlayJump()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Jump.Play();
            }
        }

        public void PlayBeeJump()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_BeeJump.Play();
            }
        }

        public void PlayLanding()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Landing.Play();
            }
        }

        public void PlaySmoker()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Smoker.Play();
            }
        }

        public void PlayBreakingPot()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_BreakingPot.Play();
            }
        }

        public void PlayRockfall()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_RockFall.Play();
            }
        }

        public void PlayFlyingHat()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_FlyingHat.Play();
            }
        }

        public void PlayVictory()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Victory.Play();
            }
        }

        public void PlayHornetHit()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_HornetHit.Play();
            }
        }

        public void PlayMagnet()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Magnet.Play();
            }
        }

        /// <summary>
        /// When sound is disabled the Stop call is skipped, so a magnet sound started earlier keeps
        /// playing if sound was turned off in between.
        /// </summary>
        public void StopMagnet()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Magnet.Stop();
            }
        }

        public void PlayBreakingPlank()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_BreakingPlank.Play();
            }
        }

		/// <summary>
		/// Null until some PlayerSound has woken.
		/// </summary>
		public static PlayerSound Instance
		{
			get { return g_Instance; }
		}
        #endregion
    }
}
