/*
 * Builds the level from pooled section prefabs placed end to end along x. It first runs through
 * the tutorial sections in order, then reads m_SpawnDifficulty one character per section to choose
 * easy, medium, hard, goal or special prefabs. Update spawns the next section once the last end
 * falls behind the spawner's x at the camera edge, and pauses while a tutorial section with a
 * trigger waits for OnPassTutorialSection. m_CurrentSections keeps the live sections in spawn
 * order for ground-height and section lookups by x, and the static Instance exposes this to other
 * spawners.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace DorneBex
{
    public class SectionSpawner : AbstractSpawner
    {
        /// <summary>
        /// Set in Awake, so other objects can use Instance from their Start; the last spawner to
        /// awake replaces it.
        /// </summary>
        private static SectionSpawner g_Instance;

        [SerializeField]
        private GameObject[] m_TutorialSections;
        [SerializeField]
        private GameObject[] m_EasySections;
        [SerializeField]
        private GameObject[] m_MediumSections;
        [SerializeField]
        private GameObject[] m_HardSections;
        [SerializeField]
        private GameObject[] m_GoalSections;
        [SerializeField]
        private GameObject[] m_SpecialSections;
        private int m_TutorialSectionIndex;
        /// <summary>
        /// Starting at 1 means a first pick of index 1 is rerolled as if it were a repeat.
        /// </summary>
        private int m_LastEasySectionIndex = 1;
        private int m_LastMediumSectionIndex = 1;
        private int m_LastHardSectionIndex = 1;
        private int m_LastSpecialSectionIndex = 1;
        [SerializeField]
        private int m_DifficultyIndex;
        [SerializeField]
        private Transform m_LastSpawn;
        private float m_LastSpawnEnd;
        private bool m_IsTutorialRunning;
        private bool m_IsGoalSpawned;
        /// <summary>
        /// One character per non-tutorial section, in order: 0 easy, 1 medium, 2 hard, 3 goal, 4
        /// special; the last character repeats because the index stops at the end.
        /// </summary>
        [SerializeField]
        private String m_SpawnDifficulty = "0001001001002002012012102112112123";
        [SerializeField]
        private float m_IsGoalSpawnedDelay = 2f;
        /// <summary>
        /// Sections in spawn order; index 0 is the oldest still tracked.
        /// </summary>
        [SerializeField]
        private List<Section> m_CurrentSections = new List<Section>();
        private Transform m_Player;
        private float m_BearWidth = 1f;
        private bool m_IsFirstSpawn = true;

        void Awake()
        {
            g_Instance = this;
        }
        // Use this for initialization
        void Start()
        {
            MoveToCameraEdge();
            if (m_Parent == null)
            {
                // Without a set parent, the object tagged Sections is used, and its first child is
                // taken as the section already in the scene.
                m_Parent = GameObject.FindGameObjectWithTag("Sections").transform;
            }
            // The player is the first Player-tagged object with a BearController; its collider
            // must be a BoxCollider2D, whose width becomes m_BearWidth for GetClosestGroundHeight.
            GameObject[] l_Players = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject l_Player in l_Players)
            {
                if (l_Player.GetComponent<BearController>() != null)
                {
                    m_Player = l_Player.transform;
                    break;
                }
            }
            m_BearWidth = ((BoxCollider2D)m_Player.GetComponent<Collider2D>()).size.x;
            m_CurrentSections.Add(m_Parent.GetChild(0).GetComponent<Section>());

            // With a preset last section, spawning resumes at its end; otherwise the first section
            // is spawned now.
            if (m_LastSpawn == null)
            {
                Spawn();
            }
            else
            {
                m_LastSpawnEnd = m_LastSpawn.GetComponent<Section>().Size.x + m_LastSpawn.position.x;
            }

        }

        void Update()
        {
            // While a tutorial section with a trigger runs, nothing spawns until
            // OnPassTutorialSection clears the flag.
            if (m_LastSpawnEnd < transform.position.x && !m_IsTutorialRunning)
            {
                Spawn();
            }
        }

        public override Transform Spawn()
        {
            GameObject l_Spawn = null;
            Section l_Section = null;
            int l_SectionIndex;
            // Tutorial sections come first, one index at a time, before any difficulty character
            // is read.
            if (m_TutorialSections.Length > 0 && m_TutorialSectionIndex < m_TutorialSections.Length)
            {
                l_Spawn = ObjectPool.Instance.Spawn(m_TutorialSections[m_TutorialSectionIndex], new Vector3(m_LastSpawnEnd, transform.position.y, transform.position.z), Quaternion.identity);
                // A tutorial section without a TutorialTrigger advances the end and index at once;
                // one with a trigger leaves both for OnPassTutorialSection.
                if (l_Spawn.GetComponentInChildren<TutorialTrigger>() == null)
                {
                    m_LastSpawnEnd += m_TutorialSections[m_TutorialSectionIndex].GetComponent<Section>().Size.x;
                    m_TutorialSectionIndex++;
                    m_IsTutorialRunning = false;
                }
                else
                {
                    m_IsTutorialRunning = true;
                }
                l_Section = l_Spawn.GetComponent<Section>();
            }
            else
            {

                switch (m_SpawnDifficulty[m_DifficultyIndex])
                {
                    case '0':
                        l_SectionIndex = UnityEngine.Random.Range(0, m_EasySections.Length);
                        // A repeat moves by a random step from 1 to Length-2, modulo the length,
                        // landing on another index; with 4 sections and pick 2, steps 1 or 2 give
                        // 3 or 0.
                        if(m_EasySections.Length > 1 && l_SectionIndex == m_LastEasySectionIndex)
                        {
                            l_SectionIndex = (l_SectionIndex + UnityEngine.Random.Range(1, m_EasySections.Length - 1)) % m_EasySections.Length; 
                        }
                        m_LastEasySectionIndex = l_SectionIndex;
                        l_Spawn = ObjectPool.Instance.Spawn(m_EasySections[l_SectionIndex], new Vector3(m_LastSpawnEnd, transform.position.y, transform.position.z), Quaternion.identity);
                        break;
                    case '1':
                        l_SectionIndex = UnityEngine.Random.Range(0, m_MediumSections.Length);
                        if(m_MediumSections.Length > 1 && l_SectionIndex == m_LastMediumSectionIndex)
                        {
                            l_SectionIndex = (l_SectionIndex + UnityEngine.Random.Range(1, m_MediumSections.Length - 1)) % m_MediumSections.Length; 
                        }
                        m_LastMediumSectionIndex = l_SectionIndex;
                        l_Spawn = ObjectPool.Instance.Spawn(m_MediumSections[l_SectionIndex], new Vector3(m_LastSpawnEnd, transform.position.y, transform.position.z), Quaternion.identity);
                        break;
                    case '2':
                        l_SectionIndex = UnityEngine.Random.Range(0, m_HardSections.Length);
                        if(m_HardSections.Length > 1 && l_SectionIndex == m_LastHardSectionIndex)
                        {
                            l_SectionIndex = (l_SectionIndex + UnityEngine.Random.Range(1, m_HardSections.Length - 1)) % m_HardSections.Length; 
                        }
                        m_LastHardSectionIndex = l_SectionIndex;
                        l_Spawn = ObjectPool.Instance.Spawn(m_HardSections[l_SectionIndex], new Vector3(m_LastSpawnEnd, transform.position.y, transform.position.z), Quaternion.identity);
                        break;
                    case '3':
                        l_Spawn = ObjectPool.Instance.Spawn(m_GoalSections[UnityEngine.Random.Range(0, m_GoalSections.Length)], new Vector3(m_LastSpawnEnd, transform.position.y, transform.position.z), Quaternion.identity);
                        // The goal flag is set after m_IsGoalSpawnedDelay seconds through Invoke;
                        // other spawners read it through IsGoalSpawned.
                        Invoke("OnGoalSpawned", m_IsGoalSpawnedDelay);
                        break;
                    case '4':
                        l_SectionIndex = UnityEngine.Random.Range(0, m_SpecialSections.Length);
                        if (m_SpecialSections.Length > 1 && l_SectionIndex == m_LastSpecialSectionIndex)
                        {
                            l_SectionIndex = (l_SectionIndex + UnityEngine.Random.Range(1, m_SpecialSections.Length - 1)) % m_SpecialSections.Length;
                        }
                        m_LastSpecialSectionIndex = l_SectionIndex;
                        l_Spawn = ObjectPool.Instance.Spawn(m_SpecialSections[l_SectionIndex], new Vector3(m_LastSpawnEnd, transform.position.y, transform.position.z), Quaternion.identity);
                        break;
                    default:
                        // Any other character logs an error and spawns nothing, leaving the index
                        // unchanged.
                        Debug.LogError("Only use 0, 1, 2 or 3 as section spawn difficulty!! " + m_SpawnDifficulty[m_DifficultyIndex] + "  " + m_DifficultyIndex);
                        return null;

                }

                // The index stops at the last character, so a string ending in 3 keeps spawning
                // goal sections.
                if (m_DifficultyIndex < m_SpawnDifficulty.Length - 1)
                {
                    m_DifficultyIndex++;
                }
                l_Section = l_Spawn.GetComponent<Section>();
                m_LastSpawn = l_Spawn.transform;
                // The next section starts where this one ends: its x plus its Section width.
                m_LastSpawnEnd = l_Section.Size.x + m_LastSpawn.position.x;

            }
            l_Spawn.transform.parent = m_Parent;

            m_CurrentSections.Add(l_Section);
            // A single forced garbage collection runs 0.3 seconds after the first spawn.
            if (m_IsFirstSpawn) {
                Invoke("CollectGarbage", 0.3f);
                m_IsFirstSpawn = false;
            }

            return m_LastSpawn;
        }

        void CollectGarbage()
        {
            System.GC.Collect();
        }

        public void OnPassTutorialSection(float? in_LastSpawnEnd)
        {
            m_IsTutorialRunning = false;
            // Without a given end, the current tutorial prefab's Section width is added to the
            // end, and the index then advances so Spawn moves to the next tutorial section.
            m_LastSpawnEnd = in_LastSpawnEnd != null ? (float)in_LastSpawnEnd : m_LastSpawnEnd + m_TutorialSections[m_TutorialSectionIndex].GetComponent<Section>().Size.x;
            m_TutorialSectionIndex++;
        }

        public void OnGoalSpawned()
        {
            m_IsGoalSpawned = true;
        }

        public float GetClosestGroundHeight(float in_X, float in_Y)
        {
            if (m_CurrentSections.Count == 0)
            {
                return Constants.GROUND_HEIGHT;
            }
            Section l_Section = m_CurrentSections[0];
            // Once x is at or past the oldest section's end, that section is dropped if the bear
            // has moved a bear's width past that end; otherwise the next one is used, which
            // requires a second section in the list.
            if (l_Section.transform.position.x + l_Section.Size.x <= in_X)
            {
                if (m_Player.position.x - (l_Section.transform.position.x + l_Section.Size.x) > m_BearWidth)
                {
                    m_CurrentSections.RemoveAt(0);
                    if (m_CurrentSections.Count == 0)
                    {
                        return Constants.GROUND_HEIGHT;
                    }
                    l_Section = m_CurrentSections[0];
                }
                else
                {
                    l_Section = m_CurrentSections[1];
                }
            }
            return l_Section.GetClosestGroundHeight(in_X, in_Y);
        }

        public Section GetSection(float in_X)
        {
            // Searches newest first, so a point on a shared boundary matches the newer section.
            for (int i = m_CurrentSections.Count - 1; i >= 0; i--)
            {
                if (in_X >= m_CurrentSections[i].transform.position.x)
                {
                    if(in_X <= (m_CurrentSections[i].transform.position.x + m_CurrentSections[i].Size.x))
                    {
                        return m_CurrentSections[i];
                    }
                }
            }
            return null;
        }

        public static SectionSpawner Instance
        {
            get { return g_Instance; }
        }

        public bool IsGoalSpawned
        {
            get { return m_IsGoalSpawned; }
        }

        public Section LastSection
        {
            // Returns the oldest tracked section, the one GetClosestGroundHeight drops first.
            get { return m_CurrentSections[0]; }
        }

        public bool HasTutorial
        {
            get { return m_TutorialSections.Length > 0; }
        }
    }
}
