/*
 * Toggles the menu chosen in m_MenuType: a click closes it when it is already current and shows it
 * otherwise.
 */
using UnityEngine;

namespace DorneBex
{
    public class MenuButton : MonoBehaviour
    {
        [SerializeField] private MenuType m_MenuType;

        public void OnClick()
        {
            if (Menus.Instance.CurrentMenuType.Equals(m_MenuType))
            {
                Menus.Instance.Close();
            }

            else Menus.Instance.Show(m_MenuType);
        }
    }
}
