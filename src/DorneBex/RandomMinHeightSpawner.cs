/*
 * Spawns the chosen RandomSpawner entry only when it would land no more than m_Offset below the
 * bear's current y. The entry's extra prefab must pass the same limit. Objects are parented to
 * m_Parent after spawning.
 */
using UnityEngine;

namespace DorneBex
{
    public class RandomMinHeightSpawner : RandomSpawner
    {
        [SerializeField]
        private float m_Offset = 3.0f;


        protected override GameObject SpawnFromList(int in_Index)
        {
            GameObject l_Spawn = null;
            var l_Entry = m_Spawns[in_Index];
            if (l_Entry.Prefab == null)
            {
                Debug.LogWarning("Missing prefab, please check your random spawner!");
            }
            else if (IsAllowedToSpawn(l_Entry.Prefab))
            {
                // With the bear at y 5 and offset 3, an entry landing at y 2 or above spawns, one
                // at 1.9 does not.
                if (transform.position.y + l_Entry.OffsetY >= BearController.Instance.transform.position.y - m_Offset)
                {
                    l_Spawn = ObjectPool.Instance.Spawn(l_Entry.Prefab, new Vector3(transform.position.x, transform.position.y + l_Entry.OffsetY, transform.position.z), Quaternion.identity);

                    l_Spawn.transform.parent = m_Parent;

                    if (l_Entry.ExtraPrefab != null && IsAllowedToSpawn(l_Entry.ExtraPrefab))
                    {
                        // The extra's height is the spawned object's y plus ExtraOffset.y.
                        if (l_Entry.ExtraOffset.y + l_Spawn.transform.position.y >= BearController.Instance.transform.position.y - m_Offset)
                        { 
                            GameObject extra = ObjectPool.Instance.Spawn(l_Entry.ExtraPrefab, l_Entry.ExtraOffset + l_Spawn.transform.position, Quaternion.identity);
                            extra.transform.parent = m_Parent;
                        }
                    }
                }
            }
            return l_Spawn;
        }
    }
}
