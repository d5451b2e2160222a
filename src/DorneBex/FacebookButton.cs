/*
 * Button that logs in to or out of the social service and, when both labels are assigned, shows
 * the label for the action a click would take. Update compares the login flag every frame, so the
 * label also follows logins that finish elsewhere.
 */
using UnityEngine;

namespace DorneBex
{
    public class FacebookButton : MonoBehaviour
    {
        [SerializeField] private GameObject m_LoginLabel;
        [SerializeField] private GameObject m_LogoutLabel;

        private bool m_IsLoggedIn;
        private bool m_IsLoginAndOut;

        private void OnEnable()
        {
            // If either label is missing, label switching is skipped entirely; the click still
            // works.
            m_IsLoginAndOut = (m_LoginLabel != null) && (m_LogoutLabel != null);

            if (m_IsLoginAndOut)
            {
                m_IsLoggedIn = SocialManager.IsLoggedIn;

                m_LoginLabel.SetActive(!m_IsLoggedIn);
                m_LogoutLabel.SetActive(m_IsLoggedIn);
            }
        }

        private void Update()
        {
            if ((m_IsLoginAndOut) && (m_IsLoggedIn != SocialManager.IsLoggedIn))
            {
                m_IsLoggedIn = SocialManager.IsLoggedIn;

                m_LoginLabel.SetActive(!m_IsLoggedIn);
                m_LogoutLabel.SetActive(m_IsLoggedIn);
            }
        }

        void OnClick()
        {
            // All menus close before the login attempt or the not-supported notice.
            Menus.Instance.CloseAll();

            if (GameConfiguration.Instance.IsFacebookEnabled)
            {
                LoginOrOut();
            }

            else
            {
                Menus.Instance.Show(MenuType.FBNotSupportedYet);
            }
        }

        private void LoginOrOut()
        {
            SocialManager.Instance.LoginOrOut();
        }
    }
}
