/*
 * Spawns a platform from the object pool at this position, sized in units. A global configuration
 * flag chooses between a pregenerated prefab for that unit count and a single prefab told its unit
 * count through InitPlattform. Width turns units into world width and also sizes the editor gizmo.
 */
using UnityEngine;

namespace DorneBex
{
    public class PlattformSpawner : AbstractSpawner
    {

        [SerializeField]
        private GameObject m_Prefab;
        [SerializeField]
        private GameObject[] m_Prefabs;
        [SerializeField]
        private int m_Units = 3;

        void Start()
        {
            if (m_Parent == null)
            {
                m_Parent = transform.parent;
            }
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(new Vector2(transform.position.x + Width * 0.5f, transform.position.y + 0.75f), new Vector2(Width, 1.5f));
        }

        public override UnityEngine.Transform Spawn()
        {
            GameObject l_Object;
            if (GameConfiguration.Instance.IsPregeneratePlattforms)
            {
                // m_Prefabs is indexed by units minus one, so index 0 holds the one-unit platform;
                // m_Units of 3 picks m_Prefabs[2].
                l_Object = ObjectPool.Instance.Spawn(m_Prefabs[m_Units - 1], transform.position, Quaternion.identity);
            }
            else
            {
                l_Object = ObjectPool.Instance.Spawn(m_Prefab, transform.position, Quaternion.identity);
                l_Object.GetComponent<Plattform>().InitPlattform(m_Units);
            }
            l_Object.transform.parent = m_Parent;
            return l_Object.transform;
        }

        public int Width
        {
            get { return m_Units * Constants.UNIT2WIDTH; }
        }
    }
}
