/*
 * Pooled level section that keeps a grid of grounded cells, one per unit of its size. Rows 0 and 1
 * are solid, and so are the cells covered by child platform spawners. Init builds the initial grid
 * once and copies it into the working grid each time the section is used. Holes clear cells in the
 * working grid through RegisterHole, and GetClosestGroundHeight scans that grid downwards.
 * Initialize also runs each child spawner in order of x, one per frame.
 */
using System.Collections;
using DorneBex;
using UnityEngine;

namespace DorneBex
{
	public class Section : MonoBehaviour, IObjectPoolInitialize
	{
		[SerializeField]
		protected Vector2 m_Size = new Vector2(52, 35);
		protected AbstractSpawner[] m_Spawners;
		protected bool[,] m_InitialGroundedLookUp;
		protected bool[,] m_GroundedLookUp;

		private bool m_IsInit;
		
		private void Start()
		{
			Init();
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = gameObject.transform.name == "TutorialSegment" ? Color.cyan : Color.blue;
			Gizmos.DrawWireCube(new Vector3(transform.position.x + m_Size.x * 0.5f, transform.position.y + m_Size.y * 0.5f, 1f), m_Size);
		}

		protected void Init()
		{
			if (!m_IsInit)
			{
				m_Spawners = GetComponentsInChildren<AbstractSpawner>();
				// Sorting by world x makes the spawners run from left to right.
				System.Array.Sort(m_Spawners, delegate (AbstractSpawner in_Spawn1, AbstractSpawner in_Spawn2) { return in_Spawn1.transform.position.x.CompareTo(in_Spawn2.transform.position.x); });
				InitGroundLookUp();
				m_IsInit = true;
			}

			// Copying the initial grid on every call clears holes registered during the previous
			// use.
			int l_SizeX = m_InitialGroundedLookUp.GetLength(0);
			int l_SizeY = m_InitialGroundedLookUp.GetLength(1);

			for (int l_X = 0; l_X < l_SizeX; l_X++)
			{
				for (int l_Y = 0; l_Y < l_SizeY; l_Y++)
				{
					m_GroundedLookUp[l_X, l_Y] = m_InitialGroundedLookUp[l_X, l_Y];
				}
			}
		}

		public virtual void Initialize()
		{
			Init();
			StartCoroutine(SpawnWithDelay());
		}

		private IEnumerator SpawnWithDelay()
		{
			if (m_Spawners == null)
			{
				Start();
			}

			if (m_Spawners != null)
			{
				foreach (AbstractSpawner l_Spawner in m_Spawners)
				{
					l_Spawner.Spawn();
					yield return 0;
				}
			}
		}

		public bool[,] InitGroundLookUp()
		{
			m_GroundedLookUp = new bool[(int)m_Size.x, (int)m_Size.y];
			m_InitialGroundedLookUp = new bool[(int)m_Size.x, (int)m_Size.y];

			for (int l_X = 0; l_X < (int)m_Size.x; l_X++)
			{
				for (int l_Y = 0; l_Y < (int)m_Size.y; l_Y++)
				{
					m_InitialGroundedLookUp[l_X, l_Y] = (l_Y == 0 || l_Y == 1) ? true : false;
				}
			}

			PlattformSpawner[] l_Spawners = GetComponentsInChildren<PlattformSpawner>();
			Vector3 l_Relative;

			foreach (PlattformSpawner l_Spawner in l_Spawners)
			{
				l_Relative = l_Spawner.transform.position - transform.position;
				// The casts truncate, so a spawner at relative position (3.7, 5.2) marks row 5
				// from column 3 for Width cells.
				int l_X = (int)l_Relative.x;
				int l_Y = (int)l_Relative.y;

				for (int x = 0; x < l_Spawner.Width; x++)
				{
					m_InitialGroundedLookUp[x + l_X, l_Y] = true;
				}
			}

			return m_InitialGroundedLookUp;
		}

		public float GetClosestGroundHeight(float in_X, float in_Y)
		{
			int l_RealX = (int)(in_X - transform.position.x);
			// The starting row is clamped to the top row; with a height of 35, a y of 50 starts at
			// row 34.
			int l_RealY = Mathf.Min((int)m_Size.y - 1, (int)in_Y);
			
			if (l_RealX < 0)
			{
				// Points left of the section get the default ground height.
				return Constants.GROUND_HEIGHT;
			}

			try
			{
				// The loop stops above row 0, so only rows down to 1 are checked.
				for (; l_RealY > 0; l_RealY--)
				{
					if (m_GroundedLookUp[l_RealX, l_RealY])
					{
						// A grounded row r above GROUND_HEIGHT returns r + 1.5; a lower row
						// returns GROUND_HEIGHT itself.
						return l_RealY > Constants.GROUND_HEIGHT ? l_RealY + 1.5f : Constants.GROUND_HEIGHT;
					}
				}
			}
			catch (System.IndexOutOfRangeException e)
			{
				Debug.LogError(e.Message + " x: " + l_RealX + "  y: " + l_RealY + "   " + in_X + " " + in_Y + "  in " + name + "   " + transform.position.x + "   " + m_Size.x);
			}
			
			// This value is returned when no grounded cell lies between the start row and row 1,
			// or after an index error has been logged.
			return float.MinValue;
		}

		public void RegisterHole(int in_X, int in_Length)
		{
			// Converts world x to a column; for a section at 100, a hole at 105 with length 4
			// clears columns 5 through 8 in rows 0 and 1.
			int l_RealX = in_X - (int)transform.position.x;
			
			for (int l_X = l_RealX; l_X < l_RealX + in_Length; l_X++)
			{
				m_GroundedLookUp[l_X, 0] = false;
				m_GroundedLookUp[l_X, 1] = false;
			}
		}

		public Vector2 Size
		{
			get { return m_Size; }
		}

		public bool[,] GroundedLookUp
		{
			get { return m_GroundedLookUp; }
		}
	}
}
