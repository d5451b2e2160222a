/*
 * Tiles randomly chosen pooled objects end to end along x. m_LastSpawnEnd tracks where the last
 * object ends, and Update spawns the next object there whenever that end falls behind the
 * spawner's x, which Start moves to the camera edge. Each object can have its sorting layer and
 * order overridden, and performance settings can widen the gaps or stop spawning. Subclasses reuse
 * these fields and override Spawn.
 */
using UnityEngine;
namespace DorneBex
{
    public class SeamlessSpawner : AbstractSpawner
    {

        [SerializeField]
        protected GameObject[] m_SpawnObjects;
        [SerializeField]
        protected bool m_OverrideLayer;
        [SerializeField]
        protected int m_Order;
        [SerializeField]
        protected Vector3 m_StartPosition;
        [SerializeField]
        protected Transform m_LastSpawn;
        [SerializeField]
        protected float m_LastSpawnEnd;
        protected int m_LastSpawnIndex;
        [SerializeField]
        protected bool m_LimitOnLowPerformance;
        [SerializeField]
        protected bool m_DisableOnLowPerformance = false;
        [SerializeField]
        protected bool m_DisableOnCriticalPerformance = false;
        [SerializeField]
        protected string m_Layer = "Background";
        [SerializeField]

        protected float m_ScaleFactor = 1;

        // Use this for initialization
        void Start()
        {
            MoveToCameraEdge();
            if (m_Parent == null)
            {
                m_Parent = this.transform;
            }
            // The first object of a run is placed at x 0 at this spawner's height.
            m_StartPosition = new Vector3(0, transform.position.y, transform.position.z);
            if (m_LastSpawn != null)
            {
                m_LastSpawnEnd = m_LastSpawn.position.x;
                // A preset last object adds its width only when its x scale is positive; otherwise
                // it ends at its own x.
                if (m_LastSpawn.localScale.x > 0f)
                {
                    m_LastSpawnEnd += m_LastSpawn.GetComponent<ReturnToPool>().Width;
                }
            }
            // Start catches up within one frame; Update then adds at most one object per frame.
            while (m_LastSpawnEnd < transform.position.x)
            {
                Spawn();
            }
        }


        void Update()
        {
            if (m_LastSpawnEnd < transform.position.x)
            {
                if (IsAllowedToSpawn())
                {
                    Spawn();
                }
            }
        }

        public override Transform Spawn()
        {
            GameObject l_Prefab;
            // A repeated index moves forward by one, wrapping the last to 0, so with two or more
            // prefabs the same one never follows itself.
            int l_NextIndex = Random.Range(0, m_SpawnObjects.Length);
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
                l_Position = new Vector3(m_LastSpawnEnd, transform.position.y, transform.position.z);
            }
            // The pool gets the prefab's scale times m_ScaleFactor; a factor of 1 keeps the prefab
            // scale.
            GameObject l_Object = ObjectPool.Instance.Spawn(l_Prefab, l_Position, Quaternion.identity, l_Prefab.transform.localScale * m_ScaleFactor);
            // SetSortingLayer components and plain SpriteRenderers get the same order and layer;
            // SetSortingLayer applies its values through Sort.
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
                    // Under low performance with LimitFactor 0.5, a width-4 object leaves an extra
                    // gap of 2.
                    m_LastSpawnEnd += (m_LastSpawn.GetComponent<ReturnToPool>().Width * PerformanceManager.Instance.LimitFactor);
                }
            }
            return m_LastSpawn;
        }

        bool IsAllowedToSpawn()
        {
            // The low-performance flag blocks spawning in any state that is not normal; the
            // critical flag blocks it only when critical.
            if ((!PerformanceManager.Instance.IsNormal && m_DisableOnLowPerformance) ||
                (PerformanceManager.Instance.IsCritical && m_DisableOnCriticalPerformance))
            {
                return false;
            }
            return true;
        }
    }
}
