// Stand-in for NGUI's UIToggle: a checkbox whose value flips when its object is clicked.
using UnityEngine;

/// <summary>
/// A checkbox.
/// </summary>
public class UIToggle : MonoBehaviour
{
	#region Fields
	[SerializeField] private bool m_Value;
	#endregion

	#region Properties
	/// <summary>
	/// Whether the toggle is checked.
	/// </summary>
	public bool value
	{
		get { return m_Value; }
		set { m_Value = value; }
	}
	#endregion

	#region Event Handling
	/// <summary>
	/// The click message (sent by the host as NGUI's camera would) flips the value while enabled.
	/// </summary>
	private void OnClick()
	{
		if (enabled)
		{
			m_Value = !m_Value;
		}
	}
	#endregion
}
