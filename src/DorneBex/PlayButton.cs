/*
 * Starts the selected level. After the open menu closes, the callback shows the loading menu,
 * disables every tweener under the root, resets the per-run player data and loads ActiveLevel.
 */
using UnityEngine;

namespace DorneBex
{
    public class PlayButton : MonoBehaviour
    {
        public void OnClick()
        {
            Menus.Instance.Close(Callback);
        }
        public void Callback()
        {
            Menus.Instance.Show(MenuType.Loading);

            // Disables tweeners so no UI tween keeps running behind the loading menu.
            foreach (UITweener uiTweener in transform.root.GetComponentsInChildren<UITweener>())
            {
                if (uiTweener != null)
                {
                    uiTweener.enabled = false;
                }
            }

            if (Analytics.Instance != null)
            {
                Analytics.Instance.LastLevel = PlayerData.Instance.ActiveLevel;
            }

            PlayerData.Instance.LastLevelResult = new LevelResultData();
            PlayerData.Instance.LastLevelResult.ReturnToMenuState = ReturnToMenuStates.FocusCurrent;
            // DeathCount restarts with every play, while PlayCount accumulates.
            PlayerData.Instance.DeathCount = 0;
            PlayerData.Instance.PlayCount++;

            SceneManager.Instance.LoadLevel(PlayerData.Instance.ActiveLevel);
        }
    }
}
