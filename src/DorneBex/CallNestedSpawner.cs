/*
 * Gathers the AbstractSpawner components under this object, orders them left to right by world x,
 * and on Initialize spawns them in that order through a coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
    public class CallNestedSpawner : MonoBehaviour, IObjectPoolInitialize
    {
        protected AbstractSpawner[] m_Spawners;

        void Start()
        {
            m_Spawners = GetComponentsInChildren<AbstractSpawner>();
            Array.Sort(m_Spawners, (in_Spawn1, in_Spawn2) =>
           {
               return in_Spawn1.transform.position.x.CompareTo(in_Spawn2.transform.position.x);
           });
        }
        public virtual void Initialize()
        {
            StartCoroutine("SpawnWithDelay");
        }

        System.Collections.IEnumerator SpawnWithDelay()
        {
            if (m_Spawners == null)
            {
                // Initialize can run before Unity calls Start, so the array is filled here on
                // demand.
                Start();
            }
            if (m_Spawners != null)
            {
                foreach (var l_Spawner in m_Spawners)
                {
                    l_Spawner.Spawn();
                    // Yielding after each spawn spreads the spawns over frames, one spawner per
                    // frame.
                    yield return 0;
                }
            }
        }
    }
}
