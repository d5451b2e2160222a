/*
 * Button that lets the player watch a video ad to activate one booster type. OnEnable rewinds the
 * fly-in animation, records the real time the menu opened and applies the current booster state.
 * Update then polls every m_CheckInterval seconds and, once an ad is ready or the booster is
 * already active, plays the fly-in no earlier than m_MinimumDelay seconds after opening. Clicks
 * only start an ad after that point; a successful ad runs Evaluate, and UpdateStatus then locks
 * the button and tints its sprites while the booster is active.
 */
using UnityEngine;

namespace DorneBex
{
    public class AdBoosterButton : MonoBehaviour
    {
        [SerializeField] private BoosterType m_Type;
        /// <summary>
        /// Below this ActiveLevel, Evaluate grants nothing, and UpdateStatus stops polling, so the
        /// button never flies in.
        /// </summary>
        [SerializeField] private int m_MinimumLevel;

        [SerializeField] private UISprite m_CheckedSprite;
        [SerializeField] private UISprite[] m_DisabledSprites;
        [SerializeField] private Color m_DisabledColor;

        [SerializeField] private Animation m_FadeInAnimation;
        [SerializeField] private float m_CheckInterval = 1.0f;
        [SerializeField] private string m_FadeInAnimationName = "BoostButton@FlyIn";
        [SerializeField] private float m_MinimumDelay = 2.0f;
        [SerializeField] private bool m_IsTimeIndependentAnimation = true;

        private float m_NextCheckTime = 0.0f;
        private bool m_IsShown = false;

        private float m_MenuOpenTime; //Time.realtimeSinceStartup when the menu is shown

        private BoxCollider2D m_Collider; //cached

        private void OnEnable()
        {
            if (m_IsTimeIndependentAnimation)
            {
                // Playing from time 0 at speed -1 runs the clip backwards from its start, which
                // resets it to its first frame before any fly-in.
                m_FadeInAnimation[m_FadeInAnimationName].time = 0.0f;
                m_FadeInAnimation[m_FadeInAnimationName].speed = -1.0f;
                m_FadeInAnimation.Play(m_FadeInAnimationName);
            }

            m_IsShown = false;
            m_MenuOpenTime = Time.realtimeSinceStartup;
            // Reset before UpdateStatus, so the float.MaxValue it may set for low levels is not
            // overwritten.
            m_NextCheckTime = 0.0f;

            UpdateStatus();
        }

        private void Update()
        {
            // Polls every m_CheckInterval real seconds (the menu pauses the game) instead of every
            // frame; float.MaxValue from UpdateStatus stops polling for good.
            if (m_NextCheckTime < Time.realtimeSinceStartup)
            {
                m_NextCheckTime = Time.realtimeSinceStartup + m_CheckInterval;

                if (!m_IsShown)
                {
                    // An already active booster also triggers the fly-in, so its checked state
                    // becomes visible even when no ad is ready.
                    if ((AdvertisementManager.Instance.IsReady) || (PlayerData.Instance.ActiveBoosters.Contains(m_Type)))
                    {
                        m_FadeInAnimation[m_FadeInAnimationName].speed = 1.0f;
                        m_FadeInAnimation[m_FadeInAnimationName].time = 0.0f;

                        // Remaining wait needed to reach m_MinimumDelay after opening. Example:
                        // with a minimum of 2.0 and a check firing 0.5 s after opening, the delay
                        // is 1.5 s; once more than the minimum has passed, the value is negative.
                        float delay = m_MinimumDelay - (Time.realtimeSinceStartup - m_MenuOpenTime);

                        if (m_IsTimeIndependentAnimation)
                        {
                            StartCoroutine(m_FadeInAnimation.PlayTimeScaleIndependentCoroutine(m_FadeInAnimationName, null, delay));
                        }
                        else
                        {
                            // Invoke waits in scaled game time.
                            Invoke("PlayAnimation", delay);
                        }

                        // Set only once per enable, so the fly-in plays a single time until
                        // OnEnable clears the flag again.
                        m_IsShown = true;
                    }
                }
            }
        }

        private void PlayAnimation()
        {
            m_FadeInAnimation.Play(m_FadeInAnimationName);
        }

        private void UpdateStatus()
        {
            if (PlayerData.Instance.ActiveLevel < m_MinimumLevel)
            {
                m_NextCheckTime = float.MaxValue;
            }

            // The collider is looked up on the first call and cached for later status updates.
            if (m_Collider == null)
            {
                m_Collider = GetComponent<BoxCollider2D>();
            }

            if (PlayerData.Instance.ActiveBoosters.Contains(m_Type))
            {
                // Disabling the collider blocks further clicks once the booster is active.
                m_Collider.enabled = false;
                m_CheckedSprite.enabled = true;

                foreach (UISprite disabledSprite in m_DisabledSprites)
                {
                    disabledSprite.color = m_DisabledColor;
                }
            }

            else
            {
                m_Collider.enabled = true;
                m_CheckedSprite.enabled = false;
            }
        }

        /// <summary>
        /// Public, so other code can grant the booster too, still subject to m_MinimumLevel.
        /// </summary>
        public void Evaluate()
        {
            if (PlayerData.Instance.ActiveLevel >= m_MinimumLevel)
            {
                PlayerData.Instance.ActivateBooster(m_Type);
            }
        }

        void OnClick()
        {
            // Ignores clicks until Update has found an ad ready or the booster active.
            if (m_IsShown)
            {
                AdvertisementManager.Instance.ShowVideoAdInterstitial(Callback);
            }
        }

        private void Callback(bool in_IsSuccess)
        {
            if (in_IsSuccess)
            {
                Evaluate();
            }

            // Runs on failure too, so after every ad attempt the button state matches
            // ActiveBoosters.
            UpdateStatus();
        }

    }
}
