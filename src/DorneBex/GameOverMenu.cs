using UnityEngine;


namespace DorneBex
{
    /// <summary>
    /// This class represents the GameOverMenu.
    /// It can be overwritten to add additional functionality.
    /// </summary>
    public class GameOverMenu : Menu
    {
        [SerializeField]
        private GameObject m_BeeText = null;

        [SerializeField]
        private GameObject m_BrokenPotText = null;

        [SerializeField]
        private GameObject m_MissionFailedText = null;

        private GameObject m_PauseButton;

        void Start()
        {
            // Found by name at Start, so the pause button must be active in the scene at that
            // moment.
            m_PauseButton = GameObject.Find("Pause Button");
        }

        /// <summary>
        /// Method to open a menu and extend the functionality in extended versions
        /// </summary>
        public override void OpenMenu()
        {
            base.OpenMenu();
            // Game time is restored so the end screen's animations and tweens run.
            Time.timeScale = 1;
            // The pause button is hidden behind the game-over screen.
            m_PauseButton.SetActive(false);
        }

        /// <summary>
        /// Method to process any of the Unity-states after closing the menu. Can be extended.
        /// </summary>
        /// <param name="in_IsSuccess">Is the advertisement successful shown should continue</param>
        public override void AdvertisementCallback(bool in_IsSuccess)
        {
            base.AdvertisementCallback(in_IsSuccess);

            // Goes back to the main menu only when closing did not already fire the events.
            if (!IsCallingEventsOnClosing)
            {
                Menus.Instance.Show(MenuType.Loading);
                SceneManager.Instance.LoadMenu(0);
            }
        }

        /// <summary>
        /// This method sets the information text to display the fact that the honey pot is broken
        /// </summary>
        public bool IsHoneyPotBroken
        {
            set
            {
                // The broken-pot text excludes the other two texts.
                m_BrokenPotText.SetActive(value);
                m_BeeText.SetActive(!value);
                m_MissionFailedText.SetActive(false);
            }
        }

        /// <summary>
        /// This method sets the information text indicating the player failure
        /// </summary>
        public bool IsMissionFailed
        {
            set
            {
                // This setter and IsHoneyPotBroken each overwrite all three texts, so the last one
                // set wins.
                m_MissionFailedText.SetActive(value);
                m_BrokenPotText.SetActive(!value);
                m_BeeText.SetActive(!value);
            }
        }
    }
}
