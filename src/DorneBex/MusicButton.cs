/*
 * Toggles background music and keeps a UIToggle in step with the saved setting.
 */
using UnityEngine;

namespace DorneBex
{
    public class MusicButton : MonoBehaviour
    {
        private void Start()
        {
            // The toggle's on state means music is off, so it is set to the inverse of
            // IsMusicEnabled.
            GetComponent<UIToggle>().value = !PlayerData.Instance.IsMusicEnabled;
        }

        public void OnClick()
        {
            PlayerData.Instance.IsMusicEnabled = !PlayerData.Instance.IsMusicEnabled;

            if (PlayerData.Instance.IsMusicEnabled)
            {
                MenuSound.Instance.PlayMusic();
            }

            else
            {
                MenuSound.Instance.StopMusic();
            }
        }

    }
}
