// Stand-in for NGUI's TweenColor: tweens the colour of the widget on its object.
using UnityEngine;

/// <summary>
/// Tweens the colour of the UIWidget on its object.
/// </summary>
public class TweenColor : UITweener
{
	#region Fields
	/// <summary>
	/// Colour at the start.
	/// </summary>
	public Color from = Color.white;

	/// <summary>
	/// Colour at the end.
	/// </summary>
	public Color to = Color.white;
	#endregion

	#region Properties
	/// <summary>
	/// The current colour of the object's widget (white without one).
	/// </summary>
	public Color value
	{
		get
		{
			UIWidget l_Widget = GetComponent<UIWidget>();
			return (l_Widget != null) ? l_Widget.color : Color.white;
		}
		set
		{
			UIWidget l_Widget = GetComponent<UIWidget>();
			if (l_Widget != null)
			{
				l_Widget.color = value;
			}
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Tweens the object's colour from its current value to the given one over the duration
	/// (real time); a duration of 0 or less sets it at once.
	/// </summary>
	public static TweenColor Begin(GameObject in_GameObject, float in_Duration, Color in_Color)
	{
		TweenColor l_Tween = Begin<TweenColor>(in_GameObject, in_Duration);
		l_Tween.from = l_Tween.value;
		l_Tween.to = in_Color;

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
		value = Color.Lerp(from, to, in_Factor);
	}
	#endregion
}
