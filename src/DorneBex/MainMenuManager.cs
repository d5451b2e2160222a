using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Main-menu singleton laying out the level map of the theme the player looks at: a button to
	/// the previous theme, one button per level, and a button to the next theme (or an
	/// under-construction sign where the next theme has no levels yet).
	/// </summary>
	public class MainMenuManager : MonoBehaviour
	{
		#region Fields
		private static MainMenuManager g_Instance = null;

		[Tooltip("Grid the buttons are laid out in, in order")]
		[SerializeField]
		private UIGrid m_Grid = null;

		[SerializeField]
		private GameObject m_LevelButtonPrefab = null;

		[SerializeField]
		private GameObject m_PreviousThemeButtonPrefab = null;

		[SerializeField]
		private GameObject m_NextThemeButtonPrefab = null;

		[SerializeField]
		private GameObject m_UnderConstructionButtonPrefab = null;
		#endregion

		#region Properties
		/// <summary>The main menu's manager; null outside the main menu.</summary>
		public static MainMenuManager Instance { get { return g_Instance; } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			g_Instance = this;
			Init(true);
		}

		private void Start()
		{
			if (Rating.Instance != null && Rating.Instance.IsAllowedToShowRating())
			{
				Rating.Instance.OpenPrompt();
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Lays out the buttons of the active theme anew and refreshes the gelee counter;
		/// in_IsKeepingActiveTheme false first goes back to the player's theme.
		/// </summary>
		public void Init(bool in_IsKeepingActiveTheme)
		{
			PlayerData l_PlayerData = PlayerData.Instance;
			LevelConfiguration l_Configuration = LevelConfiguration.Instance;

			if (!in_IsKeepingActiveTheme)
			{
				l_PlayerData.ActiveTheme = (ThemeType)l_PlayerData.Theme;
			}

			for (int i = m_Grid.transform.childCount - 1; i >= 0; i--)
			{
				DestroyImmediate(m_Grid.transform.GetChild(i).gameObject);
			}

			ThemeType l_Theme = l_PlayerData.ActiveTheme;

			if (l_Theme > 0)
			{
				AddButton(m_PreviousThemeButtonPrefab, "PreviousThemeButton").GetComponent<SwitchThemeButton>().Init(l_Theme - 1, true);
			}

			foreach (Level l_Level in l_Configuration.GetLevelsByTheme(l_Theme))
			{
				AddButton(m_LevelButtonPrefab, "LevelButton" + l_Level.Index).GetComponent<LevelButton>().Init(l_Level);
			}

			if ((int)l_Theme + 1 < l_Configuration.ThemeCount)
			{
				if (l_Configuration.GetLevelsByTheme(l_Theme + 1).Length > 0)
				{
					AddButton(m_NextThemeButtonPrefab, "NextThemeButton").GetComponent<SwitchThemeButton>().Init(l_Theme + 1, false);
				}
				else
				{
					AddButton(m_UnderConstructionButtonPrefab, "UnderConstructionButton").GetComponent<UnderConstructionButton>().Init(l_Theme + 1);
				}
			}

			m_Grid.Reposition();

			if (GeleeRoyaleCounter.Instance != null)
			{
				GeleeRoyaleCounter.Instance.UpdateDisplay();
			}
		}

		/// <summary>
		/// Moves one theme to the left or right and lays out that theme.
		/// </summary>
		public void SwitchTheme(bool in_IsPointingLeft)
		{
			int l_Theme = (int)PlayerData.Instance.ActiveTheme + (in_IsPointingLeft ? -1 : 1);

			PlayerData.Instance.ActiveTheme = (ThemeType)Mathf.Clamp(l_Theme, 0, LevelConfiguration.Instance.ThemeCount - 1);
			Init(true);
		}
		#endregion

		#region Private Methods
		private GameObject AddButton(GameObject in_Prefab, string in_Name)
		{
			GameObject l_Button = Instantiate(in_Prefab);

			l_Button.name = in_Name;
			l_Button.transform.parent = m_Grid.transform;
			l_Button.transform.localScale = Vector3.one;

			return l_Button;
		}
		#endregion
	}
}
