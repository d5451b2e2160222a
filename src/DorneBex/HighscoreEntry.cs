using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class represents a highscore entry either in singel or in social highscore list in the main menu
    /// </summary>
    public class HighscoreEntry : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_NameLabel = null;

        [SerializeField]
        private UILabel m_IndexLabel = null;

        [SerializeField]
        private UILabel m_ScoreLabel = null;

        [SerializeField]
        private UITexture m_Texture = null;

        [SerializeField]
        private GameObject m_Crown = null;

        [SerializeField]
        private GameObject m_Highlight = null;

        [SerializeField]
        private string[] m_IndexCaption = { "I.", "II.", "III.", "IV.", "V.", "VI." };

        private FriendData m_FriendData = null;

        void Update()
        {
            // Polls every frame until a picture arrives. An entry with no friend shows the
            // player's own picture.
            if (m_Texture.mainTexture == null)
            {
                m_Texture.mainTexture = (m_FriendData == null) ? SocialManager.Instance.SocialData.UserTexture : m_FriendData.UserTexture;
            }
        }

        /// <summary>
        /// This method initializes the entry
        /// </summary>
        /// <param name="in_UserName">The user name</param>
        /// <param name="in_Score">The current score</param>
        /// <param name="in_Texture">The browser-optained texture</param>
        /// <param name="in_Index">The index in the highscore</param>
        public void Init(string in_UserName, int in_Score, Texture in_Texture, int in_Index, FriendData in_FriendData)
        {
            Init(in_UserName, in_Score, in_Texture, in_Index, in_FriendData, false);
        }

        /// <summary>
        /// This method initializes the entry
        /// </summary>
        /// <param name="in_UserName">The user name</param>
        /// <param name="in_Score">The current score</param>
        /// <param name="in_Texture">The browser-optained texture</param>
        /// <param name="in_Index">The index in the highscore</param>
        /// <param name="in_IsHighlight">Is the player's place highlighted</param>
        public void Init(string in_UserName, int in_Score, Texture in_Texture, int in_Index, FriendData in_FriendData, bool in_IsHighlight)
        {
            if (m_NameLabel != null)
            {
                m_NameLabel.text = in_UserName;
            }
            if (m_ScoreLabel != null)
            {
                m_ScoreLabel.text = in_Score.ToString();
            }
            if (m_IndexLabel != null)
            {
                // in_Index is 1-based and must be from 1 to the caption count (6), otherwise it is
                // out of range.
                m_IndexLabel.text = m_IndexCaption[in_Index - 1];
            }
            if (m_Texture != null)
            {
                m_Texture.mainTexture = in_Texture;
            }
            if (m_Crown != null)
            {
                // The crown goes to everyone tied at first place.
                m_Crown.SetActive(in_Index == 1);
            }
            if (m_Highlight != null)
            {
                m_Highlight.SetActive(in_IsHighlight);
            }

            // Stored last, so Update uses it when the texture passed in is null.
            m_FriendData = in_FriendData;
        }
    }
}
