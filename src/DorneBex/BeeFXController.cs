/*
 * Plays the bee's visual effects in response to the hit, mad and doped events of the
 * BeeController2 on the same object, which RequireComponent guarantees exists. OnEnable fetches
 * that controller and subscribes to it, and OnDisable unsubscribes from the same one. Start stops
 * the particle systems and applies the mad visuals directly from IsBeeMadOnStart rather than
 * waiting for a mad event.
 */
using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// effect attached via editor.
    /// </summary>
    [RequireComponent(typeof(BeeController2))]
    public class BeeFXController : MonoBehaviour
    {
        [Tooltip("Particle system played when the bee hits the player")]
        [SerializeField] private ParticleSystem m_HitFX;
        [Tooltip("Particle system played when the bee is doped")]
        [SerializeField] private ParticleSystem m_DopedFX;
        [Tooltip("Animation that gets played when the bee is mad")]
        [SerializeField] private Animation m_OsciAnim;
        [Tooltip("Oscillation Sprite that gets shown when the bee is mad")]
        [SerializeField] private SpriteRenderer m_OsciSprite;
        
        private BeeController2 m_BeeController;

        private void OnEnable ()
        {
            // Looked up again on every enable, so the unsubscribe in OnDisable targets the
            // controller subscribed here.
            m_BeeController = GetComponent<BeeController2>();

            m_BeeController.BeeHitEvent += HandleBeeHitEvent;
            m_BeeController.BeeMadEvent += HandleBeeMadEvent;
            m_BeeController.BeeDopedEvent += HandleBeeDopedEvent;
        }

        private void OnDisable()
        {
            m_BeeController.BeeHitEvent -= HandleBeeHitEvent;
            m_BeeController.BeeMadEvent -= HandleBeeMadEvent;
            m_BeeController.BeeDopedEvent -= HandleBeeDopedEvent;
        }

        private void Start()
        {
            if (m_HitFX != null)
                m_HitFX.Stop();
            if (m_DopedFX != null)
                m_DopedFX.Stop();

            // The sprite stays hidden unless the bee starts mad, and only in that case is the
            // animation started.
            if (m_OsciSprite != null)
                m_OsciSprite.enabled = m_BeeController.IsBeeMadOnStart;
            if (m_BeeController.IsBeeMadOnStart && m_OsciAnim != null)
                m_OsciAnim.Play("MadBee");
        }

        private void HandleBeeDopedEvent(bool in_IsDoped)
        {
            // BeeController2 raises this with true on entering Doped and with false on leaving it.
            if (m_DopedFX != null && in_IsDoped)
                m_DopedFX.Play();
            if (m_DopedFX != null && !in_IsDoped)
                m_DopedFX.Stop();
        }

        private void HandleBeeMadEvent(bool in_IsMad)
        {
            // Raised with true on entering Mad and with false on leaving it, as when a mad bee
            // turns to Rage at game over; the sprite is toggled only when the animation is
            // assigned.
            if (m_OsciAnim != null && in_IsMad)
            {
                m_OsciAnim.Play("MadBee");
                if (m_OsciSprite != null)
                    m_OsciSprite.enabled = true;
            }
            if (m_OsciAnim != null && !in_IsMad)
            {
                m_OsciAnim.Stop();
                if (m_OsciSprite != null)
                    m_OsciSprite.enabled = false;
            }
        }

        private void HandleBeeRageEvent(bool in_IsRage)
        {
            if (m_OsciAnim != null && in_IsRage)
            {
                m_OsciAnim.Play("MadBee");
                if (m_OsciSprite != null)
                    m_OsciSprite.enabled = true;
            }
            if (m_OsciAnim != null && !in_IsRage)
            {
                m_OsciAnim.Stop();
                if (m_OsciSprite != null)
                    m_OsciSprite.enabled = false;
            }
        }

        private void HandleBeeHitEvent()
        {
            // The hit event is raised just before the bee switches to Mad, so this burst starts in
            // the same frame as the mad visuals.
            if (m_HitFX != null)
                m_HitFX.Play();
        }
    } //CLASS
} //NAMESPACE
