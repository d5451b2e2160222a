using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class lets the level scroll view be focused on the current level.
    /// It will be focused when the scene is loaded.
    /// </summary>
    public class FocusCurrentLevel : MonoBehaviour
    {
        public Transform m_LevelButtonsParent;

        void Start()
        {
            int currentLevel = PlayerData.Instance.Progress;
            LevelButton[] levelButtons = m_LevelButtonsParent.GetComponentsInChildren<LevelButton>();

            foreach (LevelButton levelButton in levelButtons)
            {
                // Only x follows the matching button. If no button matches, nothing moves. If
                // several match, the last one wins.
                if (levelButton.Level.Index == currentLevel)
                {
                    Transform buttonTransform = levelButton.transform;
                    transform.position = new Vector3(buttonTransform.position.x, transform.position.y, transform.position.z);
                }
            }
        }
    }
}
