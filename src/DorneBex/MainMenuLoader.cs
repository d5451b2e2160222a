using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class handles the call of the SceneManager handling a asynchrone scene loading
    /// </summary>
    public class MainMenuLoader : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_LoadProgressLabel = null;

        private SceneManager m_SceneManager = null;

        [SerializeField]
        private float m_MinLoadingTime = 2.0f;

        void Start()
        {
            m_SceneManager = SceneManager.Instance;
            // The loading screen stays up for at least this many seconds.
            m_SceneManager.LoadMenu(m_MinLoadingTime);
        }

        void Update()
        {
            if (m_SceneManager.IsLoading)
            {
                // LoadProgress is shown as is, followed by a percent sign.
                m_LoadProgressLabel.text = m_SceneManager.LoadProgress.ToString() + "%";
            }
        }
    }
}
