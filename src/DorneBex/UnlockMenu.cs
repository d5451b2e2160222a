using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// The menu to unlock the next theme: it shows the theme's cost and the player's gelee royales,
	/// offers the unlock button only when they suffice, and offers gelee packages to buy.
	/// </summary>
	public class UnlockMenu : Menu
	{
		#region Fields
		private static UnlockMenu g_Instance = null;

		[SerializeField]
		private UILabel m_CostLabel = null;

		[SerializeField]
		private UILabel m_GeleeLabel = null;

		[SerializeField]
		private GameObject m_UnlockThemeButton = null;

		[Tooltip("Buttons filled with the store's gelee packages, in order")]
		[SerializeField]
		private BuyPackageButton[] m_BuyPackageButtons = new BuyPackageButton[0];
		#endregion

		#region Properties
		/// <summary>The unlock menu of the main menu; null elsewhere.</summary>
		public static UnlockMenu Instance { get { return g_Instance; } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			g_Instance = this;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Opens the menu with up-to-date contents.
		/// </summary>
		public override void OpenMenu()
		{
			base.OpenMenu();
			UpdateMenu();
		}

		/// <summary>
		/// Shows the next theme's cost and the player's gelee royales, the unlock button when they
		/// suffice, and, while the menu is open, the gelee packages of the store.
		/// </summary>
		public void UpdateMenu()
		{
			int l_NextTheme = PlayerData.Instance.Theme + 1;
			int l_Costs = l_NextTheme < LevelConfiguration.Instance.Themes.Count ? LevelConfiguration.Instance.Themes[l_NextTheme].Costs : 0;
			int l_Gelee = PlayerData.Instance.GeleeRoyal;

			m_CostLabel.text = l_Costs.ToString();
			m_GeleeLabel.text = l_Gelee.ToString();
			m_UnlockThemeButton.SetActive(l_NextTheme < LevelConfiguration.Instance.Themes.Count && l_Gelee >= l_Costs);

			// The package buttons need their Awake, which they get with the open menu; a closed menu
			// fills them when it opens (a purchase may complete at any time).
			if (InAppPurchaseManager.Instance != null && IsOpen)
			{
				for (int i = 0; i < m_BuyPackageButtons.Length; i++)
				{
					m_BuyPackageButtons[i].gameObject.SetActive(i < InAppPurchaseManager.Instance.Products.Count);

					if (i < InAppPurchaseManager.Instance.Products.Count)
					{
						m_BuyPackageButtons[i].Init(InAppPurchaseManager.Instance.Products[i]);
					}
				}
			}
		}
		#endregion
	}
}
