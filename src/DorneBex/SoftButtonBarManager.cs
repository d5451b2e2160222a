/*
 * Tracks and toggles the system navigation bar by comparing the screen area with the area measured
 * while the bar was shown, and can print the state to a debug label.
 */
using UnityEngine;

namespace DorneBex
{
    public class SoftButtonBarManager : MonoBehaviour
    {
#pragma warning disable 0649
        [SerializeField]
        private UILabel m_DebugLabel;
#pragma warning restore 0649

        private bool m_IsHidden;

        private int m_StartResolution;

        private void Awake()
        {
        }

        private void Start()
        {
            DisableSystemUI.EnableNavUI();

            // The area with the bar shown is the reference; any later difference in area is read
            // as the bar being hidden.
            m_StartResolution = Screen.width * Screen.height;
            DisableSystemUI.DisableNavUI();

            Debug.LogError("SystemInfo.operatingSystem " + SystemInfo.operatingSystem
                + "\nSystemInfo.deviceType " + SystemInfo.deviceType);
        }

        private void Update()
        {
            // Recomputed every frame from the screen size, so the flag set in OnClick holds only
            // until the next frame's comparison.
            m_IsHidden = !(m_StartResolution == Screen.width * Screen.height);

            if (m_DebugLabel != null)
            {
                // The label shows the action a click would take, so it reads Show while the bar is
                // hidden.
                m_DebugLabel.text = (m_IsHidden ? "Show" : "Hide") + "   " + Screen.width + " x " + Screen.height;
            }
        }

        public void OnClick()
        {
            m_IsHidden = !m_IsHidden;

            if (m_IsHidden)
            {
                DisableSystemUI.DisableNavUI();
            }
            else
            {
                DisableSystemUI.EnableNavUI();
            }
        }
    }
}
