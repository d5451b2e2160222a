// Stand-in for NGUI's UILabel: a widget holding its text; nothing is drawn.
using UnityEngine;

/// <summary>
/// A text widget.
/// </summary>
public class UILabel : UIWidget
{
	#region Fields
	[SerializeField] private string m_Text = "";
	#endregion

	#region Properties
	/// <summary>
	/// The label's text.
	/// </summary>
	public string text
	{
		get { return m_Text; }
		set { m_Text = value; }
	}
	#endregion
}
