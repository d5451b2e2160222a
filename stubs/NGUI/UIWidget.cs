// Stand-in for NGUI's UIWidget: a drawable rectangle with a colour (alpha included) and a size in pixels; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base class of NGUI's drawable elements.
/// </summary>
public class UIWidget : UIRect
{
	#region Fields
	[SerializeField] private Color m_Color = Color.white;
	[SerializeField] private int m_Width = 100;
	#endregion

	#region Properties
	/// <summary>
	/// Tint colour of the widget.
	/// </summary>
	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	/// <summary>
	/// Opacity of the widget: the alpha of its colour.
	/// </summary>
	public override float alpha
	{
		get { return m_Color.a; }
		set { m_Color.a = value; }
	}

	/// <summary>
	/// Width in pixels.
	/// </summary>
	public int width
	{
		get { return m_Width; }
		set { m_Width = value; }
	}
	#endregion
}
