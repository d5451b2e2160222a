using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This is a button which is used when an user plays the first level of a new theme for the first time. This theme will be activated.
    /// </summary>
    public class UnlockThemeButton : MonoBehaviour
    {
        /// <summary>
        /// This method handles the click event on the button
        /// </summary>
        public void OnClick()
        {
            // The theme is raised and saved before switching, so the switch already sees the new
            // theme.
            PlayerData.Instance.Theme++;
            PlayerData.Instance.Save(true);
            MainMenuManager.Instance.SwitchTheme(false);
            Menus.Instance.Close();
        }
    }
}
