using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class is a button which is used to open the theme not available menu
    /// </summary>
    public class UnderConstructionButton : AbstractPlayerMarkerButton
    {
        [SerializeField]
        private UITweener m_Tweener1 = null;

        [SerializeField]
        private Transform m_AnimatedObject = null;

        /// <summary>
        /// This method initializes the button
        /// </summary>
        /// <param name="in_ThemeType">The theme for which the button enabled</param>
        public void Init(ThemeType in_ThemeType)
        {
            EnableTweener(in_ThemeType);
            InitMarker((int)in_ThemeType);
        }

        /// <summary>
        /// This method handles the click event on the button
        /// </summary>
        public void OnClick()
        {
            Menus.Instance.Show(MenuType.UnderConstruction, transform);
        }

        public void EnableTweener(ThemeType in_ThemeType)
        {
            if (m_AnimatedObject.localScale == Vector3.one)
            {
                // Uses >= where SwitchThemeButton uses >, so this button starts pulsing one level
                // earlier.
                m_Tweener1.enabled = PlayerData.Instance.Progress >= LevelConfiguration.Instance.GetNumberOfLevelsUpTo(in_ThemeType - 1);
            }
        }

        public void DisableTweener()
        {
            m_Tweener1.enabled = false;
        }
    }
}
