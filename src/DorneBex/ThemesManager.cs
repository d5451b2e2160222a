using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Level-scene singleton holding the themes: the names of the piece types and, per theme, the
	/// prefabs of each type and the platform decoration settings. The current theme is the theme of
	/// the current level.
	/// </summary>
	public class ThemesManager : MonoBehaviour
	{
		#region Classes
		/// <summary>
		/// How platforms of a theme are decorated: sprites per unit above (background) and below
		/// (foreground) the walk line, their spread, scale, tint and the gaps between them.
		/// </summary>
		[Serializable]
		public class DecorationSettings
		{
			/// <summary>Background decorations per platform unit.</summary>
			public int UpperDensitiy = 3;
			/// <summary>Foreground decorations per platform unit.</summary>
			public int LowerDensitiy = 3;
			/// <summary>Height range of the background decorations above the walk line.</summary>
			public float UpperRange = 0.5f;
			/// <summary>Depth range of the foreground decorations below the walk line.</summary>
			public float LowerRange = 0.5f;
			/// <summary>Gap between the walk line and the background decorations.</summary>
			public float WalkRange = 0.1f;
			/// <summary>Largest horizontal shift of a decoration.</summary>
			public float RandomOffset = 0.2f;
			/// <summary>Smallest decoration scale.</summary>
			public float LowerScale = 0.8f;
			/// <summary>Largest decoration scale.</summary>
			public float UpperScale = 1.2f;
			/// <summary>Largest darkening of a decoration's colour channels.</summary>
			public float ColorRandomizer = 0.1f;
			/// <summary>Longest run of left-out decorations.</summary>
			public int HolesSize = 2;
			/// <summary>Fewest decorations between two gaps.</summary>
			public int LowerHolesRange = 4;
			/// <summary>Most decorations between two gaps (exclusive).</summary>
			public int UpperHolesRange = 8;
		}

		/// <summary>
		/// The prefabs of one piece type in a theme.
		/// </summary>
		[Serializable]
		public class TypePrefabs
		{
			/// <summary>The prefabs, with the count the pool creates of each.</summary>
			public InitialObject[] Prefabs = new InitialObject[0];
		}

		/// <summary>
		/// One theme: per piece type (in TypeNames order) its prefabs, and the decoration settings.
		/// </summary>
		[Serializable]
		public class Theme
		{
			/// <summary>The theme these settings are for.</summary>
			public ThemeType Type;
			/// <summary>Prefabs per piece type, indexed like TypeNames.</summary>
			public TypePrefabs[] Types = new TypePrefabs[0];
			/// <summary>How the theme's platforms are decorated.</summary>
			public DecorationSettings PlattformDecoration = new DecorationSettings();
		}
		#endregion

		#region Fields
		private static ThemesManager g_Instance = null;

		[Tooltip("Names of the piece types a TypeIndex points at")]
		[SerializeField]
		private string[] m_TypeNames = new string[0];

		[SerializeField]
		private Theme[] m_Themes = new Theme[0];

		private Theme m_CurrentTheme;
		#endregion

		#region Properties
		/// <summary>The manager of the loaded level.</summary>
		public static ThemesManager Instance { get { return g_Instance; } }

		/// <summary>Names of the piece types, indexed by TypeIndex.Value.</summary>
		public string[] TypeNames { get { return m_TypeNames; } }

		/// <summary>The theme of the current level, looked up on first use.</summary>
		public Theme CurrentTheme
		{
			get
			{
				if (m_CurrentTheme == null)
				{
					ThemeType l_Type = LevelConfiguration.Instance.GetCurrentLevel().Theme;
					m_CurrentTheme = Array.Find(m_Themes, in_Theme => in_Theme.Type == l_Type);

					if (m_CurrentTheme == null)
					{
						throw new UnityException("No theme '" + l_Type + "' in the themes manager");
					}
				}

				return m_CurrentTheme;
			}
		}

		/// <summary>Name of the current theme.</summary>
		public string CurrentThemeName { get { return CurrentTheme.Type.ToString(); } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			g_Instance = this;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The current theme's prefabs of a piece type; empty when the theme has none of it.
		/// </summary>
		public InitialObject[] GetPrefabs(TypeIndex in_Type)
		{
			TypePrefabs[] l_Types = CurrentTheme.Types;

			return in_Type.Value < l_Types.Length ? l_Types[in_Type.Value].Prefabs : new InitialObject[0];
		}

		/// <summary>
		/// All prefabs of the current theme, of every piece type.
		/// </summary>
		public InitialObject[] GetAllPrefabs()
		{
			List<InitialObject> l_Prefabs = new List<InitialObject>();

			foreach (TypePrefabs l_Type in CurrentTheme.Types)
			{
				l_Prefabs.AddRange(l_Type.Prefabs);
			}

			return l_Prefabs.ToArray();
		}
		#endregion
	}
}
