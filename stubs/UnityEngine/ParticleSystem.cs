// Stand-in for the Unity engine's ParticleSystem (UnityEngine): play state, emitted count and emission rate, no particles are simulated.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A particle effect: Play/Stop (with its child systems), Emit counts particles, and the
	/// emission module's rate is written back into the system as in the engine. Not playing
	/// until Play is called.
	/// </summary>
	public class ParticleSystem : Component
	{
		#region Nested Types

		/// <summary>
		/// A value that may vary over time; the stand-in keeps a constant.
		/// </summary>
		[Serializable]
		public struct MinMaxCurve
		{
			#region Fields

			[SerializeField] private float m_Constant;

			#endregion

			#region Constructors

			/// <summary>A constant value.</summary>
			public MinMaxCurve(float in_Constant)
			{
				m_Constant = in_Constant;
			}

			#endregion
		}

		/// <summary>
		/// View of the system's emission settings; setting a value changes the system itself.
		/// </summary>
		public struct EmissionModule
		{
			#region Fields

			private readonly ParticleSystem m_System;

			#endregion

			#region Constructors

			internal EmissionModule(ParticleSystem in_System)
			{
				m_System = in_System;
			}

			#endregion

			#region Properties

			/// <summary>Particles emitted per second.</summary>
			public MinMaxCurve rateOverTime
			{
				set { m_System.m_RateOverTime = value; }
			}

			#endregion
		}

		#endregion

		#region Fields

		[SerializeField] private MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
		private bool m_IsPlaying;
		private int m_ParticleCount;

		#endregion

		#region Properties

		/// <summary>The emission module.</summary>
		public EmissionModule emission { get { return new EmissionModule(this); } }

		#endregion

		#region Public Methods

		/// <summary>Starts playing (and the child systems with it).</summary>
		public void Play(bool in_WithChildren = true)
		{
			SetPlaying(true, in_WithChildren);
		}

		/// <summary>Stops playing (and the child systems with it).</summary>
		public void Stop(bool in_WithChildren = true)
		{
			SetPlaying(false, in_WithChildren);
		}

		/// <summary>Emits count particles at once.</summary>
		public void Emit(int in_Count)
		{
			if (in_Count > 0)
				m_ParticleCount += in_Count;
		}

		#endregion

		#region Private Methods

		private void SetPlaying(bool in_IsPlaying, bool in_WithChildren)
		{
			m_IsPlaying = in_IsPlaying;
			if (!in_WithChildren)
				return;
			foreach (ParticleSystem l_System in GetComponentsInChildren<ParticleSystem>())
				l_System.m_IsPlaying = in_IsPlaying;
		}

		#endregion
	}
}
