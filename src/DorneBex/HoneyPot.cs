using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class controls the honey pot providing the honey as goal of every level
    /// </summary>
    public class HoneyPot : MonoBehaviour
    {
        static HoneyPot g_Instance;

        [SerializeField]
        private GameObject m_DefaultHoneyPot = null;

        [SerializeField]
        private GameObject m_BrokenHoneyPot = null;

        /// <summary>
        /// The awake method is called once while all elements ere loaded.
        /// Registers the static instance of this class.
        /// </summary>
        private void Awake()
        {
            // The most recently awakened pot becomes the instance.
            g_Instance = this;
        }

        /// <summary>
        /// This method enables the broken honey pot and disables the intact honey pot
        /// </summary>
        public void BreakHoneyPot()
        {
            m_DefaultHoneyPot.SetActive(false);
            m_BrokenHoneyPot.SetActive(true);
        }

        /// <summary>
        /// This method enables the intact honey pot and disables the broken honey pot
        /// </summary>
        public void RepairHoneyPot()
        {
            m_DefaultHoneyPot.SetActive(true);
            m_BrokenHoneyPot.SetActive(false);
        }

        /// <summary>
        /// This property gives back the singleton instance of this class
        /// </summary>
        public static HoneyPot Instance
        {
            get
            {
                return g_Instance;
            }
        }
    }
}
