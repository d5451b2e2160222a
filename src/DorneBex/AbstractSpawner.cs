/*
 * Base for spawners that return a spawned Transform on demand and can move themselves just past
 * the right edge of the main camera's view.
 */
using UnityEngine;

namespace DorneBex
{
    public abstract class AbstractSpawner : MonoBehaviour
    {
        #region member variable
        [SerializeField]
        private float m_SafetyOffset = 1f;

        [SerializeField]
        protected Transform m_Parent;
        #endregion

        #region member methods
        public abstract Transform Spawn();

        /// <summary>
        /// With camera x 10, half width 8 and offset 1, the spawner lands at x 19, and its y and z
        /// stay unchanged.
        /// </summary>
        public void MoveToCameraEdge()
        {
            float halfScreenWidth = Utils.GetHalfScreenWidth(this.transform.position.z);

            this.transform.position = new Vector3(Camera.main.transform.position.x + halfScreenWidth + m_SafetyOffset, this.transform.position.y,
                this.transform.position.z);
        }
        #endregion
    }
}
