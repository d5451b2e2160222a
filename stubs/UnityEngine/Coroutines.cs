// Stand-in for the Unity engine's coroutines and delayed calls (UnityEngine): YieldInstruction, WaitForSeconds, CustomYieldInstruction, Coroutine, and the runner for them and for Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of the things a coroutine can wait for.
	/// </summary>
	public class YieldInstruction
	{
	}

	/// <summary>
	/// Waits the given seconds of game (scaled) time.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		#region Fields
		/// <summary>The time to wait.</summary>
		internal float m_Seconds;
		#endregion

		#region Constructors
		/// <summary>Waits <paramref name="seconds"/> of scaled time.</summary>
		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
		#endregion
	}

	/// <summary>
	/// A wait defined by the subclass: the coroutine waits while <see cref="keepWaiting"/> is true.
	/// </summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		#region Properties
		/// <summary>True while the coroutine should keep waiting.</summary>
		public abstract bool keepWaiting { get; }

		/// <summary>Always null.</summary>
		public object Current
		{
			get { return null; }
		}
		#endregion

		#region Public Methods
		/// <summary>Same as <see cref="keepWaiting"/>.</summary>
		public bool MoveNext()
		{
			return keepWaiting;
		}

		/// <summary>Does nothing.</summary>
		public void Reset()
		{
		}
		#endregion
	}

	/// <summary>
	/// A running coroutine; yield it from another coroutine to wait until it ends.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		#region Fields
		/// <summary>The behaviour that runs it.</summary>
		internal MonoBehaviour m_Owner;

		/// <summary>The routine.</summary>
		internal IEnumerator m_Routine;

		/// <summary>Finished or stopped.</summary>
		internal bool m_IsDone;

		/// <summary>What the last yield returned.</summary>
		internal object m_Yield;

		/// <summary>Frame of the last yield: a wait never ends in the same frame.</summary>
		internal int m_YieldFrame;

		/// <summary>Scaled time a WaitForSeconds ends at.</summary>
		internal double m_ResumeTime;
		#endregion

		#region Constructors
		internal Coroutine(MonoBehaviour in_Owner, IEnumerator in_Routine)
		{
			m_Owner = in_Owner;
			m_Routine = in_Routine;
		}
		#endregion
	}

	internal static partial class Engine
	{
		#region Types
		/// <summary>A pending Invoke.</summary>
		private sealed class PendingInvoke
		{
			public MonoBehaviour Owner;
			public string Method;
			public double Time;
			public long Order;
		}
		#endregion

		#region Fields
		/// <summary>Tolerance for due times, so sums of frame times that should meet a delay do.</summary>
		private const double TIME_EPSILON = 1e-6;

		private static List<Coroutine> g_Coroutines = new List<Coroutine>();
		private static List<PendingInvoke> g_Invokes = new List<PendingInvoke>();
		private static long g_InvokeOrder;
		#endregion

		#region Coroutines
		/// <summary>MonoBehaviour.StartCoroutine(IEnumerator): runs to the first yield now.</summary>
		internal static Coroutine StartCoroutine(MonoBehaviour in_Owner, IEnumerator in_Routine)
		{
			if (in_Routine == null)
			{
				throw new NullReferenceException("routine is null");
			}

			if (!in_Owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + in_Owner.name + "' is inactive!");
				return null;
			}

			Coroutine l_Coroutine = new Coroutine(in_Owner, in_Routine);
			g_Coroutines.Add(l_Coroutine);
			Advance(l_Coroutine);
			return l_Coroutine;
		}

		/// <summary>MonoBehaviour.StartCoroutine(string[, object]): calls the named method (any access level) for its routine.</summary>
		internal static Coroutine StartCoroutine(MonoBehaviour in_Owner, string in_MethodName, object in_Value, bool in_HasValue)
		{
			MethodInfo l_Method = FindMethod(in_Owner.GetType(), in_MethodName, in_HasValue);

			if (l_Method == null || !typeof(IEnumerator).IsAssignableFrom(l_Method.ReturnType))
			{
				Debug.LogError("Coroutine '" + in_MethodName + "' couldn't be started!");
				return null;
			}

			if (!in_Owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + in_Owner.name + "' is inactive!");
				return null;
			}

			IEnumerator l_Routine = (IEnumerator)Call(in_Owner, l_Method, in_Value);
			return l_Routine == null ? null : StartCoroutine(in_Owner, l_Routine);
		}

		/// <summary>Stops the coroutines whose owner is destroyed or no longer active.</summary>
		private static void StopCoroutinesOfInactive()
		{
			foreach (Coroutine l_Coroutine in g_Coroutines)
			{
				if (l_Coroutine.m_Owner.m_IsDestroyed || !l_Coroutine.m_Owner.m_GameObject.activeInHierarchy)
				{
					l_Coroutine.m_IsDone = true;
				}
			}
		}

		private static void Advance(Coroutine in_Coroutine)
		{
			try
			{
				if (!in_Coroutine.m_Routine.MoveNext())
				{
					in_Coroutine.m_IsDone = true;
					return;
				}
			}
			catch (Exception l_Exception)
			{
				in_Coroutine.m_IsDone = true;
				Debug.LogException(l_Exception);
				return;
			}

			object l_Yield = in_Coroutine.m_Routine.Current;
			in_Coroutine.m_YieldFrame = Time.frameCount;

			if (l_Yield is WaitForSeconds l_Wait)
			{
				in_Coroutine.m_ResumeTime = Time.g_Time + l_Wait.m_Seconds;
			}
			else if (l_Yield is IEnumerator l_Nested && !(l_Yield is CustomYieldInstruction) && !in_Coroutine.m_IsDone)
			{
				l_Yield = StartCoroutine(in_Coroutine.m_Owner, l_Nested);
			}

			in_Coroutine.m_Yield = l_Yield;
		}

		private static bool IsWaitOver(Coroutine in_Coroutine)
		{
			if (Time.frameCount <= in_Coroutine.m_YieldFrame)
			{
				return false;
			}

			switch (in_Coroutine.m_Yield)
			{
				case WaitForSeconds _:
					return Time.g_Time + TIME_EPSILON >= in_Coroutine.m_ResumeTime;
				case AsyncOperation l_Operation:
					return l_Operation.isDone;
				case CustomYieldInstruction l_Custom:
					return !l_Custom.keepWaiting;
				case Coroutine l_Nested:
					return l_Nested.m_IsDone;
				default:
					return true;
			}
		}

		/// <summary>The coroutine step of the frame: each running coroutine whose wait is over continues to its next yield.</summary>
		private static void RunCoroutines()
		{
			foreach (Coroutine l_Coroutine in g_Coroutines.ToArray())
			{
				if (l_Coroutine.m_IsDone)
				{
					continue;
				}

				if (l_Coroutine.m_Owner.m_IsDestroyed || !l_Coroutine.m_Owner.m_GameObject.activeInHierarchy)
				{
					l_Coroutine.m_IsDone = true;
				}
				else if (IsWaitOver(l_Coroutine))
				{
					Advance(l_Coroutine);
				}
			}

			g_Coroutines.RemoveAll(l_Coroutine => l_Coroutine.m_IsDone);
		}
		#endregion

		#region Invoke
		/// <summary>MonoBehaviour.Invoke: calls the method after a delay of scaled time.</summary>
		internal static void Invoke(MonoBehaviour in_Owner, string in_Method, float in_Delay)
		{
			g_Invokes.Add(new PendingInvoke { Owner = in_Owner, Method = in_Method, Time = Time.g_Time + Math.Max(0f, in_Delay), Order = g_InvokeOrder++ });
		}

		/// <summary>MonoBehaviour.CancelInvoke: all of the owner's, or those of one method name.</summary>
		internal static void CancelInvoke(MonoBehaviour in_Owner, string in_Method)
		{
			g_Invokes.RemoveAll(l_Invoke => ReferenceEquals(l_Invoke.Owner, in_Owner) && (in_Method == null || l_Invoke.Method == in_Method));
		}

		/// <summary>The Invoke step of the frame: due calls in order of due time (the owner's active state does not matter; destroyed owners drop theirs).</summary>
		private static void RunInvokes()
		{
			g_Invokes.RemoveAll(l_Invoke => l_Invoke.Owner.m_IsDestroyed);
			List<PendingInvoke> l_Due = g_Invokes.FindAll(l_Invoke => l_Invoke.Time <= Time.g_Time + TIME_EPSILON);
			l_Due.Sort((a, b) => a.Time != b.Time ? a.Time.CompareTo(b.Time) : a.Order.CompareTo(b.Order));

			foreach (PendingInvoke l_Invoke in l_Due)
			{
				if (!g_Invokes.Remove(l_Invoke) || l_Invoke.Owner.m_IsDestroyed)
				{
					continue;
				}

				MethodInfo l_Method = FindMethod(l_Invoke.Owner.GetType(), l_Invoke.Method, false);

				if (l_Method == null)
				{
					Debug.LogError("Trying to Invoke method: " + l_Invoke.Owner.GetType().Name + "." + l_Invoke.Method + " couldn't be called.");
				}
				else
				{
					Call(l_Invoke.Owner, l_Method, null);
				}
			}
		}
		#endregion
	}
}
