/*
 * Rating button that hides itself when no Rating instance exists and, on click, closes the menu
 * and calls UniRate's RateIfNetworkAvailable when UniRate is present.
 */
using UnityEngine;

namespace DorneBex
{
    public class RatingButton : MonoBehaviour
    {
        private void Start()
        {
            if (Rating.Instance == null)
            {
                gameObject.SetActive(false);
            }
        }

        public void OnClick()
        {
            Menus.Instance.Close();

            if (UniRate.Instance != null)
            {
                UniRate.Instance.RateIfNetworkAvailable();
            }
        }

    }
}
