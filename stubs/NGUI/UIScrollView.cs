// Stand-in for NGUI's UIScrollView: keeps the scroll position as a drag amount (0..1 per axis); no content is moved or drawn.
using UnityEngine;

/// <summary>
/// A scrollable area.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	#region Fields
	private float m_DragAmountX;
	private float m_DragAmountY;
	#endregion

	#region Public Methods
	/// <summary>
	/// Scrolls back to the start (top left).
	/// </summary>
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, true);
	}

	/// <summary>
	/// Refreshes the scroll bars; there are none here.
	/// </summary>
	public void UpdateScrollbars(bool in_IsRecalculateBounds)
	{
	}

	/// <summary>
	/// Scrolls to the given relative position, 0..1 per axis (0 = left/top, 1 = right/bottom).
	/// </summary>
	public void SetDragAmount(float in_X, float in_Y, bool in_IsUpdateScrollbars)
	{
		m_DragAmountX = Mathf.Clamp(in_X, 0f, 1f);
		m_DragAmountY = Mathf.Clamp(in_Y, 0f, 1f);
	}
	#endregion
}
