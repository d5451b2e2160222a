using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class represents a debug GUI window.
    /// It shows all debug logs, warnings and errors.
    /// It can be moved to the top or bottom edge of the screen.
    /// It has break buttons for debugging purpose.
    /// </summary>
    public class DebugGUI : MonoBehaviour
    {
        /// <summary>
        /// Static reference to the newly created game object
        /// </summary>
        private static GameObject g_GameObject;

        /// <summary>
        /// Static flag telling whether this instance has already been initialized.
        /// Once it is true it will stay true until the GUI is closed for the first time.
        /// As the object is static it won't be destroyed between scenes.
        /// </summary>
        static private bool g_IsInitialized = false;

        [SerializeField]
        private UILabel m_Label = null;

        [SerializeField]
        private UISprite m_Sprite = null;

        [SerializeField]
        private Color m_StartColor;

        [SerializeField]
        private Color m_HighlightColor;

        [SerializeField]
        private GameObject m_ContinueButton = null;

        [SerializeField]
        private UILabel m_SwitchLabel = null;

        [SerializeField]
        private UIScrollView m_Scroll = null;

        [SerializeField]
        private UILabel m_ScrollLabel = null;

        private bool m_IsPausingOnLog = true;

        private bool m_IsAutoScrolling = true;

        /// <summary>
        /// Only this parameter will be static set to the DebugGUI instance itself
        /// </summary>
        private static DebugGUI g_Instance = null;

        private bool m_IsGUIOpen = true;

        /// <summary>
        /// The awake method is called once while all elements ere loaded.
        /// It checks wheter this script has already been initialized. If it already exists a new script is destroyed.
        /// It also marks this object to don't destroy on new levels.
        /// </summary>
        private void Awake()
        {
            // A copy arriving with a reloaded scene is destroyed, so only one window survives
            // across scenes.
            if (g_IsInitialized)
            {
                Debug.LogError("DestroyImmediate");
                GameObject.DestroyImmediate(gameObject);
            }
            else
            {
                // The first instance survives scene loads.
                DontDestroyOnLoad(gameObject);
                g_IsInitialized = true;
                g_Instance = this;
            }
        }

        /// <summary>
        /// Besides the Awake method the Start method is executed while the next game frame is initialized.
        /// </summary>
        void Start()
        {
            m_StartColor = m_Sprite.color;
            m_ContinueButton.SetActive(false);
        }

        /// <summary>
        /// Registers the GUI event listeners
        /// </summary>
        void OnEnable()
        {
            // Subscriptions are paired with OnDisable so a destroyed window stops receiving logs.
            Application.logMessageReceived += HandleLog;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishedLoading;
        }

        /// <summary>
        /// Removes the GUI event listeners
        /// </summary>
        void OnDisable()
        {
            Application.logMessageReceived -= HandleLog;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelFinishedLoading;

            // Only the live instance clears the static state. A destroyed duplicate leaves it as
            // it is.
            if (g_Instance.Equals(this))
            {
                g_IsInitialized = false;
                g_Instance = null;
            }
        }

        /// <summary>
        /// This method opens the GUI again on new level loading
        /// </summary>
        /// <param name="scene">The new scene</param>
        /// <param name="mode">The new scene loading mode</param>
        void OnLevelFinishedLoading(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (!m_IsGUIOpen)
            {
                // A window hidden during the previous scene is shown again after every scene load.
                EnableGUI();
            }
        }

        /// <summary>
        /// Close (Destroys) this GUI
        /// </summary>
        public void Close()
        {
            // Clearing the flag lets a later DebugGUI initialize itself.
            g_IsInitialized = false;
            Destroy(gameObject);
        }

        /// <summary>
        /// A default callback method, extracting the message type, and writing the stack trace.
        /// </summary>
        /// <param name="logString">The log message</param>
        /// <param name="stackTrace">The stack trace</param>
        /// <param name="type">The type of the message (error, warning, ...)</param>
        public void HandleLog(string logString, string stackTrace, LogType type)
        {
            // Example: an error, assert or exception becomes "#ERROR# msg\n" plus its stack trace.
            // Plain logs use the start colour, and warnings and errors use the highlight colour.
            Log((LogType.Log.Equals(type) ? "#LOG# " : (LogType.Warning.Equals(type) ? "#WARN# " : "#ERROR# ")) + logString + "\n" + stackTrace.Replace("\r\n", "\n"), LogType.Log.Equals(type) ? m_StartColor : m_HighlightColor);

            // Any message, including plain logs, freezes game time until Continue is pressed.
            if (m_IsPausingOnLog)
            {
                Time.timeScale = 0;
                m_ContinueButton.SetActive(true);
            }
        }

        /// <summary>
        /// This methods resume the game and removes the pause continue button
        /// </summary>
        public void Continue()
        {
            Time.timeScale = 1;
            m_ContinueButton.SetActive(false);
        }

        /// <summary>
        /// This methods toggles whether the pause and continue button is displayed and removes and removes/enables break points
        /// </summary>
        public void Switch()
        {
            m_IsPausingOnLog = !m_IsPausingOnLog;
            // The continue button is shown whenever breaks are turned on, even if nothing is
            // paused.
            m_ContinueButton.SetActive(m_IsPausingOnLog);
            m_SwitchLabel.text = m_IsPausingOnLog ? "Disable breaks" : "Enable breaks";

            // Always resumes the game, so turning breaks off never leaves it frozen.
            Continue();
        }

        /// <summary>
        /// This methods toggles whether the scrolling should automatically be scrolled down on new log messages.
        /// </summary>
        public void Scroll()
        {
            m_IsAutoScrolling = !m_IsAutoScrolling;
            m_ScrollLabel.text = m_IsAutoScrolling ? "Manual scroll" : "Auto scroll";
        }

        /// <summary>
        /// Adds a message to the debug GUI.
        /// </summary>
        /// <param name="in_Message">The message to write</param>
        public void Log(string in_Message)
        {
            Log(in_Message, m_HighlightColor);
        }

        public void Log(string in_Message, Color in_Color)
        {
            if (m_Label != null)
            {
                // The window keeps every message; the text is never trimmed.
                m_Label.text += in_Message + "\n";
                m_Sprite.color = in_Color;

                // The sprite flashes the message colour and fades back to the start colour over 2
                // seconds.
                TweenColor.Begin(m_Sprite.gameObject, 2f, m_StartColor);

                if (m_IsAutoScrolling)
                {
                    m_Scroll.UpdateScrollbars(true);
                    // A vertical drag amount of 1 scrolls to the bottom, where the newest line is.
                    m_Scroll.SetDragAmount(0, 1, false);
                }
            }
        }

        /// <summary>
        /// This method disables all UI elements in the GUI
        /// </summary>
        public void DisableGUI()
        {
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
            {
                widget.enabled = false;
            }
            foreach (UIButton button in GetComponentsInChildren<UIButton>())
            {
                button.enabled = false;
            }
            foreach (UIPanel panel in GetComponentsInChildren<UIPanel>())
            {
                panel.enabled = false;
            }
            foreach (UIScrollView scroll in GetComponentsInChildren<UIScrollView>())
            {
                scroll.enabled = false;
            }

            m_IsGUIOpen = false;

            // Moves the window out of the UI hierarchy so the NGUI scroll view stops processing
            // it.
            transform.parent = GlobalManager.Instance.transform.parent; //deactivates the NGUI scroll view-string
        }

        /// <summary>
        /// This method reenables all UI elements in the HUD
        /// </summary>
        public void EnableGUI()
        {
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
            {
                widget.enabled = true;
            }
            foreach (UIButton button in GetComponentsInChildren<UIButton>())
            {
                button.enabled = true;
            }
            foreach (UIPanel panel in GetComponentsInChildren<UIPanel>())
            {
                panel.enabled = true;
            }
            foreach (UIScrollView scroll in GetComponentsInChildren<UIScrollView>())
            {
                scroll.enabled = true;
            }

            GameObject uiRoot = GameObject.Find("UI Root");

            // In build scene 1 the window hangs under the UI camera at its origin. In other scenes
            // it goes under UI Root. Both need an object named "UI Root".
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
            {
                transform.parent = uiRoot.transform.Find("Camera");
                transform.localPosition = Vector3.zero;
            }
            else
            {
                transform.parent = uiRoot.transform;
            }
            
            m_IsGUIOpen = true;
        }

        /// <summary>
        /// Does nothing if no window exists.
        /// </summary>
        public static void Hide()
        {
            if (g_Instance != null)
            {
                g_Instance.DisableGUI();
            }
        }

        /// <summary>
        /// This methods provides the singleton instance of this class
        /// </summary>
        public static DebugGUI Instance
        {
            get
            {
                return g_Instance;
            }
        }
    }
}
