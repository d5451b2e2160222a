using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// A menu managed by Menus: its content is its first child, shown while the menu is open.
	/// Menus marked to show an ad on closing (game over, victory) hand AdvertisementCallback to
	/// the advertisement manager when they close.
	/// </summary>
	public class Menu : MonoBehaviour
	{
		#region Fields
		[SerializeField]
		private MenuType m_MenuType = MenuType.NONE;

		[Tooltip("Shows a video ad when the menu closes")]
		[SerializeField]
		private bool m_IsShowingAdOnClosing = false;

		[Tooltip("Optional part of the content placed at the object the menu is opened at")]
		[SerializeField]
		private Transform m_Pointer = null;

		private Transform m_Target;

		private bool m_IsCallingEventsOnClosing;
		#endregion

		#region Properties
		/// <summary>The type Menus finds this menu by.</summary>
		public MenuType Type { get { return m_MenuType; } }

		/// <summary>Whether the menu's content is shown.</summary>
		public bool IsOpen { get { return Content.gameObject.activeSelf; } }

		/// <summary>
		/// True while the menu is closed through Menus.Close(callback), whose callback does the
		/// navigating in place of the menu's own closing events.
		/// </summary>
		public bool IsCallingEventsOnClosing
		{
			get { return m_IsCallingEventsOnClosing; }
			set { m_IsCallingEventsOnClosing = value; }
		}

		/// <summary>The object the menu is opened at (a clicked button, a bee); may be null.</summary>
		public Transform Target
		{
			set { m_Target = value; }
		}

		/// <summary>The content shown while open: the first child.</summary>
		protected Transform Content { get { return transform.GetChild(0); } }
		#endregion

		#region Public Methods
		/// <summary>
		/// Shows the content, with the pointer placed at the target when both are set.
		/// </summary>
		public virtual void OpenMenu()
		{
			Content.gameObject.SetActive(true);

			if (m_Pointer != null && m_Target != null)
			{
				m_Pointer.position = m_Target.position;
			}
		}

		/// <summary>
		/// Hides the content; a menu marked for it then shows an ad and gets AdvertisementCallback
		/// with the result (false at once without an advertisement manager).
		/// </summary>
		public virtual void CloseMenu()
		{
			Content.gameObject.SetActive(false);

			if (m_IsShowingAdOnClosing)
			{
				if (AdvertisementManager.Instance != null)
				{
					AdvertisementManager.Instance.ShowVideoAdInterstitial(AdvertisementCallback);
				}
				else
				{
					AdvertisementCallback(false);
				}
			}
		}

		/// <summary>
		/// Called after the ad shown on closing; in_IsSuccess tells whether it was watched to the end.
		/// </summary>
		public virtual void AdvertisementCallback(bool in_IsSuccess)
		{
			Debug.Log("Ad after closing " + name + (in_IsSuccess ? " watched" : " not watched"));
		}
		#endregion
	}
}
