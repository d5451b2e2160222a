using System;
using System.Collections;
using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Animation extension (PlayTimeScaleIndependentCoroutine) playing clips on real time, so they
	/// also run while the game is paused.
	/// </summary>
	public static class AnimationExtensions
	{
		/// <summary>
		/// Coroutine that waits in_Delay real seconds, plays the clip on real time until it ends and
		/// then calls in_Callback when one is given. Start it with StartCoroutine.
		/// </summary>
		public static IEnumerator PlayTimeScaleIndependentCoroutine(this Animation in_Animation, string in_Clip, Action in_Callback, float in_Delay)
		{
			float l_StartTime = Time.realtimeSinceStartup + in_Delay;

			while (Time.realtimeSinceStartup < l_StartTime)
			{
				yield return null;
			}

			AnimationState l_State = in_Animation[in_Clip];
			in_Animation.Play(in_Clip);

			while (true)
			{
				yield return null;

				if (!in_Animation.IsPlaying(in_Clip))
				{
					break;
				}

				// The clip itself advances by scaled time; this adds what scaled time lacks (not to a clip
				// that has ended and rewound).
				l_State.time += (Time.unscaledDeltaTime - Time.deltaTime) * l_State.speed;
			}

			if (in_Callback != null)
			{
				in_Callback();
			}
		}
	}
}
