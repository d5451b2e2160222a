using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class is a button which is used to show a test ad.
    /// It can only be activated over the options menu while HoneyBuzz is in the Editor
    /// </summary>
    public class TestAdButton : MonoBehaviour
    {
        private bool m_IsActive = false;

         void Start()
         {
             // Starts disabled until an ad is ready.
             GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
         }

         void Update()
         {
             // Button state changes only when readiness flips, not on every frame.
             if (UnityEngine.Advertisements.Advertisement.IsReady() && !m_IsActive)
             {
                 GetComponent<UIButton>().state = UIButtonColor.State.Normal;
                 m_IsActive = true;
             }
             if (!UnityEngine.Advertisements.Advertisement.IsReady() && m_IsActive)
             {
                 GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
                 m_IsActive = false;
             }
         }
        /// <summary>
        /// This method handles the click event on the button
        /// </summary>
        public void OnClick()
        {
            Debug.Log("SHOW AD");
            // The callback only logs the result.
            AdvertisementManager.Instance.ShowVideoAdInterstitial(Callback);
        }

        private void Callback(bool in_IsSuccess)
        {
            Debug.Log("CALLBACK    success: " + in_IsSuccess);
        }
    }
}
