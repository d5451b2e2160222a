using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// The class is a close button closing a menu
    /// </summary>
    public class XButton : MonoBehaviour
    {
        void Start()
        {
            // The close button exists only when the game configuration enables it.
            gameObject.SetActive(GameConfiguration.Instance.IsCloseButton);
        }

        /// <summary>
        /// This method handles the click event on the button
        /// </summary>
        public void OnClick()
        {
            Menus.Instance.Close();
        }
    }
}
