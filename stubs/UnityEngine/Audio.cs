// Stand-in for the Unity engine's AudioSource and AudioClip (UnityEngine): playback state only, no sound is made.
namespace UnityEngine
{
	/// <summary>
	/// A sound of a given length (no samples are kept).
	/// </summary>
	public class AudioClip : Object
	{
		#region Fields

		private float m_Length;

		#endregion

		#region Constructors

		private AudioClip()
		{
		}

		#endregion

		#region Properties

		/// <summary>Length in seconds.</summary>
		public float length { get { return m_Length; } }

		#endregion
	}

	/// <summary>
	/// Plays a clip: isPlaying is true from Play until Stop, or until a non-looping clip's length has
	/// passed in real time (without a clip it plays until stopped).
	/// </summary>
	public class AudioSource : Behaviour
	{
		#region Fields

		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private bool m_Loop;
		[SerializeField] private float m_Volume = 1f;
		private bool m_IsPlaying;
		private float m_PlayTime;

		#endregion

		#region Properties

		/// <summary>Volume in [0, 1].</summary>
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

		/// <summary>Whether the source is playing.</summary>
		public bool isPlaying { get { return m_IsPlaying; } }

		#endregion

		#region Public Methods

		/// <summary>Plays the clip from its start.</summary>
		public void Play()
		{
			m_IsPlaying = true;
			m_PlayTime = 0f;
		}

		/// <summary>Stops playing.</summary>
		public void Stop()
		{
			m_IsPlaying = false;
		}

		#endregion

		#region Private Methods

		private void OnDisable()
		{
			// As in the engine, a disabled or deactivated source stops.
			m_IsPlaying = false;
		}

		private void Update()
		{
			if (!m_IsPlaying || m_Loop || m_Clip == null)
				return;
			m_PlayTime += Time.unscaledDeltaTime;
			if (m_PlayTime >= m_Clip.length)
				m_IsPlaying = false;
		}

		#endregion
	}
}
