/*
 * Extends SeamlessSpawner by inserting a random gap between the minimum and maximum distance after
 * each object. It can snap the end x to whole units and skip objects once the goal section exists.
 * Start moves the spawner to the camera edge, continues from a preset last object, and spawns
 * until the end x reaches the spawner's x.
 */
using UnityEngine;

namespace DorneBex
{
    public class RandomGabSpawner : SeamlessSpawner
    {
        [SerializeField]
        protected bool m_SpawnInGrid;
        [SerializeField]
        protected float m_MinDistance = 1;
        [SerializeField]
        protected float m_MaxDistance = 2;
        [SerializeField]
        protected bool m_SpawnInGoal = true;

        protected virtual void Start()
        {
            MoveToCameraEdge();
            if (m_Parent == null)
            {
                m_Parent = this.transform;
            }
            m_StartPosition = new Vector3(0, transform.position.y, transform.position.z);
            if (m_LastSpawn != null)
            {
                Section l_Section = GetComponent<Section>();
                if (l_Section != null)
                {
                    // The Section looked up belongs to this spawner's own object, not to
                    // m_LastSpawn; its width, or Utils.GetWidth of the last object, plus a first
                    // gap gives the end.
                    m_LastSpawnEnd = l_Section.Size.x + m_LastSpawn.position.x + Random.Range(m_MinDistance, m_MaxDistance);
                }
                else
                {
                    m_LastSpawnEnd = Utils.GetWidth(m_LastSpawn) + m_LastSpawn.position.x + Random.Range(m_MinDistance, m_MaxDistance);
                }

                if (m_SpawnInGrid)
                {
                    m_LastSpawnEnd = (int)m_LastSpawnEnd;
                }
            }
            // Start fills everything up to the spawner's x at once; afterwards the base Update
            // adds one object per frame as needed.
            while (m_LastSpawnEnd < transform.position.x)
            {
                Spawn();
            }
        }

        public override Transform Spawn()
        {
            if (!m_SpawnInGoal && SectionSpawner.Instance.IsGoalSpawned)
            {
                m_LastSpawnEnd += Random.Range(m_MinDistance, m_MaxDistance);
            }
            else
            {
                base.Spawn();
                m_LastSpawnEnd += Random.Range(m_MinDistance, m_MaxDistance);

                if (m_SpawnInGrid)
                {
                    m_LastSpawnEnd = (int)m_LastSpawnEnd;
                }
                if (m_MinDistance < 0f)
                {//overlapping models are random changed in sortingorder
                    m_Order += Random.Range(0, 2) > 0 ? 1 : -1;
                    m_LastSpawn.GetComponentInChildren<MeshRenderer>().sortingOrder = m_Order;
                }
            }
            return m_LastSpawn;
        }
    }
}
