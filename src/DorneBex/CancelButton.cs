/*
 * Closes the currently open menu on click.
 */
using UnityEngine;

namespace DorneBex
{
    public class CancelButton : MonoBehaviour
    {

        public void OnClick()
        {
            Menus.Instance.Close();
        }
    }
}
