/*
 * Moves this object's renderer onto a named sorting layer and order at Start, and again whenever
 * Sort is called.
 */
using UnityEngine;

namespace DorneBex
{
    public class SetSortingLayer : MonoBehaviour
    {
        [SerializeField]
        private int m_Order;

        [SerializeField]
        private string m_SortingLayerName = "Foreground";

        private void Start()
        {
            Sort();
        }

        /// <summary>
        /// Looks for a particle renderer first, then a skinned mesh renderer, then any renderer; if
        /// none is found, nothing changes.
        /// </summary>
        public void Sort()
        {
            Renderer renderer = GetComponent<ParticleSystemRenderer>();

            if (renderer == null)
            {
                renderer = GetComponent<SkinnedMeshRenderer>();
            }

            if (renderer == null)
            {
                renderer = GetComponent<Renderer>();
            }

            if (renderer != null)
            {
                renderer.sortingLayerName = m_SortingLayerName;
                renderer.sortingOrder = m_Order;
            }
        }

        /// <summary>
        /// Setting this or Order does not re-sort; call Sort afterwards.
        /// </summary>
        public string SortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }
    }
}
