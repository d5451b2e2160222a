// Stand-in for NGUI's UIPlayAnimation: when its object is clicked (the OnClick message) and it is enabled, plays the target's clip through ActiveAnimation.
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Plays an animation when its object is clicked.
/// </summary>
public class UIPlayAnimation : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The Animation to play.
	/// </summary>
	public Animation target;

	/// <summary>
	/// The clip to play (the default clip when empty).
	/// </summary>
	public string clipName;

	/// <summary>
	/// The direction to play it in.
	/// </summary>
	public Direction playDirection = Direction.Forward;

	/// <summary>
	/// What to do when the target's object is inactive.
	/// </summary>
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;

	/// <summary>
	/// Whether to deactivate the target's object after playing.
	/// </summary>
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	#endregion

	#region Event Handling
	private void OnClick()
	{
		if (enabled && target != null)
		{
			ActiveAnimation.Play(target, clipName, playDirection, ifDisabledOnPlay, disableWhenFinished);
		}
	}
	#endregion
}
