/*
 * Singleton indicator for backend requests that counts overlapping calls. Each Show raises
 * m_OpenCalls, and only the first one flies the spinner in; each GoSuccess or GoError lowers the
 * count. When the count reaches zero, the pending effects run once: the counter display and friend
 * progress refresh, the main menu re-initialises and player data is saved if any call reported a
 * change, and the spinner cross-fades to the success mark (unless an error occurred) before Hide
 * flies it out. DisableGUI and EnableGUI move the indicator between the global manager and the UI
 * camera while keeping the count, and a separate timer fades it after m_InactiveTime seconds
 * without calls.
 */
using System;
using UnityEngine;

namespace DorneBex
{
    public class BackendLoadingIndicator : MonoBehaviour
    {
#region Fields and properties
        [SerializeField] private GameObject m_LoadingIndicator;
        [SerializeField] private GameObject m_SuccessIndicator;
        [SerializeField] private string m_FlyInAnimation = "BackendLoadingIndicator@FlyIn";
        [SerializeField] private string m_FlyOutAnimation = "BackendLoadingIndicator@FlyOut";
        [SerializeField] private float m_SwitchDuration = 0.3f; //0.3
        [SerializeField] private float m_ShowSuccessDuration = 1.0f; //1.0
        [SerializeField] private Animation m_ErrorAnimation;
        [SerializeField] private Animation m_InactiveFadeAnimation;
        /// <summary>
        /// Seconds without a Show or GoSuccess before the inactive fade plays.
        /// </summary>
        [SerializeField] private float m_InactiveTime;

        private float m_LastActiveTime = 0.0f;
        /// <summary>
        /// Show calls not yet answered by GoSuccess or GoError; it is clamped back to 0 whenever a
        /// GoSuccess brings it to zero or below.
        /// </summary>
        private int m_OpenCalls = 0;
        private bool m_IsGUIOpen = true;
        private string m_CurrentAnimationName = string.Empty;
        private bool m_IsError = false;
        private bool m_IsGUIInactive = false;
        /// <summary>
        /// Gathers in_IsPlayerDataChanged across overlapping calls, so the menu refresh and the
        /// save happen once, when the last call finishes.
        /// </summary>
        private bool m_IsPlayerDataChanged = false;

        private static BackendLoadingIndicator g_Instance = null;
        private Animation m_Animation;

        public static BackendLoadingIndicator Instance
        {
            get
            {
                return g_Instance;
            }
        }

        private static bool g_IsInitialized = false;
#endregion

        /// <summary>
        /// Any later instance destroys its own GameObject, so the first one stays g_Instance.
        /// </summary>
        void Awake()
        {
            if (g_IsInitialized)
            {
                Debug.LogError("DestroyImmediate");
                DestroyImmediate(gameObject);
            }

            else
            {
                g_Instance = this;
                g_IsInitialized = true;

                m_Animation = GetComponent<Animation>();
            }
        }

        public void Show()
        {
            // Only the first of several overlapping calls animates; later calls just raise the
            // count.
            if (m_OpenCalls == 0)
            {
                if (m_IsGUIOpen)
                {
                    m_LoadingIndicator.SetActive(true);

                    // Cancels a Hide still pending from an earlier success, so it does not fly out
                    // the new request's spinner.
                    CancelInvoke("Hide");

                    // Skips restarting the fly-in while it is already playing.
                    if ((!m_Animation.isPlaying) || (!m_CurrentAnimationName.Equals(m_FlyInAnimation)))
                    {
                        m_CurrentAnimationName = m_FlyInAnimation;

                        ActiveAnimation.Play(m_Animation, m_FlyInAnimation, AnimationOrTween.Direction.Forward);
                        // A duration of 0 sets the alphas at once: spinner visible, success mark
                        // hidden.
                        TweenAlpha.Begin(m_LoadingIndicator, 0.0f, 1.0f);
                        TweenAlpha.Begin(m_SuccessIndicator, 0.0f, 0.0f);
                    }
                }
            }

            ++m_OpenCalls;
            ResetInactive();
        }

        public void GoSuccess(bool in_IsPlayerDataChanged)
        {
            // Decrements before the check, so with two open calls the first GoSuccess only lowers
            // the count to 1 and defers every effect.
            --m_OpenCalls;
            if (in_IsPlayerDataChanged)
            {
                m_IsPlayerDataChanged = true;
            }

            // The <= 0 test also absorbs unmatched calls, and m_OpenCalls is then reset to 0.
            if (m_OpenCalls <= 0)
            {
                if (GeleeRoyaleCounter.Instance != null)
                {
                    GeleeRoyaleCounter.Instance.UpdateDisplay();
                }

                SocialManager.Instance.PrepareFriendProgressData();

                if ((MainMenuManager.Instance != null) && (m_IsPlayerDataChanged))
                {
                    MainMenuManager.Instance.Init(true);
                }

                if (m_IsPlayerDataChanged)
                {
                    PlayerData.Instance.Save(false);
                }

                m_IsPlayerDataChanged = false;

                if (m_IsGUIOpen)
                {
                    CancelInvoke("Hide");
                    // Flies out after the cross-fade plus the time the success mark stays; with
                    // the defaults that is 0.3 + 1.0 = 1.3 s.
                    Invoke("Hide", m_ShowSuccessDuration + m_SwitchDuration);

                    TweenAlpha.Begin(m_LoadingIndicator, m_SwitchDuration, 0.0f);

                    // After an error only the spinner fades, so no success mark appears.
                    if (!m_IsError)
                    {
                        TweenAlpha.Begin(m_SuccessIndicator, m_SwitchDuration, 1.0f);
                    }
                }

                m_IsError = false;
                m_OpenCalls = 0;
            }

            ResetInactive();
        }

        /// <summary>
        /// m_IsError is set before GoSuccess so the success mark is suppressed. GoSuccess clears it
        /// only when the count reaches zero, so an error in any overlapping call also suppresses
        /// the final success mark.
        /// </summary>
        public void GoError()
        {
            m_IsError = true;
            GoSuccess(false);

            if (m_IsGUIOpen)
            {
                ActiveAnimation.Play(m_ErrorAnimation, AnimationOrTween.Direction.Forward);
            }
        }

        public void Hide()
        {
            if (m_IsGUIOpen)
            {
                // The guard keeps repeated Hide calls from restarting the fly-out.
                if (m_CurrentAnimationName != m_FlyOutAnimation)
                {
                    m_CurrentAnimationName = m_FlyOutAnimation;
                    ActiveAnimation.Play(m_Animation, m_FlyOutAnimation, AnimationOrTween.Direction.Forward);
                }
            }
            
            // Runs even when the GUI is closed, so no stale spinner is left active when EnableGUI
            // finds no open calls.
            m_LoadingIndicator.SetActive(false);
        }

        public void DisableGUI()
        {
            // Only widgets are disabled, not the object, so the component keeps counting calls and
            // running its invokes while nothing is shown.
            foreach (UIWidget current in GetComponentsInChildren<UIWidget>())
            {
                current.enabled = false;
            }

            transform.SetParent(GlobalManager.Instance.transform);

            m_IsGUIOpen = false;
        }

        public void EnableGUI()
        {
            // Passing true includes inactive children, so widgets under inactive objects are
            // re-enabled as well.
            foreach (UIWidget current in GetComponentsInChildren<UIWidget>(true))
            {
                current.enabled = true;
            }

            GameObject uiRootCamera = GameObject.Find("UI Root/Camera");
            transform.SetParent(uiRootCamera.transform);

            // Parks the object off-screen until UpdateAnchor repositions it 0.1 s later.
            transform.position = new Vector3(-2000.0f, -2000.0f, 0.0f);

            Invoke("UpdateAnchor", 0.1f);

            m_IsGUIOpen = true;

            // Restores the spinner for requests that were still open while the GUI was disabled.
            if (m_OpenCalls > 0)
            {
                m_LoadingIndicator.SetActive(true);
                m_CurrentAnimationName = m_FlyInAnimation;
                ActiveAnimation.Play(m_Animation, m_FlyInAnimation, AnimationOrTween.Direction.Forward);
                TweenAlpha.Begin(m_LoadingIndicator, 0.0f, 1.0f);
            }
        }

        private void UpdateInactive()
        {
            // Each ResetInactive schedules its own check. The 0.1 s slack lets the check scheduled
            // for exactly m_InactiveTime pass despite timing jitter, while any check made stale by
            // newer activity fails because m_LastActiveTime has moved.
            if (m_LastActiveTime + m_InactiveTime - 0.1f <= Time.time)
            {
                ActiveAnimation.Play(m_InactiveFadeAnimation, AnimationOrTween.Direction.Forward);
                m_IsGUIInactive = true;
            }
        }

        private void ResetInactive()
        {
            if (m_IsGUIInactive)
            {
                // Reverses the fade so the indicator is fully visible again on new activity.
                ActiveAnimation.Play(m_InactiveFadeAnimation, AnimationOrTween.Direction.Reverse);
                m_IsGUIInactive = false;
            }

            m_LastActiveTime = Time.time;
            Invoke("UpdateInactive", m_InactiveTime);
        }

        private void UpdateAnchor()
        {
            SetupAnchor setupAnchor = GetComponent<SetupAnchor>();

            // Without a SetupAnchor on this object, the indicator stays at the off-screen position
            // set in EnableGUI.
            if (setupAnchor == null)
            {
                Debug.LogWarning("Unable to update backend loading indicator! Did you start the scene directly without going over the menu?");
            }

            else
            {
                setupAnchor.UpdateAnchor();
            }
        }
           
    }
}
