// Stand-in for NGUI's UIRect: base of widgets and panels; finds its UIRoot and the camera that draws it, holds its right anchor.
using System;
using UnityEngine;

/// <summary>
/// Base class of NGUI's rectangles (widgets and panels).
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	#region Classes
	/// <summary>
	/// One side's anchor of a rectangle: the offset in pixels from its target.
	/// </summary>
	[Serializable]
	public class AnchorPoint
	{
		/// <summary>
		/// Offset in pixels from the anchor target.
		/// </summary>
		public int absolute;
	}
	#endregion

	#region Fields
	/// <summary>
	/// The right side's anchor.
	/// </summary>
	public AnchorPoint rightAnchor = new AnchorPoint();
	#endregion

	#region Properties
	/// <summary>
	/// Opacity of the rectangle, 0 to 1.
	/// </summary>
	public abstract float alpha { get; set; }

	/// <summary>
	/// The UIRoot this rectangle is under (itself or a parent), or null.
	/// </summary>
	public UIRoot root
	{
		get { return GetComponentInParent<UIRoot>(); }
	}

	/// <summary>
	/// The camera that draws this rectangle: a camera on it or a parent, else one under its UIRoot,
	/// else the main camera.
	/// </summary>
	public Camera anchorCamera
	{
		get
		{
			Camera l_Camera = GetComponentInParent<Camera>();
			if (l_Camera == null && root != null)
			{
				l_Camera = root.GetComponentInChildren<Camera>(true);
			}
			return (l_Camera != null) ? l_Camera : Camera.main;
		}
	}
	#endregion
}
