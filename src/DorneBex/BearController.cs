/*
 * Drives a side-scrolling bear character as a state machine. The body transform moves right at a
 * set horizontal speed and follows a parabolic height curve, while a detached display transform
 * chases it every frame for smoother visuals. FixedUpdate and the trigger callbacks dispatch on
 * the current state, and every state change goes through the CurrentState setter, which runs the
 * old state's exit hook and the new state's enter hook at once, so hooks that set the state again
 * nest inside each other. Jump start time, start height and vertical velocity are shared by the
 * jump, fall and ground code, and GetHeight reads them. Ground contact is predicted one step ahead
 * from SectionSpawner heights.
 */
using UnityEngine;

namespace DorneBex
{
	public class BearController : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so the most recently awakened controller is the one Instance returns.
		/// </summary>
		private static BearController g_Instance = null;

		#region Delegates
		public delegate void CharacterRunningHandler(bool in_IsRunning);
		public event CharacterRunningHandler CharacterRunningEvent;

		/// <summary>
		/// Receives the fall distance: the height recorded when Falling was entered minus the
		/// height after landing.
		/// </summary>
		public delegate void CharacterLandedHandler(float in_FallDistance);
		public event CharacterLandedHandler CharacterLandedEvent;

		public delegate void CharacterBullheadHandler(bool in_IsBullheading);
		public event CharacterBullheadHandler CharacterBullheadEvent;

		public delegate void CharacterDopedHandler(bool in_IsDoped);
		public event CharacterDopedHandler CharacterDopedEvent;

		public delegate void CharacterCelebratingHandler();
		public event CharacterCelebratingHandler CharacterCelebratingEvent;
		#endregion

		#region Enumerations
		/// <summary>
		/// The controller starts in Sleeping. Update and FixedUpdate have no case for Sleeping,
		/// Celebrating or Dead, so the body does not move in those states.
		/// </summary>
		public enum CharacterState
		{
			Sleeping = 0,
			Running,
			Flying,
			Falling,
			Pitfall,
			Landing,
			BeeJumping,
			MushroomJumping,
			Bullhead,
			Celebrating,
			Dead
		}
		#endregion

		#region Properties
		[Tooltip("The graphical representation of the bear")]
		[SerializeField]
		private Transform m_BearDisplay;

		[Tooltip("The characters horizontal movement speed")]
		[SerializeField]
		private float m_Speed = 10f;

		[Tooltip("Power of a normal jump")]
		[SerializeField]
		private float m_JumpPower = 50f;

		[Tooltip("Power of a bee jump")]
		[SerializeField]
		private float m_BeeJumpForce = 100f;

		[Tooltip("Power of a mushroom jump")]
		[SerializeField]
		private float m_MushroomJumpForce = 200f;

		[Tooltip("Duration the bear is doped after being hit by a bee")]
		[SerializeField]
		private float m_DopedDuration = 1f;

		[Tooltip("The characters movement speed reduction when doped")]
		[SerializeField]
		private float m_DopedSpeedReduction = 0.5f;

		[Tooltip("The gravity pulling the character back to earth")]
		[SerializeField]
		private float m_Gravity = 10f;

		[Tooltip("Delay between mushroom collision detection and the resulting jump")]
		[SerializeField]
		private float m_MushroomJumpDelay = 0.1f;

		[SerializeField]
		private Transform m_LeftGroundCheck;

		[SerializeField]
		private Transform m_RightGroundCheck;

		[SerializeField]
		private Animator m_AnimationController;

		/// <summary>
		/// Vector2.zero means the pause button has not been located yet, and IsValidInputArea keeps
		/// retrying the lookup while it stays zero.
		/// </summary>
		private Vector2 m_PauseButtonPosition = Vector2.zero;
		private Vector3 m_GroundHitPosition = Vector3.zero;
		/// <summary>
		/// Height at the moment Falling was entered, used to work out the fall distance reported on
		/// landing.
		/// </summary>
		private float m_FallHeight;
		private float m_AnimationStartSpeed = 1f;
		/// <summary>
		/// Together with m_JumpStartTime and m_VelocityY, this defines the current parabola that
		/// GetHeight evaluates.
		/// </summary>
		private float m_JumpStartHeight = 2f;
		private Vector3 m_LeftGroundHitPosition = Vector3.zero;
		private Vector3 m_RightGroundHitPosition = Vector3.zero;
		/// <summary>
		/// Starts false. Only Pitfall_ExitState and leaving a den trigger set it back to true, and
		/// UpdateUserInput ignores taps while it is false.
		/// </summary>
		private bool m_IsAllowedToJump = false;
		private Color m_LeftGroundHitColor = Color.green;
		private Color m_RightGroundHitColor = Color.cyan;
		private float m_GroundDistance = 0f;
		private float m_VelocityY = 0f;
		/// <summary>
		/// Unmodified speed captured in Start. UpdateDoped rebuilds m_Speed from it, so m_Speed
		/// itself is the current, possibly reduced, speed.
		/// </summary>
		private float m_StartSpeed;
		private float m_DopedTime;
		private bool m_IsDoped = false;
		private float m_JumpStartTime;
		/// <summary>
		/// Height when the bear last stopped running. The jump enter hooks reset it to 0, and
		/// Falling_OnTriggerEnter2D compares it to decide whether a mushroom bounce happens.
		/// </summary>
		private float m_LastWalkHeight;
		private BoxCollider2D m_BoxCollider;
		private bool m_IsJumping = false;
		private Transform m_Transform;
		private Rigidbody2D m_Rigidbody2D;
		private CharacterState m_CurrentState = CharacterState.Sleeping;
		private CharacterState m_PreviousState = CharacterState.Sleeping;
		private Vector2 m_PredictedLeftGroundPosition;
		private Vector2 m_PredictedRightGroundPosition;
		/// <summary>
		/// Scratch target shared by the air, ground and display movement methods. Each one
		/// overwrites it before use, so no value carries over between calls.
		/// </summary>
		private Vector3 m_DesiredPosition;
		private float m_GroundHeightLeft;
		private float m_GroundHeightRight;
		private float m_Reduction;
		private bool m_IsLeftSideGrounded = false;
		private bool m_IsRightSideGrounded = false;
		private Vector3 m_CharacterGroundPosition;

		/// <summary>
		/// Accesses this instance.
		/// </summary>
		/// <returns>The instance.</returns>
		public static BearController Instance
		{
			get
			{
				return g_Instance;
			}
		}

		public CharacterState CurrentState
		{
			get
			{
				return m_CurrentState;
			}
			set
			{
				// The new state is assigned and the hooks run even if it equals the old one, so
				// re-setting the same state runs its exit and enter hooks again.
				m_PreviousState = m_CurrentState;
				m_CurrentState = value;
				// Hooks run synchronously. An enter hook that sets the state again overwrites
				// m_PreviousState before this call returns.
				OnStateChanged();
			}
		}

		public float Speed
		{
			// Returns the current speed, which is lowered while the bear is doped.
			get
			{
				return m_Speed;
			}
		}

		public Vector3 GroundHitPosition
		{
			get
			{
				return m_GroundHitPosition;
			}
		}

		public float GroundDistance
		{
			get
			{
				return m_GroundDistance;
			}
		}

		public float VelocityY
		{
			get
			{
				return m_VelocityY;
			}
		}

		public float Gravity
		{
			get
			{
				return m_Gravity;
			}
		}
		#endregion

		#region Module Methods
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Awake()
		{ 
			g_Instance = this;
			// Detaching the display means it no longer follows the body automatically.
			// UpdateDisplayInAir and UpdateDisplayOnGround move it themselves.
			m_BearDisplay.parent = null;
			m_Transform = transform;
			m_Rigidbody2D = GetComponent<Rigidbody2D>();
		}
		/// <summary>
		/// Performs any initialization logic before the first gameplay frame update
		/// </summary>
		private void Start()
		{
			m_Rigidbody2D.simulated = true;
			// A kinematic body with zero gravity is moved only by writing transform.position. It
			// stays simulated so that trigger callbacks still fire.
			m_Rigidbody2D.isKinematic = true;
			m_Rigidbody2D.gravityScale = 0f;
			m_StartSpeed = m_Speed;

			// Until the first ground check runs, the hit position is placed halfway between the
			// two ground check points, at the base ground height.
			m_GroundHitPosition = new Vector3((m_LeftGroundCheck.position.x + m_RightGroundCheck.position.x) * 0.5f, Constants.GROUND_HEIGHT, transform.position.z);
			m_AnimationStartSpeed = m_AnimationController.speed;
			m_BoxCollider = GetComponent<BoxCollider2D>();
		}
		/// <summary>
		/// Draw gismos when Player controller is selected by the editor
		/// </summary>
		private void OnDrawGizmosSelected()
		{
			// The cached positions are only meaningful while playing. This draws the ground hit
			// point and a ray whose length is the current distance to the lowest ground under the
			// check points.
			if (Application.isPlaying)
			{
				if (m_CurrentState == CharacterState.Running)
				{
					Gizmos.color = m_LeftGroundHitColor;
					Gizmos.DrawWireSphere(m_LeftGroundHitPosition, 0.2f);

					Gizmos.color = m_RightGroundHitColor;
					Gizmos.DrawWireSphere(m_RightGroundHitPosition, 0.2f);
				}

				Gizmos.color = Color.black;
				Gizmos.DrawWireSphere(m_GroundHitPosition, 0.3f);

				Gizmos.color = Color.cyan;
				Gizmos.DrawRay(m_GroundHitPosition, Vector3.up * m_GroundDistance);
			}
		}
		/// <summary>
		/// UPdate this instance.
		/// </summary>
		private void Update()
		{
			// The display is moved every rendered frame here, while the body moves in FixedUpdate.
			// The display's own smoothing hides the difference between the two rates.
			switch(m_CurrentState)
			{
				case CharacterState.Flying:
				case CharacterState.Falling:
				case CharacterState.Pitfall:
				case CharacterState.BeeJumping:
				case CharacterState.MushroomJumping:
				case CharacterState.Bullhead:
				{
					UpdateDisplayInAir();
					break;
				}
				case CharacterState.Running:
				case CharacterState.Landing:
				{
					// Input may start a jump and switch the state to Flying, which is why the
					// state is checked again before choosing how to move the display.
					UpdateUserInput();
					if (CharacterState.Running.Equals(m_CurrentState) ||
							CharacterState.Landing.Equals(m_CurrentState))
					{
						UpdateDisplayOnGround();
					}
					else
					{
						UpdateDisplayInAir();
					}
					break;
				}
			}
		}

		private void FixedUpdate()
		{
			switch(m_CurrentState)
			{
				case CharacterState.Falling:
				{
					Falling_FixedUpdate();
					break;
				}
				case CharacterState.Pitfall:
				{
					Pitfall_FixedUpdate();
					break;
				}
				case CharacterState.Landing:
				{
					Landing_FixedUpdate();
					break;
				}
				case CharacterState.Running:
				{
					Running_FixedUpdate();
					break;
				}
				case CharacterState.BeeJumping:
				{
					BeeJumping_FixedUpdate();
					break;
				}
				case CharacterState.MushroomJumping:
				{
					MushroomJumping_FixedUpdate();
					break;
				}
				case CharacterState.Flying:
				{
					Flying_FixedUpdate();
					break;
				}
				case CharacterState.Bullhead:
				{
					Bullhead_FixedUpdate();
					break;
				}
			}
		}

		/// <summary>
		/// Only Falling, Running, Flying and Bullhead react to triggers. Contacts in any other
		/// state are ignored.
		/// </summary>
		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			switch(m_CurrentState)
			{
				case CharacterState.Falling:
				{
					Falling_OnTriggerEnter2D(in_Other);
					break;
				}
				case CharacterState.Running:
				{
					Running_OnTriggerEnter2D(in_Other);
					break;
				}
				case CharacterState.Flying:
				{
					Flying_OnTriggerEnter2D(in_Other);
					break;
				}
				case CharacterState.Bullhead:
				{
					Bullhead_OnTriggerEnter2D(in_Other);
					break;
				}
			}
		}

		private void OnTriggerExit2D(Collider2D in_Other)
		{
			switch(m_CurrentState)
			{
				case CharacterState.Running:
				{
					Running_OnTriggerExit2D(in_Other);
					break;
				}
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Enter the state falling
		/// </summary>
		private void Falling_EnterState()
		{
			// The apex height is stored when Flying or Bullhead switches here, so the landing
			// event reports apex height minus landing height.
			m_FallHeight = transform.position.y;
			m_AnimationController.SetTrigger("Fall");
		}

		private void Falling_FixedUpdate()
		{
			UpdateInAir();

			// The grounded check comes first, so a bear that touches ground below the base ground
			// height still lands rather than entering Pitfall.
			if (IsCharacterGrounded())
			{
				CurrentState = CharacterState.Landing;
			}
			else if (transform.position.y < Constants.GROUND_HEIGHT)
			{
				CurrentState = CharacterState.Pitfall;
			}
		}

		private void Falling_OnTriggerEnter2D(Collider2D in_Other)
		{
			// The layer test is true when the other object's layer bit is set in the bee mask. The
			// same pattern is used for every mask below.
			if ((((1 << in_Other.gameObject.layer) & GameConfiguration.Instance.BeeMask.value)) == (1 << in_Other.gameObject.layer))
			{
				// A bee lower than the bear is stomped: the bear bounces with a bee jump and the
				// bee is knocked out. Any other contact counts as a sting.
				if (in_Other.transform.position.y < transform.position.y)
				{
					CurrentState = CharacterState.BeeJumping;
					in_Other.GetComponent<BeeController2>().KnockOut();
				}
				else
				{
					CheckBeeTriggerEnter(in_Other);
				}
			}

			if ( (((1 << in_Other.gameObject.layer) & GameConfiguration.Instance.MushroomMask.value)) == (1 << in_Other.gameObject.layer))
			{
				// The bounce only happens after a drop of more than 1.5 units. For example,
				// stepping off a ledge at y 3 and meeting a mushroom at y 2 gives a difference of
				// 1, so there is no bounce.
				if (Mathf.Abs(m_LastWalkHeight - transform.position.y) > 1.5f)
				{
					in_Other.GetComponent<Mushroom>().Boing();
					// The mushroom collider must be a CircleCollider2D or this cast throws. The
					// delay shrinks with horizontal offset from the centre. With a delay of 0.1, a
					// radius of 1 and an offset of 0.25, t is 0.25 and the delay is 0.075 s. At an
					// offset of one radius or more, the delay is 0.
					float delay = Mathf.Lerp(m_MushroomJumpDelay,  0, Mathf.Clamp01(Mathf.Abs(in_Other.transform.position.x - transform.position.x) / ((CircleCollider2D)in_Other).radius));
					// Called by name through Invoke, so renaming TriggerMushroomJump silently
					// breaks this call.
					Invoke("TriggerMushroomJump", delay);
				}
			}
		}

		private void TriggerMushroomJump()
		{
			CurrentState = CharacterState.MushroomJumping;
		}

		/// <summary>
		/// Enter state pitfall
		/// </summary>
		private void Pitfall_EnterState()
		{
			m_IsAllowedToJump = false;
			EventTracker.Instance.TrackFallInHole();
			MadBeeController.Instance.FlyAwayAll();
			MenuSound.Instance.PlayFlyOut();
		}

		/// <summary>
		/// Pitfall state update
		/// </summary>
		private void Pitfall_FixedUpdate()
		{
			UpdateInAir();
			// The fall is cut off at y −10: the body is clamped there and the bear dies.
			if (transform.position.y < -10f)
			{
				Vector3 pos = m_Transform.position;
				pos.y = -10f;
				m_Transform.position = pos;
				CurrentState = CharacterState.Dead;
			}
		}

		/// <summary>
		/// On exiting  the Pitfall state
		/// </summary>
		private void Pitfall_ExitState()
		{
			m_IsAllowedToJump = true;
		}

		/// <summary>
		/// Called before landing the character
		/// </summary>
		private void Landing_EnterState()
		{
			// The bear snaps to m_GroundHitPosition.y, which IsCharacterGrounded set to the higher
			// of the two ground heights. This removes any gap or overlap left by the last air
			// step.
			PostProcessLandingPosition();

			if (CharacterLandedEvent != null)
			{
				CharacterLandedEvent.Invoke(m_FallHeight - transform.position.y);
			}

			PlayerSound.Instance.PlayLanding();
			// Landing passes straight to Running inside this call, so Running_EnterState runs
			// before the mushroom check below.
			CurrentState = CharacterState.Running;

			// Looks for a mushroom under the box collider's bounds, so landing directly on one
			// also bounces. The depth range 0 to 0 limits the search to colliders at depth 0.
			Collider2D mushroom = Physics2D.OverlapArea(m_BoxCollider.bounds.min, m_BoxCollider.bounds.max, GameConfiguration.Instance.MushroomMask, 0, 0);
			if (mushroom != null)
			{
				mushroom.GetComponent<Mushroom>().Boing();
				float delay = Mathf.Lerp(m_MushroomJumpDelay,  0, Mathf.Clamp01(Mathf.Abs(mushroom.transform.position.x - transform.position.x) / ((CircleCollider2D)mushroom).radius));
				Invoke("TriggerMushroomJump", delay);
			}

			// Input is checked on the landing step itself, so a tap that began this frame can turn
			// into a jump straight away.
			UpdateUserInput();
		}

		private void Landing_FixedUpdate()
		{
			m_JumpStartHeight = transform.position.y;
			UpdateOnGround();

			if (!IsCharacterGrounded())
			{
				if (CharacterState.Landing.Equals(m_CurrentState))
				{
					m_JumpStartTime = Time.time;
					m_JumpStartHeight = transform.position.y;
					CurrentState = CharacterState.Falling;
				}
			}
		}

		/// <summary>
		/// Called when the character is running a track
		/// </summary>
		private void Running_EnterState()
		{
			m_AnimationController.SetBool("isRunning", true);

			if (CharacterRunningEvent != null)
			{
				CharacterRunningEvent.Invoke(true);
			}
			m_VelocityY = 0;
		}

		private void Running_FixedUpdate()
		{
			// While Running, GetHeight ignores elapsed time and returns this start height, so
			// refreshing it every step keeps the predicted height at the current y.
			m_JumpStartHeight = transform.position.y;
			UpdateOnGround();

			if (!IsCharacterGrounded())
			{
				if (CharacterState.Running.Equals(CurrentState))
				{
					// A fall begins from here with the velocity of 0 set on entering Running. With
					// a gravity of 10, the bear has dropped 10 × 0.5² = 2.5 units after 0.5 s.
					m_JumpStartTime = Time.time;
					m_JumpStartHeight = transform.position.y;
					CurrentState = CharacterState.Falling;
				}
			}
		}

		private void Running_OnTriggerEnter2D(Collider2D in_Other)
		{
			CheckBeeTriggerEnter(in_Other);

			if (m_IsAllowedToJump)
			{
				// Entering a den trigger blocks jumping until Running_OnTriggerExit2D sees the
				// bear leave a den trigger.
				if ((((1 << in_Other.gameObject.layer) & GameConfiguration.Instance.DenMask.value)) == (1 << in_Other.gameObject.layer))
				{
					m_IsAllowedToJump = false;

					if (transform.position.x > 22f)
					{
						MadBeeController.Instance.FlyAwayAll();
					}
				}
			}

			if ((((1 << in_Other.gameObject.layer) & GameConfiguration.Instance.DebugMask.value)) == (1 << in_Other.gameObject.layer))
			{
				Debug.LogWarning("Debug Jump");
				// OnStateChanged has no Flying case, so the jump setup has to be called explicitly
				// after the state is set. The same applies in UpdateUserInput.
				CurrentState = CharacterState.Flying;
				Jumping_EnterState();
			}
		}

		private void Running_OnTriggerExit2D(Collider2D in_Other)
		{
			if (!m_IsAllowedToJump)
			{
				if ((((1 << in_Other.gameObject.layer) & GameConfiguration.Instance.DenMask.value)) == (1 << in_Other.gameObject.layer))
				{
					m_IsAllowedToJump = true;
				}
			}
		}

		/// <summary>
		/// Called when the character's running state will terminate
		/// </summary>
		private void Running_ExitState()
		{
			if (CharacterRunningEvent != null)
			{
				CharacterRunningEvent.Invoke(false);
			}
			m_AnimationController.SetBool("isRunning", false);
			// Recorded for the mushroom check in Falling_OnTriggerEnter2D.
			m_LastWalkHeight = transform.position.y;
		}
		#endregion

		#region Jumping Methods
		private void Jumping_EnterState()
		{
			PlayerSound.Instance.PlayJump();
			m_AnimationController.SetTrigger("Jump");
			EventTracker.Instance.TrackJump();
			// With the default jump power of 50 and gravity of 10, GetHeight gives y = 50t − 10t².
			// That peaks at t = 2.5 s, 62.5 units above the start height.
			m_VelocityY = m_JumpPower;
			m_JumpStartTime = Time.time;
			m_JumpStartHeight = transform.position.y;
			// Reset to 0, so mushroom bounces after a jump compare the current height against 0
			// instead of a walking height.
			m_LastWalkHeight = 0;
		}

		private void BeeJumping_EnterState()
		{
			PlayerSound.Instance.PlayBeeJump();
			m_AnimationController.SetTrigger("PowerJump");
			EventTracker.Instance.TrackBeeJump();
			m_VelocityY = m_BeeJumpForce;
			m_JumpStartTime = Time.time;
			m_JumpStartHeight = transform.position.y;
			m_LastWalkHeight = 0;
		}

		private void BeeJumping_FixedUpdate()
		{
			// BeeJumping lasts only until the next physics step, where it becomes Bullhead. The
			// trajectory set on entry is kept, because only the state changes.
			CurrentState = CharacterState.Bullhead;
			UpdateInAir();
			// The result is discarded. The call still refreshes m_GroundHitPosition and
			// m_GroundDistance, which the public properties expose.
			IsCharacterGrounded();
		}

		private void MushroomJumping_EnterState()
		{
			PlayerSound.Instance.PlayMushroomJump();
			m_AnimationController.SetTrigger("PowerJump");
			EventTracker.Instance.TrackMushroomJump();
			m_VelocityY = m_MushroomJumpForce;
			m_JumpStartTime = Time.time;
			m_JumpStartHeight = transform.position.y;
			m_LastWalkHeight = 0;
		}

		private void MushroomJumping_FixedUpdate()
		{
			CurrentState = CharacterState.Bullhead;
			UpdateInAir();
			IsCharacterGrounded();
		}

		private void Flying_FixedUpdate()
		{
			float height = transform.position.y;
			UpdateInAir();

			// When a step no longer gains height, the apex has passed and the bear switches to
			// Falling. Falling_EnterState then records this height as the fall start.
			if (transform.position.y <= height)
			{
				CurrentState = CharacterState.Falling;
			}

			IsCharacterGrounded();
		}

		private void Flying_OnTriggerEnter2D(Collider2D in_Other)
		{
			CheckBeeTriggerEnter(in_Other);
		}

		private void Bullhead_EnterState()
		{
			if (CharacterBullheadEvent != null)
			{
				CharacterBullheadEvent.Invoke(true);
			}
		}

		private void Bullhead_FixedUpdate()
		{
			float height = transform.position.y;
			UpdateInAir();

			if (transform.position.y <= height)
			{
				CurrentState = CharacterState.Falling;
			}

			IsCharacterGrounded();
		}

		private void Bullhead_OnTriggerEnter2D(Collider2D in_Other)
		{
			// While bullheading, bees are knocked out instead of stinging the bear.
			if ((((1 << in_Other.gameObject.layer) & GameConfiguration.Instance.BeeMask.value)) == (1 << in_Other.gameObject.layer))
			{
				in_Other.GetComponent<BeeController2>().KnockOut();
				Menus.Instance.ShowBullHeadTutorial(in_Other.transform);
			}
		}

		private void Bullhead_ExitState()
		{
			if (CharacterBullheadEvent != null)
			{
				CharacterBullheadEvent.Invoke(false);
			}
		}
		#endregion

		#region Dead Methods
		/// <summary>
		/// Called on entering dead state
		/// </summary>
		private void Dead_EnterState()
		{
			m_AnimationController.SetBool("isRunning", false);
			m_AnimationController.SetBool("isGameOver", true);
		}

		/// <summary>
		/// Called on exiting the dead state
		/// </summary>
		private void Dead_ExitState()
		{
			m_AnimationController.SetBool("isRunning", true);
			m_AnimationController.SetBool("isGameOver", false);
		}
		#endregion

		#region Celebrating Methods
		/// <summary>
		/// Called on entering celebrating state
		/// </summary>
		private void Celebrating_EnterState()
		{
			if (CharacterCelebratingEvent != null)
			{
				CharacterCelebratingEvent.Invoke();
			}
			PlayerSound.Instance.PlayVictory();
		}
		#endregion

		private void FindPauseButtonPosition()
		{
			GameObject btn = GameObject.Find("Pause Button");

			if(btn == null)
			{
				Debug.LogError("Unable to find pause button!");
			}
			else
			{
				BoxCollider2D col = (BoxCollider2D)btn.GetComponent<Collider2D>();
				Vector3 size = col.size;
				// Subtracts half the collider size, scaled by the UI root's x scale, from the
				// button's world position. The result is turned into a screen point through the
				// sprite's anchor camera. The cast requires the button's collider to be a
				// BoxCollider2D.
				Vector3 pos = btn.transform.position - (size * 0.5f) * btn.GetComponent<UISprite>().root.transform.localScale.x;

				m_PauseButtonPosition = btn.GetComponent<UISprite>().anchorCamera.WorldToScreenPoint(pos);
			}
		}

		/// <summary>
		/// Determines if the given in_Position is a valid jump area
		/// </summary>
		/// <returns><c>true</c> if this instance is valid input area the specified in_Position; otherwise, <c>false</c>.</returns>
		/// <param name="in_Position">Position in screen space</param>
		private bool IsValidInputArea(Vector2 in_Position)
		{
			// If the lookup fails the position stays zero, so every touch is accepted and the
			// lookup is tried again on the next call.
			if(m_PauseButtonPosition.Equals(Vector2.zero))
			{
				FindPauseButtonPosition();
			}

			if(m_PauseButtonPosition.Equals(Vector2.zero))
				return true;
			
			// Touches are rejected while any menu is open, and also when they lie both right of
			// and above the stored pause button point.
			return (Menus.Instance.CurrentMenuType == MenuType.NONE && !(in_Position.x > m_PauseButtonPosition.x && in_Position.y > m_PauseButtonPosition.y));
		}

		private float GetHeight(bool in_IsPrediction)
		{
			// Running uses zero elapsed time, so the parabola collapses to m_JumpStartHeight. For
			// a prediction, one more frame time is added to look one step ahead.
			float elapsed = CharacterState.Running.Equals(CurrentState) ? 0 : Time.time - m_JumpStartTime;
			if (in_IsPrediction)
			{
				elapsed = elapsed + Time.deltaTime;
			}
			// Height is the start height plus v·t − g·t². For example, with v 0, g 10 and a
			// prediction step of 0.02 s, the result is 0.004 below the start height, which lets
			// the ground check sense ground just under the feet.
			return (m_VelocityY * elapsed - m_Gravity * elapsed * elapsed) + m_JumpStartHeight;
		}


		/// <summary>
		/// Set the next character position and update the graphucap representation
		/// </summary>
		private Vector3 GetNextPositionInAir(bool in_IsPrediction)
		{
			m_DesiredPosition = transform.position;
			m_DesiredPosition.x += m_Speed * Time.deltaTime;
			m_DesiredPosition.y = GetHeight(in_IsPrediction);

			// The step length is capped at m_Speed world units per call.
			return Vector3.MoveTowards(transform.position, m_DesiredPosition, m_Speed);
		}

		private void UpdateInAir()
		{
			transform.position = GetNextPositionInAir(false);
			UpdateDoped();
		}

		private void UpdateOnGround()
		{
			m_DesiredPosition = transform.position;
			m_DesiredPosition.x += m_Speed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, m_DesiredPosition, m_Speed);
			UpdateDoped();
		}

		#region Event Methods
		private void CheckBeeTriggerEnter(Collider2D in_Other)
		{
			if (!m_IsDoped)
			{
				if ((((1 << in_Other.gameObject.layer) & GameConfiguration.Instance.BeeMask.value)) == (1 << in_Other.gameObject.layer))
				{
					if (BeekeeperHat.Instance.IsActive)
					{
						BeekeeperHat.Instance.IsActive = false;
						EventTracker.Instance.TrackBeekepperHatLost();
					}
					else
					{
						in_Other.GetComponent<BeeController2>().Hit();
						InitDoped();
					}
				}
			}
		}

		private void InitDoped()
		{
			m_DopedTime = Time.time;
			m_IsDoped = true;
			PlayerSound.Instance.PlayOuch();
			EventTracker.Instance.TrackHitByBee();

			if (CharacterDopedEvent != null)
			{
				CharacterDopedEvent.Invoke(true);
			}
			m_AnimationController.speed = m_DopedSpeedReduction;

			// A bear stung more than 0.5 units above the base ground height drops straight into a
			// fall with zero vertical velocity, starting from its current height.
			if (m_Transform.position.y > Constants.GROUND_HEIGHT + 0.5f)
			{
				CurrentState = CharacterState.Falling;
				m_JumpStartHeight = transform.position.y;
				m_JumpStartTime = Time.time;
				m_VelocityY = 0;
			}

			// This check runs after the fall transition, so when it passes, Dead replaces Falling
			// in the same call.
			if (MadBeeController.Instance.IsBeesCatchedUp)
			{
				CurrentState = CharacterState.Dead;
			}
		}

		/// <summary>
		/// Manage reaction time after being hit by a bee
		/// </summary>
		private void UpdateDoped()
		{
			if (m_IsDoped)
			{
				if (Time.time - m_DopedTime >= m_DopedDuration)
				{
					m_IsDoped = false;

					if (CharacterDopedEvent != null)
					{
						CharacterDopedEvent.Invoke(false);
					}
					m_AnimationController.speed = m_AnimationStartSpeed;
					m_Speed = m_StartSpeed;
				}
				else
				{
					// Speed recovers linearly from the reduced factor to full over the doped
					// duration. With a factor of 0.5, a duration of 1 s and 0.25 s elapsed, the
					// factor is 0.625, so a start speed of 10 becomes 6.25. The animation speed is
					// scaled the same way.
					m_Reduction = Mathf.Lerp(m_DopedSpeedReduction, 1f, (Time.time - m_DopedTime) / m_DopedDuration);
					m_Speed = m_StartSpeed * m_Reduction;
					m_AnimationController.speed = m_Reduction * m_AnimationStartSpeed;
				}
			}
		}
		#endregion

		/// <summary>
		/// Update the display at a higher speed than the character's speed. This results in a smoother movement
		/// </summary>
		private void UpdateDisplayInAir()
		{
			m_DesiredPosition = m_BearDisplay.position;
			m_DesiredPosition.x += m_Speed * Time.deltaTime;
			// The display first advances by its own frame step, then moves 10% of the way toward
			// the body's x. For example, a display at 5.16 after stepping, with the body at 5.3,
			// ends at 5.174.
			m_DesiredPosition.x = Mathf.Lerp(m_DesiredPosition.x, transform.position.x, 0.1f);

			// In the air the display uses the same parabola as the body, evaluated at the rendered
			// frame time, so its height does not lag behind the body's.
			m_DesiredPosition.y = GetHeight(false);
			m_BearDisplay.position = Vector3.MoveTowards(m_BearDisplay.position, m_DesiredPosition, m_Speed);
		}

		private void UpdateDisplayOnGround()
		{
			m_DesiredPosition = m_BearDisplay.position;
			m_DesiredPosition.x += m_Speed * Time.deltaTime;
			m_DesiredPosition.x = Mathf.Lerp(m_DesiredPosition.x, transform.position.x, 0.1f);
			m_DesiredPosition.y = transform.position.y;
			m_BearDisplay.position = Vector3.MoveTowards(m_BearDisplay.position, m_DesiredPosition, m_Speed);
		}

		/// <summary>
		/// Updates character to running state
		/// </summary>
		public void WakeUp()
		{
			CurrentState = CharacterState.Running;
		}

		/// <summary>
		/// Revive the character from dead state
		/// </summary>
		public void Revive()
		{
			// Revival starts a doped recovery without the sting sound or hit tracking. Leaving
			// Dead then runs Dead_ExitState before Running_EnterState.
			m_DopedTime = Time.time;
			m_IsDoped = true;

			if (CharacterDopedEvent != null)
			{
				CharacterDopedEvent.Invoke(true);
			}
			m_AnimationController.speed = m_DopedSpeedReduction;
			CurrentState = CharacterState.Running;
		}

		public void Celebrate()
		{
			CurrentState = CharacterState.Celebrating;
		}

		public void Die()
		{
			CurrentState = CharacterState.Dead;
		}

		/// <summary>
		/// Determines wether the characters stands on the ground
		/// </summary>
		/// <returns><c>true</c> if this instance is character grounded; otherwise, <c>false</c>.</returns>
		private bool IsCharacterGrounded()
		{
			// A bear in a pit can never land, so it keeps falling until Pitfall_FixedUpdate clamps
			// its height.
			if (CharacterState.Pitfall.Equals(CurrentState))
				return false;

			// Each check point is shifted by the body's predicted next move. Ground is detected
			// one step early, before the body sinks through it.
			Vector3 predictedMove = GetNextPositionInAir(true) - transform.position;
			Vector3 prdictedLeftPos = m_LeftGroundCheck.position + predictedMove;
			Vector3 prdictedRightPos = m_RightGroundCheck.position + predictedMove;

			m_GroundHeightLeft = SectionSpawner.Instance.GetClosestGroundHeight(prdictedLeftPos.x, transform.position.y);
			m_GroundHeightRight = SectionSpawner.Instance.GetClosestGroundHeight(prdictedRightPos.x, transform.position.y);

			// A side counts as grounded when its predicted point is at or below the ground and the
			// body is still at or above it, with a 0.0001 tolerance for float error.
			m_IsLeftSideGrounded = prdictedLeftPos.y <= m_GroundHeightLeft && transform.position.y + 0.0001f >= m_GroundHeightLeft;
			m_IsRightSideGrounded = prdictedRightPos.y <= m_GroundHeightRight && transform.position.y + 0.0001f >= m_GroundHeightRight;

			// The hit point uses the higher ground height, which is what landing snaps to. The
			// distance uses the lower one.
			m_GroundHitPosition = new Vector3(transform.position.x, Mathf.Max(m_GroundHeightLeft, m_GroundHeightRight), transform.position.z); 
			m_GroundDistance = transform.position.y - Mathf.Min(m_GroundHeightLeft, m_GroundHeightRight);

			return (m_IsLeftSideGrounded || m_IsRightSideGrounded);
		}

		/// <summary>
		/// Adjust the end position after landing. This prevents floating or high position after landing
		/// </summary>
		private void PostProcessLandingPosition()
		{
			m_CharacterGroundPosition = m_Transform.position;
			m_CharacterGroundPosition.y = m_GroundHitPosition.y;
			m_Transform.position = m_CharacterGroundPosition;
			m_BearDisplay.position = m_CharacterGroundPosition;
		}

		private void UpdateUserInput()
		{
			if (m_IsAllowedToJump && Menus.Instance.CurrentMenuType == MenuType.NONE)
			{
				// A jump starts if any touch began this frame outside the pause area, but only
				// while jumping is allowed and no menu is open.
				m_IsJumping = false;

				for(int i=0; i<Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					if (touch.phase == TouchPhase.Began && IsValidInputArea(touch.position))
					{
						m_IsJumping = true;
					}
				}

				if (m_IsJumping)
				{
					CurrentState = CharacterState.Flying;
					Jumping_EnterState();
				}
			}
		}

		private void OnStateChanged()
		{
			// Exit hooks run before enter hooks. Only Pitfall, Running, Bullhead and Dead have
			// exit hooks, and Flying, Sleeping and Celebrating have no enter hook here.
			switch(m_PreviousState)
			{
				case CharacterState.Pitfall:
				{
					Pitfall_ExitState();
					break;
				}
				case CharacterState.Running:
				{
					Running_ExitState();
					break;
				}
				case CharacterState.Bullhead:
				{
					Bullhead_ExitState();
					break;
				}
				case CharacterState.Dead:
				{
					Dead_ExitState();
					break;
				}
			}

			switch(m_CurrentState)
			{
				case CharacterState.Falling:
				{
					Falling_EnterState();
					break;
				}
				case CharacterState.Pitfall:
				{
					Pitfall_EnterState();
					break;
				}
				case CharacterState.Landing:
				{
					Landing_EnterState();
					break;
				}
				case CharacterState.Running:
				{
					Running_EnterState();
					break;
				}
				case CharacterState.BeeJumping:
				{
					BeeJumping_EnterState();
					break;
				}
				case CharacterState.MushroomJumping:
				{
					MushroomJumping_EnterState();
					break;
				}
				case CharacterState.Bullhead:
				{
					Bullhead_EnterState();
					break;
				}
				case CharacterState.Dead:
				{
					Dead_EnterState();
					break;
				}
				case CharacterState.Celebrating:
				{
					Celebrating_EnterState();
					break;
				}
			}
		}
	}
}
