using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class represents the in game menu shown while ongoing a level game play.
    /// It extends the default menu by adding the inGameMenu specific buttons
    /// </summary>
    public class InGameMenu : Menu
    {
        private GameObject m_PauseButton;

        private GameObject m_PlayButton;

        void Start()
        {
            m_PauseButton = GameObject.Find("Pause Button");

            // The play button is whichever of the first two siblings is not the pause button.
            int playButtonIndex = (m_PauseButton.transform.GetSiblingIndex() == 0) ? 1 : 0; //because a system like: SiblingIndex 0 pauseButton --> playButton mist be avoided

            m_PlayButton = m_PauseButton.transform.parent.GetChild(playButtonIndex).gameObject;
        }

        /// <summary>
        /// Method to open a menu and extend the functionality in extended versions
        /// </summary>
        public override void OpenMenu()
        {
            // Opening the menu swaps pause for play, and CloseMenu swaps them back.
            base.OpenMenu();
            m_PauseButton.SetActive(false);
            m_PlayButton.SetActive(true);
        }

        /// <summary>
        /// Method to close a menu in extended versions
        /// </summary>
        public override void CloseMenu()
        {
            base.CloseMenu();
            m_PauseButton.SetActive(true);
            m_PlayButton.SetActive(false);
        }
    }
}
