/*
 * Drives the bear's visual effects from the events of the first BearController found on a
 * Player-tagged object. Walk particles follow the running flag, and landing particles scale with
 * fall distance after a short delay. Jump particles and the trail scale with vertical velocity
 * while bullheading, and the sprites under a parent blink toward a color while doped. OnEnable
 * subscribes to that controller and OnDisable unsubscribes from it. Awake publishes the instance
 * through the static Instance property, and other code switches the bee-smoker visuals through
 * StartSmoking and StopSmoking.
 */
using UnityEngine;

namespace DorneBex
{
    public class BearFXController : MonoBehaviour 
    {
        [Tooltip("Particle effect that gets triggered while walking")]
        [SerializeField] private ParticleSystem m_WalkFX;
        [Tooltip("Particle effect that gets triggered when character lands")]
        [SerializeField] private ParticleSystem m_LandFX;
        [Tooltip("Strength of landing particle effect")]
        [SerializeField] private float m_LandFXPower = 2.0f;
        [Tooltip("Amout of delay before effect gets triggered")]
        [SerializeField] private float m_LandFXDelay = 0.1f;
        [Tooltip("The Trail effect triggered when jumping")]
        [SerializeField] private TrailRenderer m_JumpTrail;
        [Tooltip("The lifetime of the jump trail")]
        [SerializeField] private float m_JumpTrailTime = 10.0f;
        [Tooltip("FX that gets played when jumping")]
        [SerializeField] private ParticleSystem m_JumpFX;
        [Tooltip("Power of the jump fx")]
        [SerializeField] private float m_JumpFXPower = 2.0f;
        [Tooltip("FX that get played when the character has hit a bee or the game is over")]
        [SerializeField] private ParticleSystem m_DopedParticles;
        [Tooltip("Duration of dope blinking")]
        [SerializeField] private float m_DopedBlinkDuration = 0.5f;
        [Tooltip("Color of blinking when character is doped")]
        [SerializeField] private Color m_DopedBlinkColor = Color.red;
        [Tooltip("FX that get played when the character collected a bee smoker")]
        [SerializeField] private ParticleSystem m_BeeSmokerFX;

        [Tooltip("Sprite that gets shown when the character collected a bee smoker")]
        [SerializeField] private SpriteRenderer m_BeeSmokerSprite;

        //Singleton
        private static BearFXController g_Instance;

        //Bear Sprites
        [Tooltip("The parent object under which all character sprites are parented")]
        [SerializeField] private Transform m_BearSpiteParent;
        /// <summary>
        /// Starts empty so the blink and color-reset loops do nothing until Start fills it.
        /// </summary>
        private SpriteRenderer[] m_BearSprites = new SpriteRenderer[0];

        /// <summary>
        /// Particle count for the next delayed landing burst; the landed handler sets it and
        /// EmitLandFX reads it later.
        /// </summary>
        private int m_LandFXCurrentPower;
        private bool m_IsCharacterDoped = false;
        /// <summary>
        /// Set by the bullhead handler; Update scales the jump effects each frame while it is true
        /// and the character is not doped.
        /// </summary>
        [SerializeField] private bool m_IsBullhead = false;
        private BearController m_BearController;

        private void OnEnable ()
        {
            // Takes the first Player-tagged object that has a BearController; OnDisable removes
            // the handlers from this same reference.
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
            {
                m_BearController = go.GetComponent<BearController>();
                if (m_BearController != null)
                    break;
            }
            m_BearController.CharacterRunningEvent += HandleCharacterRunningEvent;
            m_BearController.CharacterLandedEvent += HandleCharacterLandedEvent;
            m_BearController.CharacterBullheadEvent += HandleCharacterBullheadEvent;
            m_BearController.CharacterDopedEvent += HandleCharacterDopedEvent;
        }

        private void OnDisable()
        {
            m_BearController.CharacterRunningEvent -= HandleCharacterRunningEvent;
            m_BearController.CharacterLandedEvent -= HandleCharacterLandedEvent;
            m_BearController.CharacterBullheadEvent -= HandleCharacterBullheadEvent;
            m_BearController.CharacterDopedEvent -= HandleCharacterDopedEvent;
        }

        private void Awake()
        {
            // Each Awake overwrites the static, so with several of these components Instance
            // returns the last one awakened, and null before any has.
            g_Instance = this;
        }

        private void Start()
        {                
            // Stopped here in case they were set to play on their own, so each plays only when its
            // event arrives.
            if (m_WalkFX != null)
                m_WalkFX.Stop();
            if (m_LandFX != null)
                m_LandFX.Stop();

            if (m_JumpFX != null)
                m_JumpFX.Stop();

            if (m_DopedParticles != null)
                m_DopedParticles.Stop();

            // Sprites are collected once here, so sprites added under the parent later never blink
            // or get reset; without a parent there are none.
            if (m_BearSpiteParent != null)
                m_BearSprites = m_BearSpiteParent.GetComponentsInChildren<SpriteRenderer>();
        }

        private void Update()
        {
            // Doping takes precedence: while it is on, the bullhead scaling below is paused.
            if (m_IsCharacterDoped)
            {
                // PingPong rises and falls between 0 and the duration, so the ratio runs 0 to 1
                // and back; with 0.5 and Time.time 0.7 it gives 0.3, a ratio of 0.6, tinting 60%
                // of the way from white toward the blink color.
                float ratio = Mathf.PingPong(Time.time, m_DopedBlinkDuration) / m_DopedBlinkDuration;
                foreach (SpriteRenderer renderer in m_BearSprites)
                {
                    renderer.color = Color.Lerp(Color.white, m_DopedBlinkColor, ratio);
                }
            }
            else if (m_IsBullhead)
            {
                var jumpEmitter = m_JumpFX.emission;
                // With VelocityY 3, power 2 and trail time 10, this gives 6 particles per second
                // and a 30-second trail.
                jumpEmitter.rateOverTime = new ParticleSystem.MinMaxCurve(m_BearController.VelocityY * m_JumpFXPower);
                m_JumpTrail.time = m_BearController.VelocityY * m_JumpTrailTime;
            }
        }

        /// <summary>
        /// Called by name through Invoke, so renaming it silently breaks the delayed landing burst.
        /// </summary>
        private void EmitLandFX ()
        {
            if (m_LandFX != null)
                m_LandFX.Emit(m_LandFXCurrentPower);
        }

        #region Public Methods

        /// <summary>
        /// Each part is skipped when not assigned; StopSmoking undoes both.
        /// </summary>
        public void StartSmoking()
        {
            if (m_BeeSmokerSprite != null)
                m_BeeSmokerSprite.enabled = true;
            if (m_BeeSmokerFX != null)
                m_BeeSmokerFX.Play();
        }

        public void StopSmoking()
        {
            if (m_BeeSmokerSprite != null)
                m_BeeSmokerSprite.enabled = false;
            if (m_BeeSmokerFX != null)
                m_BeeSmokerFX.Stop();
        }

        #endregion

        #region Events

        private void HandleCharacterLandedEvent(float in_FallDistance)
        {
            // The cast truncates: power 2 and a fall of 3.7 give 7.4, so 7 particles are emitted;
            // short falls can give 0.
            m_LandFXCurrentPower = (int)(m_LandFXPower * in_FallDistance);
            // A second landing within the delay overwrites the count, so both pending bursts emit
            // the newer value.
            Invoke("EmitLandFX", m_LandFXDelay);
        }

        private void HandleCharacterRunningEvent(bool in_IsRunning)
        {
            if (in_IsRunning && m_WalkFX != null)
                m_WalkFX.Play();
            if (!in_IsRunning && m_WalkFX != null)
                m_WalkFX.Stop();
        }

        private void HandleCharacterBullheadEvent(bool in_IsBullheading)
        {
            // Both the particle system and the trail must be assigned, or neither is touched.
            if (in_IsBullheading && m_JumpFX != null && m_JumpTrail != null)
                m_JumpFX.Play();
            if (!in_IsBullheading && m_JumpFX != null && m_JumpTrail != null)
            {
                m_JumpFX.Stop();
                m_JumpTrail.time = 0.0f;
            }

            // Update reads this flag to keep scaling the trail, so it is set only when both FX
            // are there.
            m_IsBullhead = in_IsBullheading && m_JumpFX != null && m_JumpTrail != null;
        }

        private void HandleCharacterDopedEvent(bool in_IsDoped)
        {
            // Blinking is tied to the particles: without m_DopedParticles the flag never changes
            // and the sprites never blink.
            if (in_IsDoped && m_DopedParticles != null)
            {
                m_DopedParticles.Play();
                m_IsCharacterDoped = true;
            }
            if (!in_IsDoped && m_DopedParticles != null)
            {
                m_DopedParticles.Stop();
                m_IsCharacterDoped = false;
                // Update stops writing colors once the flag clears, so the sprites are reset to
                // white here or they would keep their last tint.
                foreach (SpriteRenderer renderer in m_BearSprites)
                {
                    renderer.color = Color.white;
                }
            }
        }

        #endregion

        #region Properties

        public ParticleSystem BeeSmokerFX
        {
            get { return m_BeeSmokerFX; }
        }

        public SpriteRenderer BeeSmokerSprite
        {
            get { return m_BeeSmokerSprite; }
        }

        public static BearFXController Instance
        {
            get { return g_Instance; }
        } 

        #endregion
    } //CLASS
} //NAMESPACE
