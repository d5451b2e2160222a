/*
 * Hides its parent object in Awake; its click handler does nothing.
 */
using UnityEngine;

namespace DorneBex
{
    public class SyranexReturnToMathlabButton : MonoBehaviour
    {
        private void Awake()
        {
            transform.parent.gameObject.SetActive(false);
        }

        public void OnClick()
        {
        }
    }
}
