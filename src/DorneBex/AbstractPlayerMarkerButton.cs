/*
 * Shows up to three avatar markers on a map button, either for the end of a theme or for a level.
 * With a social login, each public entry point collects the player's own texture first, but only
 * when the player stands at that point. It then adds friends' textures until three are collected
 * and passes the list to the texture overload, which picks the slot layout from the count. Without
 * a login, only the plain player marker in slot 0 is shown, and only when the player stands there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
    public abstract class AbstractPlayerMarkerButton : MonoBehaviour
    {
#region Fields and Properties
        /// <summary>
        /// Fixed layout by index: 0 is the logged-out player marker, 1 holds a single avatar, and 2
        /// to 4 hold two or three avatars, so five entries are needed.
        /// </summary>
        [SerializeField] protected GameObject[] m_PlayerPots;

#endregion

#region Marker Management
        /// <summary>
        /// in_Theme is one-based. The player's own texture appears only when their zero-based Theme
        /// equals in_Theme - 1 and the next theme has been reached, and friends are read from index
        /// in_Theme - 1. Example: in_Theme 2 checks Theme == 1 and FriendsPerThemeEnd[1].
        /// </summary>
        public void InitMarker(int in_Theme)
        {
            if (SocialManager.IsLoggedIn)
            {
                List<Texture> textures = new List<Texture>();

                if ((PlayerData.Instance.Theme == in_Theme - 1) && (LevelConfiguration.Instance.IsReachedNextTheme))
                {
                    textures.Add(SocialManager.Instance.SocialData.UserTexture);
                }

                if (SocialManager.Instance.FriendsPerThemeEnd != null)
                {
                    List<FriendData> friends = SocialManager.Instance.FriendsPerThemeEnd[in_Theme - 1];

                    if (friends != null)
                    {
                        // Stops at three textures in total, so when the player's own avatar is
                        // present at most two friends are added.
                        for (int i = 0; i < friends.Count && textures.Count < 3; i++)
                        {
                            textures.Add(friends[i].UserTexture);
                        }
                    }
                }

                InitMarker(textures);
            }

            else if ((PlayerData.Instance.Theme == in_Theme - 1) && (LevelConfiguration.Instance.IsReachedNextTheme))
            {
                m_PlayerPots[0].SetActive(true);
            }
        }

        /// <summary>
        /// Same flow as the theme overload, keyed by level index: the player counts as being at
        /// this level when Progress equals in_Level.Index.
        /// </summary>
        public void InitMarker(Level in_Level)
        {
            if (SocialManager.IsLoggedIn)
            {
                List<Texture> textures = new List<Texture>();
                if (PlayerData.Instance.Progress == in_Level.Index)
                {
                    textures.Add(SocialManager.Instance.SocialData.UserTexture);
                }

                if (SocialManager.Instance.FriendsPerLevel != null)
                {
                    List<FriendData> friends = SocialManager.Instance.FriendsPerLevel[in_Level.Index];

                    if (friends != null)
                    {
                        for (int i = 0; i < friends.Count && textures.Count < 3; i++)
                        {
                            textures.Add(friends[i].UserTexture);
                        }
                    }
                }

                InitMarker(textures);
            }

            else if (PlayerData.Instance.Progress == in_Level.Index)
            {
                m_PlayerPots[0].SetActive(true);
            }
        }

        /// <summary>
        /// Count 1 fills slot 1, count 2 fills slots 2 and 3, and count 3 also fills slot 4. An
        /// empty list activates nothing, and four or more textures fill only slots 2 and 3, because
        /// slot 4 needs exactly three.
        /// </summary>
        public void InitMarker(List<Texture> in_Texture)
        {
            if (in_Texture.Count == 1)
            {
                m_PlayerPots[1].SetActive(true);
                m_PlayerPots[1].GetComponentInChildren<UITexture>().mainTexture = in_Texture[0];
            }

            else if (in_Texture.Count > 1)
            {
                m_PlayerPots[2].SetActive(true);
                m_PlayerPots[2].GetComponentInChildren<UITexture>().mainTexture = in_Texture[0];

                m_PlayerPots[3].SetActive(true);
                m_PlayerPots[3].GetComponentInChildren<UITexture>().mainTexture = in_Texture[1];

                if (in_Texture.Count == 3)
                {
                    m_PlayerPots[4].SetActive(true);
                    m_PlayerPots[4].GetComponentInChildren<UITexture>().mainTexture = in_Texture[2];
                }
            }
        }
#endregion

    }
}
