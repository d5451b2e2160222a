/*
 * Two link buttons: the first sends the device identifiers in a web request and then opens the
 * Android store page for m_AndroidAppId, and the second opens m_URL.
 */
using UnityEngine;

namespace DorneBex
{
    public class OpenShopURLButton : MonoBehaviour
    {
        [SerializeField] private string m_AndroidAppId = "YOUR_ANDROID_APP_ID";
        [SerializeField] private string m_IOSAppId = "YOUR_IOS_APP_ID";
        [SerializeField] private string m_WindowsStoreId = "YOUR_WINDOWS_STORE_ID";

        string m_WSA_URL = "http://download.example/callback.pl?g=5&p=2&t=asd&d=";

        string m_iOS_URL = "http://download.example/callback.pl?g=2&p=2&t=asd&d=";

        string m_Android_URL = "http://download.example/callback.pl?g=1&p=2&t=asd&d=";

        string m_Fallback_URL = "http://studio.example/game/beefense";

        private void Awake()
        {
        }

        public void OnClick()
        {
            string url = m_Fallback_URL;

            url = m_Android_URL;

            // Both device identifiers are appended as query values to the Android request address.
            url = url + GlobalManager.GetUniqueDeviceID() + "&a=" + GlobalManager.GetSuperUniqueDeviceID();

            WWW www = new WWW(url);

            // The store page opens right away, without waiting for the request above.
            Application.OpenURL( "market://details?id=" + m_AndroidAppId);
        }
    }

    public class OpenURLButton : MonoBehaviour
    {
        [SerializeField] private string m_URL = "http://www.studio.example";

        private void OnClick()
        {
            Application.OpenURL(m_URL);
        }

    }
}
