using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class is a button on the main menu which lets the user switch to another theme
    /// </summary>
    public class SwitchThemeButton : AbstractPlayerMarkerButton
    {
        [SerializeField]
        private UILabel m_Label = null;

        [SerializeField]
        private UITweener m_Tweener = null;

        private ThemeType m_ThemeType;

        [SerializeField]
        private Transform m_AnimatedObject = null;

        [SerializeField]
        private UISprite m_LockSprite = null;

        private bool m_IsLocked = false;

        private bool m_IsPointingLeft = true;

        /// <summary>
        /// This method initializes the button
        /// </summary>
        /// <param name="in_ThemeType">The theme to switch to</param>
        /// <param name="in_IsPointingLeft">Is the button pointing left to switch to a theme with less levels?</param>
        public void Init(ThemeType in_ThemeType, bool in_IsPointingLeft)
        {
            m_ThemeType = in_ThemeType;
            m_IsPointingLeft = in_IsPointingLeft;
            // Themes is indexed by the enum's integer value, so enum order must match the
            // configured theme list.
            m_Label.text = LevelConfiguration.Instance.Themes[(int)in_ThemeType].Name;

            //Enable the tweener on the first run, so it won't be overwritten by the tween settings when e.g. scrolling
            EnableTweener();

            // Only the button pointing right, towards later themes, gets a player marker and can
            // show as locked.
            if (!m_IsPointingLeft)
            {
                InitMarker((int)in_ThemeType);
                // The theme is locked while its first level's index is past the player's progress.
                // This assumes GetLevelsByTheme returns at least one level.
                m_IsLocked = (LevelConfiguration.Instance.GetLevelsByTheme(in_ThemeType)[0].Index > PlayerData.Instance.Progress);

                m_LockSprite.enabled = m_IsLocked;
                m_Label.enabled = !m_IsLocked;

                if (m_IsLocked)
                {
                    // Locked buttons must not play their click animations.
                    foreach (UIPlayAnimation playAnimation in GetComponents<UIPlayAnimation>())
                    {
                        playAnimation.enabled = false;
                    }
                    m_LockSprite.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// This method handles the click event on the button
        /// </summary>
        public void OnClick()
        {
            // Checked in this order: locked, then reachable but not yet unlocked, then a normal
            // switch.
            if (m_IsLocked)
            {
                Menus.Instance.Show(MenuType.LevelLogged, transform);
            }
            else if (PlayerData.Instance.Theme < (int)m_ThemeType)
            {
                Menus.Instance.Show(MenuType.UnlockNextTheme, transform);
            }
            else
            {
                MainMenuManager.Instance.SwitchTheme(m_IsPointingLeft);
            }
        }

        public void DisableTweener()
        {
            m_Tweener.enabled = false;
        }

        /// <summary>
        /// This method enables the tweener, if the theme is available
        /// </summary>
        public void EnableTweener()
        {
            // The tween is only touched while the object is at rest scale, so a running tween is
            // not overwritten.
            if (m_AnimatedObject.localScale == Vector3.one)
            {
                if (m_IsPointingLeft)
                {
                    // Left arrow pulses while progress is still before this theme's first level.
                    m_Tweener.enabled = PlayerData.Instance.Progress < LevelConfiguration.Instance.GetNumberOfLevelsUpTo((int)m_ThemeType);
                }
                else
                {
                    // Right arrow pulses once progress is past the levels that come before the
                    // previous theme.
                    m_Tweener.enabled = PlayerData.Instance.Progress > LevelConfiguration.Instance.GetNumberOfLevelsUpTo(m_ThemeType - 1);
                }
            }
        }
    }
}
