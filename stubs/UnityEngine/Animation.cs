// Stand-in for the Unity engine's animation types (UnityEngine): Animation clips and Animator states with lengths and timing, AnimationCurve; nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The playback state of one named clip of an <see cref="Animation"/>.
	/// </summary>
	[Serializable]
	public class AnimationState
	{
		#region Fields

		[SerializeField] private string m_Name;
		[SerializeField] private float m_Length;
		[SerializeField] private string[] m_EndEvents = new string[0];
		private float m_Time;
		private float m_Speed = 1f;
		private bool m_IsPlaying;
		private int m_StartFrame = -1;

		#endregion

		#region Constructors

		internal AnimationState()
		{
		}

		#endregion

		#region Properties

		/// <summary>The clip's name.</summary>
		public string name { get { return m_Name; } internal set { m_Name = value; } }

		/// <summary>The clip's length in seconds (0 when the host did not set one).</summary>
		public float length { get { return m_Length; } internal set { m_Length = value; } }

		/// <summary>Current time in the clip, in seconds.</summary>
		public float time { get { return m_Time; } set { m_Time = value; } }

		/// <summary>Playback speed; negative plays backwards.</summary>
		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		/// <summary>Method names sent to the GameObject when the clip ends.</summary>
		internal string[] EndEvents { get { return m_EndEvents; } set { m_EndEvents = value ?? new string[0]; } }

		/// <summary>Whether the clip is playing.</summary>
		internal bool IsPlaying { get { return m_IsPlaying; } set { m_IsPlaying = value; } }

		/// <summary>Frame the clip was started in; it advances from the next frame on.</summary>
		internal int StartFrame { get { return m_StartFrame; } set { m_StartFrame = value; } }

		#endregion
	}

	/// <summary>
	/// Plays named clips. Each clip has a length and optional end-event method names (set by the
	/// host); a playing clip advances by Time.deltaTime * speed and, on reaching its end (or 0
	/// when played backwards), stops, rewinds and sends its end events as messages.
	/// </summary>
	public class Animation : Behaviour
	{
		#region Fields

		[SerializeField] private List<AnimationState> m_States = new List<AnimationState>();

		#endregion

		#region Properties

		/// <summary>Whether any clip is playing.</summary>
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState l_State in m_States)
				{
					if (l_State.IsPlaying)
						return true;
				}
				return false;
			}
		}

		/// <summary>Name of the default clip (the first one set), or null; used by NGUI's ActiveAnimation.</summary>
		internal string DefaultClipName { get { return m_States.Count > 0 ? m_States[0].name : null; } }

		/// <summary>The state of the named clip (created with length 0 if the host did not set the clip).</summary>
		public AnimationState this[string in_Name] { get { return GetState(in_Name); } }

		#endregion

		#region Public Methods

		/// <summary>Plays the default clip (the first one set); false when there is none.</summary>
		public bool Play()
		{
			if (m_States.Count == 0)
				return false;
			return Play(m_States[0].name);
		}

		/// <summary>
		/// Plays the named clip and stops the others. A clip already playing goes on where it is; a
		/// clip started with a negative speed at time 0 ends there on its next frame (to play it
		/// backwards from its end, set its time to its length first).
		/// </summary>
		public bool Play(string in_Name)
		{
			AnimationState l_Target = GetState(in_Name);
			foreach (AnimationState l_State in m_States)
			{
				if (l_State != l_Target && l_State.IsPlaying)
				{
					l_State.IsPlaying = false;
					l_State.time = 0f;
				}
			}
			if (!l_Target.IsPlaying)
			{
				l_Target.IsPlaying = true;
				l_Target.StartFrame = Time.frameCount;
			}
			return true;
		}

		/// <summary>Stops and rewinds all clips (no end events).</summary>
		public void Stop()
		{
			foreach (AnimationState l_State in m_States)
			{
				l_State.IsPlaying = false;
				l_State.time = 0f;
			}
		}

		/// <summary>Whether the named clip is playing.</summary>
		public bool IsPlaying(string in_Name)
		{
			AnimationState l_State = FindState(in_Name);
			return l_State != null && l_State.IsPlaying;
		}

		#endregion

		#region Internal Methods

		/// <summary>Host hook: sets a clip's length and end-event method names (creates the clip if new).</summary>
		internal void SetClip(string in_Clip, float in_Length, string[] in_EndEvents)
		{
			AnimationState l_State = GetState(in_Clip);
			l_State.length = in_Length;
			l_State.EndEvents = in_EndEvents;
		}

		#endregion

		#region Private Methods

		private AnimationState FindState(string in_Name)
		{
			foreach (AnimationState l_State in m_States)
			{
				if (l_State.name == in_Name)
					return l_State;
			}
			return null;
		}

		private AnimationState GetState(string in_Name)
		{
			AnimationState l_State = FindState(in_Name);
			if (l_State == null)
			{
				l_State = new AnimationState();
				l_State.name = in_Name;
				m_States.Add(l_State);
			}
			return l_State;
		}

		private void Update()
		{
			List<AnimationState> l_Ended = null;
			foreach (AnimationState l_State in m_States)
			{
				if (!l_State.IsPlaying || l_State.StartFrame == Time.frameCount)
					continue;
				l_State.time += Time.deltaTime * l_State.speed;
				bool l_IsEnded = l_State.speed < 0f ? l_State.time <= 0f : l_State.time >= l_State.length;
				if (l_IsEnded)
				{
					if (l_Ended == null)
						l_Ended = new List<AnimationState>();
					l_Ended.Add(l_State);
				}
			}
			if (l_Ended == null)
				return;

			foreach (AnimationState l_State in l_Ended)
			{
				l_State.IsPlaying = false;
				l_State.time = 0f;
			}
			foreach (AnimationState l_State in l_Ended)
			{
				foreach (string l_Event in l_State.EndEvents)
				{
					if (this == null)
						return;
					gameObject.SendMessage(l_Event, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// A state machine stand-in: parameters are recorded, and Play runs a named state for the
	/// length the host set for it (0 when unset: it ends next frame), at Time.deltaTime * speed.
	/// </summary>
	public class Animator : Behaviour
	{
		#region Nested Types

		[Serializable]
		private class Parameter
		{
			public string Name;
			public bool Value;
		}

		[Serializable]
		private class StateLength
		{
			public string Name;
			public float Length;
		}

		#endregion

		#region Fields

		[SerializeField] private float m_Speed = 1f;
		[SerializeField] private List<Parameter> m_Parameters = new List<Parameter>();
		[SerializeField] private List<StateLength> m_StateLengths = new List<StateLength>();
		private string m_CurrentState;
		private float m_StateTime;
		private bool m_IsStatePlaying;
		private int m_StartFrame = -1;

		#endregion

		#region Properties

		/// <summary>Playback speed of the states.</summary>
		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		/// <summary>Name of the state last played, or null.</summary>
		internal string CurrentState { get { return m_CurrentState; } }

		/// <summary>True from Play until the state's length has elapsed (or time 0 going backwards).</summary>
		internal bool IsStatePlaying { get { return m_IsStatePlaying; } }

		#endregion

		#region Public Methods

		/// <summary>Sets a trigger parameter (it stays set; there are no transitions to consume it).</summary>
		public void SetTrigger(string in_Name)
		{
			GetParameter(in_Name).Value = true;
		}

		/// <summary>Sets a bool parameter.</summary>
		public void SetBool(string in_Name, bool in_Value)
		{
			GetParameter(in_Name).Value = in_Value;
		}

		/// <summary>
		/// Plays the named state from normalizedTime (0..1 of its length; from the start when not
		/// given). The layer is ignored.
		/// </summary>
		public void Play(string in_StateName, int in_Layer = -1, float in_NormalizedTime = float.NegativeInfinity)
		{
			m_CurrentState = in_StateName;
			m_StateTime = float.IsInfinity(in_NormalizedTime) ? 0f : in_NormalizedTime * GetStateLength(in_StateName);
			m_IsStatePlaying = true;
			m_StartFrame = Time.frameCount;
		}

		#endregion

		#region Internal Methods

		/// <summary>Host hook: sets a state's length in seconds.</summary>
		internal void SetStateLength(string in_State, float in_Length)
		{
			foreach (StateLength l_Entry in m_StateLengths)
			{
				if (l_Entry.Name == in_State)
				{
					l_Entry.Length = in_Length;
					return;
				}
			}
			m_StateLengths.Add(new StateLength { Name = in_State, Length = in_Length });
		}

		/// <summary>A state's length in seconds; 0 when the host did not set it.</summary>
		internal float GetStateLength(string in_State)
		{
			foreach (StateLength l_Entry in m_StateLengths)
			{
				if (l_Entry.Name == in_State)
					return l_Entry.Length;
			}
			return 0f;
		}

		#endregion

		#region Private Methods

		private Parameter GetParameter(string in_Name)
		{
			foreach (Parameter l_Parameter in m_Parameters)
			{
				if (l_Parameter.Name == in_Name)
					return l_Parameter;
			}
			Parameter l_New = new Parameter { Name = in_Name };
			m_Parameters.Add(l_New);
			return l_New;
		}

		private void Update()
		{
			if (!m_IsStatePlaying || m_StartFrame == Time.frameCount)
				return;
			m_StateTime += Time.deltaTime * m_Speed;
			if (m_Speed < 0f ? m_StateTime <= 0f : m_StateTime >= GetStateLength(m_CurrentState))
				m_IsStatePlaying = false;
		}

		#endregion
	}

	/// <summary>
	/// A key of an <see cref="AnimationCurve"/>.
	/// </summary>
	[Serializable]
	public struct Keyframe
	{
		#region Fields

		[SerializeField] private float m_Time;
		[SerializeField] private float m_Value;

		#endregion

		#region Constructors

		/// <summary>A key with a time and a value.</summary>
		public Keyframe(float in_Time, float in_Value)
		{
			m_Time = in_Time;
			m_Value = in_Value;
		}

		#endregion

		#region Properties

		/// <summary>Time of the key.</summary>
		public float time { get { return m_Time; } }

		/// <summary>Value at the key.</summary>
		public float value { get { return m_Value; } }

		#endregion
	}

	/// <summary>
	/// A curve through keys, evaluated linearly between them and held flat before the first and
	/// after the last key (0 without keys).
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		#region Fields

		[SerializeField] private Keyframe[] m_Keys;

		#endregion

		#region Constructors

		/// <summary>A curve without keys.</summary>
		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		/// <summary>A curve through the given keys.</summary>
		public AnimationCurve(params Keyframe[] in_Keys)
		{
			keys = in_Keys;
		}

		#endregion

		#region Properties

		/// <summary>The keys, in time order.</summary>
		public Keyframe[] keys
		{
			set
			{
				m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				Array.Sort(m_Keys, (in_A, in_B) => in_A.time.CompareTo(in_B.time));
			}
		}

		#endregion

		#region Public Methods

		/// <summary>The curve's value at a time.</summary>
		public float Evaluate(float in_Time)
		{
			if (m_Keys.Length == 0)
				return 0f;
			if (in_Time <= m_Keys[0].time)
				return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++)
			{
				if (in_Time <= m_Keys[i].time)
				{
					Keyframe l_From = m_Keys[i - 1];
					Keyframe l_To = m_Keys[i];
					float l_Span = l_To.time - l_From.time;
					float l_T = l_Span > 0f ? (in_Time - l_From.time) / l_Span : 1f;
					return l_From.value + (l_To.value - l_From.value) * l_T;
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}

		#endregion
	}
}
