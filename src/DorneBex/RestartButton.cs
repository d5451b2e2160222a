/*
 * Restarts the current level. A click passes CallBack to Menus.Instance.Close, and CallBack shows
 * the loading menu, resets the death count, counts one more play, hides the debug GUI and reloads
 * the active scene by its build index.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

namespace DorneBex
{
    /// <summary>
    /// This class is a button that restarts the current level
    /// </summary>
    public class RestartButton : MonoBehaviour
    {
        public void OnClick()
        {
            Menus.Instance.Close(CallBack);
        }

        public void CallBack()
        {
            Menus.Instance.Show(MenuType.Loading);
            PlayerData.Instance.DeathCount = 0;
            PlayerData.Instance.PlayCount++;
            DebugGUI.Hide();

            // The scene loads synchronously in the editor or when no SceneManager instance exists,
            // and asynchronously otherwise.
            if (SceneManager.Instance == null || Application.isEditor)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            }
        }
    }
}
