/*
 * Keeps this object active only when the configured skinning equals the one assigned here, checked
 * in Awake or through CheckActivation.
 */
using UnityEngine;

namespace DorneBex
{
    public class SkinningActivator : MonoBehaviour
    {
        [SerializeField]
        private SkinningType m_Skinning;

        private void Awake()
        {
            CheckActivation();
        }

        public void CheckActivation()
        {
            gameObject.SetActive(GameConfiguration.Instance.Skinning.Equals(m_Skinning));
        }
    }
}
