// Stand-in for the Unity engine's renderers, sprites and textures (UnityEngine): data only, nothing is drawn.
namespace UnityEngine
{
	/// <summary>
	/// Base of the renderers: visibility flag, sorting and world bounds.
	/// </summary>
	public class Renderer : Component
	{
		#region Fields

		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private string m_SortingLayerName = "Default";
		[SerializeField] private int m_SortingOrder;

		#endregion

		#region Properties

		/// <summary>Whether the renderer would draw.</summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		/// <summary>Name of the sorting layer.</summary>
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

		/// <summary>Order within the sorting layer.</summary>
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

		/// <summary>World bounds; a renderer without a sprite is an empty box at the transform's position.</summary>
		public Bounds bounds { get { return Bounds.FromLocal(transform, LocalBounds.center, LocalBounds.extents); } }

		/// <summary>Box of what is drawn, in the transform's own space.</summary>
		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		#endregion
	}

	/// <summary>
	/// Draws a sprite with a tint colour.
	/// </summary>
	public class SpriteRenderer : Renderer
	{
		#region Fields

		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = Color.white;

		#endregion

		#region Properties

		/// <summary>The sprite drawn; its size gives the bounds.</summary>
		public Sprite sprite { set { m_Sprite = value; } }

		/// <summary>Tint colour.</summary>
		public Color color { set { m_Color = value; } }

		/// <inheritdoc/>
		internal override Bounds LocalBounds
		{
			get { return m_Sprite != null ? m_Sprite.bounds : base.LocalBounds; }
		}

		#endregion
	}

	/// <summary>Renders a mesh (data only).</summary>
	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Renders a skinned mesh (data only).</summary>
	public class SkinnedMeshRenderer : Renderer
	{
	}

	/// <summary>Renders a particle system's particles (data only).</summary>
	public class ParticleSystemRenderer : Renderer
	{
	}

	/// <summary>Renders a trail behind a moving object (data only).</summary>
	public class TrailRenderer : Renderer
	{
		#region Fields

		[SerializeField] private float m_Time = 5f;

		#endregion

		#region Properties

		/// <summary>Lifetime of a trail point in seconds.</summary>
		public float time { set { m_Time = value; } }

		#endregion
	}

	/// <summary>
	/// A picture's pixel rectangle in a texture; its world size is the rectangle's pixel size
	/// divided by pixelsPerUnit. Made with <see cref="Create"/>.
	/// </summary>
	public class Sprite : Object
	{
		#region Fields

		private Texture2D m_Texture;
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit;

		#endregion

		#region Constructors

		private Sprite()
		{
		}

		#endregion

		#region Properties

		/// <summary>Box of the sprite in world units, relative to its pivot.</summary>
		public Bounds bounds
		{
			get
			{
				Vector2 l_Size = m_Rect.size / m_PixelsPerUnit;
				Vector2 l_Center = new Vector2((0.5f - m_Pivot.x) * l_Size.x, (0.5f - m_Pivot.y) * l_Size.y);
				return new Bounds(l_Center, l_Size);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a sprite from a texture rectangle (pixels), a pivot (0..1 within the rectangle,
		/// (0.5, 0.5) = centered) and the pixels per world unit. For example a 200 x 100 rectangle
		/// at 100 pixels per unit is 2 x 1 world units.
		/// </summary>
		public static Sprite Create(Texture2D in_Texture, Rect in_Rect, Vector2 in_Pivot, float in_PixelsPerUnit = 100f)
		{
			Sprite l_Sprite = new Sprite();
			l_Sprite.m_Texture = in_Texture;
			l_Sprite.m_Rect = in_Rect;
			l_Sprite.m_Pivot = in_Pivot;
			l_Sprite.m_PixelsPerUnit = in_PixelsPerUnit;
			return l_Sprite;
		}

		#endregion
	}

	/// <summary>
	/// Base of the textures: a pixel size.
	/// </summary>
	public class Texture : Object
	{
		#region Fields

		private int m_Width;
		private int m_Height;

		#endregion

		#region Constructors

		/// <summary>Creates a texture of the given pixel size.</summary>
		protected Texture(int in_Width, int in_Height)
		{
			m_Width = in_Width;
			m_Height = in_Height;
		}

		#endregion
	}

	/// <summary>
	/// A 2D texture (no pixel data is kept).
	/// </summary>
	public class Texture2D : Texture
	{
		#region Constructors

		/// <summary>Creates a texture of the given pixel size.</summary>
		public Texture2D(int in_Width, int in_Height) : base(in_Width, in_Height)
		{
		}

		#endregion
	}

	/// <summary>
	/// A set of immediate-mode GUI styles (holds nothing in the stand-in).
	/// </summary>
	public class GUISkin : ScriptableObject
	{
	}
}
