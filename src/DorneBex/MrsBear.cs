using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Mrs Bear tells the level's tasks on her planks before the run and goes away on GO.
	/// </summary>
	public class MrsBear : MonoBehaviour
	{
		#region Fields
		private static MrsBear g_Instance = null;

		[Tooltip("Planks for the tasks, in task order; unused ones are hidden")]
		[SerializeField]
		private TaskHintContent[] m_TaskHints = new TaskHintContent[0];
		#endregion

		#region Properties
		/// <summary>Mrs Bear of the loaded level; null when the level has none.</summary>
		public static MrsBear Instance { get { return g_Instance; } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			g_Instance = this;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Shows the tasks on the planks; without tasks she has nothing to tell and goes away.
		/// </summary>
		public void Init(LevelTask[] in_Tasks)
		{
			if (in_Tasks.Length == 0)
			{
				Hide();
				return;
			}

			for (int i = 0; i < m_TaskHints.Length; i++)
			{
				m_TaskHints[i].gameObject.SetActive(i < in_Tasks.Length);

				if (i < in_Tasks.Length)
				{
					m_TaskHints[i].Init(in_Tasks[i]);
				}
			}
		}

		/// <summary>
		/// Sends her away.
		/// </summary>
		public void Hide()
		{
			gameObject.SetActive(false);
		}
		#endregion
	}
}
