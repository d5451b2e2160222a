// Stand-in for the Android DisableSystemUI plug-in: hides and shows a navigation bar of fixed height, which changes Screen.height.
using UnityEngine;

/// <summary>
/// Hides or shows the system navigation bar. The bar is shown at start; hiding it adds its height to the screen.
/// </summary>
public static class DisableSystemUI
{
	#region Fields
	private const int NAV_BAR_HEIGHT = 96;

	private static bool g_IsNavBarHidden = false;
	#endregion

	#region Public Methods
	/// <summary>Hides the navigation bar: the screen grows by its height.</summary>
	public static void DisableNavUI()
	{
		if (!g_IsNavBarHidden)
		{
			g_IsNavBarHidden = true;
			Screen.SetSize(Screen.width, Screen.height + NAV_BAR_HEIGHT);
		}
	}

	/// <summary>Shows the navigation bar: the screen shrinks by its height.</summary>
	public static void EnableNavUI()
	{
		if (g_IsNavBarHidden)
		{
			g_IsNavBarHidden = false;
			Screen.SetSize(Screen.width, Screen.height - NAV_BAR_HEIGHT);
		}
	}
	#endregion
}
