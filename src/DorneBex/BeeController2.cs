using System;
using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// Pooled bee driven by a state machine. Setting CurrentState always runs the exit of the old
    /// state and then the enter of the new one.
    /// </summary>
    public class BeeController2 : MonoBehaviour, IObjectPoolInitialize, IObjectPoolDeactivate
    {           
        public enum BeeOrientation
        {
            /// <summary>
            /// Randomize is resolved to Left or Right in Awake, so later code only sees those two
            /// values.
            /// </summary>
            Randomize = 0,
            Left = -1,
            Right = 1
        }

        [SerializeField] private bool 						m_IsBeeMadOnStart;
        [SerializeField] private BeeOrientation				m_Orientation;
        [SerializeField] private float						m_SpeedMin = 1.0f;
        [SerializeField] private float						m_SpeedMax = 5.0f;
        /// <summary>
        /// Starts at 1 and is only set from m_Orientation in Initialize, so turns made after that
        /// do not change the flying direction.
        /// </summary>
        private int											m_OrientationValue = 1;
        [SerializeField] private float						m_Speed = 1.0f;
        [SerializeField] private float						m_FollowSpeed = 10.0f;
        [SerializeField] private float						m_GoMadSpeed = 5.0f;
        [SerializeField] private float						m_RageSpeed = 6.0f;
        [SerializeField] private float						m_RageSpeedOffset = 1.0f;
        private float										m_StartRageSpeed;
        private Vector3										m_RageTarget = Vector3.zero;
        [SerializeField] private float						m_OscillationAmplitude = 1.0f;
        [SerializeField] private float						m_OscillationLength = 1.0f;
        [SerializeField] private AnimationCurve				m_FlyAwayOffset;
        private float										m_FlyAwayTime;
        private float										m_FlyAwayRandomizer;
        private Transform									m_MadBeeSlot;
        private float										m_BearSpeed;
        private Transform									m_BeeSpriteTransform;
        /// <summary>
        /// Overwritten by the current y position on each Flying entry.
        /// </summary>
        private float										m_FlightHight = 2.0f;
        private ReturnToPool								m_ReturnToPool;
        private Transform									m_BearTransform;
        private float										m_RandomSeed;
        private static bool 								g_IsGameStarted = false;
        [SerializeField] private SpriteRenderer				m_AngrySprite;
        [SerializeField] private SpriteRenderer				m_AngrySpriteOverlay;
        [SerializeField] private SpriteRenderer[]			m_Sprites;
        [SerializeField] private LegacySpriteAnimation[]	m_WingflapAnimations;
        [Tooltip("Humming sound that gets played when bee is flying")]
        [SerializeField] private AudioSource				m_HummingSound;
        [Tooltip("Cough sound that gets played when bee flies through smoke")]
        [SerializeField] private AudioSource				m_CoughSound;

        private Transform									m_Transform;
        private Collider2D									m_Collider2D;

        public delegate void BeeDopedHandler(bool in_IsDoped);
        public delegate void BeeMadHandler(bool in_IsMad);
        public delegate void BeeRageHandler(bool in_IsRage);
        public delegate void BeeHitHandler();

        public event BeeDopedHandler BeeDopedEvent;
        public event BeeMadHandler BeeMadEvent;
        public event BeeRageHandler BeeRageEvent;
        public event BeeHitHandler BeeHitEvent;

        public enum CharacterState :int
        {
            Pooled = 0,
            Flying = 1,
            Hit = 2,
            Mad = 3,
            Follow = 4,
            Doped = 5,
            FlyAway = 6,
            Rage = 7
        }

        /// <summary>
        /// Awake always assigns a state, which runs an exit for Flying first; Flying_ExitState does
        /// nothing.
        /// </summary>
        private CharacterState              m_CurrentState = CharacterState.Flying;
        private CharacterState              m_PreviousState;

        public CharacterState CurrentState
        {
            get { return m_CurrentState; }
            set
            {
                // The previous state is kept even when the same state is set again, so its exit
                // and enter both run again.
                m_PreviousState = m_CurrentState;
                m_CurrentState = value;
                OnStateChanged();
            }
        }

        public BeeOrientation Orientation
        {
            get { return m_Orientation; }
        }

        public float Speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float DirectedSpeed
        {
            get { return m_OrientationValue * m_Speed; }
        }

        public static bool IsGameStarted
        {
            get { return g_IsGameStarted; }
            set { g_IsGameStarted = value; }
        }

        public bool IsBeeMadOnStart
        {
            get { return m_IsBeeMadOnStart; }
        }

        #region UnityCallbacks
        private void Awake()				// Instantiation, most of the variables get initiated here.
        {
            m_Transform 		= 	transform;
            m_Collider2D 		= 	GetComponent<Collider2D>();
            if (m_Orientation.Equals(BeeOrientation.Randomize))
                m_Orientation = ((UnityEngine.Random.Range(0, 2) > 0) ? BeeOrientation.Left : BeeOrientation.Right);
            // Randomized once per wake and again on each exit from Pooled. Each roll is centered
            // on the configured speed, so the speed does not drift across reuses.
            m_StartRageSpeed 	= 	m_RageSpeed;
            m_RageSpeed 		= 	UnityEngine.Random.Range(m_RageSpeed - m_RageSpeedOffset, m_RageSpeed + m_RageSpeedOffset);
            m_FlyAwayRandomizer = 	UnityEngine.Random.Range(0.0f, 0.5f);
            // Caches the bear's speed at wake time, so later changes to it are not seen by this
            // bee.
            m_BearSpeed 		= 	BearController.Instance.Speed;
            m_BearTransform 	= 	BearController.Instance.transform;
            m_ReturnToPool 		= 	GetComponent<ReturnToPool>();
            m_BeeSpriteTransform = transform.Find("BeeSprite");
            m_Speed 			= 	UnityEngine.Random.Range(m_SpeedMin, m_SpeedMax);
            m_RandomSeed 		= 	UnityEngine.Random.Range(0.0f, 1.0f);

            // Bees placed already mad skip the pool and go straight to Mad through Initialize.
            if (m_IsBeeMadOnStart)
                Initialize();
            else
                CurrentState = CharacterState.Pooled;
        }

        private void Update()               // Runs the update of the current state.
        {
            switch (m_CurrentState)
            {
                case CharacterState.Flying:
                    Flying_Update();
                    break;
                case CharacterState.FlyAway:
                    FlyAway_Update();
                    break;
                case CharacterState.Mad:
                    Mad_Update();
                    break;
                case CharacterState.Rage:
                    Rage_Update();
                    break;
            }
        }

        private void OnTriggerEnter2D(Collider2D in_Other)	// Any Interaction with Colliders should be controlled here over the state pattern
        {
            // Only flying bees react to triggers. Bees in other states have their collider
            // disabled or ignore hits.
            if (CharacterState.Flying.Equals(m_CurrentState))
                Flying_OnTriggerEnter2D(in_Other);
        }
        #endregion

        #region StateDefinition

        private void Pooled_EnterState()	// Transition between pooled and flying
        {
            foreach (LegacySpriteAnimation animation in m_WingflapAnimations)
            {
                animation.enabled = false;
            }
        }

        private void Pooled_ExitState()		// Transition between pooled and flying
        {
            // Rolled again on each reuse, so a recycled bee does not repeat its last rage speed
            // and fly-away timing.
            m_RageSpeed = UnityEngine.Random.Range(m_StartRageSpeed - m_RageSpeedOffset, m_StartRageSpeed + m_RageSpeedOffset);
            m_FlyAwayRandomizer = UnityEngine.Random.Range(0.0f, 0.5f);
            foreach (LegacySpriteAnimation animation in m_WingflapAnimations)
            {
                animation.enabled = true;
            }
            SetSpriteSortingLayer("Interactables");
        }

        private void Flying_EnterState()	// The flying state, bees flying around - nothing additional going on here
        {
            foreach (LegacySpriteAnimation animation in m_WingflapAnimations)
            {
                animation.enabled = true;
            }

            if (m_BeeSpriteTransform != null)
                m_BeeSpriteTransform.localRotation = Quaternion.Euler(0, m_Orientation.Equals(BeeOrientation.Left) ? 0 : 180, 0);

            m_Collider2D.enabled = true;

            // The height is taken from where the bee is placed when it starts flying, which is the
            // baseline the noise bobs around.
            m_FlightHight = transform.position.y;
        }

        private void Flying_Update()		// Moves the bee horizontally while bobbing around its flight height.
        {
            // Bees stay still until the game starts and while time is paused.
            if (g_IsGameStarted && Time.timeScale > 0.0f) {
                // PerlinNoise returns roughly 0 to 1, so the bee only bobs above m_FlightHight, up
                // to the amplitude. z is forced to 0.
                m_Transform.position = new Vector3(m_Transform.position.x + m_Speed * Time.deltaTime * m_OrientationValue, m_FlightHight + Mathf.PerlinNoise(m_RandomSeed, Time.time * m_OscillationLength) * m_OscillationAmplitude, 0);
			}
        }

        private void Flying_OnTriggerEnter2D(Collider2D in_Other)
        {
            // This is true when the other collider's layer bit is set in PlayerMask. It only
            // disables the collider; Hit is applied from outside.
            if ((GameConfiguration.Instance.PlayerMask.value & 1 << in_Other.gameObject.layer) == 1 << in_Other.gameObject.layer)
            {
                m_Collider2D.enabled = false;
            }
        }

        private void Flying_ExitState()
        {

        }

        private void FlyAway_EnterState()	// Entering the fly away mode.
        {
            // Left bees turn so that all bees leave to the right, the same way the offset below
            // pushes them.
            if (m_Orientation.Equals(BeeOrientation.Left))
            {
                TurnOnce();
            }
            SetSpriteSortingLayer("Foreground");
            m_FlyAwayTime = Time.time;	// Controls the distance offset in the construction of the FlyAway curve. Acts as a randomiser.
            m_ReturnToPool.Type = ReturnType.Sprite;
        }

        private void FlyAway_Update()		// This is the movement description. Curves and calculations are used to imitate further distance.
        {
            // The y sample is 0.3 s ahead of the x sample on the same curve, so the path curves
            // instead of going in a straight line. The randomizer, between 0 and 0.5, staggers
            // bees.
            float xOffset = m_FlyAwayOffset.Evaluate(Time.time - m_FlyAwayTime + m_FlyAwayRandomizer) / 2;
            float yOffset = m_FlyAwayOffset.Evaluate(Time.time - m_FlyAwayTime + m_FlyAwayRandomizer + 0.3f) / 2;
            transform.Translate(new Vector3(m_BearSpeed * Time.deltaTime + xOffset, m_BearSpeed * 0.5f * Time.deltaTime + yOffset, 0));
            // Above y 40 the bee is off screen. It is moved 100 units left before despawning so it
            // does not show up where it left.
            if (transform.position.y > 40)		// Returns the bee to the pool when -> passes a threshold
            {
                transform.Translate(new Vector3(-100, 0, 0));
                ObjectPool.Instance.Despawn(gameObject);
            }
        }

        private void Doped_EnterState()		// Turns the bee knocked out.
        {
            if (BeeDopedEvent != null)
            {
                BeeDopedEvent(true);
            }
            foreach (LegacySpriteAnimation animation in m_WingflapAnimations)
            {
                animation.enabled = false;
            }
            m_Collider2D.enabled = false;
            // Flipping 180 degrees on x turns the sprite upside down and keeps its facing.
            m_BeeSpriteTransform.localRotation = Quaternion.Euler(180, m_BeeSpriteTransform.localRotation.eulerAngles.y, m_BeeSpriteTransform.localRotation.eulerAngles.z);
            if (PlayerData.Instance.IsSoundEnabled)
                m_HummingSound.Stop();
        }

        private void Doped_ExitState()
        {
            if (BeeDopedEvent != null)
            {
                BeeDopedEvent(false);
            }
            m_Collider2D.enabled = true;
        }

        /// <summary>
        /// Hit is a pass-through state: it fires the event, leaves pool tracking, and moves on to
        /// Mad right away.
        /// </summary>
        private void Hit_EnterState()		// triggered when a bee hits the player and turns mad. | ||
        {
            if (BeeHitEvent != null)
            {
                BeeHitEvent();
            }
            m_ReturnToPool.Type = ReturnType.MadBee;
            // The bee now belongs to the swarm, so it is no longer tracked by the pool's normal
            // return logic.
            ObjectPool.Instance.UnTrackObject(m_ReturnToPool);
            CurrentState = CharacterState.Mad;
        }
        private void Mad_EnterState()		// bees are slowly moving together to their centers - nothing much going on here |
        {
            if (BeeMadEvent != null)
            {
                BeeMadEvent(true);
            }
            // The bee is attached to the swarm, so its world position then moves with the swarm.
            transform.parent = MadBeeController.Instance.transform;						// Turns the bee angry and parents them to the swarm-before-attack center. |
            m_MadBeeSlot = MadBeeController.Instance.OnHit(this);							// Assigns them a slot in the swarm-before-attack center. |
            if (m_Orientation.Equals(BeeOrientation.Right))							// Turns the bee towards its slot. |
                TurnOnce();						
            m_Collider2D.enabled = false;
            m_AngrySprite.enabled = true;
            m_AngrySpriteOverlay.enabled = true;
        }

        private void Mad_Update()			// Moves the bee to its slot in the swarm until the game is over.
        {
            float speed = m_GoMadSpeed;
            if (transform.position.x <= m_MadBeeSlot.position.x)						// Applys a new speed in the direction of their slot if angry | ||
                speed = Mathf.Lerp(m_BearSpeed, m_FollowSpeed, (transform.position - m_MadBeeSlot.position).sqrMagnitude);				// Linear interpolation of the actual speed in respect to the distance to the target. | ||
            // The checks on the slot only cover bees at or left of it; bees to its right use
            // m_GoMadSpeed.
            if (transform.position.x <= m_MadBeeSlot.position.x && m_Orientation.Equals(BeeOrientation.Left))	// Triggers the turn after/when the mad-state is reached. | ||
                TurnOnce();
						
			// Bobs the bee on the y-axis around its slot. |
			if(Time.timeScale > 0.0f){
	            // Lerp is scaled by delta time, so it closes a fraction of the gap each frame and
	            // eases in rather than arriving exactly.
	            transform.position = Vector3.Lerp(transform.position, m_MadBeeSlot.position + new Vector3(0, Mathf.PerlinNoise(m_RandomSeed, Time.time * m_OscillationLength) * m_OscillationAmplitude, 0), Time.deltaTime * speed);
			}

            if (GameOver.Instance.IsGameOver)		// Puts all bees in Rage at gameover. |
                CurrentState = CharacterState.Rage;
        }

        private void Mad_ExitState()
        {
            if (BeeMadEvent != null)
            {
                BeeMadEvent(false);
            }
        }

        private void Rage_EnterState()				// After Gameover the bees attack the player.
        {
            if (BeeRageEvent != null)
            {
                BeeRageEvent(true);
            }
        }

        private void Rage_Update()					// represents the rage | ||
        {
            // Vector3.zero means no target has been set yet. A rolled target that lands exactly on
            // the origin would be rolled again.
            if (m_RageTarget == Vector3.zero)		// Only useful if nothing is set. Rolls a direction the bee will fly. Destination computed. | ||
            {
                // Sign gives 1 or -1, matching the Left and Right enum values, so the bee faces
                // the bear before picking its first target.
                if (Mathf.Sign(m_BearTransform.position.x - transform.position.x) != (int)m_Orientation)									// Applies a turn to bees in another directions than the player. |
                    TurnOnce();
                // The target is 3 to 5 units past the bear on the side the bee faces, and up to 1
                // unit above or below it.
                m_RageTarget = m_BearTransform.position + new Vector3((int)m_Orientation * UnityEngine.Random.Range(3.0f, 5.0f), UnityEngine.Random.Range(-1.0f, 1.0f), 0);																// Sends the bee to a destination is applied. |
            }
            else if (m_RageTarget == transform.position)	// When the destination is reached, set a new destination. This makes them "swingy". | ||
            {
                TurnOnce();
                m_RageTarget = m_BearTransform.position + new Vector3((int)m_Orientation * UnityEngine.Random.Range(3.0f, 5.0f), UnityEngine.Random.Range(-1.0f, 1.0f), 0);
            }
           // The target stays fixed while the bear moves, so the bees overshoot and swing back.
           transform.position = Vector3.MoveTowards(transform.position, m_RageTarget, Time.deltaTime * m_RageSpeed);				// Moves the bee towards its destination at rage speed. |
        }

        private void Rage_ExitState()
        {
            if (BeeRageEvent != null)
            {
                BeeRageEvent(false);
            }
        }

        private void TurnOnce()				// Flips the orientation, needed by FlyAway, Rage and the Mad transition. |
        {
            if (m_Orientation.Equals(BeeOrientation.Left))
            {
                m_Orientation = BeeOrientation.Right;
            }
            else
            {
                m_Orientation = BeeOrientation.Left;
            }
            if (m_BeeSpriteTransform != null)
                m_BeeSpriteTransform.localRotation = Quaternion.Euler(0, m_Orientation.Equals(BeeOrientation.Left) ? 0 : 180, 0);		// Reapplies the rotation to the sprite. |
        }
        #endregion

        #region PublicMethod

        public void Initialize()		// This initializes the bee.
        {
            // This is the only place the flying direction is set, so orientation must be final
            // before Initialize.
            m_OrientationValue					= ((m_Orientation == BeeOrientation.Left) ? -1 : 1);
            m_AngrySprite.enabled				= m_IsBeeMadOnStart;
            m_AngrySpriteOverlay.enabled		= m_IsBeeMadOnStart;

            if (m_BeeSpriteTransform != null)
                m_BeeSpriteTransform.localRotation	= Quaternion.Euler(0, m_Orientation.Equals(BeeOrientation.Left) ? 0 : 180, 0);

            if (m_IsBeeMadOnStart)
            {
                CurrentState = CharacterState.Mad;
                // Must come after the state change. Leaving Pooled resets the layer to
                // "Interactables", which would override this.
                SetSpriteSortingLayer("DecoForeground");
            }
            else
            {
                CurrentState = CharacterState.Flying;
            }

            if (PlayerData.Instance != null && PlayerData.Instance.IsSoundEnabled)
                m_HummingSound.Play();

            // Turned on again at the end because Mad_EnterState, run from the state change above,
            // disabled it.
            m_Collider2D.enabled = true;
        }

        public void Deactivate()		// Called on pooling. Pools the bee effectivly.
        {
            if (PlayerData.Instance.IsSoundEnabled)
                m_HummingSound.Stop();
            CurrentState = CharacterState.Pooled;
            // Reused bees are never mad on start, even if the prefab placed them that way.
            m_IsBeeMadOnStart = false;
        }

        public void KnockOut()			// Triggers the KO state.
        {
            CurrentState = CharacterState.Doped;
        }

        public void Hit()				// Triggers the hit state of the bee.
        {
            CurrentState = CharacterState.Hit;
        }

        public void FlyAway()			// Triggers the FlyAway state of the bee.
        {
            CurrentState = CharacterState.FlyAway;
        }

        public void Cough()
        {
            if (PlayerData.Instance.IsSoundEnabled)
                m_CoughSound.Play();
        }

        #endregion

        #region UtilityMethods

        private void SetSpriteSortingLayer(string in_Layer)		// Util: Sets the sorting layer of all bee sprites.
        {
            // Iterates the serialized list only, so sprites not added in the inspector keep their
            // layer.
            foreach (SpriteRenderer sprite in m_Sprites)
            {
                sprite.sortingLayerName = in_Layer;
            }
        }

        private void OnStateChanged()			// The state transition.
        {
            // Hit and FlyAway have no exit step, so leaving them does nothing extra.
            switch (m_PreviousState)
            {
                case CharacterState.Pooled:
                    Pooled_ExitState();
                    break;
                case CharacterState.Flying:
                    Flying_ExitState();
                    break;
                case CharacterState.Doped:
                    Doped_ExitState();
                    break;
                case CharacterState.Mad:
                    Mad_ExitState();
                    break;
                case CharacterState.Rage:
                    Rage_ExitState();
                    break;
            }
            switch (m_CurrentState)
            {
                case CharacterState.Pooled:
                    Pooled_EnterState();
                    break;
                case CharacterState.Flying:
                    Flying_EnterState();
                    break;
                case CharacterState.FlyAway:
                    FlyAway_EnterState();
                    break;
                case CharacterState.Doped:
                    Doped_EnterState();
                    break;
                case CharacterState.Hit:
                    Hit_EnterState();
                    break;
                case CharacterState.Mad:
                    Mad_EnterState();
                    break;
                case CharacterState.Rage:
                    Rage_EnterState();
                    break;
            }
        }
        #endregion
    }
}
