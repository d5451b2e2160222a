/*
 * Spawns one pooled prefab at its own position, but only until the player has been hit by a bee.
 * It counts OnHitByBee events while it is enabled, and from the first hit on Spawn returns null.
 */
using UnityEngine;

namespace DorneBex
{
    public class BeeHitSpawner : AbstractSpawner
    {
        #region member variable
        [SerializeField]
        private GameObject m_Prefab;

        private int m_HitCount;
        #endregion

        #region member methods
        #region unity methods
        private void Start()
        {
            // Without an assigned parent, spawned objects go under this spawner's own parent.
            if (m_Parent == null)
            {
                m_Parent = this.transform.parent;
            }
        }

        private void OnEnable()
        {
            EventTracker.OnHitByBee += OnHit;
        }

        private void OnDisable()
        {
            EventTracker.OnHitByBee -= OnHit;
        }
        #endregion

        private void OnHit()
        {
            m_HitCount++;
        }

        public override Transform Spawn()
        {
            if (m_HitCount == 0)
            {
                GameObject l_Spawned = ObjectPool.Instance.Spawn(m_Prefab, this.transform.position, Quaternion.identity);

                l_Spawned.transform.parent = m_Parent;

                // A BeeController2 on the spawned object gets speed 0.
                if (l_Spawned.GetComponent<BeeController2>() != null)
                {
                    l_Spawned.GetComponent<BeeController2>().Speed = 0;
                }

                return l_Spawned.transform;
            }

            return null;
        }
        #endregion
    }
}
