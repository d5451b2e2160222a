/*
 * Single-instance front end that passes backend requests (login, high scores, user data) to the
 * first IBackendProvider component on the same GameObject. Login, loads and user-data saves run as
 * coroutines whose first parameter is a retry flag. The public methods pass false, while Retry
 * replays a command by name with true, which adds a wait of m_RetryDelay seconds. High scores sent
 * before the provider is logged in wait in a queue and go out one at a time, each successful
 * provider save pulling the next through OnFinishedSavingHighScore. Start must have found a
 * provider before any request method runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DorneBex
{
    public class BackendManager : MonoBehaviour
    {
        public static BackendManager Instance { get { return g_Instance; } }
        private static BackendManager g_Instance = null;

        public float RetryDelay { get { return m_RetryDelay; } }

        /// <summary>
        /// One count shared by all commands and never reset in this class, so with the default
        /// m_MaxRetries of 3 only the first three retries run.
        /// </summary>
        private int m_Retries = 0;

        [SerializeField]
        private float m_RetryDelay = 5f;

        [SerializeField]
        private int m_MaxRetries = 3;

        private static bool g_IsInitialized;

        /// <summary>
        /// Static, so it stays set after this manager is destroyed; filled only by Start.
        /// </summary>
        private static IBackendProvider g_Provider;

        /// <summary>
        /// Scores held back by SaveHighScore while logged out, sent in arrival order.
        /// </summary>
        private Queue<HighScore> m_UnsavedHighScores = new Queue<HighScore>();

        void Awake()
        {
            // Once a manager has set the static flag, every later one destroys its GameObject at
            // once and never reaches Start.
            if (g_IsInitialized)
            {
                Debug.LogError("DestroyImmediate");
                DestroyImmediate(gameObject);
                return;
            }

            g_Instance = this;
            g_IsInitialized = true;
        }

        void Start()
        {
            // Stops at the first match in component order, so only one provider is used even if
            // several are attached.
            foreach (Component o in GetComponents<Component>())
            {
                if (o is IBackendProvider)
                {
                    g_Provider = o as IBackendProvider;
                    break;
                }
            }

            if (g_Provider == null)
            {
                Debug.LogWarning("No backend provider added to the backend manager!");
            }
            else
            {
                g_Provider.Init();
            }
        }

        public void Login()
        {
            StartCoroutine(Login(false));
        }
        /// <summary>
        /// in_Params[0] must be a bool; true means a retry and delays the call by m_RetryDelay.
        /// </summary>
        private IEnumerator Login(params object[] in_Params)
        {
            if ((bool)in_Params[0])
            {
                yield return new WaitForSeconds(m_RetryDelay);
            }

            g_Provider.Login();
        }

        public void LoadHighScores()
        {
            StartCoroutine(LoadHighScores(false));
        }
        private IEnumerator LoadHighScores(params object[] in_Params)
        {
            if ((bool)in_Params[0])
            {
                yield return new WaitForSeconds(m_RetryDelay);
            }

            // Polls once per frame until SocialManager reports friends loaded, because the
            // provider requests scores for the user's friends too.
            while (!SocialManager.IsFriendsLoaded)
                yield return null;

            g_Provider.LoadHighScores();
        }


        public void LoadUserData()
        {
            StartCoroutine(LoadUserData(false));
        }
        private IEnumerator LoadUserData(params object[] in_Params)
        {
            if ((bool)in_Params[0])
            {
                yield return new WaitForSeconds(m_RetryDelay);
            }

            g_Provider.LoadUserData();
        }

        /// <summary>
        /// Needs g_Provider set by Start; a queued score is sent once a save finishes while logged
        /// in.
        /// </summary>
        public void SaveHighScore(int in_Level, int in_Score)
        {
            // Before the backend has signed in, the score waits in the queue.
            if (!g_Provider.IsLoggedIn)
            {
                m_UnsavedHighScores.Enqueue(new HighScore { Level = in_Level, Score = in_Score });
                return;
            }

            Dictionary<int, int> levelAndScores = new Dictionary<int, int>();
            levelAndScores.Add(in_Level, in_Score);

            SaveHighScores(levelAndScores);
        }
        public void SaveHighScores(Dictionary<int, int> in_LevelAndScores)
        {
            g_Provider.SaveHighScores(in_LevelAndScores);
        }

        public void SaveUserData()
        {
            // Takes the PlayerData values at call time, not when the coroutine runs.
            StartCoroutine(SaveUserData(false,
                                        PlayerData.Instance.XP,
                                        PlayerData.Instance.Theme,
                                        PlayerData.Instance.ExtraGelee));
        }

        public void SaveUserData(int in_Total, int in_Theme, int in_ExtraGelee)
        {
            StartCoroutine(SaveUserData(false,
                                        in_Total,
                                        in_Theme,
                                        in_ExtraGelee));
        }

        private IEnumerator SaveUserData(params object[] in_Params)
        {
            if ((bool)in_Params[0])
            {
                yield return new WaitForSeconds(m_RetryDelay);
            }

            // Expects index 1 to 3 to hold ints in the order total, theme, extra gelee, as both
            // public overloads pass them.
            g_Provider.SaveUserData((int)in_Params[1], (int)in_Params[2], (int)in_Params[3]);
        }

        public void Retry(BackendCommand in_Command)
        {
            if (m_Retries < m_MaxRetries)
        {
            // Starts the private coroutine with the same name as Command; BackendCommand.Command
            // must match one of Login, LoadHighScores, LoadUserData or SaveUserData.
            StartCoroutine(in_Command.Command, in_Command.Parameters);
        }
            m_Retries++;
        }

        /// <summary>
        /// Sends one queued score per finished save; that save's own finish sends the next, so the
        /// queue empties one by one.
        /// </summary>
        public void OnFinishedSavingHighScore()
        {
            if (m_UnsavedHighScores.Count > 0)
            {
                HighScore highScore = m_UnsavedHighScores.Dequeue();

                SaveHighScore(highScore.Level, highScore.Score);
            }
        }
    }
}
