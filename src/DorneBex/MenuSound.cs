/*
 * Keeps one menu audio player alive across scene loads and routes menu music and effects through
 * it. Awake keeps the first instance as the static Instance and destroys later copies. Music plays
 * only while the scene with build index 1 is active and music is enabled, checked at Start and
 * again after every scene load. Each effect method plays its AudioSource only when sound is
 * enabled, while PlayMusic and StopMusic ignore the settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DorneBex
{
    public class MenuSound : MonoBehaviour
	{
		#region member variable
		private static MenuSound g_Instance = null;
        /// <summary>
        /// Static, so the flag survives scene loads and marks that a surviving instance already
        /// exists.
        /// </summary>
        private static bool g_IsInitialized;
        #endregion

        #region member methods
        #region unity methods
        private void Awake()
        {
            if (g_IsInitialized == true)
            {
                // A copy that arrives with a newly loaded scene is removed at once, so only the
                // first instance answers to Instance.
                DestroyImmediate(gameObject);
            }
            else
            {
                g_Instance = this;
                g_IsInitialized = true;

                // Keeps this object and its audio sources through scene changes.
                DontDestroyOnLoad(gameObject);
            }
        }

        private void Start()
        {
            // Starts the music when the object first appears in build index 1; later scene changes
            // go through OnLevelFinishedLoading.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1 && PlayerData.Instance.IsMusicEnabled)
            {
                this.m_Music.Play();
            }
        }

        private void OnEnable()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishedLoading;
        }

        private void OnDisable()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelFinishedLoading;
        }

        /// <summary>
        /// Runs after each scene load. In build index 1 with music enabled Play is called again; in
        /// every other case the music stops, so leaving that scene silences it.
        /// </summary>
        private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1 && PlayerData.Instance.IsMusicEnabled)
            {
                this.m_Music.Play();
            }
            else
            {
                this.m_Music.Stop();
            }
        }
        #endregion

        /// <summary>
        /// Does not check the music setting.
        /// </summary>
        public void PlayMusic()
        {
            this.m_Music.Play();
        }

        public void StopMusic()
        {
            this.m_Music.Stop();
        }

        public void PlayPress()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Press.Play();
            }
        }

        public void PlayClick()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Click.Play();
            }
        }

        public void PlayFlyIn()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_FlyIn.Play();
            }
        }

        public void PlayFlyOut()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_FlyOut.Play();
            }
        }

        public void PlayPling()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Pling.Play();
            }
        }

        public void PlayBang()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Bang.Play();
            }
        }

        public void PlayGlitterBang()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_GlitterBang.Play();
            }
        }

        public void PlayGlitter()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Glitter.Play();
            }
        }

        public void PlayPlock()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_Plock.Play();
            }
        }

        public void PlayTaskComplete()
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_TaskComplete.Play();
            }
        }

        /// <summary>
        /// Sets the volume before playing, and the chosen volume stays on the source for later
        /// plays as well.
        /// </summary>
        public void PlayTicTac(float in_Volume)
        {
            if (PlayerData.Instance.IsSoundEnabled)
            {
                this.m_TicTac.volume = in_Volume;
                this.m_TicTac.Play();
            }
        }

        #region member variable
		/// <summary>
		/// Audio sources assigned in the Inspector, one per sound, each played through its own
		/// method.
		/// </summary>
		[SerializeField]
		private AudioSource m_Music;

		[SerializeField]
		private AudioSource m_Click;

		[SerializeField]
		private AudioSource m_Press;

		[SerializeField]
		private AudioSource m_FlyIn;

		[SerializeField]
		private AudioSource m_FlyOut;

        [SerializeField]
        private AudioSource m_Pling;

        [SerializeField]
        private AudioSource m_Bang;

        [SerializeField]
        private AudioSource m_GlitterBang;

        [SerializeField]
        private AudioSource m_Glitter;

        [SerializeField]
        private AudioSource m_Plock;

        [SerializeField]
        private AudioSource m_TaskComplete;

        [SerializeField]
        private AudioSource m_TicTac;
        #endregion

        public static MenuSound Instance
		{
			get { return g_Instance; }
		}
        #endregion
    }
}
