using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace DorneBex {

    /// <summary>
    /// The den a level ends in: the player entering it ends the run, as a victory when there are
    /// no level tasks or all are met, else as a failed mission.
    /// </summary>
    public class BearsDen : MonoBehaviour {
        private void OnTriggerEnter2D(Collider2D in_Other)
        {
            if ((GameConfiguration.Instance.PlayerMask.value & 1 << in_Other.gameObject.layer) == 1 << in_Other.gameObject.layer)
            {
                bool l_IsSuccess = LevelTaskManager.Instance == null || LevelTaskManager.Instance.IsSuccess;
                GameOver.Instance.SetGameOver(l_IsSuccess, "DEN", !l_IsSuccess);
            }
        }
    }

}
