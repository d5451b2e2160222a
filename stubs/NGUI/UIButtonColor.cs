// Stand-in for NGUI's UIButtonColor: holds the button's visual state (normal, hover, pressed, disabled); no colours are drawn.
using UnityEngine;

/// <summary>
/// Base of NGUI's buttons: the visual state.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
	#region Enums
	/// <summary>
	/// Visual state of a button.
	/// </summary>
	public enum State
	{
		Normal,
		Disabled,
	}
	#endregion

	#region Fields
	[SerializeField] private State m_State = State.Normal;
	#endregion

	#region Properties
	/// <summary>
	/// The button's visual state.
	/// </summary>
	public State state
	{
		get { return m_State; }
		set { m_State = value; }
	}
	#endregion
}
