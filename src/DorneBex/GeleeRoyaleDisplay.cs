using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class controls the gelee royal stars on every level display in the main menu level scroll view
    /// </summary>
    public class GeleeRoyaleDisplay : MonoBehaviour
    {
        public UIToggle[] m_GeleeRoyaleIcons = new UIToggle[3];

        void Start()
        {
            //Get the next parent with a level button attached
            LevelButton levelButton = GetComponentInParent<LevelButton>();

            //Return if no level button has been found
            if (levelButton != null)
            {
                int level = levelButton.Level.Index;
                int geleesEarned = PlayerData.Instance.GetGeleeForLevel(level);

                //Hide gelees if level has not been played yet
                if (PlayerData.Instance.Progress <= level)
                {
                    HideDisplay();
                }
                else
                {
                    //Enable gelee icons
                    Reset();
                    SetGelee(geleesEarned);
                }
            }
        }

        /// <summary>
        /// This method hides all gelee royal stars
        /// </summary>
        private void HideDisplay()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// This method resets the schowing gelee royal stars
        /// </summary>
        private void Reset()
        {
            for (int i = 0; i < m_GeleeRoyaleIcons.Length; i++)
            {
                if (m_GeleeRoyaleIcons[i] != null)
                {
                    m_GeleeRoyaleIcons[i].value = false;
                }
            }
        }

        /// <summary>
        /// This method initializes the gelee royal stars
        /// </summary>
        /// <param name="in_Gelee">The number of stars</param>
        private void SetGelee(int in_Gelee)
        {
            // Values outside 1 to 3 leave every star off. Icons fill from index 0, so 2 lights the
            // first two.
            if (in_Gelee > 0 && in_Gelee <= 3)
            {
                for (int i = 0; i < in_Gelee; i++)
                {
                    if (m_GeleeRoyaleIcons[i] != null)
                    {
                        m_GeleeRoyaleIcons[i].value = true;
                    }
                }
            }
        }
    }
}
