/*
 * Spawns the current theme's prefabs for one type index in turn at this position, cycling through
 * the list with a counter.
 */
using UnityEngine;

namespace DorneBex
{
    public class SimpleSpawner : AbstractSpawner
    {

        [SerializeField]
        private TypeIndex m_TypeIndex;
        /// <summary>
        /// Static, so one counter is shared by every SimpleSpawner whatever its type; each spawn
        /// advances it, and it wraps to 0 once past the current list.
        /// </summary>
        private static int g_EntryIndex = 0;

        // Use this for initialization
        void Start()
        {
            if (m_Parent == null)
            {
                m_Parent = transform.parent;
            }
        }

        public override UnityEngine.Transform Spawn()
        {
            if (ThemesManager.Instance.GetPrefabs(m_TypeIndex).Length == 0)
            {
                // An empty list for the current theme throws instead of spawning.
                throw new UnityException(name + ": Missing prefab for type " + ThemesManager.Instance.TypeNames[m_TypeIndex.Value] + " in theme " + ThemesManager.Instance.CurrentThemeName);
            }
            if (ThemesManager.Instance.GetPrefabs(m_TypeIndex).Length <= g_EntryIndex)
            {
                g_EntryIndex = 0;
            }
            GameObject l_Object = ObjectPool.Instance.Spawn(ThemesManager.Instance.GetPrefabs(m_TypeIndex)[g_EntryIndex].Prefab, transform.position, Quaternion.identity);
            l_Object.transform.parent = m_Parent;           
            g_EntryIndex++;
            return l_Object.transform;
        }
    }
}
