/*
 * Ground hole that sets off a timed failure chain when something enters its trigger: Land, then
 * BreakPot, then SetGameOver, each on a delayed Invoke. When an IgnoreHole booster is pending, a
 * board covers the hole instead, and entering breaks the board. The static flag g_IsBoosterUsedUp
 * is shared by all holes: Awake turns a stored booster into the flag, and the first board broken
 * resets it. Register finds the owning Section, retrying until one exists, clears the hole's
 * ground cells there when no booster is pending, and spawns a warning.
 */
using UnityEngine;

namespace DorneBex
{
	public class GroundHole : MonoBehaviour, IObjectPoolInitialize, IObjectPoolDeactivate
	{
		[SerializeField]
		private GameObject m_WarningPrefab;
		[SerializeField]
		private GameObject m_Board;
		[SerializeField]
		private GameObject m_BeeSpawner;
		[SerializeField]
		private Animation m_BreakAnimation;
		[SerializeField]
		private Collider2D[] m_BoardTriggers;

		[SerializeField]
		private float m_LandDelay = 0.5f;
		[SerializeField]
		private float m_BreakDelay = 0.5f;
		[SerializeField]
		private float m_GameOverDelay = 0.5f;

		[SerializeField]
		private int m_Width = 4;
		[SerializeField]
		private int m_Offset = 1;

		/// <summary>
		/// Static, so it is shared by every hole; holes initialized while it is false get a visible
		/// board and leave the section's ground intact.
		/// </summary>
		private static bool g_IsBoosterUsedUp = true;

		private bool m_IsBoosterActive;

		/// <summary>
		/// Set to false on the first entry, so the failure chain runs at most once per
		/// initialization.
		/// </summary>
		private bool m_IsEmpty = true;
		private Animation m_Animation;

		private void Awake()
		{
			// Removing the booster from player data means only one awakening hole converts it into
			// the shared flag.
			if (PlayerData.Instance.ActiveBoosters.Contains(BoosterType.IgnoreHole))
			{
				PlayerData.Instance.RemoveBooster(BoosterType.IgnoreHole);
				g_IsBoosterUsedUp = false;
			}

			m_Animation = GetComponentInChildren<Animation>();

			if (m_BeeSpawner != null)
			{
				// Bees stay active only while no booster is pending.
				m_BeeSpawner.SetActive(g_IsBoosterUsedUp);
			}
		}

		private void Start()
		{
			if (transform.position.x > 20f)
			{
				m_Animation.Play();
			}

			Register();
		}

		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			if (!m_IsBoosterActive)
			{
				if (m_IsEmpty)
				{
					// With the default delays of 0.5 seconds each, the rockfall sound plays at 0.5
					// s, the pot breaks at 1.0 s and game over comes at 1.5 s after entry.
					Invoke("Land", m_LandDelay);
					m_IsEmpty = false;
					// Marks the jump as failed so the tracker's delayed check skips reporting a
					// successful hole jump.
					GetComponentInChildren<GroundHoleTracker>().IsFailedJump = true;
				}
			}
			else
			{
				// This crossing uses up the booster, so holes initialized after it show no board
				// and register their gap again.
				g_IsBoosterUsedUp = true;

				// Disabling the board triggers stops further contacts in this crossing from
				// reaching this method.
				foreach (Collider2D l_Collider2D in m_BoardTriggers)
				{
					l_Collider2D.enabled = false;
				}

				if (m_BreakAnimation != null)
				{
					m_BreakAnimation.Play();
				}

				PlayerSound.Instance.PlayBreakingPlank();

				if (PlayerData.Instance.ActiveBoosters.Contains(BoosterType.IgnoreHole))
				{
					PlayerData.Instance.RemoveBooster(BoosterType.IgnoreHole);
				}
			}
		}

		private void OnDrawGizmosSelected()
		{
			// Drawing rect as wire cubes
			Gizmos.color = Color.yellow;
			// m_Width / 2 is integer division; with width 4 and offset 1 the box is centred 3
			// units right of the hole and spans x + 1 to x + 5.
			Gizmos.DrawWireCube(new Vector3((m_Width / 2) + m_Offset, 0F, 0F) + this.transform.position, new Vector3(m_Width, 4F, 0F));
		}

		/// <summary>
		/// Entry point that lets child board triggers pass their contacts into the same handling as
		/// the hole's own trigger.
		/// </summary>
		public void OnTriggerEnter2DPuplic(Collider2D in_Other)
		{
			OnTriggerEnter2D(in_Other);
		}

		private void Land()
		{
			PlayerSound.Instance.PlayRockfall();
			Invoke("BreakPot", m_BreakDelay);
		}

		private void BreakPot()
		{
			PlayerSound.Instance.PlayBreakingPot();

			HoneyPot.Instance.BreakHoneyPot();

			Invoke("SetGameOver", m_GameOverDelay);
		}

		private void SetGameOver()
		{
			GameOver.Instance.SetGameOver(false, "REVIVE_HOLE", false);
		}

		/// <summary>
		/// Runs when the pool reuses the hole: it re-arms the failure chain, registers again after
		/// 0.1 s, and takes the board state from the shared flag.
		/// </summary>
		public void Initialize()
		{
			m_Animation.Play();

			m_IsEmpty = true;
			Invoke("Register", 0.1f);

			if (m_Board != null)
			{
				m_Board.SetActive(!g_IsBoosterUsedUp);
			}

			m_IsBoosterActive = !g_IsBoosterUsedUp;
		}

		private void Register()
		{
			// Looks for a Section among the parents first, then falls back to asking the spawner
			// for the section at this x.
			Section l_Section = GetComponentInParent<Section>();
			if (l_Section == null)
			{
				l_Section = SectionSpawner.Instance.GetSection(transform.position.x);
			}

			if (l_Section == null)
			{
				// With no section found yet, it tries again every 0.1 s, with no limit on retries.
				Invoke("Register", 0.1f);
			}
			else
			{
				// Keeps the hole's 5-unit extent inside the section; for a section at 100 with
				// size 52 (right edge 152), a hole at 148 gives 153 > 152 and is moved to 143.
				if (transform.position.x + 5f > l_Section.transform.position.x + l_Section.Size.x)
				{
					transform.Translate(-5, 0f, 0f);
				}

				if (g_IsBoosterUsedUp)
				{
					// Clears ground rows 0 and 1 for m_Width cells starting at x + m_Offset, so
					// ground height queries see the gap.
					l_Section.RegisterHole((int)transform.position.x + m_Offset, m_Width);
				}

				// The warning is spawned on every successful registration, whether a board covers
				// the hole or not.
				GameObject l_PrefabInstance = ObjectPool.Instance.Spawn(m_WarningPrefab, transform.position);
				WarningController l_WarningController = l_PrefabInstance.GetComponent<WarningController>();
				l_WarningController.InitWarning(transform);
			}
		}

		/// <summary>
		/// Runs when the hole returns to the pool; the bee spawner is brought back in line with the
		/// shared booster flag.
		/// </summary>
		public void Deactivate()
		{
			m_Animation.Stop();

			if (m_BeeSpawner != null)
			{
				m_BeeSpawner.SetActive(g_IsBoosterUsedUp);
			}


		}

	}
}
