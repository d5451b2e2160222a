/*
 * Rolls a weighted random choice over a serialized list of entries and spawns the chosen prefab at
 * this position, with an optional extra prefab at an offset. In reverse mode it spawns every entry
 * except the chosen one instead. IsAllowedToSpawn gates two prefabs by name on game state, and
 * SpawnFromList is virtual so subclasses can change placement. Spawn always returns null.
 */
using UnityEngine;

namespace DorneBex
{
    public class RandomSpawner : AbstractSpawner
    {

        [SerializeField]
        protected RandomSpawn[] m_Spawns;
        [SerializeField]
        [Tooltip("In reverse mode all prefabs in the list except one are spawned")]
        protected bool m_IsReverse;
        [SerializeField]
        protected bool m_IsMultipleSmokersAllowed;
        void Awake()
        {
            if (m_Parent == null)
            {
                m_Parent = transform.parent;
            }
        }

        public override Transform Spawn()
        {
            // -1 means no entry was rolled, and then nothing spawns in either mode.
            int l_SelectedIndex = -1;

            int l_ProbabilitySum = 0;
            // Picks a value from 0 to 99 and walks the running probability sum. For example, with
            // weights 30 and 70, a roll below 30 picks the first entry. If the weights sum
            // below 100, some rolls pick nothing.
            int l_RandomProbability = Random.Range(0, 100);
            for (int i = 0; i < m_Spawns.Length; i++)
            {
                if (m_Spawns[i].Probability + l_ProbabilitySum > l_RandomProbability)
                {
                    l_SelectedIndex = i;
                    break;
                }
                l_ProbabilitySum += m_Spawns[i].Probability;
            }
            if (l_SelectedIndex >= 0)
            {
                // With three entries and entry 1 rolled, entries 0 and 2 spawn.
                if (m_IsReverse)
                {
                    for (int i = 0; i < m_Spawns.Length; i++)
                    {
                        if (i != l_SelectedIndex)
                        {
                            SpawnFromList(i);
                        }
                    }
                }
                else
                {
                    SpawnFromList(l_SelectedIndex);
                }
            }

            return null;
        }

        protected virtual GameObject SpawnFromList(int in_Index)
        {
            GameObject l_Spawn = null;
            var l_Entry = m_Spawns[in_Index];
            if (l_Entry.Prefab == null)
            {
                Debug.LogWarning("Missing prefab, please check your random spawner!");
            }
            else if (IsAllowedToSpawn(l_Entry.Prefab))
            {
                l_Spawn = ObjectPool.Instance.Spawn(l_Entry.Prefab, new Vector3(transform.position.x, transform.position.y + l_Entry.OffsetY, transform.position.z), Quaternion.identity, m_Parent);
                // The extra is placed relative to the main object's spawned position, so
                // ExtraOffset (0, 1, 0) puts it one unit above.
                if (l_Entry.ExtraPrefab != null && IsAllowedToSpawn(l_Entry.ExtraPrefab))
                {
                    ObjectPool.Instance.Spawn(l_Entry.ExtraPrefab, l_Entry.ExtraOffset + l_Spawn.transform.position, Quaternion.identity, m_Parent);
                }
            }
            return l_Spawn;
        }

        protected bool IsAllowedToSpawn(GameObject in_GameObject)
        {
            // Matching is by exact GameObject name; the hat spawns only when no hat trigger is out
            // and the hat is not active.
            if (in_GameObject.name == "BeekeeperHat")
            {              
                return BeekeeperHatTrigger.IsCurrentlySpawned == false && BeekeeperHat.Instance.IsActive == false;
            }
            else if (in_GameObject.name == "BeeSmoker")
            {
                // A smoker needs at least one mad bee and, unless multiples are allowed, no smoker
                // already spawned.
                return MadBeeController.Instance.BeeCount > 0 && (BeeSmoker.IsCurrentlySpawned == false || m_IsMultipleSmokersAllowed);
            }
            return true;
            
        }

        /// <summary>
        /// One weighted entry: Probability is an integer weight against the 0 to 99 roll, and
        /// OffsetY shifts the main object vertically.
        /// </summary>
        [System.Serializable]
        protected class RandomSpawn
        {
            public GameObject Prefab;
            public int Probability;
            public float OffsetY;
            public GameObject ExtraPrefab;            
            public Vector3 ExtraOffset = Vector3.zero;
        }
    }
}
