// Stand-in for NGUI's UIButton: a clickable button; clicks reach game scripts as the OnClick message the host sends, and run the button's onClick list.
using System.Collections.Generic;

/// <summary>
/// A button.
/// </summary>
public class UIButton : UIButtonColor
{
	#region Fields
	/// <summary>
	/// Callbacks run when the button is clicked, as a scene wires them.
	/// </summary>
	public List<EventDelegate> onClick = new List<EventDelegate>();
	#endregion

	#region Event Handling
	/// <summary>
	/// The click message (sent by the host as NGUI's camera would) runs onClick while enabled.
	/// </summary>
	private void OnClick()
	{
		if (enabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
	#endregion
}
