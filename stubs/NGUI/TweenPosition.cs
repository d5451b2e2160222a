// Stand-in for NGUI's TweenPosition: tweens its object's local (or world) position.
using UnityEngine;

/// <summary>
/// Tweens the position of its object.
/// </summary>
public class TweenPosition : UITweener
{
	#region Fields
	/// <summary>
	/// Position at the start.
	/// </summary>
	public Vector3 from;

	/// <summary>
	/// Position at the end.
	/// </summary>
	public Vector3 to;

	/// <summary>
	/// Whether from and to are world positions (else local positions).
	/// </summary>
	public bool worldSpace = false;
	#endregion

	#region Properties
	/// <summary>
	/// The object's current position, in the tween's space.
	/// </summary>
	public Vector3 value
	{
		set
		{
			if (worldSpace)
			{
				transform.position = value;
			}
			else
			{
				transform.localPosition = value;
			}
		}
	}
	#endregion

	#region Protected Methods
	protected override void OnUpdate(float in_Factor, bool in_IsFinished)
	{
		value = Vector3.Lerp(from, to, in_Factor);
	}
	#endregion
}
