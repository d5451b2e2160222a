/*
 * Spawns a pooled prefab at this position, parents it to m_Parent, and passes it to the tutorial
 * trigger when one is set. It swaps in the special prefab when the TutorialSection above reports a
 * CountDown of one.
 */
using UnityEngine;

namespace DorneBex
{
    public class LastIsSpecialPrefabSpawner : PrefabSpawner
    {       
        [SerializeField]
        private GameObject m_SpecialPrefab;
        [SerializeField]
        private float m_SpecialOffset = -1f;

        // Use this for initialization
        void Start()
        {
            if (m_Parent == null)
            {
                m_Parent = transform.parent;
            }
        }

        public override Transform Spawn()
        {
            bool l_IsLast = GetComponentInParent<TutorialSection>().CountDown == 1;
            // The offset applies to the special prefab only, shifting it left by one unit with the
            // default of -1.
            GameObject l_Object = ObjectPool.Instance.Spawn(l_IsLast ? m_SpecialPrefab : m_Prefab, transform.position + new Vector3(l_IsLast ? m_SpecialOffset : 0f, 0), Quaternion.identity);
            l_Object.transform.parent = m_Parent;
            if (m_TutorialTrigger != null)
            {
                if (l_Object.GetComponent<BeeController2>() != null)
                {
                    // A spawned BeeController2 is held still by a speed of zero before the trigger
                    // receives it, so it waits for the tutorial step.
                    l_Object.GetComponent<BeeController2>().Speed = 0;
                }
                m_TutorialTrigger.SpawnedObject = l_Object;
            }
            return l_Object.transform;
        }
    }
}
