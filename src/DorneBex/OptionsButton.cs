/*
 * Toggles the options menu: closes it when it is already current, otherwise shows it.
 */
using UnityEngine;

namespace DorneBex
{
    public class OptionsButton : MonoBehaviour
    {
        public void OnClick()
        {
            if (Menus.Instance.CurrentMenuType.Equals(MenuType.Options))
            {
                Menus.Instance.Close();
            }
            else Menus.Instance.Show(MenuType.Options);
        }
    }
}
