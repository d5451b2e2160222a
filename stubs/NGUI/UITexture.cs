// Stand-in for NGUI's UITexture: a widget showing a texture, kept as data.
using UnityEngine;

/// <summary>
/// A texture widget.
/// </summary>
public class UITexture : UIWidget
{
	#region Fields
	[SerializeField] private Texture m_MainTexture;
	#endregion

	#region Properties
	/// <summary>
	/// The texture shown.
	/// </summary>
	public Texture mainTexture
	{
		get { return m_MainTexture; }
		set { m_MainTexture = value; }
	}
	#endregion
}
