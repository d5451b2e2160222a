using System.Collections;

namespace DorneBex
{
	/// <summary>
	/// A section of the tutorial: its spawners run one a frame, left to right, while CountDown
	/// tells how many are still to run, so the last one sees 1.
	/// </summary>
	public class TutorialSection : Section
	{
		#region Fields
		private int m_CountDown;
		#endregion

		#region Properties
		/// <summary>Spawners still to run, counting the one running now.</summary>
		public int CountDown { get { return m_CountDown; } }
		#endregion

		#region Public Methods
		/// <summary>
		/// Resets the ground and starts the spawners.
		/// </summary>
		public override void Initialize()
		{
			Init();
			StartCoroutine(SpawnCountingDown());
		}
		#endregion

		#region Private Methods
		private IEnumerator SpawnCountingDown()
		{
			for (int i = 0; i < m_Spawners.Length; i++)
			{
				m_CountDown = m_Spawners.Length - i;
				m_Spawners[i].Spawn();
				yield return 0;
			}

			m_CountDown = 0;
		}
		#endregion
	}
}
