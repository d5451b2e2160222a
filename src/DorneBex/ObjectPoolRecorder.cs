using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Record does nothing with its arguments. ObjectPool still needs Instance to exist, because it
	/// calls Record unchecked.
	/// </summary>
	public class ObjectPoolRecorder : MonoBehaviour 
	{
		private static ObjectPoolRecorder 		g_Instance									= null;

		[SerializeField]
		private bool 							m_IsRecording				  				= false;

		public static ObjectPoolRecorder		Instance									{ get { return g_Instance; } }

		public bool								IsRecording									{ get { return m_IsRecording; } set { m_IsRecording = value; } }

		private void Awake()
		{
			g_Instance											= this;
		}

		public void Record(string in_PrefabKey, int in_Count)
		{
		}
	}
}
