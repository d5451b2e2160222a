using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// One plank showing a level task: its amount, the icon of its type and, once the run goes,
	/// its state in LevelTaskManager's colours (yellow open, green met, red broken), with a sound
	/// when the task turns met and a ticking before the time of a honey task runs out.
	/// </summary>
	public class TaskHintContent : MonoBehaviour
	{
		#region Fields
		[SerializeField]
		private UILabel m_AmountLabel = null;

		[Tooltip("The widget tinted with the task's state")]
		[SerializeField]
		private UIWidget m_StateWidget = null;

		[Tooltip("One icon per LevelTaskType, in enum order; the task's one is shown")]
		[SerializeField]
		private GameObject[] m_TypeIcons = new GameObject[0];

		private LevelTask m_Task;

		private bool m_IsInit;

		private bool m_IsRunning;

		private int m_LastHoneyCount;

		private float m_LastHoneyTime;

		private bool m_IsHoneyTimeExceeded;

		private bool m_WasSuccess;

		private int m_SecondsLeft;
		#endregion

		#region Properties
		/// <summary>Whether a task was given to this plank.</summary>
		public bool IsInit { get { return m_IsInit; } }

		/// <summary>Whether the task is met by this run's counts right now.</summary>
		public bool IsSuccess
		{
			get
			{
				EventTracker l_Tracker = EventTracker.Instance;

				switch (m_Task.TaskType)
				{
					case LevelTaskType.JumpOn_X_Bees:				return l_Tracker.BeeJumps >= m_Task.Amount;
					case LevelTaskType.NotMoreThan_X_Bees:			return l_Tracker.HitsByBee <= m_Task.Amount;
					case LevelTaskType.BringHome_X_Honey:			return Score.Instance.Honey >= m_Task.Amount;
					case LevelTaskType.Collect_X_BeeHives:			return l_Tracker.HiveCollects >= m_Task.Amount;
					case LevelTaskType.JumpOn_X_Mushrooms:			return l_Tracker.MushroomJumps >= m_Task.Amount;
					case LevelTaskType.BringHomeAHat:				return BeekeeperHat.Instance != null && BeekeeperHat.Instance.IsActive;
					case LevelTaskType.JumpOver_X_Holes:			return l_Tracker.HoleJumps >= m_Task.Amount;
					case LevelTaskType.CollectHoneyEvery_X_Seconds:	return !m_IsHoneyTimeExceeded;
				}

				return false;
			}
		}

		/// <summary>Whether the task can no longer be met in this run.</summary>
		private bool IsBroken
		{
			get { return (m_Task.TaskType == LevelTaskType.NotMoreThan_X_Bees || m_Task.TaskType == LevelTaskType.CollectHoneyEvery_X_Seconds) && !IsSuccess; }
		}
		#endregion

		#region Unity Methods
		private void Update()
		{
			if (!m_IsRunning || GameOver.Instance.IsGameOver)
			{
				return;
			}

			if (m_Task.TaskType == LevelTaskType.CollectHoneyEvery_X_Seconds)
			{
				int l_HoneyCount = EventTracker.Instance.HoneyCollects + EventTracker.Instance.HiveCollects;

				if (l_HoneyCount != m_LastHoneyCount)
				{
					m_LastHoneyCount = l_HoneyCount;
					m_LastHoneyTime = Time.time;
				}
				else if (Time.time - m_LastHoneyTime > m_Task.Amount)
				{
					m_IsHoneyTimeExceeded = true;
				}
				else if (!m_IsHoneyTimeExceeded)
				{
					TicTac();
				}
			}

			bool l_IsSuccess = IsSuccess;

			if (l_IsSuccess && !m_WasSuccess)
			{
				MenuSound.Instance.PlayTaskComplete();
			}

			m_WasSuccess = l_IsSuccess;
			UpdateColor();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Shows the task on this plank.
		/// </summary>
		public void Init(LevelTask in_Task)
		{
			m_Task = in_Task;
			m_IsInit = true;
			m_AmountLabel.text = in_Task.Amount.ToString();

			for (int i = 0; i < m_TypeIcons.Length; i++)
			{
				m_TypeIcons[i].SetActive(i == (int)in_Task.TaskType);
			}

			if (m_StateWidget != null)
			{
				m_StateWidget.color = LevelTaskManager.Instance.Yellow;
			}
		}

		/// <summary>
		/// Starts following the task as the run begins.
		/// </summary>
		public void Go()
		{
			if (m_IsInit)
			{
				m_IsRunning = true;
				CallBackCollectEveryXSeconds();
				m_WasSuccess = IsSuccess;
				UpdateColor();
			}
		}

		/// <summary>
		/// Restarts the time allowed until the next honey.
		/// </summary>
		public void CallBackCollectEveryXSeconds()
		{
			m_LastHoneyTime = Time.time;
			m_LastHoneyCount = EventTracker.Instance.HoneyCollects + EventTracker.Instance.HiveCollects;
			m_SecondsLeft = int.MaxValue;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Ticks once a second in the last three seconds before the time allowed runs out, louder each second.
		/// </summary>
		private void TicTac()
		{
			int l_SecondsLeft = Mathf.CeilToInt(m_Task.Amount - (Time.time - m_LastHoneyTime));

			if (l_SecondsLeft < m_SecondsLeft && l_SecondsLeft > 0 && l_SecondsLeft <= 3)
			{
				MenuSound.Instance.PlayTicTac((4 - l_SecondsLeft) / 3.0f);
			}

			m_SecondsLeft = l_SecondsLeft;
		}

		private void UpdateColor()
		{
			if (m_StateWidget != null)
			{
				m_StateWidget.color = IsSuccess ? LevelTaskManager.Instance.Green : (IsBroken ? LevelTaskManager.Instance.Red : LevelTaskManager.Instance.Yellow);
			}
		}
		#endregion
	}
}
