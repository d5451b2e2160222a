using UnityEngine;

using UnityEngine.SceneManagement;

namespace DorneBex
{
    /// <summary>
    /// This class displays Gelee Royales earned on the in-game-menu
    /// </summary>
    public class GeleeRoyaleCounter : MonoBehaviour
    {
        static GeleeRoyaleCounter g_Instance;

        private UILabel m_Label;

        /// <summary>
        /// The awake method is called once while all elements ere loaded.
        ///Registers the static instance of this class.
        /// </summary>
        private void Awake()
        {
            // The most recently awakened counter becomes the instance.
            g_Instance = this;
        }

         void Start()
         {
             // Only build scene 1 fills the label at start. Elsewhere it waits for an
             // UpdateDisplay call.
             if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
             {
                 UpdateDisplay();
             }
         }

        /// <summary>
        /// Sets the gelee count to gelee count related to the player data
        /// </summary>
        public void UpdateDisplay()
        {
            UpdateDisplay(PlayerData.Instance.GeleeRoyal);
        }

        /// <summary>
        /// This method sets the gelee count to a defined value
        /// </summary>
        /// <param name="in_Value">The value to show</param>
        public void UpdateDisplay(int in_Value)
        {
            // Shows the raw number with no formatting.
            GetComponent<UILabel>().text = in_Value.ToString();
        }

        /// <summary>
        /// This property gives back the singleton instance of this class
        /// </summary>
        public static GeleeRoyaleCounter Instance
        {
            get
            {
                return g_Instance;
            }
        }
    }
}
