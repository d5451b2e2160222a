/*
 * Holds the game's ordered list of levels and its theme data as an asset that is loaded lazily
 * from Resources under the name "LevelConfiguration". A level's ID is its position in the list,
 * and UpdateIndexes writes that position back into each Level. Lookups by ID, by title and theme,
 * or by scene name scan the list in order and throw UnityException when nothing matches. Per-theme
 * counts compare each level's theme enum value, and IsFirstLevelOfTheme uses those counts as theme
 * boundaries, so it relies on levels being grouped by ascending theme.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace DorneBex
{
	public class LevelConfiguration : ScriptableObject
	{
		#region Variables

		#region Statics

		/// <summary>
		/// The asset is loaded on first access. If it is missing, Load yields null, the getter
		/// returns null, and the next access tries again. Unity's bool check also treats a
		/// destroyed asset as missing.
		/// </summary>
		public static LevelConfiguration Instance
		{
			get
			{
				if (!g_Instance)
				{
					g_Instance = (LevelConfiguration)Resources.Load("LevelConfiguration");
				}

				return g_Instance;
			}
		}

		private static LevelConfiguration g_Instance = null;

		#endregion

		[SerializeField]
		private System.Collections.Generic.List<Level> m_Levels = new System.Collections.Generic.List<Level>();

		[SerializeField]
		private System.Collections.Generic.List<ThemeData> m_Themes = new System.Collections.Generic.List<ThemeData>();

		#endregion

		#region Methods

		/// <summary>
		/// Sets each level's Index to its list position. Call this after reordering or replacing
		/// Levels so that Index stays equal to the IDs that GetLevelID returns.
		/// </summary>
		public void UpdateIndexes()
		{
			for (int i = 0; i < m_Levels.Count; ++i)
			{
				m_Levels[i].Index = i;
			}
		}

		public Level GetLevel(int in_LevelID)
		{
			if (in_LevelID >= 0 && in_LevelID < m_Levels.Count)
			{
				return m_Levels[in_LevelID];
			}

			throw new UnityException("Index out of bounds: " + in_LevelID + ". No level found for this index, check your level configuration");
		}

		/// <summary>
		/// The first match wins, so duplicate title and theme pairs resolve to the earliest entry.
		/// </summary>
		public Level GetLevel(string in_LevelTitle, ThemeType in_Theme)
		{
			for (int i = 0; i < m_Levels.Count; i++)
			{
				if (string.Equals(in_LevelTitle, m_Levels[i].LevelTitle) && in_Theme == m_Levels[i].Theme)
				{
					return m_Levels[i];
				}
			}

			throw new UnityException("No level found for title '" + in_LevelTitle + "' and theme '" + in_Theme + "', check your level configuration");
		}

        /// <summary>
        /// Returns a new array in list order. The array is empty when no level has the given theme.
        /// </summary>
        public Level[] GetLevelsByTheme(ThemeType in_Theme)
	    {
	        var themeLevels = new System.Collections.Generic.List<Level>();
	        for (int i = 0; i < m_Levels.Count; i++)
	        {
	            if (in_Theme == m_Levels[i].Theme)
	            {
	                themeLevels.Add(m_Levels[i]);
	            }
	        }

	        return themeLevels.ToArray();
	    }

		public Level GetLevelBySceneName(string in_SceneName)
		{
			for (int i = 0; i < m_Levels.Count; i++)
			{
				if (string.Equals(in_SceneName, m_Levels[i].SceneName))
				{
					return m_Levels[i];
				}
			}

			throw new UnityException("No level found for scene name '" + in_SceneName + "', check your level configuration");
		}

		public int GetLevelID(string in_LevelTitle, ThemeType in_Theme)
		{
			for (int i = 0; i < m_Levels.Count; i++)
			{
				if (string.Equals(in_LevelTitle, m_Levels[i].LevelTitle) && in_Theme == m_Levels[i].Theme)
				{
					return i;
				}
			}

			throw new UnityException("No level id found for title '" + in_LevelTitle + "' and theme '" + in_Theme + "', check your level configuration");
		}

		public int GetLevelIDBySceneName(string in_SceneName)
		{
			for (int i = 0; i < m_Levels.Count; i++)
			{
				if (string.Equals(in_SceneName, m_Levels[i].SceneName))
				{
					return i;
				}
			}

			throw new UnityException("No level id found for scene name '" + in_SceneName + "', check your level configuration");
		}


		/// <summary>
		/// Throws if the active scene's name matches no level's SceneName.
		/// </summary>
		public Level GetCurrentLevel()
		{
			return GetLevel(GetLevelIDBySceneName(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name));
		}

        public int GetNumberOfLevelsUpTo(ThemeType in_Theme)
        {
            return GetNumberOfLevelsUpTo((int)in_Theme);
        }

        /// <summary>
        /// Counts the levels whose theme value is at most in_ThemeId, whatever their order. For
        /// example, themes 0,0,1,2 with id 1 give 3.
        /// </summary>
        public int GetNumberOfLevelsUpTo(int in_ThemeId)
        {
            int count = 0;
            foreach (Level l in m_Levels)
            {
                if ((int)l.Theme <= in_ThemeId)
                    count++;
            }

            return count;
        }

		/// <summary>
		/// Thresholds are checked from highest to lowest. With 100/200/300, a score of 250 returns
		/// 2 and a score of 50 returns 0. in_Level indexes the list directly, so an out-of-range
		/// value throws from List.
		/// </summary>
		public int GetGeleeForScore(int in_Level, int in_Score)
		{
			if (in_Score >= m_Levels[in_Level].Score3Gelee)
			{
				return 3;
			}
			else if (in_Score >= m_Levels[in_Level].Score2Gelee)
			{
				return 2;
			}
			else if (in_Score >= m_Levels[in_Level].Score1Gelee)
			{
				return 1;
			}

			return 0;
		}

        /// <summary>
        /// A level is first in a theme when it equals the running count of levels through some
        /// earlier theme. With themes 0,0,1,1,1 the counts are 2 and then 5, so level 2 gives true
        /// and level 1 gives false, since 1-2 is negative. The loop runs over m_Themes.Count, not
        /// over the enum.
        /// </summary>
        public bool IsFirstLevelOfTheme(int in_Level)
        {
            for (int theme = 0; theme < m_Themes.Count; ++theme)
            {
                int indexOfLevel = in_Level - GetNumberOfLevelsUpTo(theme);
                if (indexOfLevel == 0)
                    return true;
                if (indexOfLevel < 0)
                    return false;
            }

            return false;
        }

		#endregion

		#region Properties

		public int LevelCount
		{
			get
			{
				return m_Levels.Count;
			}
        }

        /// <summary>
        /// Counts the names in the enum, not the entries in m_Themes.
        /// </summary>
        public int ThemeCount
        {
            get
            {
                return Enum.GetNames(typeof(ThemeType)).Length;
            }
        }

		public System.Collections.Generic.List<Level> Levels
		{
			get
			{
				return m_Levels;
			}
			// Replacing the list does not refresh Index values until UpdateIndexes runs.
			set
			{
				m_Levels = value;
			}
		}

		public System.Collections.Generic.List<ThemeData> Themes
		{
			get
			{
				return m_Themes;
			}
			set
			{
				m_Themes = value;
			}
		}

        /// <summary>
        /// True when the player's Progress equals the total number of levels in every theme up to
        /// and including their current theme.
        /// </summary>
        public bool IsReachedNextTheme
        {
            get 
            {
                return (PlayerData.Instance.Progress == GetNumberOfLevelsUpTo(PlayerData.Instance.Theme));
            }
        }

		#endregion
	}
}
