// Stand-in for NGUI's ActiveAnimation: plays an Animation clip or an Animator state in a direction and calls onFinished when it has ended.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Watches an animation NGUI started: added to the animated object by Play, it checks every frame
/// whether the clip (or state) still plays; once it has ended it calls onFinished and, when the
/// disable condition matches the direction played, deactivates the object.
/// </summary>
public class ActiveAnimation : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// Called once the animation started by the last Play has ended (cleared by each Play).
	/// </summary>
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private Animation m_Animation;
	private Animator m_Animator;
	private string m_Clip;
	private Direction m_LastDirection = Direction.Reverse;
	private DisableCondition m_DisableCondition = DisableCondition.DoNotDisable;
	private int m_PlayCount;
	#endregion

	#region Properties
	/// <summary>
	/// Whether the clip (any clip when none was named) or the Animator state still plays.
	/// </summary>
	public bool isPlaying
	{
		get
		{
			if (m_Animation != null)
			{
				return string.IsNullOrEmpty(m_Clip) ? m_Animation.isPlaying : m_Animation.IsPlaying(m_Clip);
			}
			if (m_Animator != null)
			{
				return m_Animator.CurrentState == m_Clip && m_Animator.IsStatePlaying;
			}
			return false;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Plays the Animation's default clip in the direction, if its object is active.
	/// </summary>
	public static ActiveAnimation Play(Animation in_Animation, Direction in_Direction)
	{
		return Play(in_Animation, null, in_Direction, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
	}

	/// <summary>
	/// Plays the named clip (the default clip when null) in the direction, if its object is active.
	/// </summary>
	public static ActiveAnimation Play(Animation in_Animation, string in_Clip, Direction in_Direction)
	{
		return Play(in_Animation, in_Clip, in_Direction, EnableCondition.DoNothing, DisableCondition.DoNotDisable);
	}

	/// <summary>
	/// Plays the named clip (the default clip when null) of the Animation in the direction
	/// (Toggle: the opposite of the last direction played here). Reverse runs the clip backwards
	/// from its end. Returns null when the object is inactive and the enable condition is DoNothing.
	/// </summary>
	public static ActiveAnimation Play(Animation in_Animation, string in_Clip, Direction in_Direction, EnableCondition in_EnableCondition, DisableCondition in_DisableCondition)
	{
		if (in_Animation == null)
		{
			return null;
		}

		ActiveAnimation l_Active = Prepare(in_Animation.gameObject, in_Direction, in_EnableCondition, in_DisableCondition);
		if (l_Active == null)
		{
			return null;
		}

		l_Active.m_Animation = in_Animation;
		l_Active.m_Animator = null;
		l_Active.m_Clip = in_Clip;

		string l_StateName = string.IsNullOrEmpty(in_Clip) ? in_Animation.DefaultClipName : in_Clip;
		AnimationState l_State = (l_StateName != null) ? in_Animation[l_StateName] : null;
		if (l_State != null)
		{
			l_State.speed = Mathf.Abs(l_State.speed) * (int)l_Active.m_LastDirection;

			// As NGUI does: a reverse play from the start begins at the clip's end.
			if (l_State.speed < 0f && l_State.time <= 0f)
			{
				l_State.time = l_State.length;
			}
		}

		if (string.IsNullOrEmpty(in_Clip))
		{
			in_Animation.Play();
		}
		else
		{
			in_Animation.Play(in_Clip);
		}
		return l_Active;
	}

	/// <summary>
	/// Plays the Animator state. An Animator plays its states forwards only; the direction counts
	/// for Toggle and the disable condition. Returns null when the object is inactive and the
	/// enable condition is DoNothing.
	/// </summary>
	public static ActiveAnimation Play(Animator in_Animator, string in_State, Direction in_Direction, EnableCondition in_EnableCondition, DisableCondition in_DisableCondition)
	{
		if (in_Animator == null)
		{
			return null;
		}

		ActiveAnimation l_Active = Prepare(in_Animator.gameObject, in_Direction, in_EnableCondition, in_DisableCondition);
		if (l_Active == null)
		{
			return null;
		}

		l_Active.m_Animator = in_Animator;
		l_Active.m_Animation = null;
		l_Active.m_Clip = in_State;

		in_Animator.Play(in_State);
		return l_Active;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Honours the enable condition, then gets or adds the object's ActiveAnimation and resets it
	/// for a new play: enabled, direction resolved, disable condition set, onFinished cleared.
	/// </summary>
	private static ActiveAnimation Prepare(GameObject in_GameObject, Direction in_Direction, EnableCondition in_EnableCondition, DisableCondition in_DisableCondition)
	{
		if (!in_GameObject.activeInHierarchy)
		{
			if (in_EnableCondition == EnableCondition.DoNothing)
			{
				return null;
			}
			if (in_EnableCondition == EnableCondition.EnableThenPlay)
			{
				in_GameObject.SetActive(true);
			}
		}

		ActiveAnimation l_Active = in_GameObject.GetComponent<ActiveAnimation>();
		if (l_Active == null)
		{
			l_Active = in_GameObject.AddComponent<ActiveAnimation>();
		}

		if (in_Direction == Direction.Toggle)
		{
			in_Direction = (l_Active.m_LastDirection == Direction.Forward) ? Direction.Reverse : Direction.Forward;
		}

		l_Active.m_LastDirection = in_Direction;
		l_Active.m_DisableCondition = in_DisableCondition;
		l_Active.onFinished.Clear();
		l_Active.m_PlayCount++;
		l_Active.enabled = true;
		return l_Active;
	}

	/// <summary>
	/// Once the animation no longer plays: stops watching, calls onFinished, then deactivates the
	/// object when the disable condition matches the direction played (unless a callback played
	/// again).
	/// </summary>
	private void Update()
	{
		if (isPlaying)
		{
			return;
		}

		int l_PlayCount = m_PlayCount;
		enabled = false;
		EventDelegate.Execute(onFinished);

		if (l_PlayCount == m_PlayCount && m_DisableCondition != DisableCondition.DoNotDisable && (int)m_DisableCondition == (int)m_LastDirection)
		{
			gameObject.SetActive(false);
		}
	}
	#endregion
}
