/*
 * Places objects from the RandomGabSpawner setup so that their height follows the bear. Each new
 * object goes at the previous one's end x, at the bear's y plus an offset but never below a
 * minimum height. Spawn calls BaseSpawn, which repeats SeamlessSpawner's pick, place and layer
 * steps with that height. It then adds a random gap to the running end x, and after the goal is
 * spawned it can skip the object and only advance the gap.
 */
using UnityEngine;

namespace DorneBex
{
    public class RandomGabFollowBearSpawner : RandomGabSpawner
    {
        [SerializeField]
        protected float m_TargetOffset = 1f;
        [SerializeField]
        protected float m_MinHeight = 2f;

        protected override void Start()
        {
            base.Start();
            // Runs after base.Start, whose catch-up spawns already used the start position
            // base.Start set; this value is read only while m_LastSpawn is null.
            m_StartPosition = new Vector3(0, BearController.Instance.transform.position.y + m_TargetOffset, transform.position.z);
        }

        public override Transform Spawn()
        {
            // With goal spawning off, no object is placed but the end still advances by a gap, so
            // the end keeps catching up with the spawner's x.
            if (!m_SpawnInGoal && SectionSpawner.Instance.IsGoalSpawned)
            {
                m_LastSpawnEnd += Random.Range(m_MinDistance, m_MaxDistance);
            }
            else
            {
                BaseSpawn();
                m_LastSpawnEnd += Random.Range(m_MinDistance, m_MaxDistance);
                if (m_SpawnInGrid)
                {
                    // Grid mode truncates the end toward zero, so 7.8 becomes 7.
                    m_LastSpawnEnd = (int)m_LastSpawnEnd;
                }
                if (m_MinDistance < 0f)
                {//overlapping models are random changed in sortingorder
                    // The change stays in m_Order, so order 5 becomes 4 or 6 and the next overlap
                    // steps from there.
                    m_Order += Random.Range(0, 2) > 0 ? 1 : -1;
                    m_LastSpawn.GetComponentInChildren<MeshRenderer>().sortingOrder = m_Order;
                }
            }
            return m_LastSpawn;
        }

        private Transform BaseSpawn()
        {
            GameObject l_Prefab;
            int l_NextIndex = Random.Range(0, m_SpawnObjects.Length);
            // A repeated index moves forward by one, wrapping the last to 0; with a single prefab
            // it stays 0.
            if (l_NextIndex == m_LastSpawnIndex)
            {
                l_NextIndex = (l_NextIndex == (m_SpawnObjects.Length - 1)) ? 0 : l_NextIndex + 1;
            }
            m_LastSpawnIndex = l_NextIndex;
            l_Prefab = m_SpawnObjects[l_NextIndex];

            Vector3 l_Position;
            if (m_LastSpawn == null)
            {
                l_Position = m_StartPosition;
            }
            else
            {
                // Bear at y 0.5 with offset 1 gives 1.5, which the minimum height of 2 raises to
                // 2.
                l_Position = new Vector3(m_LastSpawnEnd, Mathf.Max(BearController.Instance.transform.position.y + m_TargetOffset, m_MinHeight), transform.position.z);
            }
            GameObject l_Object = ObjectPool.Instance.Spawn(l_Prefab, l_Position, Quaternion.identity, l_Prefab.transform.localScale * m_ScaleFactor);
            if (m_OverrideLayer)
            {
                var l_SetLayers = l_Object.GetComponentsInChildren<SetSortingLayer>();
                foreach (var l_SetLayer in l_SetLayers)
                {
                    l_SetLayer.Order = m_Order;
                    l_SetLayer.SortingLayerName = m_Layer;
                    l_SetLayer.Sort();
                }

                var l_SpriteRenderers = l_Object.GetComponentsInChildren<SpriteRenderer>();
                foreach (var l_SpriteRenderer in l_SpriteRenderers)
                {
                    l_SpriteRenderer.sortingOrder = m_Order;
                    l_SpriteRenderer.sortingLayerName = m_Layer;
                }
            }
            if (l_Object.transform.parent != m_Parent)
            {
                l_Object.transform.parent = m_Parent;
            }
            m_LastSpawn = l_Object.transform;
            m_LastSpawnEnd = m_LastSpawn.position.x;
            // Objects rotated 90 degrees or more around y end at their own x rather than x plus
            // width.
            if (m_LastSpawn.localRotation.eulerAngles.y < 90)
            {
                m_LastSpawnEnd += m_LastSpawn.GetComponent<ReturnToPool>().Width;
            }
            if (m_LimitOnLowPerformance)
            {
                if (PerformanceManager.Instance.IsLow || PerformanceManager.Instance.IsCritical)
                {
                    // Under low or critical performance the gap grows by width times LimitFactor;
                    // width 4 with factor 0.5 adds 2.
                    m_LastSpawnEnd += (m_LastSpawn.GetComponent<ReturnToPool>().Width * PerformanceManager.Instance.LimitFactor);
                }
            }
            return m_LastSpawn;
        }
    }
}
