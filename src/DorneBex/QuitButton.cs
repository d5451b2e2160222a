/*
 * Quits the application after showing the loading menu, first playing a video ad when m_IsShowAd
 * is set and an ad manager exists.
 */
using UnityEngine;

namespace DorneBex
{
    public class QuitButton : MonoBehaviour
    {
        [SerializeField] private bool m_IsShowAd = false;

        public void OnClick()
        {
            Menus.Instance.Close();
            Menus.Instance.Show(MenuType.Loading);

            if ((m_IsShowAd) && (AdvertisementManager.Instance != null))
            {
                MenuSound.Instance.StopMusic();
                AdvertisementManager.Instance.ShowVideoAdInterstitial(Callback);
            }

            else
            {
                Callback(true);
            }
        }

        /// <summary>
        /// The ad result is ignored: the application quits whether the ad succeeded or not.
        /// </summary>
        private void Callback(bool in_IsSuccess)
        {
            Application.Quit();
        }
    }
}
