using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class is a button to turn the sound on and off
    /// </summary>
    public class SoundButton : MonoBehaviour
    {
         void Start()
         {
            UIToggle toggle = GetComponent<UIToggle>();
            // The toggle is checked when sound is off, so its value is the inverse of
            // IsSoundEnabled.
            toggle.value = !PlayerData.Instance.IsSoundEnabled;
         }

        public void OnClick()
        {
            PlayerData.Instance.IsSoundEnabled = !PlayerData.Instance.IsSoundEnabled;
        }
    }
}
