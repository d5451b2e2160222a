// Stand-in for NGUI's UIPanel: the rectangle that groups widgets, with its own alpha; nothing is drawn.
using UnityEngine;

/// <summary>
/// A panel grouping widgets.
/// </summary>
public class UIPanel : UIRect
{
	#region Fields
	[SerializeField] private float m_Alpha = 1f;
	#endregion

	#region Properties
	/// <summary>
	/// Opacity of the panel, 0 to 1.
	/// </summary>
	public override float alpha
	{
		get { return m_Alpha; }
		set { m_Alpha = Mathf.Clamp(value, 0f, 1f); }
	}
	#endregion
}
