// Stand-in for NGUI's UITweener: base of the tweens; while enabled it moves a factor 0..1 over its duration on real (unscaled) time and applies it.
using UnityEngine;

/// <summary>
/// Base class of NGUI's tweens. An enabled tween plays; a tween playing once disables itself at
/// its end, and enabling it again (or PlayForward) starts it over.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	#region Enums
	/// <summary>
	/// How a tween goes on at its end.
	/// </summary>
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}
	#endregion

	#region Fields
	/// <summary>
	/// Once (stop at the end), Loop (start over) or PingPong (turn around).
	/// </summary>
	public Style style = Style.Once;

	/// <summary>
	/// Seconds (real time) from start to end.
	/// </summary>
	public float duration = 1f;

	private float m_Factor;
	private int m_Direction = 1;
	#endregion

	#region Public Methods
	/// <summary>
	/// Plays the tween towards its end, from where it is (from the start if it is at the end).
	/// </summary>
	public void PlayForward()
	{
		m_Direction = 1;
		RewindIfAtEnd();
		enabled = true;
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Applies the tween at the given factor (0 = from, 1 = to).
	/// </summary>
	protected abstract void OnUpdate(float in_Factor, bool in_IsFinished);

	/// <summary>
	/// Gets or adds the tween on the object and starts it from its beginning, once, forwards.
	/// </summary>
	protected static T Begin<T>(GameObject in_GameObject, float in_Duration) where T : UITweener
	{
		T l_Tween = in_GameObject.GetComponent<T>();
		if (l_Tween == null)
		{
			l_Tween = in_GameObject.AddComponent<T>();
		}

		l_Tween.style = Style.Once;
		l_Tween.duration = in_Duration;
		l_Tween.m_Factor = 0f;
		l_Tween.m_Direction = 1;
		l_Tween.enabled = true;
		return l_Tween;
	}

	/// <summary>
	/// Applies the tween at the given factor.
	/// </summary>
	protected void Sample(float in_Factor, bool in_IsFinished)
	{
		m_Factor = Mathf.Clamp(in_Factor, 0f, 1f);
		OnUpdate(m_Factor, in_IsFinished);
	}
	#endregion

	#region Private Methods
	private void OnEnable()
	{
		RewindIfAtEnd();
	}

	private void Update()
	{
		float l_Step = (duration > 0f) ? Time.unscaledDeltaTime / duration : 1f;
		float l_Factor = m_Factor + l_Step * m_Direction;
		bool l_IsFinished = false;

		switch (style)
		{
			case Style.Once:
				l_IsFinished = (l_Factor >= 1f) || (l_Factor <= 0f);
				break;
			case Style.Loop:
				while (l_Factor > 1f) l_Factor -= 1f;
				while (l_Factor < 0f) l_Factor += 1f;
				break;
			case Style.PingPong:
				if (l_Factor > 1f)
				{
					l_Factor = 2f - l_Factor;
					m_Direction = -1;
				}
				else if (l_Factor < 0f)
				{
					l_Factor = -l_Factor;
					m_Direction = 1;
				}
				break;
		}

		Sample(l_Factor, l_IsFinished);
		if (l_IsFinished)
		{
			enabled = false;
		}
	}

	/// <summary>
	/// A tween that plays once and sits at the end of its direction goes back to its start.
	/// </summary>
	private void RewindIfAtEnd()
	{
		if (style != Style.Once)
		{
			return;
		}
		if (m_Direction > 0 && m_Factor >= 1f)
		{
			m_Factor = 0f;
		}
		else if (m_Direction < 0 && m_Factor <= 0f)
		{
			m_Factor = 1f;
		}
	}
	#endregion
}
