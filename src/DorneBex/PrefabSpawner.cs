/*
 * Spawns one pooled prefab at this position under m_Parent, which Start sets to the transform's
 * parent when left empty, and hands the object to an optional tutorial trigger.
 */
using UnityEngine;

namespace DorneBex
{
    public class PrefabSpawner : AbstractSpawner
    {

        [SerializeField]
        protected GameObject m_Prefab;
        [SerializeField]
        protected TutorialTrigger m_TutorialTrigger;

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
            GameObject l_Object = ObjectPool.Instance.Spawn(m_Prefab, transform.position, Quaternion.identity, m_Parent);
            if (m_TutorialTrigger != null)
            {
                if (l_Object.GetComponent<BeeController2>() != null)
                {
                    // Bees spawned for a tutorial trigger are held in place by a speed of zero.
                    l_Object.GetComponent<BeeController2>().Speed = 0;
                }
                m_TutorialTrigger.SpawnedObject = l_Object;
            }
            return l_Object.transform;
        }
    }
}
