/*
 * Holds the outcome of one finished level: victory flag, score, two gelee counts, a new-highscore
 * flag and the menu state to return to. It has no logic. Every property reads or writes its
 * backing field unchanged, and nothing checks that the values agree with each other.
 */
namespace DorneBex
{
	public class LevelResultData
	{
		public bool IsVictory
		{
			get
			{
				return this.m_IsVictory;
			}
			set
			{
				this.m_IsVictory = value;
			}
		}

		public int Score
		{
			get
			{
				return this.m_Score;
			}
			set
			{
				this.m_Score = value;
			}
		}

		public int NewGelee
		{
			get
			{
				return this.m_NewGelee;
			}
			set
			{
				this.m_NewGelee = value;
			}
		}

		public int CollectedGelee
		{
			get
			{
				return this.m_CollectedGelee;
			}
			set
			{
				this.m_CollectedGelee = value;
			}
		}

		public bool IsNewHighscore
		{
			get
			{
				return this.m_IsNewHighscore;
			}
			set
			{
				this.m_IsNewHighscore = value;
			}
		}

		/// <summary>
		/// Holds the enum's zero value until something sets it.
		/// </summary>
		public ReturnToMenuStates ReturnToMenuState
		{
			get
			{
				return this.m_ReturnToMenuState;
			}
			set
			{
				this.m_ReturnToMenuState = value;
			}
		}

		private bool m_IsVictory;

		private int m_Score;

		private int m_CollectedGelee;

		private int m_NewGelee;

		private bool m_IsNewHighscore;

		private ReturnToMenuStates m_ReturnToMenuState;
	}
}
