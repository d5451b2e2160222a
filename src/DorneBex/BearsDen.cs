using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace DorneBex {

    /// <summary>
    /// Carries no members, so its GameObject gets behaviour only from other components.
    /// </summary>
    public class BearsDen : MonoBehaviour {
    }

}
