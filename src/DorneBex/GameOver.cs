using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Level singleton that ends the run once: the bear celebrates or dies, the result goes to the
	/// player data (and on a better victory to the save file and the backend), and the victory or
	/// game-over menu opens.
	/// </summary>
	public class GameOver : MonoBehaviour
	{
		#region Fields
		private static GameOver g_Instance = null;

		private bool m_IsGameOver;
		#endregion

		#region Properties
		/// <summary>The game over of the loaded level.</summary>
		public static GameOver Instance { get { return g_Instance; } }

		/// <summary>Whether the run has ended.</summary>
		public bool IsGameOver { get { return m_IsGameOver; } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			g_Instance = this;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Ends the run; later calls are ignored. in_Reason "REVIVE_HOLE" shows the broken-pot
		/// text on the game-over menu, any other the bee text; in_IsMissionFailed shows the
		/// mission-failed text instead.
		/// </summary>
		public void SetGameOver(bool in_IsVictory, string in_Reason, bool in_IsMissionFailed)
		{
			if (m_IsGameOver)
			{
				return;
			}

			m_IsGameOver = true;

			if (in_IsVictory)
			{
				BearController.Instance.Celebrate();
			}
			else
			{
				if (BearController.Instance.CurrentState != BearController.CharacterState.Dead)
				{
					BearController.Instance.Die();
				}

				PlayerSound.Instance.PlayGameOver();
			}

			StoreResult(in_IsVictory);

			if (in_IsVictory)
			{
				Menus.Instance.Show(MenuType.Victory);
			}
			else
			{
				GameOverMenu l_Menu = (GameOverMenu)Menus.Instance.GetMenu(MenuType.GameOver);

				if (in_IsMissionFailed)
				{
					l_Menu.IsMissionFailed = true;
				}
				else
				{
					l_Menu.IsHoneyPotBroken = in_Reason == "REVIVE_HOLE";
				}

				Menus.Instance.Show(MenuType.GameOver);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Fills the last level result; a victory with a better score is stored, saved and sent to
		/// the backend when logged in.
		/// </summary>
		private void StoreResult(bool in_IsVictory)
		{
			PlayerData l_PlayerData = PlayerData.Instance;
			int l_Level = l_PlayerData.ActiveLevel;
			int l_Honey = Score.Instance.Honey;
			int l_StoredScore = l_PlayerData.GetScoreForLevel(l_Level);
			int l_Gelee = in_IsVictory ? LevelConfiguration.Instance.GetGeleeForScore(l_Level, l_Honey) : 0;
			LevelResultData l_Result = l_PlayerData.LastLevelResult;

			l_Result.IsVictory = in_IsVictory;
			l_Result.Score = l_Honey;
			l_Result.CollectedGelee = l_Gelee;
			l_Result.NewGelee = Mathf.Max(0, l_Gelee - l_PlayerData.GetGeleeForLevel(l_Level));
			l_Result.IsNewHighscore = in_IsVictory && l_Honey > l_StoredScore;

			if (l_Result.IsNewHighscore)
			{
				l_PlayerData.SetScoreForLevel(l_Level, l_Honey);
				l_PlayerData.Save();

				if (SocialManager.IsLoggedIn)
				{
					BackendManager.Instance.SaveHighScore(l_Level, l_Honey);
				}
			}
		}
		#endregion
	}
}
