/*
 * Pause button that opens the back-to-menu menu on click and exposes the last instance to run
 * Awake through a static property.
 */
using UnityEngine;

namespace DorneBex
{
    public class PauseButton : MonoBehaviour
    {
        private static PauseButton g_Instance;

        private void Awake()
        {
            g_Instance = this;
        }

        public void OnClick()
        {
            Menus.Instance.Show(MenuType.BackToMenu);
        }

        public static PauseButton Instance { get { return g_Instance; } }
    }
}
