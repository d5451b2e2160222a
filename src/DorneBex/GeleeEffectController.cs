using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class is controlling the gelee effect when the player has passed a level
    /// </summary>
    public class GeleeEffectController : MonoBehaviour
    {
        private TweenPosition m_Tween = null;

        [SerializeField]
        private Transform m_Target = null;

        // Use this for initialization
        void Start()
        {
            m_Tween = GetComponent<TweenPosition>();
            m_Tween.from = this.transform.position / GetComponentInParent<UIWidget>().root.transform.localScale.x;
            // Dividing by the root's x scale turns the world positions of both ends into
            // root-relative units. This assumes the root is scaled evenly on every axis.
            m_Tween.to = m_Target.position / GetComponentInParent<UIWidget>().root.transform.localScale.x;
            m_Tween.enabled = true;

            Debug.Log("####### " + m_Tween.to + "  " + m_Target.position);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
