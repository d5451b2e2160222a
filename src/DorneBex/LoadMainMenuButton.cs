/*
 * Closes the open menu, then in the close callback shows the loading menu and loads the main menu
 * scene.
 */
using UnityEngine;

namespace DorneBex
{
    public class LoadMainMenuButton : MonoBehaviour
    {
        public void OnClick()
        {
            Menus.Instance.Close(Callback);
        }

        private void Callback()
        {
            Menus.Instance.Show(MenuType.Loading);
            SceneManager.Instance.LoadMenu();
        }
    }
}
