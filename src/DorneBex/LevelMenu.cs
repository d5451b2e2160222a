/*
 * Fills the end-of-level menu for the active level: its title, the honey score, the gelee icons
 * earned, the honey needed for each gelee, and a highscore list. Two layouts share the arrays.
 * Slots 0 to 2 belong to the single-player panel and slots 3 to 5 to the social one, chosen by
 * whether SocialManager reports a login. OpenMenu builds the menu, and Update rebuilds it whenever
 * the login state differs from the one last built while the menu's first child is active.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class represents the menu displayed at the end of the level. 
    /// It contains the Highscore, the number of gelee and the reason of a game over
    /// </summary>
    public class LevelMenu : Menu
    {
        [SerializeField]
        private UILabel m_TitleLabel = null;

        [SerializeField]
        private UILabel m_TutorialTitleLabel = null;

        [SerializeField]
        private GameObject m_HighscoreSingle = null;

        [SerializeField]
        private GameObject m_HighscoreSocial = null;

        [SerializeField]
        private GameObject m_LoginButton = null;

        [SerializeField]
        private UILabel[] m_HoneyLabels = null;

        [SerializeField]
        private GameObject[] m_ActiveGelees = null;

        [SerializeField]
        private GameObject[] m_InactiveGelees = null;

        [SerializeField]
        private GameObject m_HighscoreEntryPrefab = null;

        [SerializeField]
        private UIGrid m_Grid = null;

        [SerializeField]
        private GameObject m_Scrollbar = null;

        [SerializeField]
        private UILabel[] m_NeededHoneyLabels = null;

        /// <summary>
        /// Login state the menu was last built for; Update compares it with the current state.
        /// </summary>
        private bool m_IsSocial = false;

        /// <summary>
        /// Text inside the title label that is replaced with the level's title.
        /// </summary>
        private string m_LevelPlaceHolder = "123";

        private string m_TitleTemplate = null;

        void Update()
        {
            // Rebuilds only while the menu's first child is shown, so logging in or out under an
            // open menu swaps the layout without rebuilding a hidden menu.
            if (m_IsSocial != SocialManager.IsLoggedIn && gameObject.transform.GetChild(0).gameObject.activeSelf)
            {
                UpdateMenu();
            }
        }

        /// <summary>
        /// This method opens the menu and updates it dependend on the current level
        /// </summary>
        public override void OpenMenu()
        {
            base.OpenMenu();
            UpdateMenu();
        }

        /// <summary>
        /// This method updates the menu according to the current level
        /// </summary>
        private void UpdateMenu()
        {
            int currentLevel = PlayerData.Instance.ActiveLevel;
            Level level = LevelConfiguration.Instance.Levels[currentLevel];
            // Negative stored scores are shown as 0, so -1 becomes 0.
            int score = Mathf.Max(PlayerData.Instance.GetScoreForLevel(currentLevel), 0);
            int gelee = PlayerData.Instance.GetGeleeForLevel(currentLevel);

            // Level 0 shows the tutorial title instead of a numbered one.
            if (currentLevel == 0)
            {
                m_TitleLabel.enabled = false;
                m_TutorialTitleLabel.enabled = true;
            }
            else
            {
                m_TitleLabel.enabled = true;
                m_TutorialTitleLabel.enabled = false;
                // The title with its placeholder is kept, so every update shows its own level.
                m_TitleTemplate = m_TitleTemplate ?? m_TitleLabel.text;
                m_TitleLabel.text = m_TitleTemplate.Replace(m_LevelPlaceHolder, level.LevelTitle);
            }

            m_HighscoreSingle.SetActive(!SocialManager.IsLoggedIn);
            m_HighscoreSocial.SetActive(SocialManager.IsLoggedIn);
            m_LoginButton.SetActive(!SocialManager.IsLoggedIn);

            m_IsSocial = SocialManager.IsLoggedIn;

            if (SocialManager.IsLoggedIn)
            {
                // Icon n is lit when more than n-1 gelees are earned. With gelee 2, active icons 3
                // and 4 are lit and only inactive icon 5 shows.
                m_ActiveGelees[3].SetActive(gelee > 0);
                m_ActiveGelees[4].SetActive(gelee > 1);
                m_ActiveGelees[5].SetActive(gelee > 2);
                m_InactiveGelees[3].SetActive(gelee == 0);
                m_InactiveGelees[4].SetActive(gelee <= 1);
                m_InactiveGelees[5].SetActive(gelee <= 2);
                m_HoneyLabels[1].text = score.ToString();
                m_NeededHoneyLabels[3].text = level.Score1Gelee.ToString();
                m_NeededHoneyLabels[4].text = level.Score2Gelee.ToString();
                m_NeededHoneyLabels[5].text = level.Score3Gelee.ToString();

                // Old entries are removed from the last child back, because each DestroyImmediate
                // removes its child at once and shifts the later indices. Removing them at once
                // also keeps them out of the Reposition below.
                for (int i = m_Grid.transform.childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(m_Grid.transform.GetChild(i).gameObject);
                }

                List<FriendData> highscores = SocialManager.Instance.SocialData.GetHighscores(currentLevel);

                // Ranks follow competition ranking: tied scores share a rank, and the next lower
                // score skips the tied places. sameCount counts the entries tied on the current
                // rank beyond the first.
                bool isSelfAdded = false;
                int rank = 0;
                int lastScore = int.MaxValue;
                int sameCount = 0;

                // At most five friends are listed. With the player that makes up to six entries,
                // one per caption in HighscoreEntry's m_IndexCaption.
                for (int i = 0; i < Mathf.Min(highscores.Count, 5); i++)
                {
                    FriendData friend = highscores[i];
                    int friendScore = friend.Highscores[currentLevel];

                    // Example: friends at 50 and 40 with the player at 50. The first friend gets
                    // rank 1, the player ties at 1 and sets sameCount to 1, and the friend at 40
                    // then gets 1 + 1 + 1 = 3.
                    if (friendScore < lastScore)
                    {
                        rank += 1 + sameCount;
                        sameCount = 0;
                    }
                    else
                    {
                        sameCount++;
                    }

                    // The player is inserted above the first friend whose score they meet or beat,
                    // at that friend's rank.
                    if (!isSelfAdded && score >= friendScore)
                    {
                        GameObject selfEntry = Instantiate(m_HighscoreEntryPrefab);
                        selfEntry.GetComponent<HighscoreEntry>().Init(SocialManager.Instance.SocialData.UserName, score, SocialManager.Instance.SocialData.UserTexture, rank, null, true);
                        selfEntry.transform.parent = m_Grid.transform;
                        selfEntry.transform.localScale = Vector3.one;

                        // Beating the friend pushes the friend one rank down; a tie keeps both on
                        // the same rank.
                        if (score > friendScore)
                        {
                            rank++;
                        }
                        else
                        {
                            sameCount++;
                        }

                        isSelfAdded = true;
                    }

                    GameObject entry = Instantiate(m_HighscoreEntryPrefab);
                    entry.GetComponent<HighscoreEntry>().Init(friend.Name, friendScore, friend.UserTexture, rank, friend);
                    entry.transform.parent = m_Grid.transform;
                    entry.transform.localScale = Vector3.one;

                    lastScore = friendScore;
                }

                // If the player ranked below everyone shown, they are added last, on the rank after
                // the last friend's, which skips the places tied there.
                if (!isSelfAdded)
                {
                    if (lastScore != score)
                    {
                        rank += 1 + sameCount;
                    }

                    GameObject selfEntry = Instantiate(m_HighscoreEntryPrefab);
                    selfEntry.GetComponent<HighscoreEntry>().Init(SocialManager.Instance.SocialData.UserName, score, SocialManager.Instance.SocialData.UserTexture, rank, null, true);
                    selfEntry.transform.parent = m_Grid.transform;
                    selfEntry.transform.localScale = Vector3.one;
                }

                m_Grid.Reposition();
                m_Grid.GetComponentInParent<UIScrollView>().ResetPosition();
                // Scrolling and its bar are enabled only when more than one friend has a
                // highscore.
                m_Grid.GetComponentInParent<UIScrollView>().enabled = highscores.Count > 1;
                m_Scrollbar.SetActive(highscores.Count > 1);
            }
            else
            {
                m_ActiveGelees[0].SetActive(gelee > 0);
                m_ActiveGelees[1].SetActive(gelee > 1);
                m_ActiveGelees[2].SetActive(gelee > 2);
                m_InactiveGelees[0].SetActive(gelee == 0);
                m_InactiveGelees[1].SetActive(gelee <= 1);
                m_InactiveGelees[2].SetActive(gelee <= 2);
                m_HoneyLabels[0].text = score.ToString();
                m_NeededHoneyLabels[0].text = level.Score1Gelee.ToString();
                m_NeededHoneyLabels[1].text = level.Score2Gelee.ToString();
                m_NeededHoneyLabels[2].text = level.Score3Gelee.ToString();
            }
        }
    }
}
