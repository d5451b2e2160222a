/*
 * Coordinates the social login and the friend progress lists. Awake keeps the first instance as
 * Instance. Start picks the first component on the same object that implements ISocialProvider and
 * initialises it, and the login, token and data members then hand their work to that provider. The
 * provider reports a finished profile request through OnLoggedInCallback, which starts the backend
 * login. PrepareFriendProgressData sorts the provider's friends into per-level and per-theme-end
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
    public class SocialManager : MonoBehaviour
    {
        #region member variable
        private static SocialManager g_Instance = null;

        private static bool g_IsInitialized;

        [SerializeField]
        private float m_RetryDelay = 5.0f;

        private static ISocialProvider g_Provider;

        /// <summary>
        /// Indexed by level; an entry stays null until some friend is placed there.
        /// </summary>
        private List<FriendData>[] m_FriendsPerLevel;
        /// <summary>
        /// Indexed by theme; holds friends who are waiting at the end of that theme.
        /// </summary>
        private List<FriendData>[] m_FriendsPerThemeEnd;
        private static bool g_IsFriendsLoaded = false;
        #endregion

        #region member methods
        private void Awake()
        {
            // Unlike MenuSound, the surviving object is not kept across scene loads, but the
            // static flag still makes later copies destroy themselves.
            if (g_IsInitialized == true)
            {
                Debug.LogError("DestroyImmediate");
                DestroyImmediate(gameObject);
            }
            else
            {
                g_Instance = this;
                g_IsInitialized = true;
            }
        }

        private void Start()
        {
            // Only the first matching component is used, so when there are several providers,
            // component order decides.
            foreach (var component in GetComponents<Component>())
            {
                if (component is ISocialProvider)
                {
                    g_Provider = (ISocialProvider)component;
                    break;
                }
            }

            if (g_Provider == null)
            {
                Debug.LogWarning("No social provider added to the social manager!");
            }
            else
            {
                g_Provider.Init();
            }
        }

        /// <summary>
        /// Needs a provider found in Start; IsLoggedIn is the only member that checks whether one
        /// exists.
        /// </summary>
        public void Login()
        {
            g_Provider.Login();
        }

        public void Logout()
        {
            g_Provider.Logout();
        }

        public void LoginOrOut()
        {
            if (!IsLoggedIn)
            {
                Login();
            }
            else
            {
                Logout();
            }
        }

        public void OnLoggedInCallback()
        {
            BackendManager.Instance.Login();
        }

        /// <summary>
        /// Rebuilds both arrays from scratch on every call, so earlier lists are dropped.
        /// </summary>
        public void PrepareFriendProgressData()
        {
            this.m_FriendsPerLevel = new List<FriendData>[LevelConfiguration.Instance.LevelCount];
            this.m_FriendsPerThemeEnd = new List<FriendData>[LevelConfiguration.Instance.ThemeCount];

            foreach (FriendData friendData in this.SocialData.Friends.Values)
            {
                int l_Progress = friendData.Progress;

                // first level in theme dependend.
                if (LevelConfiguration.Instance.IsFirstLevelOfTheme(l_Progress))
                {
                    int l_AffordableTheme = 0; int l_GeleeToSpend = 0;

                    // Sums the gelee earned from the friend's highscore in every level before
                    // their progress level.
                    for (int level = 0; level < l_Progress; level++)
                    {
                        l_GeleeToSpend += LevelConfiguration.Instance.GetGeleeForScore(level, friendData.Highscores[level]);
                    }

                    // Spends the gelee on the themes in order and keeps the last theme still paid
                    // for. With 30 gelee and costs 0, 20 and 50, the balance goes to 30, then 10,
                    // then -40, which stops the loop, so the result is theme 1.
                    for (int themeIndex = 0; themeIndex < LevelConfiguration.Instance.ThemeCount; themeIndex++)
                    {
                        l_GeleeToSpend -= LevelConfiguration.Instance.Themes[themeIndex].Costs;

                        if (l_GeleeToSpend < 0)
                        {
                            break;
                        }

                        l_AffordableTheme = themeIndex;
                    }

                    // A friend past the last level is listed at the end of the final theme.
                    if (l_Progress >= LevelConfiguration.Instance.LevelCount)
                    {
                        Add(ref this.m_FriendsPerThemeEnd[LevelConfiguration.Instance.ThemeCount - 1], friendData);
                    }
                    else if (l_AffordableTheme != (int)LevelConfiguration.Instance.Levels[l_Progress].Theme)
                    {
                        // A friend at the first level of a theme their gelee does not pay for is
                        // listed at the end of the preceding theme. For example, a friend at the
                        // start of theme 2 goes into slot 1.
                        Add(ref this.m_FriendsPerThemeEnd[(int)LevelConfiguration.Instance.Levels[l_Progress].Theme - 1], friendData);
                    }
                    else
                    {
                        Add(ref this.m_FriendsPerLevel[l_Progress], friendData);
                    }
                }
                // level dependend.
                else
                {
                    Add(ref this.m_FriendsPerLevel[l_Progress], friendData);
                }
            }
        }

        /// <summary>
        /// Creates the slot's list on first use, which is why the array element is passed by ref.
        /// </summary>
        private static void Add(ref List<FriendData> in_List, FriendData in_Data)
        {
            if (in_List == null)
            {
                in_List = new List<FriendData>();
            }

            in_List.Add(in_Data);
        }
        #region public properties
        public static SocialManager Instance
        {
            get { return g_Instance; }
        }

        public static bool IsLoggedIn
        {
            // Returns false rather than failing when Start found no provider.
            get { return g_Provider != null && g_Provider.IsLoggedIn; }
        }

        public static string UserId
        {
            get { return g_Provider.UserId; }
        }

        public static string AccessToken
        {
            get { return g_Provider.AccessToken; }
        }

        public SocialData SocialData
        {
            get
            {
                return g_Provider.SocialData;
            }
        }

        public float RetryDelay
        {
            get { return m_RetryDelay; }
        }

        public List<FriendData>[] FriendsPerLevel
        {
            get { return m_FriendsPerLevel; }
        }

        public List<FriendData>[] FriendsPerThemeEnd
        {
            get { return m_FriendsPerThemeEnd; }
        }

        /// <summary>
        /// Set by the provider once the friend list has been read.
        /// </summary>
        public static bool IsFriendsLoaded
        {
            get { return g_IsFriendsLoaded; }
            set { g_IsFriendsLoaded = value; }
        }
        #endregion
        #endregion
    }
}
