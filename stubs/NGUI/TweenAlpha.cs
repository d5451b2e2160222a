// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object.
using UnityEngine;

/// <summary>
/// Tweens the alpha of the UIRect on its object.
/// </summary>
public class TweenAlpha : UITweener
{
	#region Fields
	/// <summary>
	/// Alpha at the start.
	/// </summary>
	public float from = 1f;

	/// <summary>
	/// Alpha at the end.
	/// </summary>
	public float to = 1f;
	#endregion

	#region Properties
	/// <summary>
	/// The current alpha of the object's widget or panel (1 without one).
	/// </summary>
	public float value
	{
		get
		{
			UIRect l_Rect = GetComponent<UIRect>();
			return (l_Rect != null) ? l_Rect.alpha : 1f;
		}
		set
		{
			UIRect l_Rect = GetComponent<UIRect>();
			if (l_Rect != null)
			{
				l_Rect.alpha = value;
			}
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Tweens the object's alpha from its current value to the given one over the duration
	/// (real time); a duration of 0 or less sets it at once.
	/// </summary>
	public static TweenAlpha Begin(GameObject in_GameObject, float in_Duration, float in_Alpha)
	{
		TweenAlpha l_Tween = Begin<TweenAlpha>(in_GameObject, in_Duration);
		l_Tween.from = l_Tween.value;
		l_Tween.to = in_Alpha;

		if (in_Duration <= 0f)
		{
			l_Tween.Sample(1f, true);
			l_Tween.enabled = false;
		}
		return l_Tween;
	}
	#endregion

	#region Protected Methods
	protected override void OnUpdate(float in_Factor, bool in_IsFinished)
	{
		value = Mathf.Lerp(from, to, in_Factor);
	}
	#endregion
}
