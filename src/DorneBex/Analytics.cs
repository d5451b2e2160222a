/*
 * Scene-persistent singleton that keeps session values: the first instance survives scene loads,
 * and any later duplicate removes itself. Start records the start time, and Duration formats the
 * time since then as hours, minutes and seconds. IgnorePauses lets callers mark a number of coming
 * application-pause notifications to be skipped.
 */
using UnityEngine;
using System;

namespace DorneBex
{
    public class Analytics : MonoBehaviour
    {
        private static Analytics g_Instance;

        private float m_StartTime = 0f;

        int m_LastLevel = 0;

        /// <summary>
        /// Each OnApplicationPause call, whether pausing or resuming, uses up one while the count
        /// is above zero.
        /// </summary>
        private int m_IgnorePauses = 0;

        void Awake()
        {
            // The first Analytics to wake is kept and marked DontDestroyOnLoad so it survives
            // scene changes.
            if (g_Instance == null)
            {
                g_Instance = this;
                Debug.LogError("DestroyImmediate");
                GameObject.DontDestroyOnLoad(gameObject);
            }
            else if (g_Instance != this)
            {
                // Destroy(this) removes only this component, so the duplicate's GameObject stays
                // in the scene.
                Destroy(this);
            }
        }

        void Start()
        {
            m_StartTime = Time.time;
        }

        void OnApplicationQuit()
        {
        }

        void OnApplicationPause(bool in_PauseStatus)
        {
            if (m_IgnorePauses > 0)
                m_IgnorePauses--;
            else
            {
            }
        }

        public static Analytics Instance
        {
            get
            {
                return g_Instance;
            }
        }

        public int LastLevel
        {
            get { return m_LastLevel; }
            set { m_LastLevel = value; }
        }

        public string Duration
        {
            get
            {
                // Measured in Time.time since Start; for example 3725 seconds gives 01:02:05.
                // TimeSpan.Hours drops whole days, so 90000 seconds shows 01:00:00.
                TimeSpan elapsed = TimeSpan.FromSeconds(Time.time - m_StartTime);
                return FillZeros(elapsed.Hours) + ":" + FillZeros(elapsed.Minutes) + ":" + FillZeros(elapsed.Seconds);
            }
        }

        public int IgnorePauses
        {
            get { return m_IgnorePauses; }
            set { m_IgnorePauses = value; }
        }

        static string FillZeros(int in_Input)
        {
            return in_Input < 10 ? "0" + in_Input : string.Empty + in_Input;
        }
    }
}
