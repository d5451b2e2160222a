using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Settings asset with the layer masks and switches of the game, loaded from the Resources
	/// asset "GameConfiguration".
	/// </summary>
	public class GameConfiguration : ScriptableObject
	{
		#region Fields
		private static GameConfiguration g_Instance = null;

		[SerializeField]
		private LayerMask m_PlayerMask;

		[SerializeField]
		private LayerMask m_BeeMask;

		[SerializeField]
		private LayerMask m_MushroomMask;

		[SerializeField]
		private LayerMask m_DenMask;

		[SerializeField]
		private LayerMask m_DebugMask;

		[SerializeField]
		private bool m_IsFacebookEnabled = true;

		[Tooltip("Whole platforms are pooled and build their pieces once, instead of pooled pieces being assembled on every spawn")]
		[SerializeField]
		private bool m_IsPregeneratePlattforms = true;

		[SerializeField]
		private SkinningType m_Skinning = SkinningType.Default;

		[SerializeField]
		private bool m_IsCloseButton = true;
		#endregion

		#region Properties
		/// <summary>
		/// Loaded lazily from Resources; while no asset exists this stays null and the next access
		/// tries again.
		/// </summary>
		public static GameConfiguration Instance
		{
			get
			{
				if (!g_Instance)
				{
					g_Instance = (GameConfiguration)Resources.Load("GameConfiguration");
				}

				return g_Instance;
			}
		}

		/// <summary>Layers of the bear.</summary>
		public LayerMask PlayerMask { get { return m_PlayerMask; } }

		/// <summary>Layers of the bees.</summary>
		public LayerMask BeeMask { get { return m_BeeMask; } }

		/// <summary>Layers of the mushrooms.</summary>
		public LayerMask MushroomMask { get { return m_MushroomMask; } }

		/// <summary>Layers of the bear's den.</summary>
		public LayerMask DenMask { get { return m_DenMask; } }

		/// <summary>Layers of the debug jump triggers.</summary>
		public LayerMask DebugMask { get { return m_DebugMask; } }

		/// <summary>Whether the Facebook login is offered.</summary>
		public bool IsFacebookEnabled { get { return m_IsFacebookEnabled; } }

		/// <summary>Whether whole platforms are pooled and build their pieces once.</summary>
		public bool IsPregeneratePlattforms { get { return m_IsPregeneratePlattforms; } }

		/// <summary>The active skin (seasonal decoration).</summary>
		public SkinningType Skinning { get { return m_Skinning; } }

		/// <summary>Whether menus show a close button.</summary>
		public bool IsCloseButton { get { return m_IsCloseButton; } }
		#endregion
	}
}
