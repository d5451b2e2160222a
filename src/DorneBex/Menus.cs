using System;
using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Scene singleton over the menus below it: one menu is open at a time, found by its type among
	/// the children, and the game is paused while one is open.
	/// </summary>
	public class Menus : MonoBehaviour
	{
		#region Fields
		private static Menus g_Instance = null;

		private Menu m_CurrentMenu;

		private bool m_IsBeeHitTutorialShown;

		private bool m_IsBullHeadTutorialShown;
		#endregion

		#region Properties
		/// <summary>The menus of the loaded scene.</summary>
		public static Menus Instance { get { return g_Instance; } }

		/// <summary>Type of the open menu; NONE when none is open.</summary>
		public MenuType CurrentMenuType { get { return m_CurrentMenu != null ? m_CurrentMenu.Type : MenuType.NONE; } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			g_Instance = this;

			// A new scene starts with the game running, whatever the last one left.
			Time.timeScale = 1f;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The menu of the given type, or null when the scene has none.
		/// </summary>
		public Menu GetMenu(MenuType in_Type)
		{
			return Array.Find(GetComponentsInChildren<Menu>(true), in_Menu => in_Menu.Type == in_Type);
		}

		/// <summary>
		/// Closes the open menu, opens the given one at the first given transform and pauses the
		/// game.
		/// </summary>
		public void Show(MenuType in_Type, params Transform[] in_Targets)
		{
			Menu l_Menu = GetMenu(in_Type);

			if (l_Menu == null)
			{
				Debug.LogWarning("No menu of type " + in_Type + " in this scene");
				return;
			}

			CloseCurrent(false);

			Time.timeScale = 0f;
			m_CurrentMenu = l_Menu;
			l_Menu.Target = in_Targets.Length > 0 ? in_Targets[0] : null;
			l_Menu.OpenMenu();
		}

		/// <summary>
		/// Closes the open menu and resumes the game.
		/// </summary>
		public void Close()
		{
			CloseCurrent(false);
			Time.timeScale = 1f;
		}

		/// <summary>
		/// Closes the open menu, resumes the game, then calls in_Callback, which does the
		/// navigating in place of the menu's closing events.
		/// </summary>
		public void Close(Action in_Callback)
		{
			CloseCurrent(true);
			Time.timeScale = 1f;
			in_Callback();
		}

		/// <summary>
		/// Closes every open menu and resumes the game.
		/// </summary>
		public void CloseAll()
		{
			CloseCurrent(false);

			foreach (Menu l_Menu in GetComponentsInChildren<Menu>(true))
			{
				if (l_Menu.IsOpen)
				{
					l_Menu.IsCallingEventsOnClosing = false;
					l_Menu.CloseMenu();
				}
			}

			Time.timeScale = 1f;
		}

		/// <summary>
		/// Shows the bee-hit tutorial at the bee, once per run and only in levels with tutorial
		/// sections.
		/// </summary>
		public void ShowBeeHitTutorial(Transform in_Bee)
		{
			if (!m_IsBeeHitTutorialShown && IsTutorialAllowed())
			{
				m_IsBeeHitTutorialShown = true;
				Show(MenuType.BeeHitTutorial, in_Bee);
			}
		}

		/// <summary>
		/// Shows the bull-head tutorial at the bee, once per run and only in levels with tutorial
		/// sections.
		/// </summary>
		public void ShowBullHeadTutorial(Transform in_Bee)
		{
			if (!m_IsBullHeadTutorialShown && IsTutorialAllowed())
			{
				m_IsBullHeadTutorialShown = true;
				Show(MenuType.BullHeadTutorial, in_Bee);
			}
		}
		#endregion

		#region Private Methods
		private void CloseCurrent(bool in_IsCallingEventsOnClosing)
		{
			if (m_CurrentMenu != null)
			{
				Menu l_Menu = m_CurrentMenu;
				m_CurrentMenu = null;
				l_Menu.IsCallingEventsOnClosing = in_IsCallingEventsOnClosing;
				l_Menu.CloseMenu();
			}
		}

		/// <summary>
		/// Tutorials belong to levels with tutorial sections and are not shown over the end of a run.
		/// </summary>
		private bool IsTutorialAllowed()
		{
			return SectionSpawner.Instance != null && SectionSpawner.Instance.HasTutorial && !(GameOver.Instance != null && GameOver.Instance.IsGameOver);
		}
		#endregion
	}
}
