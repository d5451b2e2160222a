using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class overrides the layer mask of a game objects and all its children
    /// </summary>
    public class KeepLayer : MonoBehaviour
    {
        [SerializeField]
        private int m_Layer = 0;

        void Start()
        {
            // Applies the layer before the first frame renders.
            Update();
        }

        /// <summary>
        /// This method keeps updating the layers while the game is running
        /// </summary>
        void Update()
        {
            // Only the root's layer is compared. A child changed on its own is fixed only after
            // the root drifts too.
            if (gameObject.layer != m_Layer)
            {
                Utils.ChangeLayersRecursively(gameObject, m_Layer);
            }
        }
    }
}
